// Stand-in for Grasshopper (Grasshopper.Kernel: parameters, their sources and data collection), written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item = 0, list = 1, tree = 2 }

    public enum GH_DataMapping { None = 0, Flatten = 1, Graft = 2 }

    public enum GH_ParamWireDisplay { faint = 1, hidden = 2 }

    public interface IGH_Param : IGH_ActiveObject
    {
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        GH_DataMapping DataMapping { get; set; }
        bool Simplify { get; set; }
        GH_ParamWireDisplay WireDisplay { get; set; }
        IList<IGH_Param> Sources { get; }
        IList<IGH_Param> Recipients { get; }
        int SourceCount { get; }
        IGH_Structure VolatileData { get; }
        void AddSource(IGH_Param source);
        void RemoveSource(IGH_Param source);
        void RemoveAllSources();
        /// <summary>Puts data straight into the parameter's data (used for outputs).</summary>
        void AddVolatileData(GH_Path path, int index, object data);
        void AddVolatileDataList(GH_Path path, System.Collections.IEnumerable list);
        /// <summary>Applies the parameter's Flatten/Graft/Simplify to its data, as after a solve.</summary>
        void PostProcessData();
    }

    /// <summary>A parameter holding goo of type T: it collects its sources' data, converted to T.</summary>
    public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param where T : class, IGH_Goo
    {
        private readonly List<IGH_Param> _sources = new List<IGH_Param>();
        private readonly List<IGH_Param> _recipients = new List<IGH_Param>();
        protected GH_Structure<T> m_data = new GH_Structure<T>();

        protected GH_Param(string name, string nickname, string description, string category, string subCategory, GH_ParamAccess access)
            : base(name, nickname, description, category, subCategory)
        {
            Access = access;
        }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public GH_DataMapping DataMapping { get; set; }
        public bool Simplify { get; set; }
        public GH_ParamWireDisplay WireDisplay { get; set; }
        public string TypeName => typeof(T).Name.Replace("GH_", "").Replace("IGoo", "Data");

        public IList<IGH_Param> Sources => _sources;
        public IList<IGH_Param> Recipients => _recipients;
        public int SourceCount => _sources.Count;

        public GH_Structure<T> VolatileData => m_data;
        IGH_Structure IGH_Param.VolatileData => m_data;

        public void AddSource(IGH_Param source)
        {
            if (source == null || _sources.Contains(source)) return;
            _sources.Add(source);
            if (!source.Recipients.Contains(this)) source.Recipients.Add(this);
        }

        public void RemoveSource(IGH_Param source)
        {
            _sources.Remove(source);
            source?.Recipients.Remove(this);
        }

        public void RemoveAllSources()
        {
            foreach (var s in _sources.ToList()) RemoveSource(s);
        }

        public override void CreateAttributes() => m_attributes = new GH_FloatingParamAttributes(this);

        public override void ClearData()
        {
            base.ClearData();
            m_data.Clear();
        }

        /// <summary>Converts one value to T as this parameter does; null when it can't.</summary>
        protected virtual T Convert(object data)
        {
            if (data == null) return null;
            if (data is T same) return same;
            var goo = GooConversion.GooFor(typeof(T)) as T;
            if (goo != null && goo.CastFrom(data)) return goo;
            return null;
        }

        public void AddVolatileData(GH_Path path, int index, object data)
        {
            var branch = m_data.EnsurePath(path);
            var goo = ConvertReporting(data);
            if (index < 0 || index >= branch.Count) branch.Add(goo);
            else branch[index] = goo;
        }

        public void AddVolatileDataList(GH_Path path, System.Collections.IEnumerable list)
        {
            var branch = m_data.EnsurePath(path);
            if (list == null) return;
            foreach (var item in list) branch.Add(ConvertReporting(item));
        }

        private T ConvertReporting(object data)
        {
            var goo = Convert(data);
            if (goo == null && data != null)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    $"Data conversion failed from {Describe(data)} to {TypeName}");
            return goo;
        }

        internal static string Describe(object data) =>
            data is IGH_Goo g ? g.TypeName : data.GetType().Name;

        /// <summary>The data this parameter holds when nothing is wired to it (none for a plain parameter).</summary>
        protected virtual GH_Structure<T> LocalData => null;

        /// <summary>Gathers the data of every source (or the local data when there is none), converted to T.</summary>
        public override void CollectData()
        {
            m_data.Clear();
            ClearRuntimeMessages();
            if (_sources.Count > 0)
            {
                foreach (var source in _sources)
                {
                    // An upstream object not solved yet in this solution is solved first.
                    var upstream = GH_Document.TopLevel(source);
                    if (upstream.Phase == GH_SolutionPhase.Blank) upstream.ComputeData();
                    var data = source.VolatileData;
                    for (int i = 0; i < data.PathCount; i++)
                    {
                        var branch = m_data.EnsurePath(data.Paths[i]);
                        foreach (var item in data.get_Branch(i)) branch.Add(ConvertReporting(item));
                    }
                }
            }
            else if (LocalData != null)
            {
                for (int i = 0; i < LocalData.PathCount; i++)
                    m_data.AppendRange(LocalData.get_DataList(i).Select(ConvertReporting), LocalData.Paths[i]);
            }
            PostProcessData();
            Phase = GH_SolutionPhase.Collected;
        }

        /// <summary>Applies Flatten or Graft, then Simplify, to the data.</summary>
        public void PostProcessData()
        {
            if (DataMapping == GH_DataMapping.Flatten)
            {
                var all = m_data.Branches.SelectMany(b => b).ToList();
                m_data.Clear();
                m_data.AppendRange(all, new GH_Path(0));
            }
            else if (DataMapping == GH_DataMapping.Graft)
            {
                var grafted = new GH_Structure<T>();
                for (int p = 0; p < m_data.PathCount; p++)
                {
                    var branch = m_data.get_DataList(p);
                    for (int i = 0; i < branch.Count; i++) grafted.Append(branch[i], m_data.Paths[p].AppendElement(i));
                }
                m_data.Clear();
                for (int p = 0; p < grafted.PathCount; p++) m_data.AppendRange(grafted.get_DataList(p), grafted.Paths[p]);
            }
            if (Simplify && m_data.PathCount > 0)
            {
                // Drops the leading indices shared by every path, keeping at least one index.
                int shared = 0;
                int shortest = m_data.Paths.Min(p => p.Length);
                while (shared < shortest - 1 && m_data.Paths.All(p => p[shared] == m_data.Paths[0][shared])) shared++;
                if (m_data.PathCount == 1) shared = Math.Max(0, m_data.Paths[0].Length - 1);
                if (shared > 0)
                {
                    var paths = m_data.Paths.ToList();
                    var branches = m_data.Branches.ToList();
                    m_data.Clear();
                    for (int p = 0; p < paths.Count; p++) m_data.AppendRange(branches[p], paths[p].Skip(shared));
                }
            }
        }

        /// <summary>A parameter on its own solves by collecting its sources.</summary>
        public override void ComputeData()
        {
            if (Locked) { m_data.Clear(); Phase = GH_SolutionPhase.Computed; return; }
            CollectData();
            Phase = GH_SolutionPhase.Computed;
        }

        public override string ToString() => $"{NickName} ({TypeName})";
    }

    /// <summary>A parameter that can hold data of its own; the host gives an input a value through it.</summary>
    public interface IGH_PersistentParam
    {
        bool SetPersistentData(params object[] values);
    }

    /// <summary>A parameter that can also hold data of its own (values typed in, or a default), used when nothing is wired to it.</summary>
    public abstract class GH_PersistentParam<T> : GH_Param<T>, IGH_PersistentParam where T : class, IGH_Goo
    {
        private readonly GH_Structure<T> _persistent = new GH_Structure<T>();

        protected GH_PersistentParam(string name, string nickname, string description, string category, string subCategory, GH_ParamAccess access = GH_ParamAccess.item)
            : base(name, nickname, description, category, subCategory, access) { }

        protected override GH_Structure<T> LocalData => _persistent;

        /// <summary>Replaces the parameter's own data with these values, converted to T.</summary>
        public bool SetPersistentData(params object[] values)
        {
            _persistent.Clear();
            foreach (var v in values)
            {
                var goo = Convert(v);
                if (goo == null) return false;
                _persistent.Append(goo, new GH_Path(0));
            }
            return true;
        }
    }
}
