/*
 * Places a pre-filled GH_ValueList beside an unconnected input of a component and wires it in.
 * AddParam selects one of two builders by enum value. Each builder lays out the component, builds
 * and lays out the list to learn its grip and size, and computes a pivot from the two grips. It
 * then adds the list to the document, connects it as the input's source and collects its data. An
 * input that already has a source is left untouched, so repeated calls do not stack lists.
 */
using System.Drawing;

using Grasshopper.Kernel.Special;
using Grasshopper.Kernel;

namespace MgtToGH
{
    /// <summary>
    /// Holds the document, attributes and parameter server of one component; all three are set once
    /// in the constructor.
    /// </summary>
    public class ComponentInputParamController
    {
        /// <summary>
        /// Receives the new value lists.
        /// </summary>
        private GH_Document _ghDocument;
        /// <summary>
        /// Laid out before grips are read, so the input grip reflects the component's current
        /// position.
        /// </summary>
        private IGH_Attributes _attributes;
        /// <summary>
        /// Supplies the inputs addressed by index and wired to the new lists.
        /// </summary>
        private GH_ComponentParamServer _params;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ghDocument">Grasshopperのドキュメント</param>
        /// <param name="attribute">GH_Componentのインスタンスから取得したAttributes</param>
        /// <param name="param">GH_Componentから取得したコンポーネントに登録している入力、出力データ</param>
        public ComponentInputParamController(GH_Document ghDocument, IGH_Attributes attribute, GH_ComponentParamServer param)
        {
            this._ghDocument = ghDocument;
            this._attributes = attribute;
            this._params = param;
        }

        /// <summary>
        /// 取得したParamのサイドにValueListを追加する処理
        /// </summary>
        /// <param name="inputParamIndex">GH_Componentから取得したコンポーネントに登録している入力、出力データにアクセスするためのインデックス</param>
        /// <param name="paramType">サイドに追加したいArameter</param>
        public void AddParam(int inputParamIndex, AutoGenerateInputParam paramType)
        {
            // Enum values other than the two handled cases fall through and do nothing.
            switch (paramType)
            {
                case AutoGenerateInputParam.ElementTypeValueList:
                    AddElementTypeValueList(inputParamIndex);
                    break;
                case AutoGenerateInputParam.LoadCaseValueList:
                    AddLoadCaseValueList(inputParamIndex);
                    break;
            }
        }

        /// <summary>
        /// 取得したParamのサイドに追加したいArameterを表示するときの位置
        /// </summary>
        /// <param name="parentInputGrip">Parameterのインプット位置</param>
        /// <param name="childOutputGrip">追加したいArameterを生成して取得した生成したParameterのアウトプット位置</param>
        /// <returns>追加したいArameterを表示するときの位置</returns>
        private PointF GetAutoGenerateInputComponentPivot(PointF parentInputGrip, PointF childOutputGrip)
        {
            // The result moves the list so that its output grip lands 30 units left of the input
            // grip, at the same height. The list's output grip is taken as measured for its
            // current layout. Example: input grip (200, 100) and list output grip (80, 10) give a
            // pivot of (200 − 80 − 30, 100 − 10) = (90, 90).
            int componentMargin = 30;
            float x = parentInputGrip.X - childOutputGrip.X - componentMargin;
            float y = parentInputGrip.Y - childOutputGrip.Y;
            return new PointF(x, y);
        }

        /// <summary>
        /// 取得したParamのサイドに梁要素タイプを表示するValueListを追加する処理
        /// </summary>
        /// <param name="inputParamIndex">GH_Componentから取得したコンポーネントに登録している入力、出力データにアクセスするためのインデックス</param>
        private void AddElementTypeValueList(int inputParamIndex)
        {
            // Only an input with no wire gets a list, so existing connections are never replaced.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                var gh_valuelist = new GH_ValueList();
                gh_valuelist.NickName = "梁要素タイプ";
                gh_valuelist.ListItems.Clear();
                // Each item pairs a display name with its value, "0" to "3".
                gh_valuelist.ListItems.Add(new GH_ValueListItem("一般梁要素", "0"));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("トラス要素", "1"));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("引張専用要素", "2"));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("圧縮専用要素", "3"));
                // CheckList mode allows several items to be ticked. The first item is preselected,
                // so the list outputs a value as soon as it is wired.
                gh_valuelist.ListMode = GH_ValueListMode.CheckList;
                gh_valuelist.ListItems[0].Selected = true;
                // Attributes must exist and be laid out before OutputGrip and Bounds are read
                // below.
                gh_valuelist.CreateAttributes();
                gh_valuelist.Attributes.PerformLayout();

                var ghvl_pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, gh_valuelist.Attributes.OutputGrip);
                ghvl_pivot.Y += gh_valuelist.Attributes.Bounds.Height / 2;//パラメータの中間地点に合わせて表示させたいので、高さの半分を足してます。

                gh_valuelist.Attributes.Pivot = ghvl_pivot;
                // Marks the layout stale, so the new pivot is used the next time the list is
                // drawn.
                gh_valuelist.Attributes.ExpireLayout();

                // The list must be in the document before the input takes it as a source.
                _ghDocument.AddObject(gh_valuelist, false);
                _params.Input[inputParamIndex].AddSource(gh_valuelist);
                // Pulls the list's current selection into the input right away, instead of waiting
                // for the next solve.
                _params.Input[inputParamIndex].CollectData();
            }
        }

        /// <summary>
        /// 取得したParamのサイドに荷重ケース名を表示するValueListを追加する処理
        /// </summary>
        /// <param name="inputParamIndex">GH_Componentから取得したコンポーネントに登録している入力、出力データにアクセスするためのインデックス</param>
        private void AddLoadCaseValueList(int inputParamIndex)
        {
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                _attributes.PerformLayout();

                var gh_valuelist = new GH_ValueList();
                gh_valuelist.NickName = "荷重ケース名";
                gh_valuelist.ListItems.Clear();
                // Each value is wrapped in quotes because value-list values are evaluated as
                // expressions; quoting makes each one evaluate to the text itself.
                gh_valuelist.ListItems.Add(new GH_ValueListItem("DL", "\"DL\""));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("LL", "\"LL\""));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("WX", "\"WX\""));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("WY", "\"WY\""));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("EX", "\"EX\""));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("EY", "\"EY\""));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("SL", "\"SL\""));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("LL(forE)", "\"LL(forE)\""));
                gh_valuelist.ListItems.Add(new GH_ValueListItem("SL(forE)", "\"SL(forE)\""));
                // Unlike the element-type list, no list mode or preselection is set here, so
                // GH_ValueList defaults apply.
                gh_valuelist.CreateAttributes();
                gh_valuelist.Attributes.PerformLayout();

                // The half-height offset used for the element-type list is not applied here.
                gh_valuelist.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, gh_valuelist.Attributes.OutputGrip);

                gh_valuelist.Attributes.ExpireLayout();

                _ghDocument.AddObject(gh_valuelist, false);
                _params.Input[inputParamIndex].AddSource(gh_valuelist);
                _params.Input[inputParamIndex].CollectData();
            }
        }
    }
}
