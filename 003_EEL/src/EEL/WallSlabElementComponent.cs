using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino;
using static EEL.AssembleComponent;
using System.Linq;
using Grasshopper.GUI.Canvas;

namespace EEL
{
    public class WallSlabElementComponent : GH_Component
    {
        public WallSlabElementComponent() : base("EEL WallSlab Element", "WallSlab Element", "構造モデルのスラブあるいは壁をサーフェスデータから作成するコンポーネント\n"
            + "Solverコンポーネントでの応力解析には使用されません。", "EEL", "Model") { }
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenWallSlabElementComponentHelpMenu_Onclick);
            Menu_AppendItem(menu, "Open EEL Wall List Page", WebsiteController.OpenWallListPageMenu_Onclick);
            return true;
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Surface is the only list input and the only required one; indices 1 to 7 are made
            // optional below.
            pManager.AddSurfaceParameter("Surface", "Surface", "サーフェス [m]", GH_ParamAccess.list);
            pManager.AddTextParameter("ElementName", "ElementName", "WallListと対応させる壁名称", GH_ParamAccess.item);
            pManager.AddTextParameter("MaterialName", "MaterialName", "MaterialListと対応させる材料名称", GH_ParamAccess.item);
            pManager.AddIntegerParameter("ThickType", "ThickType", "板要素タイプ\n以下の2種類から選択してください。\nRC壁・スラブ\n木造壁・床\n" 
                + "Lineインプット接続時にValueListコンポーネントが自動生成されます。", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "Color", "モデルの表示色", GH_ParamAccess.item);
            pManager.AddTextParameter("Position", "Position", "断面配置位置\nCENTER:中心\nLEFT  :左寄せ\nRIGHT :右寄せ", GH_ParamAccess.item);
            pManager.AddTextParameter("Group", "Group", "グループ番号", GH_ParamAccess.item);
            pManager.AddTextParameter("UserText", "UserText", "ユーザーテキスト ( 任意のテキストを入力することができます。 )", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Wall Element", "Element", "部材モデル情報\nAssembleコンポーネントのElementインプットに接続してください。", GH_ParamAccess.item);
        }

        /// <summary>
        /// Indices 3 and 5 must stay aligned with ThickType and Position in RegisterInputParams.
        /// </summary>
        private void AddAutoGenerateInputs()
        {
            GH_Document doc = Grasshopper.Instances.ActiveCanvas.Document;

            var paramController = new ComponentInputParamController(doc, Attributes, Params);

            paramController.AddParam(3, AutoGenerateInputParam.WallSlabTypeValueList);
            paramController.AddParam(5, AutoGenerateInputParam.WallSlabPositionValueList);
        }

        protected override void BeforeSolveInstance()
        {
            AddAutoGenerateInputs();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Defaults used when an optional input is unconnected: ThickType 1, Position CENTER,
            // colour Aqua, and empty element name, material name, group and text.
            var walls = new List<Assemble_WallModel>();
            var srfs = new List<Surface>();
            var color = System.Drawing.Color.Aqua;
            var elementName = "";
            var materialName = "";
            var thickType = 1;
            var position = "CENTER";
            string group = string.Empty;
            var userText = "";

            // An empty or missing surface list returns before SetData, leaving the output without
            // data.
            if (!DA.GetDataList(0, srfs)) return;
            DA.GetData(1, ref elementName);
            DA.GetData(2, ref materialName);
            DA.GetData(3, ref thickType);
            DA.GetData(4, ref color);
            DA.GetData(5, ref position);
            DA.GetData(6, ref group);
            DA.GetData(7, ref userText);

            for (int mi = srfs.Count, mv = 0; mv < mi; mv++)
            {
                List<Line> lines = new List<Line>();
                Interval VInterval = new Interval();
                Interval HInterval = new Interval();
                List<Point3d> apoints = new List<Point3d>();

                // Domain(0) and Domain(1) are the surface's two parameter directions; pairing
                // their start and end values gives the four corner evaluations below.
                VInterval = srfs[mv].Domain(0);
                HInterval = srfs[mv].Domain(1);

                Point3d p1 = srfs[mv].PointAt(VInterval[0], HInterval[0]);
                Point3d p2 = srfs[mv].PointAt(VInterval[1], HInterval[0]);
                Point3d p3 = srfs[mv].PointAt(VInterval[0], HInterval[1]);
                Point3d p4 = srfs[mv].PointAt(VInterval[1], HInterval[1]);

                // Rounding to five decimals makes coordinates that differ only by floating-point
                // noise compare equal, so the sort falls through to its next key instead of
                // ordering by that noise.
                apoints.Add(new Point3d(Math.Round(p1.X, 5), Math.Round(p1.Y, 5), Math.Round(p1.Z, 5)));
                apoints.Add(new Point3d(Math.Round(p2.X, 5), Math.Round(p2.Y, 5), Math.Round(p2.Z, 5)));
                apoints.Add(new Point3d(Math.Round(p3.X, 5), Math.Round(p3.Y, 5), Math.Round(p3.Z, 5)));
                apoints.Add(new Point3d(Math.Round(p4.X, 5), Math.Round(p4.Y, 5), Math.Round(p4.Z, 5)));

                // Ordered by Z, then Y, then X. A wall with corners (0,0,0), (4,0,0), (0,0,3),
                // (4,0,3) sorts to exactly that order, so points 0 and 1 form the bottom edge and
                // 2 and 3 the top; a flat slab at Z = 3 spanning X 0–4 and Y 0–5 falls back to Y,
                // putting the Y = 0 edge first and the Y = 5 edge last.
                var sortPoints = apoints.OrderBy(p => p.Z).ThenBy(p => p.Y).ThenBy(p => p.X).ToList();

                // start joins the two lowest-ordered corners and end the two highest.
                Line start = new Line(sortPoints[0], sortPoints[1]);
                Line end = new Line(sortPoints[2], sortPoints[3]);

                // Pairing 0 with 3 and 1 with 2 gives the two diagonals in the examples above,
                // e.g. (0,0,0)–(4,0,3) and (4,0,0)–(0,0,3) for the wall.
                lines.Add(new Line(sortPoints[0], sortPoints[3]));
                lines.Add(new Line(sortPoints[1], sortPoints[2]));

                // The original surface travels with the derived lines, and each model repeats the
                // shared attribute values.
                walls.Add(new Assemble_WallModel(srfs[mv], lines, start, end, thickType, materialName, elementName, color, position, group, userText));
            }

            // One Assemble_Input holds all walls, so the item output carries a single object
            // however many surfaces came in.
            var input = new Assemble_Input()
            {
                Walls = walls,
            };
            DA.SetData(0, input);
        }
        public override GH_Exposure Exposure
        {
            // Places the component in the second section of its subcategory's ribbon panel.
            get { return GH_Exposure.secondary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.WallElement; }

        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{D6595D93-A7D2-49DE-A836-494E64342815}"); }
        }
    }
}
