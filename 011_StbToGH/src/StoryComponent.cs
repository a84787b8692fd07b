/*
 * Exposes the story levels of an imported ST-Bridge model as two Grasshopper list outputs. The
 * outputs are each story's height divided by 1000 and the story names. The model arrives through
 * the single generic input, and if nothing usable is connected the solve stops before either
 * output is set.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using StbImporter;
using System.Linq;
using StbToGH.Utility;

namespace StbToGH
{
    public class StoryComponent : GH_Component
    {
        public StoryComponent() : base(
            "STB Story", "Story",
            "層情報を出力するコンポーネント",
            "EEL", "STB Import")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("STB", "STB", "ST-Bridge情報\n" +
                "Importコンポーネントのアウトプットを接続してください。", GH_ParamAccess.item);
            pManager[0].WireDisplay = GH_ParamWireDisplay.faint;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("FloorList", "FloorList", "層のZ座標値 [m]\n" +
                "EELに接続する場合はEEL AssembleコンポーネントのFloorListインプットに接続してください。", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "Name", "層名称", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            StBridge stBridge = null;
            // GetData returns false when input 0 has no value, and returning here leaves both
            // outputs empty for this solve.
            if (!DA.GetData(0, ref stBridge)) return;
            var stbStory = stBridge.Stories;
            // Dividing by 1000 gives the metre values the FloorList output describes; for example,
            // 3500 becomes 3.5.
            var storyHeights = stbStory.GetHeights().Select(x => x / 1000);
            var storyNames = stbStory.GetNames();

            // The Select above is lazy, so the division runs here, when SetDataList enumerates the
            // heights.
            DA.SetDataList(0, storyHeights);
            DA.SetDataList(1, storyNames);
        }

        protected override Bitmap Icon => Properties.Resources.stbStory;
        public override Guid ComponentGuid => new Guid("171e7fd9-81e8-40a0-ae64-4a31b5216667");
    }
}
