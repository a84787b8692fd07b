/*
 * A Grasshopper component that collects four end rotational stiffness values and outputs them as a
 * list after validation. The values are KRyi, KRyj, KRzi and KRzj, for the start and end sides
 * about the element y and z axes. Each value defaults to 1, which means rigid, when its input is
 * empty. A negative value raises an error, and so does a combination that the flag checks reject.
 * Each value is classified as pin (0), fixed (1), relative (between 0 and 1) or absolute (above
 * 1). The classifications are then combined into one flag state for checking.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;

namespace EEL
{
    public class JointStiffnessComponent : GH_Component
    {
        public JointStiffnessComponent() : base(
            "EEL Joint Stiffness",
            "Joint Stiffness",
            "解析モデルの梁要素の材端回転剛性を設定するコンポーネント\n" +
            " 0.0           : ピン接合\n" +
            " 0.0 < p < 1.0 : 部材に対する回転剛性の割合\n" +
            " 1.0           : 剛接合\n" +
            " p > 1.0       : 回転剛性の直接指定",
            "EEL",
            "Model")
        { }

        /// <summary>
        /// コンポーネントのメニューにリファレンスへのリンクを作る
        /// </summary>
        /// <param name="menu"></param>
        /// <returns></returns>
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator((System.Windows.Forms.ToolStrip)menu);

            GH_DocumentObject.Menu_AppendItem((System.Windows.Forms.ToolStrip)menu, "Open EEL Official Document", new EventHandler(WebsiteController.OpenWebSiteMenu_OnClick));
            GH_DocumentObject.Menu_AppendItem((System.Windows.Forms.ToolStrip)menu, "Open EEL Component Index", new EventHandler(WebsiteController.OpenComponentIndexMenu_OnClick));
            GH_DocumentObject.Menu_AppendItem((System.Windows.Forms.ToolStrip)menu, "Open EEL Component Help", new EventHandler(WebsiteController.OpenJointStiffnessComponentHelpMenu_Onclick));
            return true;
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The inputs are registered in the order KRyi, KRyj, KRzi, KRzj. SolveInstance reads
            // them by index, and the output list keeps the same order.
            pManager.AddNumberParameter("KRyi", "KRyi[kNm/rad]",
                "始点側の要素座標系y軸回りの回転剛性\n" +
                "直接指定の場合の単位は kNm/rad です。",
                GH_ParamAccess.item);
            pManager.AddNumberParameter("KRyj", "KRyj[kNm/rad]",
                "終点側の要素座標系y軸回りの回転剛性\n" +
                "直接指定の場合の単位は kNm/rad です。",
                GH_ParamAccess.item);
            pManager.AddNumberParameter("KRzi", "KRzi[kNm/rad]",
                "始点側の要素座標系z軸回りの回転剛性\n" +
                "直接指定の場合の単位は kNm/rad です。",
                GH_ParamAccess.item);
            pManager.AddNumberParameter("KRzj", "KRzj[kNm/rad]",
                "終点側の要素座標系z軸回りの回転剛性\n" +
                "直接指定の場合の単位は kNm/rad です。",
                GH_ParamAccess.item);
            // Only the first three inputs are marked optional, so KRzj is the only input the
            // component requires.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("JointStiffness", "JointStiffness",
                "材端回転剛性情報\n" +
                "BeamElementコンポーネントのJointStiffnessインプットに接続してください。",
                GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // An empty optional input leaves its value at 1, which counts as fixed.
            double kRyi = 1;
            double kRyj = 1;
            double kRzi = 1;
            double kRzj = 1;
            DA.GetData(0, ref kRyi);
            DA.GetData(1, ref kRyj);
            DA.GetData(2, ref kRzi);
            DA.GetData(3, ref kRzj);
            var values = new List<double>() { kRyi, kRyj, kRzi, kRzj };

            // The negative-value check runs first, so the flag check only ever sees values of 0 or
            // more.
            if (!AreValuesInValidRange(values))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.MinusValueInput);
                return;
            }

            if (!IsValidInputValuesForMidas(values))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.PleaseFixInputValue);
                return;
            }

            // The output is always four values, in input order.
            DA.SetDataList(0, values);
        }

        private bool AreValuesInValidRange(IReadOnlyList<double> values)
        {
            // The list always holds four values here, so Min never runs on an empty sequence.
            return values.Min() >= 0;
        }

        private bool IsValidInputValuesForMidas(IReadOnlyList<double> values)
        {
            var types = values.Select(x => GetStiffnessType(x)).ToList();
            // The four classifications are OR-ed into one state. Because of this, the order of the
            // values does not matter; only which kinds of value are present.
            var state = types[0] | types[1] | types[2] | types[3];

            // The state is accepted outright only when it exactly equals Pin, Fix or PinAndFix.
            // For example, 0, 1, 1, 0 gives Pin|Fix.
            if (IsOnlyPinOrFixed(state))
            {
                return true;
            }
            else if ((state & JointStiffnessType.RelativeAndAbsoluteAreMixed) == JointStiffnessType.RelativeAndAbsoluteAreMixed)
            {
                // When this error is raised, SolveInstance also adds PleaseFixInputValue, so the
                // user sees both messages.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, EelErrorMessage.MixedRelativeAndAbsoluteValues);
                return false;
            }

            return true;
        }

        private bool IsOnlyPinOrFixed(JointStiffnessType type)
        {
            var allowTypes = new List<JointStiffnessType>(3)
            {
                JointStiffnessType.Pin,
                JointStiffnessType.Fix,
                JointStiffnessType.PinAndFix,
            };
            return allowTypes.Contains(type);
        }

        private JointStiffnessType GetStiffnessType(double value)
        {
            // These are exact floating-point comparisons, so a value like 0.9999999 is classed as
            // relative rather than fixed.
            if (value == 0) return JointStiffnessType.Pin;
            if (value == 1) return JointStiffnessType.Fix;
            if (0 < value && value < 1) return JointStiffnessType.Relative;
            return JointStiffnessType.Absolute;
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => Properties.Resources.EEL_jointstiffness;

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{F83A1629-030C-4B71-AB36-DB64E69C937E}");
    }
}
