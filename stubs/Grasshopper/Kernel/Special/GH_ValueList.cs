// Stand-in for Grasshopper (Grasshopper.Kernel.Special: the Value List and Boolean Toggle objects), written from the project's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    public enum GH_ValueListMode { CheckList = 0, DropDown = 1 }

    /// <summary>One entry of a value list: the name shown and the expression that gives its value.</summary>
    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression)
        {
            Name = name;
            Expression = expression;
        }

        public string Name { get; set; }
        public string Expression { get; set; }
        public bool Selected { get; set; }

        /// <summary>
        /// The value of the expression: text in double quotes gives text, a whole number an integer, another
        /// number a number, True/False a boolean; anything else does not evaluate (null).
        /// </summary>
        public IGH_Goo Value
        {
            get
            {
                var e = (Expression ?? "").Trim();
                if (e.Length >= 2 && e.StartsWith("\"") && e.EndsWith("\"")) return new GH_String(e.Substring(1, e.Length - 2));
                if (int.TryParse(e, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return new GH_Integer(i);
                if (double.TryParse(e, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return new GH_Number(d);
                if (bool.TryParse(e, out var b)) return new GH_Boolean(b);
                return null;
            }
        }

        public override string ToString() => Name;
    }

    /// <summary>A list of named values; its output is the selected item (drop-down) or every ticked item (check list).</summary>
    public class GH_ValueList : GH_Param<IGH_Goo>
    {
        public GH_ValueList() : base("Value List", "List", "Provides a list of preset values to choose from", "Params", "Input", GH_ParamAccess.list) { }

        public override Guid ComponentGuid => new Guid("00027467-0d24-4fa7-b178-8dc0ac5f42ec");

        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();
        public GH_ValueListMode ListMode { get; set; } = GH_ValueListMode.DropDown;

        /// <summary>A new list of the selected items.</summary>
        public List<GH_ValueListItem> SelectedItems => ListItems.Where(i => i.Selected).ToList();

        /// <summary>The selected item; in a single-choice list with none selected, the first item.</summary>
        public GH_ValueListItem FirstSelectedItem =>
            ListItems.FirstOrDefault(i => i.Selected) ?? (ListMode == GH_ValueListMode.CheckList ? null : ListItems.FirstOrDefault());

        /// <summary>Selects one item and deselects the others.</summary>
        public void SelectItem(int index)
        {
            for (int i = 0; i < ListItems.Count; i++) ListItems[i].Selected = i == index;
        }

        public override void CreateAttributes() => m_attributes = new GH_ValueListAttributes(this);

        /// <summary>The output is the value of the selected item(s).</summary>
        public override void CollectData()
        {
            m_data.Clear();
            var items = ListMode == GH_ValueListMode.CheckList ? SelectedItems : new[] { FirstSelectedItem }.Where(i => i != null).ToList();
            foreach (var item in items)
            {
                var value = item.Value;
                if (value == null) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Expression {item.Expression} could not be evaluated");
                m_data.Append(value, new GH_Path(0));
            }
            Phase = GH_SolutionPhase.Collected;
        }
    }

    /// <summary>A switch whose output is its Value.</summary>
    public class GH_BooleanToggle : GH_Param<GH_Boolean>
    {
        public GH_BooleanToggle() : base("Boolean Toggle", "Toggle", "Boolean (true/false) toggle", "Params", "Input", GH_ParamAccess.item) { }

        public override Guid ComponentGuid => new Guid("2e78987b-9dfb-42a2-8b76-3923ac8bd91a");

        public bool Value { get; set; }

        public override void CreateAttributes() => m_attributes = new GH_BooleanToggleAttributes(this);

        public override void CollectData()
        {
            m_data.Clear();
            m_data.Append(new GH_Boolean(Value), new GH_Path(0));
            Phase = GH_SolutionPhase.Collected;
        }
    }

    /// <summary>The canvas look of a value list: one row (drop-down) or one row per item (check list).</summary>
    public class GH_ValueListAttributes : GH_Attributes<GH_ValueList>
    {
        private const float Row = 20;

        public GH_ValueListAttributes(GH_ValueList owner) : base(owner) { }

        private IList<GH_ValueListItem> Rows =>
            Owner.ListMode == GH_ValueListMode.CheckList ? (IList<GH_ValueListItem>)Owner.ListItems : new[] { Owner.FirstSelectedItem }.Where(i => i != null).ToList();

        protected override void Layout()
        {
            float width = Math.Max(60, Owner.ListItems.Select(i => TextWidth(i.Name)).DefaultIfEmpty(0).Max() + 40);
            Bounds = new RectangleF(Pivot.X, Pivot.Y, width, Math.Max(1, Rows.Count) * Row + 4);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects) return;
            using (var capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Normal))
                capsule.Render(graphics, Selected, Owner.Locked, false);
            var rows = Rows;
            for (int i = 0; i < rows.Count; i++)
            {
                var row = new RectangleF(Bounds.X + 4, Bounds.Y + 2 + i * Row, Bounds.Width - 12, Row);
                if (Owner.ListMode == GH_ValueListMode.CheckList)
                {
                    var box = new RectangleF(row.X, row.Y + 5, 10, 10);
                    graphics.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
                    if (rows[i].Selected) graphics.FillRectangle(Brushes.Black, box.X + 2, box.Y + 2, 6, 6);
                    row = new RectangleF(row.X + 14, row.Y, row.Width - 14, row.Height);
                }
                graphics.DrawString(rows[i].Name, GH_FontServer.StandardAdjusted, Brushes.Black, row, Grasshopper.GUI.GH_TextRenderingConstants.NearCenter);
            }
            RenderGrip(graphics, OutputGrip);
        }
    }

    /// <summary>The canvas look of a toggle: its value in a capsule.</summary>
    public class GH_BooleanToggleAttributes : GH_Attributes<GH_BooleanToggle>
    {
        public GH_BooleanToggleAttributes(GH_BooleanToggle owner) : base(owner) { }

        protected override void Layout() => Bounds = new RectangleF(Pivot.X, Pivot.Y, Math.Max(60, TextWidth(Owner.NickName) + 50), 22);

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects) return;
            var text = Owner.NickName + "  " + (Owner.Value ? "True" : "False");
            using (var capsule = GH_Capsule.CreateTextCapsule(GH_Convert.ToRectangle(Bounds), GH_Convert.ToRectangle(Bounds), Owner.Value ? GH_Palette.White : GH_Palette.Grey, text, 1, 3))
                capsule.Render(graphics, Selected, Owner.Locked, false);
            RenderGrip(graphics, OutputGrip);
        }
    }
}
