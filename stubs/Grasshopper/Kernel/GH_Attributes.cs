// Stand-in for Grasshopper (Grasshopper.Kernel.GH_Attributes and Grasshopper.Kernel.Attributes: where an object sits on the canvas, how it is drawn and answers the mouse), written from the project's calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
    public interface IGH_Attributes
    {
        IGH_DocumentObject DocObject { get; }
        IGH_Attributes Parent { get; }
        RectangleF Bounds { get; }
        PointF Pivot { get; set; }
        PointF InputGrip { get; }
        PointF OutputGrip { get; }
        bool Selected { get; }
        void PerformLayout();
        void ExpireLayout();
        /// <summary>Draws the object with the canvas's Graphics on one channel (laying it out first when expired).</summary>
        void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel);
        GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e);
    }

    /// <summary>Attributes of an object of type T: its place (Pivot, Bounds), layout and drawing.</summary>
    public abstract class GH_Attributes<T> : IGH_Attributes where T : class, IGH_DocumentObject
    {
        private bool _layoutExpired = true;

        protected GH_Attributes(T owner) { Owner = owner; }

        public T Owner { get; }
        public IGH_DocumentObject DocObject => Owner;
        public virtual IGH_Attributes Parent { get; }
        public RectangleF Bounds { get; set; }
        public PointF Pivot { get; set; }
        /// <summary>
        /// There is no setter and nothing assigns this, so Selected is always false in this stub.
        /// In Grasshopper, Selected can be set and follows the canvas selection, so selected
        /// drawing never appears here.
        /// </summary>
        public bool Selected { get; }

        public virtual PointF InputGrip => new PointF(Bounds.Left, Bounds.Top + Bounds.Height / 2);
        public virtual PointF OutputGrip => new PointF(Bounds.Right, Bounds.Top + Bounds.Height / 2);

        public void PerformLayout()
        {
            Layout();
            _layoutExpired = false;
        }

        public void ExpireLayout() => _layoutExpired = true;

        protected virtual void Layout() => Bounds = new RectangleF(Pivot.X, Pivot.Y, 50, 20);

        public void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel)
        {
            if (_layoutExpired) PerformLayout();
            Render(canvas, canvas.Graphics, channel);
        }

        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }

        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;

        /// <summary>Width of a text in the font parameter names are drawn with.</summary>
        internal static float TextWidth(string text) => GH_FontServer.StringWidth(text, GH_FontServer.StandardAdjusted);

        internal static void RenderGrip(Graphics graphics, PointF grip)
        {
            var r = new RectangleF(grip.X - 4, grip.Y - 4, 8, 8);
            graphics.FillEllipse(Brushes.White, r);
            graphics.DrawEllipse(Pens.Black, r.X, r.Y, r.Width, r.Height);
        }

        /// <summary>A wire from a source's output grip to an input grip, as Grasshopper draws it.</summary>
        internal static void RenderWire(Graphics graphics, PointF from, PointF to, GH_ParamWireDisplay display)
        {
            if (display == GH_ParamWireDisplay.hidden) return;
            var colour = display == GH_ParamWireDisplay.faint ? Color.FromArgb(60, Color.Black) : Color.FromArgb(150, Color.Black);
            using (var pen = new Pen(colour, 3))
            {
                float dx = Math.Max(20, Math.Abs(to.X - from.X) / 2);
                graphics.DrawBezier(pen, from, new PointF(from.X + dx, from.Y), new PointF(to.X - dx, to.Y), to);
            }
        }
    }
}

namespace Grasshopper.Kernel.Attributes
{
    /// <summary>The attributes of a parameter that belongs to a component; its parent is the component's attributes.</summary>
    public class GH_LinkedParamAttributes : GH_Attributes<IGH_Param>
    {
        private readonly IGH_Component _component;

        public GH_LinkedParamAttributes(IGH_Param owner, IGH_Component component) : base(owner) { _component = component; }

        public override IGH_Attributes Parent => _component.Attributes ?? base.Parent;

        /// <summary>Places the parameter's zone (the component lays its parameters out).</summary>
        internal void Place(RectangleF bounds) => Bounds = bounds;
    }

    /// <summary>The attributes of a parameter standing on its own on the canvas.</summary>
    public class GH_FloatingParamAttributes : GH_Attributes<IGH_Param>
    {
        public GH_FloatingParamAttributes(IGH_Param owner) : base(owner) { }

        protected override void Layout() => Bounds = new RectangleF(Pivot.X, Pivot.Y, Math.Max(50, TextWidth(Owner.NickName) + 16), 20);

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects) return;
            using (var capsule = GH_Capsule.CreateTextCapsule(GH_Convert.ToRectangle(Bounds), GH_Convert.ToRectangle(Bounds), GH_Palette.Normal, Owner.NickName, 1, 3))
                capsule.Render(graphics, Selected, Owner.Locked, false);
            RenderGrip(graphics, InputGrip);
            RenderGrip(graphics, OutputGrip);
        }
    }

    /// <summary>
    /// The standard look of a component: inputs on the left, the name in the middle, outputs on the right,
    /// each parameter 20 units high; the Message under the box.
    /// </summary>
    public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
    {
        private const float ParamHeight = 20;
        private const float BodyWidth = 24;
        private RectangleF _body;

        public GH_ComponentAttributes(IGH_Component owner) : base(owner) { }

        protected override void Layout()
        {
            var inputs = Owner.Params.Input;
            var outputs = Owner.Params.Output;
            float inWidth = Math.Max(10, inputs.Select(p => TextWidth(p.NickName)).DefaultIfEmpty(0).Max() + 12);
            float outWidth = Math.Max(10, outputs.Select(p => TextWidth(p.NickName)).DefaultIfEmpty(0).Max() + 12);
            // Tall enough for the parameters and for the name, which is written upwards in the middle.
            float height = Math.Max(Math.Max(1, Math.Max(inputs.Count, outputs.Count)) * ParamHeight, TextWidth(Owner.NickName) + 10);
            _body = new RectangleF(Pivot.X + inWidth, Pivot.Y, BodyWidth, height);
            Bounds = new RectangleF(Pivot.X, Pivot.Y, inWidth + BodyWidth + outWidth, height);
            PlaceParams(inputs, Pivot.X, inWidth, height);
            PlaceParams(outputs, _body.Right, outWidth, height);
        }

        private void PlaceParams(System.Collections.Generic.List<IGH_Param> side, float x, float width, float height)
        {
            if (side.Count == 0) return;
            float h = height / side.Count;
            for (int i = 0; i < side.Count; i++)
            {
                if (!(side[i].Attributes is GH_LinkedParamAttributes linked))
                    side[i].Attributes = linked = new GH_LinkedParamAttributes(side[i], Owner);
                linked.Place(new RectangleF(x, Pivot.Y + i * h, width, h));
            }
        }

        /// <summary>Draws the wires into the inputs (Wires channel) and the component (Objects channel).</summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel == GH_CanvasChannel.Wires)
            {
                foreach (var input in Owner.Params.Input)
                    foreach (var source in input.Sources)
                        if (source.Attributes != null)
                            RenderWire(graphics, source.Attributes.OutputGrip, input.Attributes.InputGrip, input.WireDisplay);
            }
            else if (channel == GH_CanvasChannel.Objects)
            {
                RenderComponentCapsule(canvas, graphics, true, true, true, true, true, true);
            }
        }

        /// <summary>Draws the component's box, name, parameter grips and names, and its Message.</summary>
        protected void RenderComponentCapsule(GH_Canvas canvas, Graphics graphics, bool drawComponentBaseBox, bool drawComponentNameBox, bool drawJaggedEdges, bool drawParameterGrips, bool drawParameterNames, bool drawZuiElements)
        {
            var palette = Owner.Locked ? GH_Palette.Locked
                : Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Error ? GH_Palette.Error
                : Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Warning ? GH_Palette.Warning
                : GH_Palette.Normal;
            if (drawComponentBaseBox)
                using (var capsule = GH_Capsule.CreateCapsule(Bounds, palette))
                    capsule.Render(graphics, Selected, Owner.Locked, Owner.Hidden);
            if (drawComponentNameBox)
            {
                using (var capsule = GH_Capsule.CreateCapsule(_body, GH_Palette.Black))
                    capsule.Render(graphics, Selected, Owner.Locked, Owner.Hidden);
                var state = graphics.Save();
                graphics.TranslateTransform(_body.X + _body.Width / 2, _body.Y + _body.Height / 2);
                graphics.RotateTransform(-90);
                graphics.DrawString(Owner.NickName, GH_FontServer.StandardAdjusted, Brushes.White,
                    new RectangleF(-_body.Height / 2, -_body.Width / 2, _body.Height, _body.Width), GH_TextRenderingConstants.CenterCenter);
                graphics.Restore(state);
            }
            if (drawJaggedEdges)
            {
                using (var pen = new Pen(Color.FromArgb(80, Color.Black)) { DashStyle = DashStyle.Dot })
                {
                    // This stub marks a side without parameters with a straight dotted line, where
                    // Grasshopper draws a jagged edge.
                    if (Owner.Params.Input.Count == 0) graphics.DrawLine(pen, Bounds.Left, Bounds.Top, Bounds.Left, Bounds.Bottom);
                    if (Owner.Params.Output.Count == 0) graphics.DrawLine(pen, Bounds.Right, Bounds.Top, Bounds.Right, Bounds.Bottom);
                }
            }
            foreach (var p in Owner.Params.Input.Concat(Owner.Params.Output))
            {
                var a = p.Attributes;
                if (a == null) continue;
                bool isInput = Owner.Params.Input.Contains(p);
                if (drawParameterNames)
                {
                    var box = RectangleF.Inflate(a.Bounds, -5, 0);
                    graphics.DrawString(p.NickName, GH_FontServer.StandardAdjusted, Brushes.Black, box,
                        isInput ? GH_TextRenderingConstants.NearCenter : GH_TextRenderingConstants.FarCenter);
                }
                if (drawParameterGrips) RenderGrip(graphics, isInput ? a.InputGrip : a.OutputGrip);
            }
            if (drawZuiElements && !string.IsNullOrEmpty(Owner.Message))
            {
                var lines = Owner.Message.Split('\n').Length;
                var box = new RectangleF(Bounds.X, Bounds.Bottom + 2, Bounds.Width, lines * 12);
                graphics.DrawString(Owner.Message, GH_FontServer.StandardAdjusted, Brushes.Black, box, GH_TextRenderingConstants.CenterCenter);
            }
        }
    }
}
