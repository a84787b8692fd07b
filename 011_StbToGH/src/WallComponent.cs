/*
 * Reads the walls of an ST-Bridge model and emits their points, surfaces, element names, concrete
 * strength, thickness, GUID and ID as data trees, one branch per emitted wall. The optional
 * integer Type input selects a mode: 1 emits only walls that have openings, adding their opening
 * IDs and rectangular opening surfaces, while any other value emits only walls without openings.
 * Before each solve, a wall-type value list is attached to input 1 through
 * ComponentInputParamController. Points and surfaces for every wall are computed up front by
 * RhinoConvert and looked up by wall index inside the loop.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using StbImporter;
using StbToGH.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Linq;
using StbImporter.Member;
using StbImporter.Model;
using Grasshopper;

namespace StbToGH
{
    public class WallComponent : GH_Component
    {
        public WallComponent() : base(
            "STB Wall", "Wall",
            "壁情報を出力するコンポーネント",
            "EEL", "STB Import")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("STB", "STB", "ST-Bridge情報\n" +
                "Importコンポーネントのアウトプットを接続してください。", GH_ParamAccess.item);

            pManager.AddIntegerParameter("Type", "Type", "壁タイプ", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Node", "Node", "壁を構成する節点 [m]", GH_ParamAccess.list);
            pManager.AddSurfaceParameter("Surface", "Surface", "壁形状を表すサーフェス [m]", GH_ParamAccess.list);
            pManager.AddTextParameter("ElementName", "ElementName", "符号名", GH_ParamAccess.list);
            pManager.AddTextParameter("MaterialName", "MaterialName", "材料名", GH_ParamAccess.list);
            pManager.AddNumberParameter("Thickness[mm]", "Thickness[mm]", "板厚 [mm]", GH_ParamAccess.list);
            pManager.AddTextParameter("GUID", "GUID", "付与されているGUID", GH_ParamAccess.list);
            pManager.AddIntegerParameter("ID", "ID", "壁ID", GH_ParamAccess.list);
            pManager.AddIntegerParameter("OpenID", "OpenID", "開口ID\n" +
                "開口付きの壁の場合に出力されます。", GH_ParamAccess.list);
            pManager.AddSurfaceParameter("OpenSurface", "OpenSurface", "開口形状を表すサーフェス　単位 : m\n" +
                "開口付きの壁の場合に出力されます。", GH_ParamAccess.tree);
        }

        /// <summary>
        /// Passes the active canvas document and this component's attributes and parameters to the
        /// controller so it can place the wall-type value list on input 1.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            var document = Instances.ActiveCanvas.Document;
            var paramController = new ComponentInputParamController(document, Attributes, Params);
            paramController.AddParam(1, AutoGenerateInputParam.WallTypeValueList);
        }

        /// <summary>
        /// Grasshopper calls this before SolveInstance, so the input-wiring step runs on every
        /// recompute.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            StBridge stBridge = null;
            if (!DA.GetData(0, ref stBridge)) return;

            // When input 1 is empty, GetData leaves type at 0, so the default mode emits walls
            // without openings.
            int type = 0;
            DA.GetData(1, ref type);
            bool isOpen = type == 1;

            var nodes = stBridge.Nodes;
            var stbWalls = stBridge.Members.Walls;
            var stbLists = stBridge.Sections;

            // With no wall collection the component only warns, and every output stays empty.
            if (stbWalls == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "壁は登録されていません。");
                return;
            }
            else
            {
                // Both lists follow stbWalls order, so index i pairs each wall with its own
                // geometry, even for walls that are skipped later.
                List<List<Point3d>> wallPtList = RhinoConvert.GetPoint3dOnPlateElement(nodes, stbWalls);
                List<List<Surface>> wallSurfaceList = RhinoConvert.ToSurface(nodes, stbWalls);
                // pathNum advances only when a wall is emitted, so branches run {0}, {1}, …
                // without gaps; if walls 0 and 2 are emitted and wall 1 is skipped, they land on
                // paths 0 and 1.
                int pathNum = 0;
                var nodeTree = new GH_Structure<GH_Point>();
                var surfaceTree = new GH_Structure<GH_Surface>();
                var elementNameTree = new GH_Structure<GH_String>();
                var matNameTree = new GH_Structure<GH_String>();
                var thickTree = new GH_Structure<GH_Number>();
                var rcTree = new GH_Structure<GH_String>();
                var idTree = new GH_Structure<GH_Integer>();
                var openIdTree = new GH_Structure<GH_Integer>();
                var openSurfaceTree = new GH_Structure<GH_Surface>();

                for (int i = 0; i < stbWalls.Count; i++)
                {
                    // Finds the RC wall section whose ID equals the wall's IDSection. ElementAt(0)
                    // throws if no section matches, and the cast throws if that section is not a
                    // Straight one.
                    var wall = (StbImporter.Section.RCWall.Straight)stbLists.RCWall.Where(x => x.ID == stbWalls[i].IDSection).ElementAt(0);
                    var depth = wall.Depth;

                    // Walls whose section depth is below 1.1 get no branch in any output.
                    if (depth < 1.1)
                    {
                        continue;
                    }
                    //開口付き壁として出力する場合
                    else if (isOpen && stbWalls[i].OpenID.Count() != 0)
                    {
                        // In this mode, walls without openings match neither branch and are left
                        // out entirely.
                        GH_Path p = new GH_Path(pathNum);
                        pathNum++;
                        //形状出力
                        nodeTree.AppendRange(wallPtList[i].Select(x => new GH_Point(x)), p);
                        surfaceTree.AppendRange(wallSurfaceList[i].Select(x => new GH_Surface(x)), p);
                        elementNameTree.Append(new GH_String(stbWalls[i].Name), p);
                        // The section's concrete strength string is what the MaterialName output
                        // carries.
                        matNameTree.Append(new GH_String(wall.StrengthConcrete), p);
                        thickTree.Append(new GH_Number(wall.Depth), p);
                        openIdTree.AppendRange(stbWalls[i].OpenID.Select(x => new GH_Integer(x)), p);
                        // rcTree feeds output 5, the GUID output.
                        rcTree.Append(new GH_String(stbWalls[i].GUID), p);
                        idTree.Append(new GH_Integer(stbWalls[i].ID), p);

                        //壁自身のノードからpointを作る
                        List<int> nodeIDs = stbWalls[i].NodeIdOrder.ToList();
                        // The wall plane takes its origin from the first node, points its X axis
                        // toward the second node, and uses the last node to fix the Y direction.
                        // Each lookup throws if a node ID is not found.
                        Node P0 = nodes.Where(x => x.ID == nodeIDs[0]).ElementAt(0);
                        Node P1 = nodes.Where(x => x.ID == nodeIDs[1]).ElementAt(0);
                        Node P2 = nodes.Where(x => x.ID == nodeIDs.Last()).ElementAt(0);
                        Point3d pt0 = RhinoConvert.ToPoint3d(P0, Setting.ScaleFactor);
                        Point3d pt1 = RhinoConvert.ToPoint3d(P1, Setting.ScaleFactor);
                        Point3d pt2 = RhinoConvert.ToPoint3d(P2, Setting.ScaleFactor);
                        Plane plane = new Plane(pt0, pt1, pt2);

                        //開口の形状データ格納
                        List<int> assignedOpenIds = stbWalls[i].OpenID.ToList();
                        var assignedOpens = new List<Open>();
                        for (int j = 0; j < assignedOpenIds.Count; j++)
                        {
                            // Each opening ID must match an entry in Members.Opens, or
                            // ElementAt(0) throws.
                            var assignedOpen = stBridge.Members.Opens.Where(x => x.ID == assignedOpenIds[j]).ElementAt(0);
                            assignedOpens.Add(assignedOpen);
                        }

                        //開口格納
                        for (int k = 0; k < assignedOpens.Count; k++)
                        {
                            //開口の中心位置を平面に格納
                            var positionX = assignedOpens[k].PositionX * Setting.ScaleFactor;
                            var positionY = assignedOpens[k].PositionY * Setting.ScaleFactor;
                            // Offsets are measured from the wall's first node along the plane
                            // axes. For example, PositionX 1500 and PositionY 900 give 1.5 m along
                            // X and 0.9 m along Y.
                            var moveVecX = plane.XAxis * positionX;
                            var moveVecY = plane.YAxis * positionY;
                            // Plane is a struct, so this copy is moved on its own, and every
                            // opening is offset from the untouched wall origin.
                            Plane openPlane = plane;
                            openPlane.Translate(moveVecX + moveVecY);

                            //開口のサーフェス格納
                            var width = assignedOpens[k].LengthX * Setting.ScaleFactor;
                            var height = assignedOpens[k].LengthY * Setting.ScaleFactor;
                            // This Rectangle3d constructor puts a corner at the plane origin, so
                            // the offset point is the rectangle's corner, and the rectangle
                            // extends width along X and height along Y.
                            var rect = new Rectangle3d(openPlane, width, height);
                            // Rectangle corners 0 to 3 run around the outline in order, giving a
                            // flat four-cornered NURBS patch.
                            var rectSurface = NurbsSurface.CreateFromCorners(rect.Corner(0), rect.Corner(1), rect.Corner(2), rect.Corner(3));

                            // All openings of one wall share branch p, which lines them up with
                            // that wall's entries in the other trees.
                            openSurfaceTree.Append(new GH_Surface(rectSurface), p);
                        }
                    }
                    //開口無し壁として出力する場合
                    else if (!isOpen && stbWalls[i].OpenID.Count() == 0)
                    {
                        // Walls emitted here add nothing to openIdTree or openSurfaceTree, so
                        // those outputs stay empty in this mode.
                        GH_Path p = new GH_Path(pathNum);
                        pathNum++;
                        //形状出力
                        nodeTree.AppendRange(wallPtList[i].Select(x => new GH_Point(x)), p);
                        surfaceTree.AppendRange(wallSurfaceList[i].Select(x => new GH_Surface(x)), p);
                        elementNameTree.Append(new GH_String(stbWalls[i].Name), p);
                        matNameTree.Append(new GH_String(wall.StrengthConcrete), p);
                        thickTree.Append(new GH_Number(wall.Depth), p);
                        rcTree.Append(new GH_String(stbWalls[i].GUID), p);
                        idTree.Append(new GH_Integer(stbWalls[i].ID), p);
                    }
                }

                // Output indices follow the registration order in RegisterOutputParams: node,
                // surface, name, material, thickness, GUID, ID, opening ID, opening surface.
                DA.SetDataTree(0, nodeTree);
                DA.SetDataTree(1, surfaceTree);
                DA.SetDataTree(2, elementNameTree);
                DA.SetDataTree(3, matNameTree);
                DA.SetDataTree(4, thickTree);
                DA.SetDataTree(5, rcTree);
                DA.SetDataTree(6, idTree);
                DA.SetDataTree(7, openIdTree);
                DA.SetDataTree(8, openSurfaceTree);
            }
        }

        protected override Bitmap Icon => Properties.Resources.stbWall;
        public override Guid ComponentGuid => new Guid("b7303df0-fad3-4ff1-a6e1-d8d34e2dc0a7");
    }
}
