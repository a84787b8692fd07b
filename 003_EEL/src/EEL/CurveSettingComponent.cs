/*
 * A Grasshopper component that gathers curves, a joint type, an assignment rule and optional
 * stiffness values into one CurveSetting. It outputs that object as a single item for the
 * Intersect Curves component. It does not divide or reparameterize the curves itself. Before each
 * solution it asks a controller to attach value-list inputs to JointType and JointTypeRule. After
 * a successful read it keeps a copy of the input curves, which it draws in black in the viewport.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace EEL
{
    /// <summary>
    /// 線分細分化コンポーネントと
    /// Intersect Curvesコンポーネントを
    /// 同時に設定するためのコンポーネント
    /// </summary>
    public class CurveSettingComponent : GH_Component
    {
        /// <summary>
        /// 入力された線分を保存しておく変数
        /// </summary>
        public List<Curve> InputCurves { get; private set; } = new List<Curve>();

        /// <summary>
        /// コンストラクタ
        /// 開発者がコンポーネントを追加編集しやすいように
        /// 引数をコードに直接埋め込んでいる
        /// </summary>
        public CurveSettingComponent() : base(
            "EEL Curve Setting",
            "Curve Setting",
            "Intersect Curvesコンポーネントで交差計算を行う線分の設定を行うコンポーネント",
            "EEL", "Utility")
        { }

        /// <summary>
        /// インプットを登録する
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Crvs", "Crvs", "設定を行う線分あるいは曲線 [m]", GH_ParamAccess.list);
            // Flatten merges all incoming branches into one list, so a single solve sees every
            // curve no matter how the input tree is structured.
            pManager[0].DataMapping = GH_DataMapping.Flatten;

            pManager.AddIntegerParameter("JointType", "JointType", "接合タイプ\n固-固, ピン-固定, 固定-ピン, ピン-ピン, 直接入力から選択してください。\n直接入力とした場合はJointStiffnessインプットに回転剛性を入力してください。", GH_ParamAccess.item);
            pManager[1].Optional = true;

            // The default 0 is the all-segments rule. SolveInstance treats 0 as "assign to all"
            // and any other value as "original ends only".
            pManager.AddIntegerParameter("JointTypeRule", "JointTypeRule", "接合タイプの割り当て方法\n分割後の全ての線分 : 分割処理後の線分ごとにJointTypeインプットで指定した材端条件が設定されます。\n元の線分の材端のみ : 分割前の線分の始点と終点にのみJointTypeインプットで指定した材端条件が設定されます。", GH_ParamAccess.item, 0);
            pManager[2].Optional = true;

            pManager.AddNumberParameter("JointStiffness", "JointStiffness", "回転剛性値 [kNm/rad]\nJointTypeを直接入力とした場合に使用します。\nJointStiffnessコンポーネントを接続してください。", GH_ParamAccess.list);
            pManager[3].Optional = true;
        }

        /// <summary>
        /// アウトプットを登録する
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Curve Setting", "CS", "Intersect Curvesコンポーネントに接続してください。", GH_ParamAccess.item);
        }

        /// <summary>
        /// JointType, JointTypeRuleインプットの入力用パラメータを自動生成する
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            var document = Instances.ActiveCanvas.Document;

            // Attaches value-list sources to input 1 (JointType) and input 2 (JointTypeRule) in
            // the active canvas document.
            var controller = new ComponentInputParamController(document, this.Attributes, this.Params);
            controller.AddParam(1, AutoGenerateInputParam.JointTypeValueList);
            controller.AddParam(2, AutoGenerateInputParam.JointTypeAssignmentTypeValueList);
        }

        /// <summary>
        /// ソリューションの実行前にインプットの自動生成を行う
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            // This runs before every solution, ahead of SolveInstance, so the value lists are set
            // up before the inputs are read.
            AddAutoGenerateInputs();
        }

        /// <summary>
        /// 指定されたデータアクセスオブジェクトの現在の内容を使用して、
        /// このコンポーネントインスタンスの初回かつ唯一の解を計算する
        /// </summary>
        /// <param name="DA">このコンポーネントインスタンスの入力および出力パラメータへのアクセスを提供するオブジェクト</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var curves = new List<Curve>();
            // If no curves arrive, nothing is output and InputCurves keeps the curves from the
            // previous successful run, so the preview keeps showing them.
            if (!DA.GetDataList(0, curves)) return;
            this.InputCurves = new List<Curve>(curves);

            int jointType = 0;
            // If JointType is not supplied it stays 0, which GetJointTypes treats as fixed at both
            // ends.
            DA.GetData(1, ref jointType);
            int fixRule = 0;
            DA.GetData(2, ref fixRule);
            bool setAll = fixRule == 0;
            var curveSetting = new CurveSetting(curves, jointType, setAll);

            var jsInputValues = new List<double>();
            bool inputExist = DA.GetDataList(3, jsInputValues);
            // Direct input (4) without stiffness values raises a warning and produces no output.
            // Stiffness values given with other joint types are still stored, but
            // GetJointStiffness ignores them.
            if ((jointType == 4) && !inputExist)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelErrorMessage.NotInputJointStiffness);
                return;
            }
            else if (inputExist)
            {
                // 値がなければ剛として扱う MidasAPIの仕様に従う
                curveSetting.JointStiffness = new JointStiffness(jsInputValues);
            }

            // The whole CurveSetting is passed downstream as one generic item.
            DA.SetData(0, curveSetting);
        }

        /// <summary>
        /// 入力された線分をビューポートに描画する
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Operator precedence makes this (Hidden and not selected) or Locked, so a hidden
            // component still draws its curves while it is selected.
            if (base.Hidden && !base.Attributes.Selected || Locked) return;
            var list = this.InputCurves;
            foreach (var crv in list)
            {
                args.Display.DrawCurve(crv, Color.Black);
            }
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Properties.Resources.CurveSetting;

        public override Guid ComponentGuid => new Guid("EB07B052-E80F-4C1D-9C04-93F3B8D35316");
    }
}
