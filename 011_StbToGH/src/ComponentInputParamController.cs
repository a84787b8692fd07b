/*
 * Adds a preset GH_ValueList to a component's input and wires it in when that input has no source
 * yet. AddParam dispatches on the requested list kind. Each builder lays out the host attributes
 * and creates the list with its items. It places the list left of the input grip, adds it to the
 * document, connects it and collects data so the new value is used immediately.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using System.Drawing;

namespace StbToGH
{
    public class ComponentInputParamController
    {
        /// <summary>
        /// The document receives the new list, the attributes are re-laid-out to get current grip
        /// positions, and the param server gives access to the input to wire.
        /// </summary>
        private GH_Document _ghDocument;
        private IGH_Attributes _attributes;
        private GH_ComponentParamServer _params;

        public ComponentInputParamController(
            GH_Document ghDocument,
            IGH_Attributes attribute,
            GH_ComponentParamServer param)
        {
            _ghDocument = ghDocument;
            _attributes = attribute;
            _params = param;
        }


        /// <summary>
        /// List kinds not handled by the switch are ignored, leaving the input untouched.
        /// </summary>
        public void AddParam(int inputParamIndex, AutoGenerateInputParam paramType)
        {
            switch (paramType)
            {
                case AutoGenerateInputParam.StructureTypeValueList:
                    AddStructureTypeValueList(inputParamIndex);
                    break;
                case AutoGenerateInputParam.WallTypeValueList:
                    AddWallTypeValueList(inputParamIndex);
                    break;
                case AutoGenerateInputParam.HorizontalGridValueList:
                    AddHorizontalGridValueList(inputParamIndex);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 自動挿入するInputComponentのPivotを求める
        /// </summary>
        /// <param name="parentInputGrip"></param>
        /// <param name="childOutputGrip"></param>
        /// <returns></returns>
        private PointF GetAutoGenerateInputComponentPivot(PointF parentInputGrip, PointF childOutputGrip)
        {
            //子Componentの右端と、親Componentのピンの間隔を開ける
            var offsetX = 30;
            //親Componentの左端と、子Componentの左端のx方向の距離を求める
            var x = parentInputGrip.X - childOutputGrip.X - offsetX;
            //親Componentの左端と、子Componentの左端のy方向の距離を求める。
            var y = parentInputGrip.Y - childOutputGrip.Y;
            // For example, an input grip at (200, 100) and a list output grip at (80, 40) give
            // (90, 60). This value is then used as the list's pivot.
            return new PointF(x, y);
        }

        private void AddStructureTypeValueList(int inputParamIndex)
        {
            // An input that already has any source is left alone, which makes repeated calls add
            // nothing.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                //アトリビュートに距離情報を教える
                _attributes.PerformLayout();

                var valueList = new GH_ValueList();
                valueList.NickName = "構造タイプ";
                // Check-list mode is used here and no item is preselected, unlike the other two
                // lists.
                valueList.ListMode = GH_ValueListMode.CheckList;
                valueList.ListItems.Clear();
                valueList.ListItems.Add(new GH_ValueListItem("柱", "0")); 
                valueList.ListItems.Add(new GH_ValueListItem("大梁", "1"));
                valueList.ListItems.Add(new GH_ValueListItem("鉛直ブレース", "2"));
                valueList.ListItems.Add(new GH_ValueListItem("小梁", "3"));
                valueList.ListItems.Add(new GH_ValueListItem("水平ブレース", "4"));

                // The values 100 and 101 select the foundation column and footing branches in the
                // consuming component.
                valueList.ListItems.Add(new GH_ValueListItem("基礎柱", "100"));
                valueList.ListItems.Add(new GH_ValueListItem("フーチング", "101"));


                valueList.CreateAttributes();
                valueList.Attributes.PerformLayout();

                PointF offsetPivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, valueList.Attributes.OutputGrip);
                //高さをリストの中央に揃える
                offsetPivot.Y = offsetPivot.Y + valueList.Attributes.Bounds.Height / 2;

                valueList.Attributes.Pivot = offsetPivot;
                valueList.Attributes.ExpireLayout();
                _ghDocument.AddObject(valueList, false, int.MaxValue);

                // Connecting the source and then collecting data lets the input read the list's
                // value in the solution being prepared.
                _params.Input[inputParamIndex].AddSource(valueList);
                _params.Input[inputParamIndex].CollectData();
            }
        }

        private void AddWallTypeValueList(int inputParamIndex)
        {
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                //アトリビュートに距離情報を教える
                _attributes.PerformLayout();

                var valueList = new GH_ValueList();
                valueList.NickName = "壁種別";
                valueList.ListItems.Clear();
                valueList.ListItems.Add(new GH_ValueListItem("開口なし", "0"));
                valueList.ListItems.Add(new GH_ValueListItem("開口あり", "1"));
                valueList.SelectItem(0);
                valueList.CreateAttributes();
                valueList.Attributes.PerformLayout();
                valueList.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, valueList.Attributes.OutputGrip);
                valueList.Attributes.ExpireLayout();
                _ghDocument.AddObject(valueList, false, int.MaxValue);

                _params.Input[inputParamIndex].AddSource(valueList);
                _params.Input[inputParamIndex].CollectData();
            }
        }

        private void AddHorizontalGridValueList(int inputParamIndex)
        {

            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                //アトリビュートに距離情報を教える
                _attributes.PerformLayout();

                var valueList = new GH_ValueList();
                valueList.NickName = "種別";
                valueList.ListItems.Clear();
                // The embedded quotes make each item's expression evaluate to the text X or Y
                // rather than a number.
                valueList.ListItems.Add(new GH_ValueListItem("X通り", "\"X\""));
                valueList.ListItems.Add(new GH_ValueListItem("Y通り", "\"Y\""));
                valueList.SelectItem(0);

                valueList.CreateAttributes();
                valueList.Attributes.PerformLayout();
                valueList.Attributes.Pivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, valueList.Attributes.OutputGrip);
                valueList.Attributes.ExpireLayout();
                _ghDocument.AddObject(valueList, false, int.MaxValue);

                _params.Input[inputParamIndex].AddSource(valueList);
                _params.Input[inputParamIndex].CollectData();
            }
        }
    }
}
