using EEL.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;

namespace EEL.Utility
{
    /// <summary>
    /// Reads a CurveSetting produced by Intersect Curves and exposes its divided curves, joint
    /// types and joint stiffness as trees, one branch per original member curve.
    /// </summary>
    public class DeconstructCurveSettingComponent : GH_Component
    {
        /// <summary>
        /// Output GH_Curve
        /// </summary>
        public GH_Structure<GH_Curve> OutputGHCurves {get; set;}
          = new GH_Structure<GH_Curve>();

        /// <summary>
        /// Output GH_Number of JointType
        /// </summary>
        public GH_Structure<GH_Number> JointTypeGHNumbers {get; set;}
          = new GH_Structure<GH_Number>();

        /// <summary>
        /// Initializes a new instance of the DeconstructCurveSettingComponent class.
        /// </summary>
        public DeconstructCurveSettingComponent()
          : base("EEL Deconstruct Curve Setting", "Dec Curve Setting",
              "Intersect Curvesコンポーネントでの交差計算処理結果を取得するコンポーネント\n出力されるデータは線分ごとに階層に分かれています。",
              "EEL", "Utility")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("CurveSetting", "CS",
                "Intersect Curvesコンポーネントを接続してください。",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Crv", "Crv", "交差計算後の線分 [m]",
                GH_ParamAccess.tree);
            pManager.AddIntegerParameter("JointType", "JointType", "接合タイプ\n0:固-固\n1:ピン-固定\n2:固定-ピン\n3:ピン-ピン\n4:直接入力\nBeam ElementコンポーネントのJointTypeインプットに接続してください。",
                GH_ParamAccess.tree);
            pManager.AddNumberParameter("JointStiffness", "JointStiffness", "回転剛性の設定値\n 0.0           : ピン接合\n 0.0 < p < 1.0 : 部材に対する回転剛性の割合\n 1.0           : 剛接合\n p > 1.0       : 回転剛性の直接指定[kNm/rad]",
                GH_ParamAccess.tree);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // input
            CurveSetting curveSetting = new CurveSetting();
            // With no CurveSetting on the input the solve stops early, leaving the outputs empty
            // and keeping the curves from the previous solve for preview.
            if (!DA.GetData(0, ref curveSetting)) { return; }

            GH_Structure<GH_Curve> ghCurves = curveSetting.GetCurve();
            GH_Structure<GH_Number> ghJointTypes = curveSetting.GetJointTypes();

            // output
            DA.SetDataTree(0, ghCurves);
            // The JointType output is registered as an integer parameter but is fed a GH_Number
            // tree, so non-integer values depend on Grasshopper's number-to-integer conversion.
            DA.SetDataTree(1, ghJointTypes);
            DA.SetDataTree(2, curveSetting.GetJointStiffness());
            // These are kept so DrawViewportWires can draw the last solved curves; they are
            // replaced only on a successful solve.
            OutputGHCurves = ghCurves;
            JointTypeGHNumbers = ghJointTypes;
        }
    

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // A hidden component still previews while selected; a locked one never previews.
            if ((Hidden && !Attributes.Selected) || Locked)
            {
                return;
            }

            GH_Structure<GH_Curve> ghCurves = OutputGHCurves;
            for (int i = 0; i < ghCurves.PathCount; i++)
            {
                // Walks every item in every branch by path index, so branches of different lengths
                // are all drawn.
                for (int j = 0; j < ghCurves.get_DataList(i).Count; j++)
                {
                    args.Display.DrawCurve(ghCurves.Branches[i][j].Value,
                        Color.Black);
                }
            }
        }

        /// <summary>
        /// Gets the exposure of this component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon
        {
            get
            {
                return Resources.DeconstructCurveSetting;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("59A6426C-4E16-469B-97E5-58EDE6A5C525");
    }
}
