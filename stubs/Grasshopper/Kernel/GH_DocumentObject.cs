// Stand-in for Grasshopper (Grasshopper.Kernel: document objects, runtime messages, menus), written from the project's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Grasshopper.Kernel
{
    public enum GH_RuntimeMessageLevel { Blank = 0, Remark = 1, Warning = 10, Error = 20 }

    [Flags]
    public enum GH_Exposure { primary = 2, secondary = 4, tertiary = 8, quarternary = 16 }

    /// <summary>Where an object is in a solution.</summary>
    public enum GH_SolutionPhase { Blank, Collected, Computing, Computed, Failed }

    public interface IGH_DocumentObject
    {
        Guid ComponentGuid { get; }
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        string Category { get; }
        string SubCategory { get; }
        IGH_Attributes Attributes { get; set; }
        void CreateAttributes();
        GH_Document OnPingDocument();
    }

    public interface IGH_ActiveObject : IGH_DocumentObject
    {
        bool Locked { get; }
        GH_SolutionPhase Phase { get; set; }
        GH_RuntimeMessageLevel RuntimeMessageLevel { get; }
        IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
        void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text);
        void ExpireSolution(bool recompute);
        void ClearData();
        void CollectData();
        void ComputeData();
    }

    /// <summary>Anything that sits on the canvas: a name, a category, attributes and a document.</summary>
    public abstract class GH_DocumentObject : IGH_DocumentObject
    {
        protected IGH_Attributes m_attributes;

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
        }

        public abstract Guid ComponentGuid { get; }
        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;

        public IGH_Attributes Attributes
        {
            get => m_attributes;
            set => m_attributes = value;
        }

        public abstract void CreateAttributes();

        /// <summary>The document holding this object (for a parameter of a component: the component's document).</summary>
        public virtual GH_Document OnPingDocument()
        {
            if (Document != null) return Document;
            var parent = m_attributes?.Parent?.DocObject;
            return parent != null && !ReferenceEquals(parent, this) ? parent.OnPingDocument() : null;
        }

        internal GH_Document Document { get; set; }

        public virtual bool AppendMenuItems(ToolStripDropDown menu) => true;

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click) => Menu_AppendItem(menu, text, click, true, false);

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, bool enabled, bool @checked)
        {
            var item = new ToolStripMenuItem(text) { Enabled = enabled, Checked = @checked };
            if (click != null) item.Click += click;
            menu.Items.Add(item);
            return item;
        }

        public static void Menu_AppendSeparator(ToolStrip menu)
        {
            // Grasshopper adds no separator at the top or twice in a row.
            if (menu.Items.Count == 0 || menu.Items[menu.Items.Count - 1] is ToolStripSeparator) return;
            menu.Items.Add(new ToolStripSeparator());
        }

        public override string ToString() => Name;
    }

    /// <summary>A document object that takes part in solutions: it can be locked, expired, and it keeps runtime messages.</summary>
    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> _messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public bool Locked { get; }
        public GH_SolutionPhase Phase { get; set; } = GH_SolutionPhase.Blank;

        public virtual GH_RuntimeMessageLevel RuntimeMessageLevel =>
            _messages.Count == 0 ? GH_RuntimeMessageLevel.Blank : _messages.Max(m => m.Key);

        public virtual IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) =>
            _messages.Where(m => m.Key == level).Select(m => m.Value).ToList();

        /// <summary>Keeps a message shown on the object; the same text at the same level is kept once.</summary>
        public virtual void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            var entry = new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text);
            if (!_messages.Contains(entry)) _messages.Add(entry);
        }

        public virtual void ClearRuntimeMessages() => _messages.Clear();

        /// <summary>Marks this object and everything downstream as needing a new solution; with recompute the document solves again.</summary>
        public virtual void ExpireSolution(bool recompute)
        {
            var doc = OnPingDocument();
            if (doc != null) doc.ExpireDownstream(this);
            else ClearData();
            if (recompute) doc?.NewSolution(false);
        }

        /// <summary>Drops computed data and messages, as Grasshopper does when an object expires.</summary>
        public virtual void ClearData()
        {
            ClearRuntimeMessages();
            Phase = GH_SolutionPhase.Blank;
        }

        public abstract void CollectData();
        public abstract void ComputeData();
    }
}
