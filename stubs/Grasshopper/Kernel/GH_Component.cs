// Stand-in for Grasshopper (Grasshopper.Kernel.GH_Component: registration of parameters and the solve of a component), written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public interface IGH_Component : IGH_ActiveObject
    {
        GH_ComponentParamServer Params { get; }
        string Message { get; }
        /// <summary>
        /// This stub gives the property no setter, so it stays false. In Grasshopper a component's
        /// preview can be switched off, and this then reads true.
        /// </summary>
        bool Hidden { get; }
    }

    /// <summary>The inputs and outputs of a component.</summary>
    public class GH_ComponentParamServer
    {
        internal GH_ComponentParamServer(IGH_Component owner) { Owner = owner; }

        public IGH_Component Owner { get; }
        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();

        /// <summary>Adds an input at the end (index -1) or at an index.</summary>
        public bool RegisterInputParam(IGH_Param param, int index = -1) => Register(Input, param, index);

        public bool RegisterOutputParam(IGH_Param param, int index = -1) => Register(Output, param, index);

        private bool Register(List<IGH_Param> side, IGH_Param param, int index)
        {
            if (index < 0 || index > side.Count) side.Add(param);
            else side.Insert(index, param);
            param.Attributes = new GH_LinkedParamAttributes(param, Owner);
            return true;
        }

        /// <summary>Called after parameters were added or removed: gives each one its attributes on the component.</summary>
        public void OnParametersChanged()
        {
            foreach (var p in Input.Concat(Output))
                if (!(p.Attributes is GH_LinkedParamAttributes))
                    p.Attributes = new GH_LinkedParamAttributes(p, Owner);
        }
    }

    public abstract partial class GH_Component : GH_ActiveObject, IGH_Component
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
            CreateAttributes();
        }

        public GH_ComponentParamServer Params { get; }
        /// <summary>The text shown under the component.</summary>
        public string Message { get; set; }
        /// <summary>True when the component's preview is switched off.</summary>
        public bool Hidden { get; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }

        /// <summary>Draws the component's preview into a viewport (nothing unless the component draws).</summary>
        public virtual void DrawViewportWires(IGH_PreviewArgs args) { }

        public override void CreateAttributes() => m_attributes = new GH_ComponentAttributes(this);

        /// <summary>The component's messages and those of its parameters (e.g. a failed conversion of an input).</summary>
        public override IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) =>
            base.RuntimeMessages(level).Concat(Params.Input.Concat(Params.Output).SelectMany(p => p.RuntimeMessages(level).Select(m => p.NickName + ": " + m))).ToList();

        public override GH_RuntimeMessageLevel RuntimeMessageLevel =>
            Params.Input.Concat(Params.Output).Select(p => p.RuntimeMessageLevel).Concat(new[] { base.RuntimeMessageLevel }).Max();

        public override void ClearData()
        {
            base.ClearData();
            foreach (var p in Params.Input.Concat(Params.Output)) p.ClearData();
        }

        /// <summary>Collects every input from its sources or its own data.</summary>
        public override void CollectData()
        {
            foreach (var p in Params.Input) p.CollectData();
        }

        /// <summary>
        /// Solves the component as Grasshopper does: collects the inputs, calls BeforeSolveInstance, then
        /// SolveInstance once per combination of branches and items (longest list), then AfterSolveInstance,
        /// and keeps an exception thrown by a solve as an Error message.
        /// </summary>
        public override void ComputeData()
        {
            if (Phase == GH_SolutionPhase.Computing) return;
            Params.OnParametersChanged();
            ClearData();
            Phase = GH_SolutionPhase.Computing;
            if (Locked)
            {
                Phase = GH_SolutionPhase.Computed;
                return;
            }
            CollectData();
            BeforeSolveInstance();

            var missing = Params.Input.Where(p => !p.Optional && p.VolatileData.DataCount == 0).ToList();
            foreach (var p in missing)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {p.NickName} failed to collect data");
            if (missing.Count == 0)
            {
                var access = new GH_DataAccess(this);
                while (access.NextIteration())
                {
                    try
                    {
                        SolveInstance(access);
                    }
                    catch (Exception ex)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message);
                    }
                }
            }
            AfterSolveInstance();
            foreach (var p in Params.Output)
            {
                p.PostProcessData();
                p.Phase = GH_SolutionPhase.Computed;
            }
            Phase = RuntimeMessageLevel == GH_RuntimeMessageLevel.Error ? GH_SolutionPhase.Failed : GH_SolutionPhase.Computed;
        }

        public override string ToString() => Name;

        /// <summary>Registers the inputs of a component (GH_Component.GH_InputParamManager).</summary>
        public class GH_InputParamManager
        {
            private readonly GH_Component _owner;
            internal GH_InputParamManager(GH_Component owner) { _owner = owner; }

            public IGH_Param this[int index] => _owner.Params.Input[index];

            private int Add<P>(P param, string name, string nickname, string description, GH_ParamAccess access, params object[] defaults)
                where P : IGH_Param
            {
                param.Name = name;
                param.NickName = nickname;
                param.Description = description;
                param.Access = access;
                if (defaults.Length > 0) ((IGH_PersistentParam)param).SetPersistentData(defaults);
                _owner.Params.RegisterInputParam(param);
                return _owner.Params.Input.Count - 1;
            }

            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Number(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) => Add(new Param_Number(), name, nickname, description, access, @default);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Integer(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) => Add(new Param_Integer(), name, nickname, description, access, @default);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_String(), name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Boolean(), name, nickname, description, access);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_GenericObject(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Point(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Vector(), name, nickname, description, access);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Line(), name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Curve(), name, nickname, description, access);
            public int AddSurfaceParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Surface(), name, nickname, description, access);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Brep(), name, nickname, description, access);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Mesh(), name, nickname, description, access);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Colour(), name, nickname, description, access);
        }

        /// <summary>Registers the outputs of a component (GH_Component.GH_OutputParamManager).</summary>
        public class GH_OutputParamManager
        {
            private readonly GH_Component _owner;
            internal GH_OutputParamManager(GH_Component owner) { _owner = owner; }

            public IGH_Param this[int index] => _owner.Params.Output[index];

            private int Add(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name;
                param.NickName = nickname;
                param.Description = description;
                param.Access = access;
                _owner.Params.RegisterOutputParam(param);
                return _owner.Params.Output.Count - 1;
            }

            /// <summary>Switches the preview of an output off.</summary>
            public void HideParameter(int index) => _owner.HiddenOutputs.Add(index);

            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Number(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Integer(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_String(), name, nickname, description, access);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_GenericObject(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Point(), name, nickname, description, access);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Line(), name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Curve(), name, nickname, description, access);
            public int AddSurfaceParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Surface(), name, nickname, description, access);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Brep(), name, nickname, description, access);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Mesh(), name, nickname, description, access);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Colour(), name, nickname, description, access);
        }

        /// <summary>
        /// HideParameter fills this set. In this stub it records the index only and leaves the
        /// output parameter as it was. Grasshopper's HideParameter switches that output's preview
        /// off.
        /// </summary>
        internal HashSet<int> HiddenOutputs { get; } = new HashSet<int>();
    }
}
