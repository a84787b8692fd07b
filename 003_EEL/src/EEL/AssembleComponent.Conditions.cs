/*
 * Prepares the component's state for a solve by copying the attributes' radio-button choices into
 * view flags and the custom attributes' display condition into the shared data object. It also
 * resets every geometry, element, load and group list on that data object to a new empty list, and
 * adds two boolean toggle inputs before each solution. The attributes are read directly, so the
 * three helper methods can only run once the component's attributes have been created.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.Runtime;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Types;
using DATA;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;

namespace EEL
{
    public sealed partial class AssembleComponent : GH_Component
    {
        /// <summary>
        /// Maps the radio-button array by fixed position, index 0 to model_view through index 10 to
        /// bucklingLength_view, with index 11 setting IsPreviewElementType; the array therefore
        /// needs at least 12 entries or indexing throws.
        /// </summary>
        private void AssignRadioButtonStatus()
        {
            model_view = attributes.ModelRadioChecked[0];
            boundary_view = attributes.ModelRadioChecked[1];
            node_view = attributes.ModelRadioChecked[2];
            element_view = attributes.ModelRadioChecked[3];
            material_view = attributes.ModelRadioChecked[4];
            section_view = attributes.ModelRadioChecked[5];
            cordinate_view = attributes.ModelRadioChecked[6];
            render_view = attributes.ModelRadioChecked[7];
            load_view = attributes.ModelRadioChecked[8];
            floor_view = attributes.ModelRadioChecked[9];
            bucklingLength_view = attributes.ModelRadioChecked[10];
            IsPreviewElementType = attributes.ModelRadioChecked[11];
        }

        private void AssignConditionStatus()
        {
            // The cast throws if m_attributes is any other attribute type, so this component must
            // be using AssembleCustomAttributes.
            AssembleCustomAttributes AssembleCustomAttributes = (AssembleCustomAttributes)m_attributes;
            condition = AssembleCustomAttributes.Condition;
            co_length = condition.CoLength;
            fontSize = condition.FontSize;
            // This copies in the opposite direction, writing the component's sectionFile into the
            // condition instead of reading from it.
            condition.sectionFile = sectionFile;
            // A new preview state is built from the condition on every call and shared with data,
            // so data always sees the current scaling factor, base value and auto-scaling flag.
            LoadPreviewState = new LoadPreviewState(condition.LoadPreviewScalingFactor, condition.LoadPreviewBaseValue, condition.IsLoadAutoScaling);
            data.LoadPreviewState = LoadPreviewState;

            data.ColorSetting = condition.ColorSetting;

            data.AssembleCoLength = condition.CoLength;
            data.AssembleOffset = condition.Offset;
            data.AssembleFontSize = condition.FontSize;
            data.AssembleLoadRange = condition.LoadPreviewScalingFactor;

            canvasOwner = AssembleCustomAttributes.CanvasOwner;
        }

        /// <summary>
        /// Assigns new lists rather than clearing the old ones, so anything still holding the
        /// previous lists keeps their old contents.
        /// </summary>
        private void InitializeData()
        {
            data.nodes = new List<DATA.Node>();
            data.elements = new List<DATA.Element>();

            data.jointNodes = new List<DATA.Node>();
            data.jointElements = new List<DATA.Element>();
            data.wallelements = new List<DATA.WallElement>();
            data.floors = new List<DATA.Floor>();

            data.boundaries = new List<DATA.Boundary>();
            data.meshelements = new List<DATA.MeshElement>();
            data.springelements = new List<DATA.SpringElement>();

            data.sections = new List<DATA.Section>();
            data.materials = new List<DATA.Material>();

            data.points = new List<Point3d>();
            data.lines = new List<Rhino.Geometry.Line>();

            data.jointPoints = new List<Point3d>();
            data.jointLines = new List<Rhino.Geometry.Line>();

            data.MaterialList = new List<Material>();
            data.Fload = new List<Assemble_FLoad>();
            data.Uload = new List<Assemble_ULoad>();
            data.Pload = new List<Assemble_PLoad>();
            data.Presload = new List<Assemble_PresLoad>();

            data.LoadList = new List<Load>();
            data.SectionList = new List<Section>();
            data.WallList = new List<Wall>();
            data.JointList = new List<SteelJoint>();

            data.ThickList = new List<Thick>();

            data.GridXGroup = new List<Group>();
            data.GridYGroup = new List<Group>();
            data.FloorGroup = new List<Group>();
            data.StructureGroup = new List<Group>();
        }

        private void AddAutoGenerateInputs()
        {
            // Uses whichever document is on the active canvas, not a document found through this
            // component.
            GH_Document doc = Instances.ActiveCanvas.Document;
            ComponentInputParamController controller = new ComponentInputParamController(doc, Attributes, Params);
            // Puts the calculation lock toggle at input index 10 and the render lock toggle at
            // index 11.
            controller.AddParam(10, AutoGenerateInputParam.CalLockBooleanToggle);
            controller.AddParam(11, AutoGenerateInputParam.RenderLockBooleanToggle);
        }
        // 초기 진입
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }
    }
}
