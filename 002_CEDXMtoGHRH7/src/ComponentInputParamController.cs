/*
 * Wires a drop-down value list into a component input when that input has no source, placing it on
 * the canvas to the left of the input grip. A component creates the controller with its document,
 * attributes and parameter server, then calls AddParam with an input index and a parameter kind.
 * Only StructureTypeValueList is handled, so any other kind does nothing.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;

namespace CEDXMtoGH_RH7
{
    public class ComponentInputParamController
    {
        private GH_Document _ghDocument;
        private IGH_Attributes _attributes;
        private GH_ComponentParamServer _params;

        public ComponentInputParamController(GH_Document ghDocument, IGH_Attributes attribute,  GH_ComponentParamServer param)
        {
            _ghDocument = ghDocument;
            _attributes = attribute;
            _params = param;
        }

        public void AddParam(int inputParamIndex,  AutoGenerateInputParam paramType)
        {
            switch (paramType)
            {
                case AutoGenerateInputParam.StructureTypeValueList:
                    AddStructureTypeValueList(inputParamIndex);
                    break;
            }
        }

        /// <summary>
        /// Returns the pivot that moves the child so its output grip sits 30 units left of the
        /// parent's input grip. For example, an input grip at (400, 150) and an output grip at (80,
        /// 10) give (290, 140).
        /// </summary>
        private PointF GetAutoGenerateInputComponentPivot(PointF parentInputGrip, PointF childOutputGrip)
        {
            const int scrollBarWidth = 30;

            float offsetX = parentInputGrip.X - childOutputGrip.X - scrollBarWidth;
            float offsetY = parentInputGrip.Y - childOutputGrip.Y;
            return new PointF(offsetX, offsetY);
        }

        private void AddStructureTypeValueList(int inputParamIndex)
        {
            // An input that already has any source is left untouched, which makes repeated calls
            // before each solve harmless.
            if (_params.Input[inputParamIndex].SourceCount == 0)
            {
                // Lays out the owning component first so the input grip position read below is
                // current.
                _attributes.PerformLayout();
                var valueList = new GH_ValueList();

                valueList.NickName = "部材種別";
                valueList.ListMode = GH_ValueListMode.DropDown;
                valueList.ListItems.Clear();
                // The second argument of each item is the code emitted downstream. These codes
                // must match the element branches handled in BeamComponent.SolveInstance.
                valueList.ListItems.Add(new GH_ValueListItem("梁", "0"));
                valueList.ListItems.Add(new GH_ValueListItem("柱", "1"));
                valueList.ListItems.Add(new GH_ValueListItem("筋交い", "2"));
                valueList.ListItems.Add(new GH_ValueListItem("垂木", "3"));
                valueList.ListItems.Add(new GH_ValueListItem("根太", "4"));
                valueList.ListItems.Add(new GH_ValueListItem("間柱", "5"));
                valueList.ListItems.Add(new GH_ValueListItem("窓台・まぐさ", "6"));
                valueList.ListItems.Add(new GH_ValueListItem("基礎梁", "7"));
                valueList.ListItems.Add(new GH_ValueListItem("フーチング", "8"));

                // Attributes must exist and be laid out before OutputGrip and Bounds can be read
                // to compute the pivot.
                valueList.CreateAttributes();
                valueList.Attributes.PerformLayout();

                var newPivot = GetAutoGenerateInputComponentPivot(_params.Input[inputParamIndex].Attributes.InputGrip, valueList.Attributes.OutputGrip);
                newPivot.Y += valueList.Attributes.Bounds.Height / 2; // 現状 Import Component の引数数が2個で決め打ちのため、ペアリング時に高さをずらす
                valueList.Attributes.Pivot = newPivot;
                valueList.Attributes.ExpireLayout();


                // Only after the list is added to the document is it connected as a source.
                // CollectData then pulls its value into the input for the solve that is about to
                // run.
                _ghDocument.AddObject(valueList, false);
                _params.Input[inputParamIndex].AddSource(valueList);
                _params.Input[inputParamIndex].CollectData();
            }
        }
    }
}
