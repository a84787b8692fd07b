/*
 * Turns each pile of the imported model into line segments and returns them, with their labels, as
 * data trees in which branch {i} belongs to the i-th pile. RhinoConvert.ToLine builds the segments
 * from the pile, the node list and the pile product sections, and the start of the first segment
 * becomes the pile's point. Within each branch, lines and names hold one item per segment, while
 * point, structure type, position and GUID hold one item each.
 */
using Grasshopper.Kernel;
using StbToGH.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using StbImporter.Member;
using StbImporter.Model;
using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using StbImporter.Section;
using StbImporter.Section.PileProduct;
using StbToGH.Utility;

namespace StbToGH
{
    public class PileComponent : GH_Component
    {

        public PileComponent() : base("STB Pile", "Pile", "杭情報を出力するコンポーネント", "EEL", "STB Import")
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("STB", "STB", "ST-Bridge情報\nImportコンポーネントのSTBアウトプットを接続してください。", GH_ParamAccess.item);
            // Hides the incoming wire on the canvas; the data still flows through it.
            pManager[0].WireDisplay = GH_ParamWireDisplay.hidden;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "Point", "上杭・中杭・下杭のZ+側の節点 [m]", GH_ParamAccess.tree);
            pManager.AddLineParameter("Line", "Line", "部材線分 [m]", GH_ParamAccess.tree);
            pManager.AddTextParameter("ElementName", "ElementName", "符号名", GH_ParamAccess.tree);
            pManager.AddIntegerParameter("Structure Type", "Structure Type", "構造タイプ\n0 : 柱\n※EELの仕様上、柱として出力されます。", GH_ParamAccess.tree);
            pManager.AddTextParameter("Position", "Position", "線分に対する部材断面の配置位置\n全てCENTERで出力されます。\nEELに接続する場合はEEL BeamElementコンポーネントのPositionインプットに接続してください。", GH_ParamAccess.tree);
            pManager.AddTextParameter("GUID", "GUID", "部材に付与されているGUID", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            StbImporter.StBridge stbData = null;
            if (!DA.GetData(0, ref stbData)) return;

            IReadOnlyList<Node> stbNodes = stbData.Nodes;
            IReadOnlyList<Pile> stbPiles = stbData.Members.Piles;
            IReadOnlyList<PileProductAssembe> stbPileSections = stbData.Sections.PileProducts;

            // A missing pile list stops the solve with an error and sets no outputs.
            if (stbPiles == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "杭は登録されていません。");
                return;
            }

            List<List<Line>> linesContainer = stbPiles.Select(x => RhinoConvert.ToLine(x, stbNodes, stbPileSections)).ToList();
            // Takes the start of each pile's first segment as that pile's single point.
            List<Point3d> pts = linesContainer.Select(x => x[0].From).ToList();

            GH_Structure<GH_Point> ptsTree = new GH_Structure<GH_Point>();
            GH_Structure<GH_Line> lines = new GH_Structure<GH_Line>();
            GH_Structure<GH_String> elementNames = new GH_Structure<GH_String>();
            GH_Structure<GH_Integer> structuralTypes = new GH_Structure<GH_Integer>();
            GH_Structure<GH_String> positions = new GH_Structure<GH_String>();
            GH_Structure<GH_String> guids = new GH_Structure<GH_String>();

            for (int i = 0; i < stbPiles.Count; i++)
            {
                // Branch {i} matches the pile's index in stbPiles, so every tree lines up with the
                // model's pile order.
                GH_Path path = new GH_Path(i);
                GH_Point pt = new GH_Point(pts[i]);
                IEnumerable<GH_Line> ghLines = linesContainer[i].Select(x => new GH_Line(x));
                // The pile name is repeated once per segment so that names line up item by item
                // with lines; a pile split into three segments gives three lines and three names
                // in its branch.
                IEnumerable<GH_String> names = Enumerable.Repeat(new GH_String(stbPiles[i].Name), linesContainer[i].Count);
                IEnumerable<int> types = Enumerable.Repeat(0, linesContainer[i].Count);
                // Position, GUID, type and point are one item per branch, not one per segment, and
                // the type is always 0, which the output description lists as column.
                positions.Append(new GH_String("CENTER"), path);
                guids.Append(new GH_String(stbPiles[i].GUID), path);
                structuralTypes.Append(new GH_Integer(0), path);
                ptsTree.Append(pt, path);
                lines.AppendRange(ghLines, path);
                elementNames.AppendRange(names, path);
            }
            DA.SetDataTree(0, ptsTree);
            DA.SetDataTree(1, lines);
            DA.SetDataTree(2, elementNames);
            DA.SetDataTree(3, structuralTypes);
            DA.SetDataTree(4, positions);
            DA.SetDataTree(5, guids);
        }

        protected override Bitmap Icon => Resources.stbPile;

        public override Guid ComponentGuid => new Guid("387520f4-653f-42b1-9082-3cdf80f0f580");
    }
}
