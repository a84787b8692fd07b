/*
 * Previews a filtered structural model in the Rhino viewport, taking an assembled model object and
 * optional attribute filters. SolveInstance clears the collections that only grow, reads the
 * radio-button states, and filters mesh elements. It then runs SetProperty, SetDisplay,
 * DrawCordinate, the three load builders and Render, which fill instance fields that
 * DrawViewportWires reads on every redraw. Order matters: SetProperty publishes member colors that
 * later filter calls receive, SetDisplay builds the node points and preview-number sets the load
 * builders test, and DrawCordinate fills the matrices DrawUload and Render use. Many results are
 * also assigned back onto the model object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.Canvas.Space;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.UI.Gumball;
using NurbsCurve = Rhino.Geometry.NurbsCurve;
using MATRIX;
using Mesh = Rhino.Geometry.Mesh;
using Matrix = MATRIX.Matrix;
using GH_IO.Serialization;

using static EEL.AssembleComponent;


namespace EEL
{
    /// <summary>
    /// All preview state lives in instance fields. Each solve rebuilds them and DrawViewportWires
    /// only reads them, so any list drawn in the viewport keeps whatever the last completed solve
    /// left in it. No output parameters are registered, so the component's visible effect is the
    /// viewport preview and the fields written back onto the model object.
    /// </summary>
    public sealed class ModelViewComponent : GH_Component
    {
        /// <summary>
        /// Replaced on every solve by the wrapped value of the Model input. The initial empty
        /// instance only matters for redraws before the first solve. Because the assignment uses
        /// "as", a wrapped value of another type leaves this null, and every later step that
        /// dereferences it would throw.
        /// </summary>
        private DATA.Data data = new DATA.Data();

        //ビューのオン、オフをするときに使うBool
        bool model_view = true;
        /// <summary>
        /// These flags are overwritten at the start of each solve from the attribute radio buttons,
        /// and each one gates its own drawing block in DrawViewportWires. spring_view and
        /// joint_view are not assigned by AssignRadioButtonStatusToMembers, so they keep their
        /// initial values.
        /// </summary>
        bool node_view;
        bool element_view;
        bool spring_view;
        bool material_view;
        bool section_view;
        bool boundary_view;
        bool bucklingLength_view;
        bool floor_view;
        bool cordinate_view;
        bool render_view;
        bool load_view;
        bool joint_view = true;
        GHtoMIDASCondition condition;

        int SectionCount;
        string path = "";

        /// <summary>
        /// Divisor that turns wall thicknesses into model units in Render. For example, a wall
        /// thickness of 200 becomes 0.2, so a CENTER wall gets faces 0.1 on each side of its
        /// surface.
        /// </summary>
        double dimension = 1000;
        /// <summary>
        /// Copied from the model's AssembleOffset in AssignDisplayStatusToMember on every solve.
        /// </summary>
        double offset;

        //GH設定値
        double co_length = 0.1;
        /// <summary>
        /// Label height in screen pixels. Each text draw divides it by the viewport's
        /// pixels-per-unit at the label point, so labels keep the same on-screen size while
        /// zooming. For example, 13 at 100 pixels per unit gives a world height of 0.13.
        /// </summary>
        double fontSize = 13.0;
        /// <summary>
        /// Replaced from the model each solve. DrawPload copies it into a local span value.
        /// </summary>
        double LoadRange = 0.1;
        bool outputFlag;

        //ModelViewCustomAttribute用のプロパティ 
        private ModelViewCustomAttribute attributes;

        //GH初期化
        public ModelViewComponent()
          : base("EEL Model View", "Model View", "フィルタリングを行った構造モデルを表示するコンポーネント", "EEL", "View")
        {
        }



        /// <summary>
        /// Adds a separator and three help links after the standard items. Returning true tells
        /// Grasshopper the menu was built.
        /// </summary>
        public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
            GH_DocumentObject.Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenModelViewComponentHelpMenu_Onclick);

            return true;
        }


        /// <summary>
        /// Input 0 is the model as a single generic item, and input 1 is the filter list.
        /// SolveInstance reads them by these indices, so reordering them here would break the
        /// reads. Both nicknames carry the same run of leading spaces.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string titleEmptySpace = "             ";
            pManager.AddGenericParameter("Model", titleEmptySpace + "Model", "モデル情報\nAssembleコンポーネントのModelアウトプットを接続してください。", GH_ParamAccess.item);

            pManager.AddGenericParameter("Filters", titleEmptySpace + "Filters", "FilterコンポーネントのFilterアウトプットを接続してください。\n" +
                                                                     "複数入力された場合は全ての条件を満たす部材のみが表示されます。", GH_ParamAccess.list);
            // With no filters connected, the filter list stays empty. Every filtering loop starts
            // with true and ANDs over zero filters, so all elements are kept.
            pManager[1].Optional = true;
        }

        /// <summary>
        /// Intentionally empty: the component has no outputs.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {

        }

        /// <summary>
        /// Steps run in a fixed order, because each builder relies on fields that earlier builders
        /// filled in the same solve.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Render and SetProperty only ever Add to these collections. Without this reset, every
            // solve would append a second copy of each member under the same paths.
            InitializeMembers();
            // Reads the view flags before the model is fetched. An early return below therefore
            // still leaves the flags matching the attribute buttons.
            AssignRadioButtonStatusToMembers();

            //モデル情報の取得
            GH_ObjectWrapper modelWrapper = new GH_ObjectWrapper();
            // Stops when the Model input has no data. The collections cleared above stay empty,
            // but the preview lists that SetDisplay fills keep the previous solve's contents, so
            // the viewport can still show the old model.
            if (!DA.GetData(0, ref modelWrapper))
            {
                return;
            }
            // If the wrapped value is not a DATA.Data, the cast leaves data null.
            if (modelWrapper != null)
            {
                data = modelWrapper.Value as DATA.Data;
            }

            //フィルターの取得
            List<AttributeFilter> filters = new List<AttributeFilter>();
            // When no filters are connected, the return value is ignored and the list stays empty.
            DA.GetDataList(1, filters);
            // Stored in a field because every filtering loop in SetDisplay, DrawCordinate and
            // Render reads it, not this local.
            _AttributeFilters = filters;

            //Assembleコンポーネント以外からの接続をチェック
            Guid sourceGuid = Params.Input[0].Sources[0].Attributes.Parent.DocObject.ComponentGuid;
            if (sourceGuid != new Guid("{B6DDDFEC-B31B-49F5-AD30-EF188B28B35F}"))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ModelインプットはEEL AssembleコンポーネントのModelアウトプットを接続してください。");
                return;
            }
            // The display settings are read from the model of this solve.
            AssignDisplayStatusToMember();

            //メッシュ要素のフィルタリング
            List<DATA.MeshElement> meshElements = data.meshelements;
            // The three lists grow together for each kept element, so index i refers to the same
            // element in all of them. DrawViewportWires relies on this when it pairs meshes[i]
            // with FilteredMeshElements[i]. This also requires data.meshes and data.meshesColor to
            // be at least as long as data.meshelements.
            List<Mesh> filteredMeshes = new List<Mesh>();
            List<Color> filteredMeshesColor = new List<Color>();
            List<DATA.MeshElement> filteredMeshElements = new List<DATA.MeshElement>();
            for (int i = 0; i < meshElements.Count; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    // The &= keeps an element only when every filter keeps it. One rejecting
                    // filter removes it whatever the others say.
                    isRemain &= filter.IsRemain(meshElements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    filteredMeshes.Add(data.meshes[i]);
                    filteredMeshesColor.Add(data.meshesColor[i]);
                    filteredMeshElements.Add(data.meshelements[i]);
                }
            }
            // The filtered lists replace the fields as a whole. A redraw therefore never sees a
            // half-filled list.
            meshes = filteredMeshes;
            meshesColor = filteredMeshesColor;
            FilteredMeshElements = filteredMeshElements;

            // SetProperty must run first. It assigns data.Member_color, which the element filter
            // calls in the later builders receive.
            SetProperty();
            // SetDisplay fills points, the preview node set and the preview beam and mesh sets.
            // DrawPload, DrawUload and DrawPressureLoad only show loads on items in those sets, so
            // it must precede them.
            SetDisplay();
            // DrawCordinate rebuilds T, which DrawUload indexes by element. It also assigns
            // data.Tcompo, which Render reads, so it must run before both.
            DrawCordinate();
            // Must be set before DrawUload, which asks it for a scaling factor. DrawViewportWires
            // uses the same state to scale arrows.
            LoadPreviewState = data.LoadPreviewState;
            DrawPload();
            DrawUload();
            DrawPressureLoad();
            // Runs last because it reads data.Tcompo from DrawCordinate and the filters stored
            // above.
            Render();
        }

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.EEL_ModelView;
            }
        }

        /// <summary>
        /// Identifies this component type inside saved Grasshopper documents. Changing it would
        /// leave existing definitions unable to find the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("41205BD3-3511-47C5-9C53-37BF398C2B37");
            }
        }

        /// <summary>
        /// Keeps the custom attributes in a typed field as well as in m_attributes. Grasshopper
        /// draws through m_attributes, while SolveInstance reads the radio states through the typed
        /// field.
        /// </summary>
        public override void CreateAttributes()
        {
            attributes = new ModelViewCustomAttribute(this);
            m_attributes = attributes;
        }

        //部材の初期化
        void InitializeMembers()
        {
            //データリスト &マトリックス
            Pload.Clear();
            // Every collection cleared here is filled only through Add by later builders. Clearing
            // them each solve keeps one entry per element instead of accumulating entries across
            // solves. The preview text and point lists are cleared inside SetDisplay instead.
            SectionList.Clear();
            JointList.Clear();
            ThickList.Clear();
            WallList.Clear();
            LoadList.Clear();
            MaterialList.Clear();
            Member_brep.Clear();
            hasFinish.Clear();
            Member_mesh.Clear();
            Member_wall_mesh.Clear();
            Member_modelpipe.Clear();
            Member_3dpoint.Clear();
            Member_wall.Clear();
            Member_property.Clear();
            Member_name.Clear();
            Member_color.Clear();
            Member_line.Clear();
            Member_material.Clear();
            Steelbar_brep.Clear();
            Joint_brep.Clear();
        }

        //ModelViewCustomAttributeで設定したラジオボタンの状態を部材に割り当てる
        void AssignRadioButtonStatusToMembers()
        {
            // Maps the twelve radio buttons to view flags by position. The index order differs
            // from the order the fields are declared in, and ModelRadioChecked must hold at least
            // twelve entries or the later reads throw.
            model_view = attributes.ModelRadioChecked[0];
            boundary_view = attributes.ModelRadioChecked[1];
            node_view = attributes.ModelRadioChecked[2];
            element_view = attributes.ModelRadioChecked[3];
            material_view = attributes.ModelRadioChecked[4];
            section_view = attributes.ModelRadioChecked[5];
            cordinate_view = attributes.ModelRadioChecked[6];
            render_view = attributes.ModelRadioChecked[7];
            load_view = attributes.ModelRadioChecked[8];
            floor_view = attributes.ModelRadioChecked[9];
            bucklingLength_view = attributes.ModelRadioChecked[10];
            // Index 11 drives the element-type labels that DrawViewportWires draws at its end.
            IsPreviewElementType = attributes.ModelRadioChecked[11];
        }

        //GH表示設定の割り当て
        void AssignDisplayStatusToMember()
        {
            // These four display settings come from the model rather than from the component.
            // Changing them upstream changes axis length, label size and load scaling here.
            co_length = data.AssembleCoLength;
            offset = data.AssembleOffset;
            fontSize = data.AssembleFontSize;
            LoadRange = data.AssembleLoadRange;
        }

        //メッシュ部材の中心を特定してPoint3dで返す関数
        Point3d CentrePointMesh(Mesh m)
        {
            // Averages the vertices of the mesh's first face only, so the mesh must have at least
            // one face. For example, a triangle at (0,0,0), (3,0,0) and (0,3,0) gives (1,1,0).
            Point3d centre = new Point3d(0, 0, 0);
            centre.X = centre.X + m.Vertices[m.Faces[0].A].X;
            centre.Y = centre.Y + m.Vertices[m.Faces[0].A].Y;
            centre.Z = centre.Z + m.Vertices[m.Faces[0].A].Z;
            centre.X = centre.X + m.Vertices[m.Faces[0].B].X;
            centre.Y = centre.Y + m.Vertices[m.Faces[0].B].Y;
            centre.Z = centre.Z + m.Vertices[m.Faces[0].B].Z;
            centre.X = centre.X + m.Vertices[m.Faces[0].C].X;
            centre.Y = centre.Y + m.Vertices[m.Faces[0].C].Y;
            centre.Z = centre.Z + m.Vertices[m.Faces[0].C].Z;
            // A triangle's sum is divided by 3. A quad first adds its fourth vertex D and then
            // divides by 4.
            if (m.Faces[0].IsQuad == false)
            {
                centre.X = centre.X / 3;
                centre.Y = centre.Y / 3;
                centre.Z = centre.Z / 3;
            }
            else
            {
                centre.X = centre.X + m.Vertices[m.Faces[0].D].X;
                centre.Y = centre.Y + m.Vertices[m.Faces[0].D].Y;
                centre.Z = centre.Z + m.Vertices[m.Faces[0].D].Z;
                centre.X = centre.X / 4;
                centre.Y = centre.Y / 4;
                centre.Z = centre.Z / 4;
            }
            return centre;
        }

        //節点の重複をチェック
        public bool CheckDuplicatePoint(Point3d pti, Point3d ptj)
        {
            // Compares each axis separately, so the tolerance region is a cube, not a sphere. For
            // example, (0,0,0) and (0.0009,0.0009,0.0009) count as duplicates although they are
            // about 0.00156 apart. A difference of exactly 0.001 on any axis counts as distinct
            // because the test is strict.
            bool flag = false;
            double epsilon = 0.001;

            if (Math.Abs(pti.X - ptj.X) < epsilon && Math.Abs(pti.Y - ptj.Y) < epsilon && Math.Abs(pti.Z - ptj.Z) < epsilon)
            {
                flag = true;
            }

            return flag;
        }

        //部材配置
        Rhino.Geometry.Brep CreateMember(Point3d position, double length, Vector3d direction, Rhino.Geometry.Curve section)
        {
            // Extrudes the section curve from where it lies along direction times length. The
            // result is an open surface brep, and Render caps it itself. direction should be a
            // unit vector for the extrusion to be exactly length long, and Render passes the
            // member's unit direction.
            Rhino.Geometry.Brep Rb;
            Surface Rrb = Rhino.Geometry.Surface.CreateExtrusion(section, length * direction);
            Rb = Rrb.ToBrep();
            return Rb;
        }

        //4つの点で構成されたメッシュを作成する関数
        Mesh CreateMeshFromPoints(Point3d point1, Point3d point2, Point3d point3, Point3d point4)
        {
            // Builds a single quad face from the four points in argument order. That order fixes
            // the face winding and therefore its normal, which Render later reverses with Flip.
            Mesh a = new Mesh();
            MeshFace vrtNum = new MeshFace();
            vrtNum.A = 0;
            vrtNum.B = 1;
            vrtNum.C = 2;
            vrtNum.D = 3;
            a.Vertices.Add(point1); a.Vertices.Add(point2); a.Vertices.Add(point3); a.Vertices.Add(point4);
            a.Faces.AddFace(vrtNum);

            return a;
        }

        //座標軸の作成
        public List<Line> Xcordinate = new List<Line>(); public List<Line> Ycordinate = new List<Line>(); public List<Line> Zcordinate = new List<Line>();
        /// <summary>
        /// Xcordinate, Ycordinate and Zcordinate receive exactly one line each per kept beam and
        /// per kept mesh element, so the three lists stay index-aligned. DrawViewportWires draws
        /// them with one shared index. The matrices, by contrast, are built for every element,
        /// filtered or not.
        /// </summary>
        public void DrawCordinate()
        {
            // Make_t appends to the list, so clearing first keeps T[l] the matrix of
            // data.elements[l]. DrawUload relies on that when it indexes T by element number.
            T.Clear();
            Tjoint.Clear();
            Xcordinate.Clear();
            Ycordinate.Clear();
            Zcordinate.Clear();

            int i, j;
            double dx, dy, dz, l2, l1, c, s;
            // Length of each beam axis line. For example, co_length 0.1 gives axes 0.5 long.
            double spanx = co_length * 5;
            Matrix axisx = new Matrix(3, 1);
            Matrix axisy = new Matrix(3, 1);
            Matrix axisz = new Matrix(3, 1);
            Matrix axisxlocal = new Matrix(3, 1);
            Matrix pointtransformed = new Matrix(3, 1);
            Matrix direction = new Matrix(3, 3);
            Point3d localpoint = new Point3d();
            Point3d transformedpoint = new Point3d();

            // No filter here: every beam element gets a matrix, so matrix indices match element
            // indices.
            for (int l = 0; l < data.elements.Count; l++)
            {
                //始点と終点のユニークな番号を取得
                i = data.elements[l].I;
                j = data.elements[l].J;

                //x方向スパン算出
                dx = data.nodes[j].X - data.nodes[i].X;

                //y方向スパン算出
                dy = data.nodes[j].Y - data.nodes[i].Y;

                //z方向スパン算出
                dz = data.nodes[j].Z - data.nodes[i].Z;

                //長さの二乗算
                l2 = dx * dx + dy * dy + dz * dz;
                // For coincident end nodes l1 is 0, and the double divisions below give NaN
                // instead of throwing.
                l1 = Math.Sqrt(l2);

                double D3 = dx * dx + dy * dy;

                // A vertical member has L3 = 0. Make_t detects that from dx and dy and takes its
                // vertical branch instead of dividing by L3.
                double L3 = Math.Sqrt(D3);//材端間のxy平面上の長さ

                // c and s are the cosine and sine of the member's slope. For example, dx = 3, dy =
                // 0, dz = 4 gives l1 = 5, L3 = 3, c = 0.6 and s = 0.8.
                c = (L3 / l1);
                s = dz / l1;

                // Passes l as the element index and RotateAxis as the roll angle in degrees. The
                // new matrix is appended to T through the ref parameter.
                Make_t(dx, dy, dz, l1, L3, c, s, l, data.elements[l].RotateAxis, ref T);
            }
            // The model gets a reference to the same list, not a copy. Clearing T at the next
            // solve also empties data.Tcompo until it is refilled.
            data.Tcompo = T;

            // Joint elements get their own matrix list, built from joint nodes with the same math
            // and indexed by joint element number.
            for (int l = 0; l < data.nJointElement; l++)
            {
                //始点と終点のユニークな番号を取得
                i = data.jointElements[l].I;
                j = data.jointElements[l].J;

                //x方向スパン算出
                dx = data.jointNodes[j].X - data.jointNodes[i].X;

                //y方向スパン算出
                dy = data.jointNodes[j].Y - data.jointNodes[i].Y;

                //z方向スパン算出
                dz = data.jointNodes[j].Z - data.jointNodes[i].Z;

                //長さの二乗算
                l2 = dx * dx + dy * dy + dz * dz;
                l1 = Math.Sqrt(l2);

                double D3 = dx * dx + dy * dy;

                double L3 = Math.Sqrt(D3);//材端間のxy平面上の長さ

                c = (L3 / l1);
                s = dz / l1;

                Make_t(dx, dy, dz, l1, L3, c, s, l, data.jointElements[l].RotateAxis, ref Tjoint);
            }
            data.TcompoJoint = Tjoint;

            #region ビューの設定
            // Three separate loops build the local x, y and z axis lines. Each uses the same
            // filter and the same element order, so the three lists grow in step.
            for (int l = 0; l < data.elements.Count; l++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[l], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    //始点と終点のユニークな番号を取得
                    i = data.elements[l].I;
                    j = data.elements[l].J;
                    //部材の始点座標
                    axisxlocal[0, 0] = data.nodes[i].X;
                    axisxlocal[1, 0] = data.nodes[i].Y;
                    axisxlocal[2, 0] = data.nodes[i].Z;
                    //部材の終点座標
                    axisy[0, 0] = data.nodes[j].X;
                    axisy[1, 0] = data.nodes[j].Y;
                    axisy[2, 0] = data.nodes[j].Z;
                    //部材の中間点座標
                    axisz[0, 0] = (axisxlocal[0, 0] + axisy[0, 0]) / 2;
                    // The axis line starts at the member midpoint. For example, ends (0,0,0) and
                    // (2,0,0) give (1,0,0).
                    axisz[1, 0] = (axisxlocal[1, 0] + axisy[1, 0]) / 2;
                    axisz[2, 0] = (axisxlocal[2, 0] + axisy[2, 0]) / 2;
                    //グローバル→ローカル
                    axisx = T[l] * axisz;
                    //微小移動
                    axisx[0, 0] = axisx[0, 0] + spanx;
                    //ローカル→グローバル
                    direction = T[l];
                    // T[l] maps global coordinates to local ones. The local x component is pushed
                    // by spanx, and the transpose maps the result back, which serves as the
                    // inverse because T's rows are orthonormal. For a member along global X with
                    // zero roll, T is the identity, so the midpoint (1,0,0) becomes an axis line
                    // ending at (1.5,0,0) when spanx is 0.5.
                    pointtransformed = (direction.Trans()) * axisx;
                    //線となる点の定義
                    localpoint.X = axisz[0, 0];
                    localpoint.Y = axisz[1, 0];
                    localpoint.Z = axisz[2, 0];
                    transformedpoint.X = pointtransformed[0, 0];
                    transformedpoint.Y = pointtransformed[1, 0];
                    transformedpoint.Z = pointtransformed[2, 0];
                    //描画
                    Xcordinate.Add(new Line(localpoint, transformedpoint));
                }

            }
            // Same construction as the x axis, but the offset is added to the local y component.
            for (int l = 0; l < data.elements.Count; l++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[l], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    i = data.elements[l].I;
                    j = data.elements[l].J;
                    axisxlocal[0, 0] = data.nodes[i].X;
                    axisxlocal[1, 0] = data.nodes[i].Y;
                    axisxlocal[2, 0] = data.nodes[i].Z;
                    axisy[0, 0] = data.nodes[j].X;
                    axisy[1, 0] = data.nodes[j].Y;
                    axisy[2, 0] = data.nodes[j].Z;
                    axisz[0, 0] = (axisxlocal[0, 0] + axisy[0, 0]) / 2;
                    axisz[1, 0] = (axisxlocal[1, 0] + axisy[1, 0]) / 2;
                    axisz[2, 0] = (axisxlocal[2, 0] + axisy[2, 0]) / 2;
                    axisx = T[l] * axisz;
                    // The local y component gets the offset, so the line follows the member's
                    // second matrix row.
                    axisx[1, 0] = axisx[1, 0] + spanx;
                    direction = T[l];
                    pointtransformed = (direction.Trans()) * axisx;
                    localpoint.X = axisz[0, 0];
                    localpoint.Y = axisz[1, 0];
                    localpoint.Z = axisz[2, 0];
                    transformedpoint.X = pointtransformed[0, 0];
                    transformedpoint.Y = pointtransformed[1, 0];
                    transformedpoint.Z = pointtransformed[2, 0];

                    Ycordinate.Add(new Line(localpoint, transformedpoint));
                }
            }
            // Same construction again, with the offset on the local z component.
            for (int l = 0; l < data.elements.Count; l++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[l], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    i = data.elements[l].I;
                    j = data.elements[l].J;
                    axisxlocal[0, 0] = data.nodes[i].X;
                    axisxlocal[1, 0] = data.nodes[i].Y;
                    axisxlocal[2, 0] = data.nodes[i].Z;
                    axisy[0, 0] = data.nodes[j].X;
                    axisy[1, 0] = data.nodes[j].Y;
                    axisy[2, 0] = data.nodes[j].Z;
                    axisz[0, 0] = (axisxlocal[0, 0] + axisy[0, 0]) / 2;
                    axisz[1, 0] = (axisxlocal[1, 0] + axisy[1, 0]) / 2;
                    axisz[2, 0] = (axisxlocal[2, 0] + axisy[2, 0]) / 2;
                    axisx = T[l] * axisz;
                    // The local z component gets the offset, giving the third matrix row's
                    // direction.
                    axisx[2, 0] = axisx[2, 0] + spanx;
                    direction = T[l];
                    pointtransformed = (direction.Trans()) * axisx;
                    localpoint.X = axisz[0, 0];
                    localpoint.Y = axisz[1, 0];
                    localpoint.Z = axisz[2, 0];
                    transformedpoint.X = pointtransformed[0, 0];
                    transformedpoint.Y = pointtransformed[1, 0];
                    transformedpoint.Z = pointtransformed[2, 0];
                    Zcordinate.Add(new Line(localpoint, transformedpoint));
                }
            }

            //MeshPoint
            //ビューチェック
            for (int l = 0; l < data.meshelements.Count; l++)
            {
                // Mesh elements use the same filter call as SolveInstance, so their axes appear
                // exactly for the meshes that are previewed.
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    //meshelementを配列として代入し、それをAttributeFilterクラスのIsRemainにnodes配列とともに渡す
                    isRemain &= filter.IsRemain(data.meshelements[l], data.nodes);
                }
                if (isRemain == true)
                {
                    // Only the first three corner nodes are used, so a quad element gets axes from
                    // its A-B-C triangle.
                    var m = data.meshelements[l];
                    int indexA = m.indexA;
                    int indexB = m.indexB;
                    int indexC = m.indexC;

                    double[] pa = new double[3] { data.nodes[indexA].X, data.nodes[indexA].Y, data.nodes[indexA].Z };
                    double[] pb = new double[3] { data.nodes[indexB].X, data.nodes[indexB].Y, data.nodes[indexB].Z };
                    double[] pc = new double[3] { data.nodes[indexC].X, data.nodes[indexC].Y, data.nodes[indexC].Z };

                    //辺ベクトルを算出
                    double[] r21 = new double[3];
                    // r21 runs from A to B, r32 from B to C and r13 from C to A.
                    double[] r32 = new double[3];
                    double[] r13 = new double[3];
                    for (int f = 0; f < 3; f++)
                    {
                        r21[f] = pb[f] - pa[f];
                        r32[f] = pc[f] - pb[f];
                        r13[f] = pa[f] - pc[f];
                    }

                    //面の法線ベクトル
                    double[] h = new double[3];
                    // h equals r13 × r21, which is the same as (B−A) × (C−A): the normal by the
                    // right-hand rule A→B→C. For A=(0,0,0), B=(1,0,0), C=(0,1,0), r21=(1,0,0) and
                    // r13=(0,−1,0) give h=(0,0,1).
                    h[0] = -r21[1] * r13[2] + r13[1] * r21[2];
                    h[1] = -r21[2] * r13[0] + r13[2] * r21[0];
                    h[2] = -r21[0] * r13[1] + r13[0] * r21[1];

                    //三角形面積Sを算出
                    double S = Math.Sqrt(h[0] * h[0] + h[1] * h[1] + h[2] * h[2]) * 0.5;

                    // Dividing by 2S, the length of h, makes h a unit normal. In the example S is
                    // 0.5, so h stays (0,0,1). Collinear corners give S = 0 and a NaN normal.
                    h = h.Select(x => x / (S * 2)).ToArray();

                    //局所x方向算出
                    double rnum = Math.Sqrt(r21[0] * r21[0] + r21[1] * r21[1] + r21[2] * r21[2]);
                    // The local x axis is the unit edge from A to B, (1,0,0) in the example.
                    double[] tx = r21.Select(x => x / rnum).ToArray();

                    //局所y方向算出
                    double[] tz = new double[3];
                    // tz = h × tx lies in the element plane, perpendicular to the A-B edge. It is
                    // drawn as the Y axis, while ty, the normal, is drawn as Z. In the example tz
                    // is (0,1,0).
                    tz[0] = h[1] * tx[2] - tx[1] * h[2];
                    tz[1] = h[2] * tx[0] - tx[2] * h[0];
                    tz[2] = h[0] * tx[1] - tx[0] * h[1];

                    // ty shares the normal array.
                    double[] ty = h;

                    //局所座標→グローバル座標変換行列
                    var R = new List<double[]>() { tx, tz, ty };

                    // Axes start at the centroid of A, B and C, (1/3, 1/3, 0) in the example.
                    double[] localorigin = new double[3] { (pa[0] + pb[0] + pc[0]) / 3, (pa[1] + pb[1] + pc[1]) / 3, (pa[2] + pb[2] + pc[2]) / 3 };

                    //描画
                    localpoint.X = localorigin[0];
                    // Mesh axes are drawn one model unit long, unlike beam axes, which use spanx.
                    localpoint.Y = localorigin[1];
                    localpoint.Z = localorigin[2];
                    transformedpoint.X = localorigin[0] + tx[0];
                    transformedpoint.Y = localorigin[1] + tx[1];
                    transformedpoint.Z = localorigin[2] + tx[2];

                    //描画
                    Xcordinate.Add(new Line(localpoint, transformedpoint));
                    // The same start point is reused; only the end moves to the in-plane axis.
                    transformedpoint.X = localorigin[0] + tz[0];
                    transformedpoint.Y = localorigin[1] + tz[1];
                    transformedpoint.Z = localorigin[2] + tz[2];

                    //描画
                    Ycordinate.Add(new Line(localpoint, transformedpoint));
                    transformedpoint.X = localorigin[0] + ty[0];
                    transformedpoint.Y = localorigin[1] + ty[1];
                    transformedpoint.Z = localorigin[2] + ty[2];

                    //描画
                    Zcordinate.Add(new Line(localpoint, transformedpoint));
                }
            }
            #endregion

            // The model receives references to these lists. Clearing them at the next call also
            // clears what the model holds.
            data.Xcordinate = Xcordinate;
            data.Ycordinate = Ycordinate;
            data.Zcordinate = Zcordinate;

        }

        //荷重配置
        public void DrawPload()
        {
            #region リスト・プロット初期化
            // Everything built here is cleared first, so a model without matching point loads
            // shows no stale arrows.
            XPload.Clear();
            YPload.Clear();
            ZPload.Clear();
            XPload_text.Clear();
            YPload_text.Clear();
            ZPload_text.Clear();
            XPload_point.Clear();
            YPload_point.Clear();
            ZPload_point.Clear();
            #endregion

            #region 変数宣言
            // These locals are initialized but not read by the arrow construction below.
            double spanX = LoadRange;
            int l2 = 2;
            Point3d localpoint = new Point3d();
            Point3d pointX = new Point3d();
            Point3d pointY = new Point3d();
            Point3d pointZ = new Point3d();
            Line lineX = new Line();
            Line lineY = new Line();
            Line lineZ = new Line();
            #endregion

            // Arrows collect in new lists and replace the fields at the end. A redraw during the
            // loop still sees the previous complete set.
            FilteredForceArrows.Clear();
            List<PreviewForceArrow> tempForceArrows = new List<PreviewForceArrow>();

            FilteredMomentArrows.Clear();
            List<PreviewMomentArrow> tempMomentArrows = new List<PreviewMomentArrow>();

            // With no point loads the method returns once the arrow lists are emptied.
            if (data.Pload.Count == 0)
            {
                return;
            }

            // Each point load adds up to six arrows, one for each nonzero force or moment
            // component.
            for (int l = 0; l < data.Pload.Count; l++)
            {
                // A load is drawn only when its load case is in RenderLoadCaseNames. PointNumber
                // is 1-based, so 0 is skipped; otherwise it would map to node index −1.
                if (data.RenderLoadCaseNames.Contains(data.Pload[l].LoadCase) && data.Pload[l].PointNumber != 0)
                {
                    // The preview node set holds 0-based node indices collected by SetDisplay.
                    // Loads on nodes that no kept element touches are hidden.
                    if (_PreviewNodeNumbers.Contains(data.Pload[l].PointNumber - 1))
                    {
                        //ロード対象に点の座標を設定
                        localpoint = points[data.Pload[l].PointNumber - 1];

                        //荷重設置
                        if (data.Pload[l].X != 0)
                        {
                            // Each nonzero component becomes its own arrow along a world axis,
                            // carrying the signed value. For example, X = 0, Y = 0, Z = −10 yields
                            // a single Z-axis arrow with value −10.
                            tempForceArrows.Add(new PreviewForceArrow(localpoint, Vector3d.XAxis, data.Pload[l].X));
                        }
                        //荷重設置
                        if (data.Pload[l].Y != 0)
                        {
                            tempForceArrows.Add(new PreviewForceArrow(localpoint, Vector3d.YAxis, data.Pload[l].Y));
                        }

                        //荷重設置
                        if (data.Pload[l].Z != 0)
                        {
                            tempForceArrows.Add(new PreviewForceArrow(localpoint, Vector3d.ZAxis, data.Pload[l].Z));
                        }

                        //荷重設置
                        if (data.Pload[l].MX != 0)
                        {
                            // Each moment is drawn as an arc in the world plane perpendicular to
                            // its axis: MX in the YZ plane, MY in a plane normal to +Y, and MZ in
                            // the XY plane.
                            double moment = data.Pload[l].MX;
                            var plane = Plane.WorldYZ;
                            // Plane is a struct in RhinoCommon, so moving the origin changes only
                            // this copy, not the shared Plane.WorldYZ value.
                            plane.Origin = localpoint;
                            //瞬間的にPlaneを２つ定義し、OriginのみLoadから定義。
                            //→瞬間的にIDisposableが２つ呼ばれることになる
                            //→IDisposableが複数回呼ばれたことによるエラーを防止するために
                            //→PreviewMomentArrowクラスを定義し、planeを保持させるように改変した。
                            tempMomentArrows.Add(new PreviewMomentArrow(plane, moment));
                        }

                        //荷重設置
                        if (data.Pload[l].MY != 0)
                        {
                            double moment = data.Pload[l].MY;
                            // X axis −X and Y axis Z give a plane normal of (−X) × Z = +Y. This
                            // sets the arc's turning sense for MY.
                            var plane = new Plane(Plane.WorldZX.Origin, -Vector3d.XAxis, Vector3d.ZAxis);
                            plane.Origin = localpoint;
                            tempMomentArrows.Add(new PreviewMomentArrow(plane, moment));
                        }

                        //荷重設置
                        if (data.Pload[l].MZ != 0)
                        {
                            // The XY plane's normal is +Z, matching the axis of MZ.
                            double moment = data.Pload[l].MZ;
                            var plane = Plane.WorldXY;
                            plane.Origin = localpoint;
                            tempMomentArrows.Add(new PreviewMomentArrow(plane, moment));
                        }
                    }
                }
            }

            // Publishes the component's X, Y and Z point-load line lists, which were cleared
            // above, onto the model.
            data.XPload = XPload;
            data.YPload = YPload;
            data.ZPload = ZPload;

            // Swaps in the complete arrow sets in one step each. DrawViewportWires rescales and
            // draws them.
            FilteredForceArrows = tempForceArrows;
            FilteredMomentArrows = tempMomentArrows;
        }

        //多角形曲線を引く関数
        private Curve DrawPolygonCurve(int vertexNumber, double radius, Plane plane)
        {
            // Builds a regular polygon inscribed in a circle of the given radius on the plane. The
            // circle is divided into vertexNumber points, and the first vertex is appended again
            // so the polyline closes. For example, 4 and 0.01 give a square with corners 0.01 from
            // the plane origin, as five polyline points.
            Curve curve = new ArcCurve(new Circle(plane, radius));
            Curve polygonCurve;
            Point3d[] vertices;
            double[] t = curve.DivideByCount(vertexNumber, true, out vertices);
            Array.Resize(ref vertices, vertices.Length + 1);
            vertices[vertices.Length - 1] = vertices[0];
            polygonCurve = new PolylineCurve(vertices);

            return polygonCurve;
        }

        //面荷重表示
        public void DrawPressureLoad()
        {
            //プロット初期化
            PressureLoadDisplay.Clear();
            // The mesh list and the text list grow together, so index l pairs a mesh with its
            // value in DrawViewportWires.
            PressureLoad_text.Clear();

            // MeshNumber is 1-based and is compared with the 0-based preview mesh set. A load
            // shows only when its case is rendered and its mesh element survived filtering.
            foreach (var item in data.Presload)
            {
                if (data.RenderLoadCaseNames.Contains(item.LoadCase) && _PreviewMeshELementNumbers.Contains(item.MeshNumber - 1))
                {
                    PressureLoadDisplay.Add(item.mesh);
                    // The value is written unrounded, unlike distributed loads, which DrawUload
                    // rounds to three decimals.
                    PressureLoad_text.Add(item.Value.ToString());
                }
            }
        }

        //部材座標系を求める処理
        void Make_t(double dx, double dy, double dz, double l1, double l2, double c, double s, int l, double r, ref List<Matrix> T)
        {
            // Produces a 3×3 matrix whose rows are the member's local x, y and z axes in global
            // coordinates, then rolls rows y and z about x by the given angle. The matrix is
            // appended to the list, so the caller's loop order sets its index.
            double angle, pi, _cosl, _cosm, _cosn, _n;

            Matrix t = new Matrix(3, 3);
            Matrix r1 = new Matrix(3, 3);

            // Acos(−1) yields π.
            pi = Math.Acos(-1.0);//円周率算出
            _cosl = dx / l1;//x方向単位ベクトル算出
            _cosm = dy / l1;//y方向単位ベクトル算出
            _cosn = dz / l1;//z方向単位ベクトル算出
            _n = Math.Sqrt(_cosl * _cosl + _cosm + _cosm);

            // A member with horizontal projection below 0.0001 in both x and y counts as vertical,
            // because the general rows divide by the horizontal length.
            if (Math.Abs(dx) < 0.0001 && Math.Abs(dy) < 0.0001)
            {
                // For an upward member (cosn = 1), local x is global Z, local y is global X and
                // local z is global Y. A downward member flips x and y to −Z and −X, and the set
                // stays right-handed.
                t[0, 0] = 0;
                t[0, 1] = 0;
                t[0, 2] = _cosn;
                t[1, 0] = _cosn;
                t[1, 1] = 0;
                t[1, 2] = 0;
                t[2, 0] = 0;
                t[2, 1] = 1;
                t[2, 2] = 0;
                // Vertical members subtract 90 degrees from the roll, so a RotateAxis of 90 leaves
                // the vertical base rows unrotated.
                angle = (r - 90) * pi / 180;
            }
            else
            {
                // Row 0 is the unit member direction. For dx = 3, dy = 0, dz = 4 it is (0.6, 0,
                // 0.8).
                t[0, 0] = dx / l1;
                t[0, 1] = dy / l1;
                t[0, 2] = dz / l1;
                // Row 1 is the horizontal unit vector perpendicular to the member, (0, 1, 0) in
                // the example. The parameter l2 here carries the horizontal length, not a squared
                // length.
                t[1, 0] = -dy / l2;
                t[1, 1] = dx / l2;
                t[1, 2] = 0;
                // Row 2 equals row 0 × row 1, and its z component c is never negative. In the
                // example it is (−0.8, 0, 0.6).
                t[2, 0] = (-dx * s) / l2;
                t[2, 1] = (-dy * s) / l2;
                t[2, 2] = c;
                // Non-vertical members use the roll as given, converted from degrees to radians.
                angle = (r) * pi / 180;
            }

            //X軸回転
            r1[0, 0] = 1;
            // Rotation about local x: the first row stays (1,0,0), so the member direction never
            // changes. Rows y and z turn by the angle. At 90 degrees, new y becomes the old z and
            // new z becomes minus the old y.
            r1[0, 1] = 0;
            r1[0, 2] = 0;
            r1[1, 0] = 0;
            r1[1, 1] = Math.Cos(angle);
            r1[1, 2] = Math.Sin(angle);
            r1[2, 0] = 0;
            r1[2, 1] = -Math.Sin(angle);
            r1[2, 2] = Math.Cos(angle);

            // r1 multiplies from the left, so the roll acts on the rows, meaning on the local axes
            // expressed globally.
            T.Add(r1 * t);
        }

        //ローディングプレビューの拡大係数
        public LoadPreviewState LoadPreviewState
        {
            // Copied from the model on every solve. Its GetScalingFactor turns the largest load
            // magnitude into the drawing scale for arrows and distributed-load surfaces.
            get;set;
        }

        //プレビューエレメントをタイプ表示にするかどうか
        public bool IsPreviewElementType
        {
            // Set only from the twelfth radio button. The private setter keeps it tied to that
            // button.
            get;private set;
        }

        /// <summary>
        /// Draws only from fields filled during the last solve. Nothing here changes the model
        /// except the scaling factor set on each load arrow.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            //プレビューがオフになっていたら
            if (Hidden || Locked) return;
            // With depth testing off, wires, labels and arrows draw over shaded geometry instead
            // of being hidden behind it.
            args.Display.EnableDepthTesting(false);

            Plane viewPlane;
            RhinoViewport viewport;

            // lines and linesColor come from SetDisplay with one entry per kept beam, so index i
            // pairs each line with its color.
            if (model_view)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    args.Display.DrawLine(lines[i], linesColor[i]);
                }

                // Each spring gets its line plus a "◎" mark at its midpoint, centered on that
                // point.
                for (int i = 0; i < springs.Count; i++)
                {
                    var lineColor = springsColor[i];
                    args.Display.DrawLine(springs[i], lineColor);
                    Plane vp;
                    // The far frustum plane faces the camera, so text drawn in it with a moved
                    // origin reads head-on.
                    args.Viewport.GetFrustumFarPlane(out vp);
                    double factor_x = boundary_size;
                    var c = springs[i].PointAt(0.5);
                    RhinoViewport vp2 = args.Viewport;
                    // pixel is the number of screen pixels per model unit at the mark. Dividing
                    // boundary_size, 20 pixels, by it gives a constant on-screen height; at 100
                    // pixels per unit the mark is 0.2 units tall.
                    vp2.GetWorldToScreenScale(c, out var pixel);
                    factor_x /= pixel;
                    vp.Origin = c;
                    Text3d text = new Text3d("◎", vp, factor_x);
                    text.VerticalAlignment = Rhino.DocObjects.TextVerticalAlignment.Middle;
                    text.HorizontalAlignment = Rhino.DocObjects.TextHorizontalAlignment.Center;
                    args.Display.Draw3dText(text, lineColor, vp);
                    // Text3d is disposable, so each one is released right after drawing.
                    text.Dispose();
                }

                // Walls are converted to breps and shaded in the configured wall color on every
                // redraw.
                for (int i = 0; i < walls.Count; i++)
                {
                    args.Display.DrawBrepShaded(walls[i].ToBrep(), new DisplayMaterial(data.ColorSetting.WallSlab));
                }



                // 0.5 is the transparency used for every mesh element shaded in this block.
                double t = 0.5;
                // Loops over the filtered elements and indexes meshes by the same i, which
                // SolveInstance keeps aligned.
                for (int i = 0; i < FilteredMeshElements.Count; i++)
                {
                    args.Display.DrawMeshWires(meshes[i], Color.Black);
                    // Mesh elements are filled here only when neither render view nor load view is
                    // on. Render view shades them in its own block, and with load view on they
                    // show as wires only.
                    if (render_view == false && load_view == false)
                    {
                        // Elements whose thick_no is 999 keep only their black wires.
                        if (FilteredMeshElements[i].thick_no != 999)
                        {
                            var itemColorType = FilteredMeshElements[i].GetPreviewElementColor(data.ColorSetting);

                            DisplayMaterial dm_mh = new DisplayMaterial(itemColorType, t);
                            dm_mh.Emission = itemColorType;
                            args.Display.DrawMeshShaded(meshes[i], dm_mh);
                        }

                    }
                }

                // points[i] is node i. Red points appear only for nodes that some kept element
                // touches.
                for (int i = 0; i < points.Count; i++)
                {
                    if (_PreviewNodeNumbers.Contains(data.nodes[i].No))
                    {
                        args.Display.DrawPoint(points[i], Rhino.Display.PointStyle.Simple, 5, Color.Red);
                    }
                }
            }

            #region ビューの更新

            #region グリッド(基礎表示モードのみ）描画

            // Grid lines depend on the model holding both grid directions and ignore all view
            // flags.
            if (data.GridX.Count != 0 && data.GridY.Count != 0)
            {
                List<Line> Gridline = new List<Line>();
                List<Line> Gridline2 = new List<Line>();
                List<Line> Gridangle = new List<Line>();
                List<Line> Floorline = new List<Line>();
                List<Line> Floorangle = new List<Line>();

                List<string> Gridline_text = new List<string>();
                List<string> Gridline2_text = new List<string>();
                List<string> Floorline_text = new List<string>();

                List<Point3d> Gridangle_point = new List<Point3d>();
                List<Point3d> Gridangle2_point = new List<Point3d>();
                List<Point3d> Floorangle_point = new List<Point3d>();
                List<Point3d> Floorangle2_point = new List<Point3d>();
                List<Point3d> Floorpoint = new List<Point3d>();

                // Bubble points for grid lines are placed only on the first floor: 10 units beyond
                // the first and last grid line in each direction. For GridX 0 and 6 and GridY 0
                // and 8 on floor z = 0, X bubbles sit at (0,−10), (6,−10), (0,18) and (6,18), and
                // Y bubbles at (−10,0), (−10,8), (16,0) and (16,8).
                for (int i = 0; i < data.floors.Count; i++)
                {
                    for (int j = 0; j < data.GridX.Count; j++)
                    {
                        for (int k = 0; k < data.GridY.Count; k++)
                        {
                            if (i == 0 && k == 0)
                            {
                                Gridangle_point.Add(new Point3d(data.GridX[j].Value, data.GridY[k].Value - 10, data.floors[i].Z));
                            }
                            else if (i == 0 && k == data.GridY.Count - 1)
                            {
                                Gridangle2_point.Add(new Point3d(data.GridX[j].Value, data.GridY[k].Value + 10, data.floors[i].Z));
                            }

                            if (i == 0 && j == 0)
                            {
                                Floorangle_point.Add(new Point3d(data.GridX[j].Value - 10, data.GridY[k].Value, data.floors[i].Z));
                            }
                            else if (i == 0 && j == data.GridX.Count - 1)
                            {
                                Floorangle2_point.Add(new Point3d(data.GridX[j].Value + 10, data.GridY[k].Value, data.floors[i].Z));
                            }

                            // Each floor gets one level marker 15 units left of the first grid
                            // intersection, at that floor's height.
                            if (j == 0 && k == 0)
                            {
                                Floorpoint.Add(new Point3d(data.GridX[j].Value - 15, data.GridY[k].Value, data.floors[i].Z));
                            }
                        }

                    }
                }

                // Draws one full-length line per X grid between its two bubbles. The bubble lists
                // must hold exactly one point per grid line.
                for (int i = 0; i < data.GridX.Count; i++)
                {
                    Gridline2.Add(new Line(Gridangle_point[i], Gridangle2_point[i]));
                }

                // One full-length line per Y grid, drawn in red below.
                for (int i = 0; i < data.GridY.Count; i++)
                {
                    Floorline.Add(new Line(Floorangle_point[i], Floorangle2_point[i]));
                }

                // Chains of adjacent bubbles give the dimension lines. Their labels are the
                // lengths rounded to three decimals, so grids at 0 and 6 label "6".
                for (int i = 0; i < Gridangle_point.Count - 1; i++)
                {
                    Gridline.Add(new Line(Gridangle_point[i], Gridangle_point[i + 1]));
                    Gridline_text.Add(Math.Round(Gridline[i].Length, 3).ToString());
                }
                for (int i = 0; i < Floorangle_point.Count - 1; i++)
                {
                    Gridangle.Add(new Line(Floorangle_point[i], Floorangle_point[i + 1]));
                    Gridline2_text.Add(Math.Round(Gridangle[i].Length, 3).ToString());
                }


                // The floor markers chain into vertical lines whose labels are the story heights,
                // one fewer than the floors.
                for (int i = 0; i < Floorpoint.Count - 1; i++)
                {
                    Floorangle.Add(new Line(Floorpoint[i], Floorpoint[i + 1]));
                    Floorline_text.Add(Math.Round(Floorangle[i].Length, 3).ToString());
                }

                args.Display.DrawLines(Gridline2, Color.Aquamarine);
                args.Display.DrawLines(Floorline, Color.Red);
                args.Display.DrawLines(Gridline, Color.Black);
                args.Display.DrawLines(Gridangle, Color.Black);
                args.Display.DrawLines(Floorangle, Color.Black);

                // Each bubble gets a named dot 2 units outward and a short tick 2 units the other
                // way. The bottom X bubble at y = −10 puts its dot at −12 and its tick end at −8.
                double z = 2;
                for (int i = 0; i < Gridangle_point.Count; i++)
                {
                    args.Display.DrawCircle(new Circle(Gridangle_point[i], 0.1), Color.Black);
                    Point3d p01 = new Point3d(Gridangle_point[i].X, Gridangle_point[i].Y - z, Gridangle_point[i].Z);
                    Point3d p02 = new Point3d(Gridangle_point[i].X, Gridangle_point[i].Y + z, Gridangle_point[i].Z);
                    // The dot name comes from the grid at the same index, relying on one bubble
                    // per grid in grid order.
                    args.Display.DrawDot(p01, data.GridX[i].Name, Color.White, Color.Black);
                    args.Display.DrawLine(Gridangle_point[i], p02, Color.Black);
                }
                for (int i = 0; i < Floorangle_point.Count; i++)
                {
                    args.Display.DrawCircle(new Circle(Floorangle_point[i], 0.1), Color.Black);
                    Point3d p01 = new Point3d(Floorangle_point[i].X - z, Floorangle_point[i].Y, Floorangle_point[i].Z);
                    Point3d p02 = new Point3d(Floorangle_point[i].X + z, Floorangle_point[i].Y, Floorangle_point[i].Z);
                    args.Display.DrawDot(p01, data.GridY[i].Name, Color.White, Color.Black);
                    args.Display.DrawLine(Floorangle_point[i], p02, Color.Black);
                }
                for (int i = 0; i < Floorpoint.Count; i++)
                {
                    args.Display.DrawCircle(new Circle(Floorpoint[i], 0.1), Color.Black);
                    Point3d p01 = new Point3d(Floorpoint[i].X - z, Floorpoint[i].Y, Floorpoint[i].Z);
                    Point3d p02 = new Point3d(Floorpoint[i].X + z, Floorpoint[i].Y, Floorpoint[i].Z);
                    args.Display.DrawDot(p01, data.floors[i].Name, Color.White, Color.Black);
                    args.Display.DrawLine(Floorpoint[i], p02, Color.Black);
                }


                // Dimension labels use a fixed 12-pixel height, not the model's font size, and sit
                // at each line's midpoint.
                for (int i = 0; i < Gridline_text.Count; i++)
                {
                    Plane vp = new Plane();
                    args.Viewport.GetFrustumFarPlane(out vp);
                    string basic_text = Gridline_text[i];
                    double factor_x = 12;
                    Point3d center = (Gridline[i].From + Gridline[i].To) / 2;
                    vp.Origin = center;
                    double pixel;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(center, out pixel);
                    factor_x /= pixel;
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, Color.Black);
                    text.Dispose();
                }
                for (int i = 0; i < Gridline2_text.Count; i++)
                {
                    Plane vp = new Plane();
                    args.Viewport.GetFrustumFarPlane(out vp);
                    string basic_text = Gridline2_text[i];
                    double factor_x = 12;
                    Point3d center = (Gridangle[i].From + Gridangle[i].To) / 2;
                    vp.Origin = center;
                    double pixel;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(center, out pixel);
                    factor_x /= pixel;
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, Color.Black);
                    text.Dispose();
                }
                for (int i = 0; i < Floorline_text.Count; i++)
                {
                    Plane vp = new Plane();
                    args.Viewport.GetFrustumFarPlane(out vp);
                    string basic_text = Floorline_text[i];
                    double factor_x = 12;
                    Point3d center = (Floorangle[i].From + Floorangle[i].To) / 2;
                    vp.Origin = center;
                    double pixel;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(center, out pixel);
                    factor_x /= pixel;
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, Color.Black);
                    text.Dispose();
                }
            }
            #endregion

            #region ビュー描画
            // Node labels are shifted 6/√2 pixels along both view axes, putting them 6 pixels up
            // and to the right of the node whatever the zoom.
            if (node_view)
            {
                Plane vp;
                args.Viewport.GetFrustumFarPlane(out vp);
                for (int i = 0; i < node_text.Count; i++)
                {
                    string basic_text = node_text[i];
                    double factor_x = fontSize;

                    Point3d c = node_point[i];
                    vp.Origin = c;
                    double pixel;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c, out pixel);
                    factor_x /= pixel;
                    vp.Origin = vp.Origin + vp.XAxis / Math.Sqrt(2) * 6 / pixel;
                    vp.Origin = vp.Origin + vp.YAxis / Math.Sqrt(2) * 6 / pixel;
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, data.ColorSetting.NodeNumber);
                    text.Dispose();
                }
            }
            // element_text holds beam numbers first, then mesh numbers, each paired with
            // element_point at the same index.
            if (element_view)
            {
                Plane vp;
                args.Viewport.GetFrustumFarPlane(out vp);
                for (int i = 0; i < element_text.Count; i++)
                {
                    string basic_text = element_text[i];
                    double factor_x = fontSize;
                    Point3d c = element_point[i];
                    vp.Origin = c;
                    double pixel;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c, out pixel);
                    factor_x /= pixel;

                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, data.ColorSetting.BeamElementNumber);
                    text.Dispose();
                }

                // Spring labels reuse the view plane fetched above and move only its origin.
                for (int i = 0; i < spring_text.Count; i++)
                {
                    string basic_text = spring_text[i];
                    double factor_x = fontSize;
                    Point3d c1 = spring_point[i];
                    vp.Origin = c1;
                    double pixel;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c1, out pixel);
                    factor_x /= pixel;
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, data.ColorSetting.SpringElementNumber);
                    text.Dispose();
                }
            }
            if (material_view)
            {
                Plane vp;
                args.Viewport.GetFrustumFarPlane(out vp);
                for (int i = 0; i < material_text.Count; i++)
                {
                    string basic_text = material_text[i];
                    double factor_x = fontSize;
                    Point3d c = material_point[i];
                    vp.Origin = c;
                    double pixel;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c, out pixel);
                    factor_x /= pixel;
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, data.ColorSetting.MaterialName);
                    text.Dispose();
                }
            }
            // Beam labels show section names and mesh labels show thicknesses, both at the
            // positions SetDisplay stored.
            if (section_view)
            {
                Plane vp;
                args.Viewport.GetFrustumFarPlane(out vp);
                for (int i = 0; i < section_text.Count; i++)
                {
                    string basic_text = section_text[i];
                    double factor_x = fontSize;
                    Point3d c = section_point[i];
                    vp.Origin = c;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c, out var pixel);
                    factor_x /= pixel;
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, data.ColorSetting.SectionName);
                    text.Dispose();
                }
            }

            // Forces, moments, distributed loads and pressure loads are drawn only while load view
            // is on.
            if (load_view)
            {
                args.Viewport.GetFrustumFarPlane(out viewPlane);

                var vectorArrow = FilteredForceArrows;
                if (vectorArrow.Count > 0)
                {
                    args.Viewport.GetFrustumFarPlane(out Plane forcePlane);
                    viewport = args.Viewport;
                    var draw3DGenerater = new Draw3dGenerater(in forcePlane, in viewport);

                    // One scale serves all force arrows, taken from the largest absolute value, so
                    // arrow lengths stay proportional to each other. The count check ahead of it
                    // keeps Max off an empty list.
                    var maxLoadValue = vectorArrow.Max(f => Math.Abs(f.Value));
                    var scale = LoadPreviewState.GetScalingFactor(maxLoadValue);


                    foreach (var f in vectorArrow)
                    {
                        // Each arrow's scale is set before its center line is read, because that
                        // line's length follows the scale.
                        f.SetPreviewScalingFactor(scale);
                        var line = f.GetCenterLine();
                        // The arrowhead size is a fixed fraction of each arrow's own length.
                        var ratio = line.Length * f.TipLengthRatio;
                        args.Display.DrawLineArrow(line, Color.Blue, 1, ratio);
                        var pos = line.PointAt(0.5);
                        // The value is rounded to the digit count the Assemble preview uses and
                        // placed at the arrow midpoint.
                        var text = draw3DGenerater.GetText3d(pos, $"{Math.Round(f.Value, Constants.AssemblePreviewLoadValueDigit)}", fontSize);
                        args.Display.Draw3dText(text, data.ColorSetting.LoadValue);
                        text.Dispose();
                    }
                }

                var momentArrows = FilteredMomentArrows;
                if (momentArrows.Count > 0)
                {
                    args.Viewport.GetFrustumFarPlane(out Plane momentPlane);
                    viewport = args.Viewport;
                    var draw3DGenerater = new Draw3dGenerater(in momentPlane, in viewport);

                    // Moments are scaled separately from forces, from their own largest magnitude.
                    var maxLoadValue = momentArrows.Max(x => Math.Abs(x.Value));
                    var scale = LoadPreviewState.GetScalingFactor(maxLoadValue);

                    foreach (var momentArrow in momentArrows)
                    {
                        var moment = momentArrow.Value;
                        // Each arc's size is half the shared scale times its own magnitude. For
                        // example, scale 0.01 and moment 40 give 0.2.
                        var localScale = scale * Math.Abs(moment) * 0.5;
                        momentArrow.SetPreviewScalingFactor(localScale);
                        var arc = momentArrow.GetArc();
                        var arrowLines = momentArrow.GetLines();

                        args.Display.DrawArc(arc, Color.Blue);
                        args.Display.DrawLines(arrowLines, Color.Blue);
                        // The label sits localScale along the arc plane's Y axis from the node, so
                        // it moves outward with larger moments.
                        var pos =  momentArrow.Plane.Origin + momentArrow.Plane.YAxis * localScale;
                        var text = draw3DGenerater.GetText3d(pos, $"{Math.Round(momentArrow.Value, Constants.AssemblePreviewLoadValueDigit)}", fontSize);
                        args.Display.Draw3dText(text, data.ColorSetting.LoadValue);
                        text.Dispose();
                    }


                }

                //分布荷重プロット
                if (UloadDisplay.Count != 0)
                {
                    // UloadDisplay, Uload_text and Uload_point were filled together by DrawUload,
                    // so index i pairs each surface with its label.
                    for (int i = 0; i < UloadDisplay.Count; i++)
                    {
                        args.Display.DrawBrepShaded(UloadDisplay[i].ToBrep(), new DisplayMaterial(System.Drawing.Color.Blue, 0.5));
                        string basic_text = Uload_text[i];
                        double factor_x = fontSize;
                        Point3d c = Uload_point[i];
                        // Reuses the far plane fetched at the start of load view and moves only
                        // its origin.
                        viewPlane.Origin = c;
                        double pixel;
                        RhinoViewport vp2 = args.Viewport;
                        vp2.GetWorldToScreenScale(c, out pixel);
                        factor_x /= pixel;
                        Text3d text = new Text3d(basic_text, viewPlane, factor_x);
                        args.Display.Draw3dText(text, data.ColorSetting.LoadValue);
                        text.Dispose();
                    }
                }

                //面荷重プロット
                for (int l = 0; l < PressureLoadDisplay.Count; l++)
                {
                    // A duplicate is shaded so the stored mesh stays untouched.
                    Mesh copyLoadMesh = PressureLoadDisplay[l].DuplicateMesh();
                    string text = PressureLoad_text[l];
                    Point3d[] vs = copyLoadMesh.Vertices.ToPoint3dArray();
                    // The label sits at the average of the mesh vertices.
                    var center = new Point3d(vs.Select(p => p.X).Average(), vs.Select(p => p.Y).Average(), vs.Select(p => p.Z).Average());

                    viewPlane.Origin = center;

                    double pixel;
                    double factor_x = fontSize;//fontSizeが高ければ文字が大きく表示される。
                    RhinoViewport vp = args.Viewport;
                    vp.GetWorldToScreenScale(center, out pixel);
                    factor_x /= pixel;

                    DisplayMaterial dm_ELoad = new DisplayMaterial();
                    // Pressure meshes are half transparent with purple emission and lighting
                    // enabled.
                    dm_ELoad.Transparency = 0.5;
                    dm_ELoad.Emission = Color.Purple;
                    args.Display.EnableLighting(true);
                    args.Display.DrawMeshShaded(copyLoadMesh, dm_ELoad);
                    Text3d text_ELoad = new Text3d(PressureLoad_text[l], viewPlane, factor_x);
                    text_ELoad.HorizontalAlignment = Rhino.DocObjects.TextHorizontalAlignment.Center;
                    text_ELoad.VerticalAlignment = Rhino.DocObjects.TextVerticalAlignment.Middle;
                    args.Display.Draw3dText(text_ELoad, data.ColorSetting.LoadValue);
                    text_ELoad.Dispose();
                }
            }



            // Boundary glyphs use the fixed 20-pixel size. Their origin is shifted 0.8 text
            // heights left along the view X axis and one height down along view Y, so the glyph
            // lands on the node.
            if (boundary_view)
            {
                Plane vp;
                args.Viewport.GetFrustumFarPlane(out vp);
                for (int i = 0; i < boundary_text.Count; i++)
                {
                    string basic_text = boundary_text[i];
                    double factor_x = boundary_size;
                    Point3d c = boundary_point[i];
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c, out var pixel);
                    factor_x /= pixel;
                    // Single-character symbols are drawn at once. "△＿" is drawn one character at a
                    // time with separately computed origins.
                    if (basic_text.Length == 1)
                    {
                        vp.Origin = new Point3d(c.X - vp.XAxis.X * 0.8 * factor_x - vp.YAxis.X * factor_x, c.Y - vp.XAxis.Y * 0.8 * factor_x - vp.YAxis.Y * factor_x, c.Z - vp.XAxis.Z * 0.8 * factor_x - vp.YAxis.Z * factor_x);
                        Text3d text = new Text3d(basic_text, vp, factor_x);
                        args.Display.Draw3dText(text, Color.Black, vp);
                        text.Dispose();
                    }
                    else
                    {
                        vp.Origin = new Point3d(c.X - vp.XAxis.X * 0.8 * factor_x - vp.YAxis.X * factor_x, c.Y - vp.XAxis.Y * 0.8 * factor_x - vp.YAxis.Y * factor_x, c.Z - vp.XAxis.Z * 0.8 * factor_x - vp.YAxis.Z * factor_x);
                        Text3d text = new Text3d(basic_text.Substring(0, 1), vp, factor_x);
                        args.Display.Draw3dText(text, Color.Black, vp);
                        text.Dispose();
                        vp.Origin = new Point3d(c.X - vp.XAxis.X * 0.8 * factor_x - vp.YAxis.X * factor_x, c.Y - vp.XAxis.Y * 0.8 * factor_x - vp.YAxis.Y * factor_x, c.Z - vp.XAxis.Z * 1.6 * factor_x - vp.YAxis.Z * factor_x);
                        text = new Text3d(basic_text.Substring(1, 1), vp, factor_x);
                        args.Display.Draw3dText(text, Color.Black, vp);
                        text.Dispose();
                    }

                }

                // Member-end marks come from SetDisplay, where each kept beam adds up to two.
                for (int i = 0; i < joint_text.Count; i++)
                {
                    string basic_text = joint_text[i];
                    double factor_x = fontSize;
                    double pixel = 0;
                    Point3d c = joint_point[i];
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c, out pixel);
                    pixel = factor_x / pixel;
                    // The marks' height is fontSize/100 model units regardless of zoom. For
                    // example, 13 gives 0.13.
                    factor_x /= 100;

                    // The mark is shifted 0.8 heights left and half a height down in the view
                    // plane.
                    vp.Origin = new Point3d(c.X - vp.XAxis.X * 0.8 * factor_x - vp.YAxis.X * 0.5 * factor_x, c.Y - vp.XAxis.Y * 0.8 * factor_x - vp.YAxis.Y * 0.5 * factor_x, c.Z - vp.XAxis.Z * 0.8 * factor_x - vp.YAxis.Z * 0.5 * factor_x);
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, Color.Black);
                    text.Dispose();
                }
            }
            // Floor numbers appear at beam midpoints, one per kept beam.
            if (floor_view)
            {
                Plane vp;
                args.Viewport.GetFrustumFarPlane(out vp);
                for (int i = 0; i < floor_text.Count; i++)
                {
                    string basic_text = floor_text[i];
                    double factor_x = fontSize;
                    Point3d c = floor_point[i];
                    vp.Origin = c;
                    double pixel;
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c, out pixel);
                    factor_x /= pixel;
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    args.Display.Draw3dText(text, data.ColorSetting.FloorNumber);
                    text.Dispose();
                }
            }

            //部材レンダー（メッシュ）
            if (render_view)
            {
                // Branches exist only for members that Render built, in element order. Each branch
                // holds the member body as item 0, followed by any finishing meshes.
                int Count_M_mesh = Member_mesh.BranchCount;
                var mesh_pathes = Member_mesh.Paths;

                for (int i = 0; i < Count_M_mesh; i++)
                {
                    var path = mesh_pathes[i];

                    // Member_color has a branch for every element under the same path, so looking
                    // it up by the mesh branch path picks that member's color.
                    Color colortype = Member_color[path, 0];
                    DisplayMaterial dm_mh = new DisplayMaterial();
                    dm_mh.Diffuse = colortype;
                    dm_mh.IsTwoSided = true;
                    args.Display.EnableLighting(true);
                    // Bodies are drawn two-sided and 30% transparent in the member color, with
                    // wires in the same color.
                    dm_mh.Transparency = 0.3;

                    args.Display.DrawMeshShaded(Member_mesh[path, 0], dm_mh);
                    args.Display.DrawMeshWires(Member_mesh[path, 0], Member_color[path, 0]);
                    // hasFinish is indexed by branch position, not by path. Render keeps exactly
                    // one flag per branch in order.
                    if (hasFinish[i])
                    {
                        Color finishColorType = Color.Gray;
                        DisplayMaterial dm_mh_finish = new DisplayMaterial();
                        dm_mh_finish.Diffuse = finishColorType;
                        dm_mh_finish.IsTwoSided = true;
                        args.Display.EnableLighting(true);
                        dm_mh_finish.Transparency = 0.3;

                        // Items after the first are finishing meshes, drawn in gray.
                        for (int j = 0; j < Member_mesh.Branch(path).Count - 1; ++j)
                        {
                            args.Display.DrawMeshShaded(Member_mesh[path, j + 1], dm_mh_finish);
                            args.Display.DrawMeshWires(Member_mesh[path, j + 1], Color.Gray);
                        }
                    }
                }

                // With load view off, mesh elements are filled too; with it on, they stay
                // unfilled.
                if (!load_view)
                {
                    for (int i = 0; i < meshes.Count; i++)
                    {
                        // Elements with an explicitly specified color use meshesColor; the rest
                        // use the element-type color.
                        if (FilteredMeshElements[i].IsColorSpecified)
                        {
                            //指定された色で描画
                            args.Display.DrawMeshWires(meshes[i], Color.Black);
                            double transparenctFactor = 0.5;
                            if (!meshesColor[i].IsNamedColor)
                            {
                                // Transparency is 1 − A/255: fully opaque A = 255 gives 0, A = 0
                                // gives 1, and A = 128 gives about 0.5. Named colors use a fixed
                                // 0.5.
                                transparenctFactor = -(1.0 / 255) * meshesColor[i].A + 1;
                            }
                            DisplayMaterial dm_mh1 = new DisplayMaterial(meshesColor[i], transparenctFactor);
                            dm_mh1.Emission = meshesColor[i];
                            // Elements whose thick_no is 999 keep wires only, as in the model
                            // view.
                            if (FilteredMeshElements[i].thick_no != 999)
                            {
                                args.Display.DrawMeshShaded(meshes[i], dm_mh1);
                            }

                        }
                        else
                        {
                            //デフォルトのスラブ色で描画
                            var itemColorType = FilteredMeshElements[i].GetPreviewElementColor(data.ColorSetting);

                            // Elements without a specified color always get both wires and a
                            // half-transparent fill.
                            args.Display.DrawMeshWires(meshes[i], Color.Black);
                            var transparency = 0.5;
                            DisplayMaterial dm_mh2 = new DisplayMaterial(itemColorType, transparency);
                            dm_mh2.Emission = itemColorType;
                            args.Display.DrawMeshShaded(meshes[i], dm_mh2);
                        }
                    }
                }
            }
            // The three axis lists were filled in step, so Xcordinate's count bounds all three.
            // co_length sets the arrowhead size.
            if (cordinate_view)
            {
                for (int i = 0; i < Xcordinate.Count; i++)
                {
                    args.Display.DrawLineArrow(Xcordinate[i], Color.Red, 1, co_length);
                    args.Display.DrawLineArrow(Ycordinate[i], Color.Green, 1, co_length);
                    args.Display.DrawLineArrow(Zcordinate[i], Color.Blue, 1, co_length);
                }
            }
            if (bucklingLength_view)
            {
                Plane vp;
                args.Viewport.GetFrustumFarPlane(out vp);
                for (int i = 0; i < backlingLength_text.Count; i++)
                {
                    string basic_text = backlingLength_text[i];
                    double factor_x = fontSize;
                    Point3d c = backlingLength_point[i];
                    RhinoViewport vp2 = args.Viewport;
                    vp2.GetWorldToScreenScale(c, out var pixel);
                    factor_x /= pixel;
                    // The text origin is shifted by 0.8 and 1 text heights before center alignment
                    // is applied.
                    vp.Origin = new Point3d(c.X - vp.XAxis.X * 0.8 * factor_x - vp.YAxis.X * factor_x, c.Y - vp.XAxis.Y * 0.8 * factor_x - vp.YAxis.Y * factor_x, c.Z - vp.XAxis.Z * 0.8 * factor_x - vp.YAxis.Z * factor_x);
                    Text3d text = new Text3d(basic_text, vp, factor_x);
                    text.VerticalAlignment = Rhino.DocObjects.TextVerticalAlignment.Middle;
                    text.HorizontalAlignment = Rhino.DocObjects.TextHorizontalAlignment.Center;
                    args.Display.Draw3dText(text, data.ColorSetting.BucklingLength, vp);
                    text.Dispose();
                }
            }

            // A generator built from the far plane and viewport produces screen-sized text at any
            // point for the element-type labels.
            args.Viewport.GetFrustumFarPlane(out viewPlane);
            viewport = args.Viewport;
            var draw3dGenerater = new Draw3dGenerater(in viewPlane, in viewport);

            if (IsPreviewElementType)
            {
                // element_point begins with the kept beams in the same order and filter as
                // FilteredBeamElements, so index i is that beam's midpoint.
                for (int i = 0; i < FilteredBeamElements.Count; i++)
                {
                    var text = draw3dGenerater.GetText3d(element_point[i], FilteredBeamElements[i].GetElementTypeText(), fontSize);
                    args.Display.Draw3dText(text, data.ColorSetting.ElementType);
                    text.Dispose();
                }

                // spring_point lists the kept springs in FilteredSpringElements order. The extra
                // boundary_size argument is passed on to the generator along with left alignment.
                for (int i = 0; i < FilteredSpringElements.Count; i++)
                {
                    var dir = new Vector3d(1.2,0,0);
                    var text = draw3dGenerater.GetText3d(spring_point[i], FilteredSpringElements[i].GetElementTypeText(), fontSize,
                        Rhino.DocObjects.TextHorizontalAlignment.Left, Rhino.DocObjects.TextVerticalAlignment.Middle, boundary_size);
                    args.Display.Draw3dText(text, data.ColorSetting.ElementType);
                    text.Dispose();
                }

                // Mesh type labels sit at the vertex average of the mesh at the same index.
                for (int i = 0; i < FilteredMeshElements.Count; i++)
                {
                    var w = meshes[i];
                    var vs = w.Vertices.ToPoint3dArray();
                    var ave_pos = new Point3d(vs.Select(p => p.X).Average(), vs.Select(p => p.Y).Average(),
                        vs.Select(p => p.Z).Average());
                    var text = draw3dGenerater.GetText3d(ave_pos, FilteredMeshElements[i].GetElementTypeText(), fontSize);
                    args.Display.Draw3dText(text, data.ColorSetting.ElementType);
                    text.Dispose();
                }


            }
            #endregion

            #endregion
        }

        //3Dモデルレンダー用メソッド
        public void Render()
        {
            //部材のDataTree
            DataTree<Plane> Member_plane = new DataTree<Plane>();
            // Plane and surface trees are created per call but are not filled below.
            DataTree<Surface> Member_surface = new DataTree<Surface>();

            // Mesh_list is reused: each wall and member clears it, collects quads and appends them
            // into one new mesh.
            List<Mesh> Mesh_list = new List<Mesh>();
            List<Mesh> Mesh_list2 = new List<Mesh>();
            //部材の法線方向を求めるための面
            Surface surf;

            //点荷重の表示に使う。（未使用）
            List<Line> lineList = new List<Line>();
            //スラブの移動させる座標
            List<Curve> curveList = new List<Curve>();

            //いろんな断面を格納するリストたち
            List<Surface> surfList = new List<Surface>();

            // These brep lists are not filled below.
            List<Brep> Brep_list1 = new List<Brep>();
            List<Brep> Brep_list2 = new List<Brep>();
            List<Brep> Brep_list3 = new List<Brep>();

            #region 変数宣言
            //断面情報格納
            int l;
            // H and B are overall height and width, tw and tf web and flange thickness, all in
            // model units after the division by 1000.
            double H = 0.0, B = 0.0, tw = 0.0, tf = 0.0, t1 = 0.0, t2 = 0.0, Brt = 0.0;
            int p0 = 0, p1 = 0, p2 = 0, p3 = 0, p4 = 0, p5 = 0;

            // member_type is read from the section but does not change the geometry below.
            int member_type = 0;
            string sec_temp = "";

            //材端のオフセット
            double startOffset = 0.0, endOffset = 0.0;

            //小さい値
            double EPS = 0.0001;
            // Not read by the geometry code below.
            bool finish_flag = false;


            //軸の基盤を作成
            Plane pl;
            // Box planes use global Y as their X axis and global Z as their Y axis. The boxes are
            // cubes, so only their center matters.
            Vector3d z_axis = new Vector3d(0, 0, 1);
            Vector3d x_axis = new Vector3d(0, 1, 0);
            // The value is the edge length of a node cube, 0.04 model units by default.
            double size_p = 0.04;//半径40mmの出力
            Interval interval_p;
            #endregion

            #region 節点表示
            // Every node gets a cube, with no filter. Nodes flagged distance get 0.10 edges and
            // the others 0.04, each centered on the node.
            for (int i = 0; i < data.nodes.Count; i++)
            {
                // This flag chooses between the larger and the smaller cube size.
                if (data.nodes[i].distance)
                {
                    size_p = 0.10;
                }
                else
                {
                    size_p = 0.04;
                }
                Point3d pp = new Point3d(data.nodes[i].X, data.nodes[i].Y, data.nodes[i].Z);
                pl = new Plane(pp, x_axis, z_axis);
                // The interval runs ±size/2 on each axis, so an edge is size long: 0.04 gives
                // ±0.02.
                interval_p = new Interval(-size_p / 2, size_p / 2);

                Box box1 = new Box(pl, interval_p, interval_p, interval_p);
                Member_3dpoint.Add(box1.ToBrep());
            }
            #endregion

            #region 壁面材（RC500限定）の表示
            // Walls become solid breps and meshes in branch {i}, keyed by wall index.
            for (int i = 0; i < data.wallelements.Count; i++)
            {
                //メッシュ初期化
                Mesh Member_mesh_temp = new Mesh();

                //メッシュリストの初期化
                Mesh_list.Clear();
                // A sec_no of −1 means no wall type is assigned, and the wall is skipped entirely.
                if (data.wallelements[i].sec_no != -1)
                {
                    bool isRemain = true;
                    foreach (AttributeFilter filter in _AttributeFilters)
                    {
                        isRemain &= filter.IsRemain(data.wallelements[i]);
                    }
                    if (isRemain == true)
                    {
                        // The path uses the wall's index in the model, so filtered-out walls leave
                        // gaps in path numbers.
                        GH_Path wallPath = new GH_Path(i);

                        // The normal is evaluated at surface parameters (0.5, 0.5). Thickness is
                        // applied along it.
                        var normal = data.wallelements[i].srf.NormalAt(0.5, 0.5);
                        // Two independent copies of the wall surface become the two faces, so
                        // moving one does not move the other.
                        var wall_Srf_1 = new NurbsSurface(data.wallelements[i].srf.ToNurbsSurface());
                        var wall_Srf_2 = new NurbsSurface(data.wallelements[i].srf.ToNurbsSurface());

                        var origin_move = new Vector3d();
                        var limit_width = new Vector3d();


                        // WallList is indexed by sec_no − 1, so sec_no is 1-based. For thickness
                        // 200: CENTER puts the faces at ±0.1 along the normal, LEFT moves the
                        // second face to +0.2, and RIGHT moves the first to −0.2. Any other
                        // position leaves both faces on the surface and the offsets zero.
                        switch (data.wallelements[i].position)
                        {
                            // origin_move shifts the outline to the first face and limit_width
                            // reaches from there to the second. Only CENTER needs both.
                            case "CENTER":
                                wall_Srf_1.Transform(Transform.Translation(normal * (-data.WallList[data.wallelements[i].sec_no - 1].thick / 2 / dimension)));
                                wall_Srf_2.Transform(Transform.Translation(normal * (data.WallList[data.wallelements[i].sec_no - 1].thick / 2 / dimension)));
                                origin_move = -normal * (data.WallList[data.wallelements[i].sec_no - 1].thick / 2 / dimension);
                                limit_width = normal * (data.WallList[data.wallelements[i].sec_no - 1].thick / 2 / dimension);
                                break;
                            // LEFT keeps the first face on the surface and grows the wall along
                            // the normal.
                            case "LEFT":
                                wall_Srf_2.Transform(Transform.Translation(normal * data.WallList[data.wallelements[i].sec_no - 1].thick / dimension));
                                origin_move = normal * (data.WallList[data.wallelements[i].sec_no - 1].thick / dimension);
                                break;
                            // RIGHT grows the wall against the normal.
                            case "RIGHT":
                                wall_Srf_1.Transform(Transform.Translation(normal * -data.WallList[data.wallelements[i].sec_no - 1].thick / dimension));
                                origin_move = -normal * (data.WallList[data.wallelements[i].sec_no - 1].thick / dimension);
                                break;
                        }

                        // The outline runs corner (u0,v0), (u1,v0), (u1,v1), (u0,v1) and back to
                        // the start, each shifted by origin_move. The fifth point closes the
                        // polyline.
                        List<Point3d> ptList_wall = new List<Point3d>();

                        //壁の側面の形状
                        var wallInterval_U = data.wallelements[i].srf.Domain(0);
                        // Corners come from the surface's domain ends, so the wall is treated as
                        // the four-cornered patch those corners span.
                        var wallInterval_V = data.wallelements[i].srf.Domain(1);
                        var wallPt0 = data.wallelements[i].srf.PointAt(wallInterval_U[0], wallInterval_V[0]);
                        var wallPt1 = data.wallelements[i].srf.PointAt(wallInterval_U[1], wallInterval_V[0]);
                        var wallPt2 = data.wallelements[i].srf.PointAt(wallInterval_U[0], wallInterval_V[1]);
                        var wallPt3 = data.wallelements[i].srf.PointAt(wallInterval_U[1], wallInterval_V[1]);
                        ptList_wall.Add(new Point3d(wallPt0 + origin_move));
                        ptList_wall.Add(new Point3d(wallPt1 + origin_move));
                        ptList_wall.Add(new Point3d(wallPt3 + origin_move));
                        ptList_wall.Add(new Point3d(wallPt2 + origin_move));
                        ptList_wall.Add(new Point3d(wallPt0 + origin_move));


                        // The closed outline is extruded through the full thickness along the
                        // normal, forming the wall's four side faces.
                        var Rcurve_wall = new PolylineCurve(ptList_wall);
                        //押し出し
                        var outer_surf = Surface.CreateExtrusion(Rcurve_wall, normal * data.WallList[data.wallelements[i].sec_no - 1].thick / dimension);

                        // The two faces and the side surface are joined with a 0.001 tolerance,
                        // and only the first joined brep is kept.
                        var brep_temp = new List<Brep>();
                        brep_temp.Add(wall_Srf_1.ToBrep());
                        brep_temp.Add(wall_Srf_2.ToBrep());
                        brep_temp.Add(outer_surf.ToBrep());
                        var brep_res = Brep.JoinBreps(brep_temp, 0.001);
                        Member_wall.Add(brep_res[0], wallPath);

                        // Four side quads run between each outline edge and the matching edge on
                        // the opposite face. Subtracting origin_move and adding limit_width moves
                        // a point from the first face to the second, in every position case.
                        for (int j = 0; j < 4; j++)
                        {

                            // For CENTER with origin_move −0.1n and limit_width +0.1n, each point
                            // moves +0.2n, from one face to the other.
                            Mesh_list.Add(CreateMeshFromPoints(ptList_wall[j] - origin_move + limit_width, ptList_wall[j + 1] - origin_move + limit_width, ptList_wall[j + 1], ptList_wall[j]));
                        }
                        // This cap lists its corners in reverse order (0, 3, 2, 1), so its winding
                        // is opposite to the other cap.
                        Mesh_list.Add(CreateMeshFromPoints(ptList_wall[0] - origin_move + limit_width, ptList_wall[3] - origin_move + limit_width, ptList_wall[2] - origin_move + limit_width, ptList_wall[1] - origin_move + limit_width));

                        Mesh_list.Add(CreateMeshFromPoints(ptList_wall[0], ptList_wall[1], ptList_wall[2], ptList_wall[3]));

                        // The quads become one mesh before normals are computed, and Compact drops
                        // unused data.
                        Member_mesh_temp.Append(Mesh_list);
                        Member_mesh_temp.Normals.ComputeNormals();
                        Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                        Member_mesh_temp.Compact();

                        //反転操作
                        Member_mesh_temp.Flip(true, true, true);

                        // The wall mesh is stored under the same path as its brep, so both trees
                        // share branch numbers.
                        Member_wall_mesh.Add(Member_mesh_temp, wallPath);
                    }




                }
            }
            #endregion

            #region 部材の表示
            // Each member with a section that passes the filters becomes one Member_mesh branch
            // {i}, plus breps and an axis pipe under the same path.
            for (int i = 0; i < data.elements.Count; i++)
            {
                Mesh Member_mesh_temp = new Mesh();
                Mesh_list.Clear();
                // Computed before the section check; it is used only when sec_no is not −1.
                l = data.elements[i].sec_no - 1;
                //断面が割り当てられていれば以下を実行
                if (data.elements[i].sec_no != -1)
                {
                    // The same element filter as SetDisplay, so rendered members match the
                    // previewed lines.
                    bool isRemain = true;
                    foreach (AttributeFilter filter in _AttributeFilters)
                    {
                        isRemain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                    }
                    if (isRemain == true)
                    {
                        // The section type string picks both the dimension mapping and the profile
                        // branch below.
                        member_type = data.SectionList[l].elementType;
                        sec_temp = data.SectionList[l].type;

                        //断面寸法の取得
                        if (sec_temp == "SB" || sec_temp == "RC_Column_SB" || sec_temp == "RC_Beam" || sec_temp == "W_SB")
                        {
                            // For these types p[0] is the width and p[1] the height; all other
                            // types read them the other way round.
                            H = data.SectionList[l].p[1] / 1000;
                            B = data.SectionList[l].p[0] / 1000;
                        }
                        else if (sec_temp == "D1")
                        {
                            // D1 sections use a fixed 0.2 by 0.2 size.
                            H = 0.2;
                            B = 0.2;
                        }
                        else
                        {
                            // For example, an H section with p = [300, 150, 6.5, 9] gives H 0.3, B
                            // 0.15, tw 0.0065 and tf 0.009.
                            H = data.SectionList[l].p[0] / 1000;
                            B = data.SectionList[l].p[1] / 1000;
                        }
                        // Flange and web thickness always come from p[3] and p[2].
                        tf = data.SectionList[l].p[3] / 1000;
                        tw = data.SectionList[l].p[2] / 1000;

                        // offsetVector collects the positioning shift; XDirOffset and YDirOffset
                        // become the height and width directions of the section.
                        Vector3d offsetVector = new Vector3d();
                        Vector3d XDirOffset = new Vector3d();
                        Vector3d YDirOffset = new Vector3d();

                        //部材の始点と終点の三次元座標を取得
                        Point3d wS_para = data.elements[i].ln.From;
                        // Member ends come from the element's line, not from the node list.
                        Point3d wE_para = data.elements[i].ln.To;
                        double vs_para, ve_para, v3_para;
                        vs_para = wE_para.X - wS_para.X;
                        ve_para = wE_para.Y - wS_para.Y;
                        v3_para = wE_para.Z - wS_para.Z;
                        // A zero-length line makes this 0, and the unit direction NaN.
                        double w_len = Math.Pow(vs_para * vs_para + ve_para * ve_para + v3_para * v3_para, 0.5);
                        // w_vec is the unit member direction, which sets the extrusion direction
                        // and the end trims.
                        Vector3d w_vec = new Vector3d(vs_para / w_len, ve_para / w_len, v3_para / w_len);//局所x方向成分を求める

                        MATRIX.Matrix w_matrix_0 = new MATRIX.Matrix(3, 1);
                        MATRIX.Matrix w_matrix_1 = new MATRIX.Matrix(3, 1);
                        MATRIX.Matrix w_matrix_2 = new MATRIX.Matrix(3, 3);

                        Point3d w_iPt_new = new Point3d();

                        //部材の始点の３次元座標がマトリックスに代入される。
                        w_matrix_0[0, 0] = wS_para.X;
                        // The start point is taken into local coordinates with the element's
                        // matrix, moved one unit along local z, and taken back.
                        w_matrix_0[1, 0] = wS_para.Y;
                        w_matrix_0[2, 0] = wS_para.Z;
                        // Tcompo[i] must be this element's matrix from DrawCordinate in the same
                        // solve, because the index is the element index.
                        w_matrix_1 = data.Tcompo[i] * w_matrix_0;
                        // One unit along local z, so the difference computed below is exactly the
                        // matrix's third row: the unit local z axis.
                        w_matrix_1[2, 0] = w_matrix_1[2, 0] + 1;
                        w_matrix_2 = data.Tcompo[i];
                        // The transpose serves as the inverse because the matrix rows are
                        // orthonormal.
                        w_matrix_0 = w_matrix_2.Trans() * w_matrix_1;
                        w_iPt_new.X = w_matrix_0[0, 0];
                        w_iPt_new.Y = w_matrix_0[1, 0];
                        w_iPt_new.Z = w_matrix_0[2, 0];

                        // A member along global X with zero roll gives (0, 0, 1).
                        XDirOffset = new Vector3d(w_iPt_new.X - wS_para.X, w_iPt_new.Y - wS_para.Y, w_iPt_new.Z - wS_para.Z);
                        // Half the section height along local z; the section extends this far on
                        // both sides of the line.
                        Vector3d halfHeight = H / 2 * XDirOffset;

                        // Branch {i} keys every tree by element index, matching Member_color from
                        // SetProperty.
                        GH_Path member_path = new GH_Path(i);
                        // This strip spans the member and local z, so its normal is perpendicular
                        // to both: the section's width direction.
                        surf = NurbsSurface.CreateFromCorners(wS_para + halfHeight, wE_para + halfHeight, wE_para - halfHeight, wS_para - halfHeight);
                        // The normal is re-evaluated later from the offset ends, once those are
                        // known.
                        YDirOffset = surf.NormalAt(0.5, 0.5);
                        // The pipe's plane uses the width direction as X and local z as Y, so the
                        // square is aligned with the section.
                        pl = new Plane(wS_para, YDirOffset, XDirOffset);

                        //部材芯の細い角柱
                        Curve pipe_curve = DrawPolygonCurve(4, 0.01, pl);
                        // A four-sided 0.01-radius pipe runs the full untrimmed line length along
                        // the member, marking the analysis axis.
                        Surface pipe_surf = Surface.CreateExtrusion(pipe_curve, w_vec * new Line(wS_para, wE_para).Length);
                        // Both ends are capped so the pipe is closed.
                        Brep modelpipe = pipe_surf.ToBrep().CapPlanarHoles(0.01);
                        Member_modelpipe.Add(modelpipe, member_path);

                        //配置位置によるオフセット
                        if (data.elements[i].position == "TOP")
                        {
                            // Position sets which section point lies on the member line. TOP moves
                            // the section down by H/2 so its top is on the line; for H = 0.3 that
                            // is −0.15 along local z. An unmatched string leaves the offset zero.
                            offsetVector = -(H / 2) * XDirOffset;
                        }
                        else if (data.elements[i].position == "CENTER")
                        {
                            offsetVector = new Vector3d(0, 0, 0);
                        }
                        else if (data.elements[i].position == "BOTTOM")
                        {
                            offsetVector = H / 2 * XDirOffset;
                        }
                        else if (data.elements[i].position == "TOP LEFT")
                        {
                            offsetVector = -(H / 2) * XDirOffset + B / 2 * YDirOffset;
                        }
                        else if (data.elements[i].position == "CENTER LEFT")
                        {
                            offsetVector = B / 2 * YDirOffset;
                        }
                        else if (data.elements[i].position == "BOTTOM LEFT")
                        {
                            offsetVector = H / 2 * XDirOffset + B / 2 * YDirOffset;
                        }
                        else if (data.elements[i].position == "TOP RIGHT")
                        {
                            offsetVector = -(H / 2) * XDirOffset - B / 2 * YDirOffset;
                        }
                        else if (data.elements[i].position == "CENTER RIGHT")
                        {
                            offsetVector = -(B / 2) * YDirOffset;
                        }
                        else if (data.elements[i].position == "BOTTOM RIGHT")
                        {
                            offsetVector = H / 2 * XDirOffset - B / 2 * YDirOffset;
                        }

                        //材端オフセット
                        startOffset = data.elements[i].offsetStart[0];
                        // The first entries trim the member along its axis at each end. For a
                        // 6-unit line, start 0.3 and end 0.2 leave a 5.5-unit member.
                        endOffset = data.elements[i].offsetEnd[0];
                        // The lateral shift comes from the start offsets only and applies to both
                        // ends: entry 1 along the width and entry 2 along the height.
                        offsetVector += data.elements[i].offsetStart[1] * YDirOffset + data.elements[i].offsetStart[2] * XDirOffset;

                        // Both ends share offsetVector, so the member stays parallel to its line.
                        Point3d startPoint = wS_para + startOffset * w_vec + offsetVector;
                        Point3d endPoint = wE_para - endOffset * w_vec + offsetVector;
                        Line memberLine = new Line(startPoint, endPoint);
                        // Every profile below is extruded by this vector, so trims and offsets
                        // shift all faces alike.
                        Vector3d memberVector = new Vector3d(endPoint - startPoint);

                        // Circular profiles use H as the diameter.
                        if (sec_temp == "P" || sec_temp == "SR" || sec_temp == "W_SR" || sec_temp == "RC_Column_SR")
                        {
                            //円形断面
                            surf = NurbsSurface.CreateFromCorners(startPoint + halfHeight, endPoint + halfHeight, endPoint - halfHeight, startPoint - halfHeight);
                            // Recomputed from the shifted ends. The width direction stays the same
                            // because the shift is parallel to the line.
                            YDirOffset = surf.NormalAt(0.5, 0.5);
                            pl = new Plane(startPoint, YDirOffset, XDirOffset);
                            // The circle lies in the plane at the shifted start point, with radius
                            // H/2.
                            Curve outer_curve = new ArcCurve(new Circle(pl, H / 2));
                            // Extruded along the unit direction for the trimmed length, so it ends
                            // at endPoint.
                            Brep memberBrep = CreateMember(startPoint, memberLine.Length, w_vec, outer_curve);
                            Member_brep.Add(memberBrep.CapPlanarHoles(EPS), member_path);

                            // The capped brep is meshed with minimal settings, so round members
                            // get a coarse mesh.
                            Mesh_list.AddRange(Mesh.CreateFromBrep(memberBrep.CapPlanarHoles(EPS), MeshingParameters.Minimal));
                            Member_mesh_temp.Append(Mesh_list);
                            Member_mesh_temp.Normals.ComputeNormals();
                            Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                            Member_mesh_temp.Compact();

                            //反転操作
                            Member_mesh_temp.Flip(true, true, true);

                            // Circular members get a branch without finishing, so the check at the
                            // end of the loop adds false for them.
                            Member_mesh.Add(Member_mesh_temp, member_path);
                        }
                        else if (sec_temp == "B" || sec_temp == "SB" || sec_temp == "CB" || sec_temp == "W_SB" || sec_temp == "RC_Column_SB" || sec_temp == "RC_Beam")
                        {
                            //矩形断面
                            List<Point3d> ptList = new List<Point3d>();
                            // Rectangular profiles use the four corners ±halfHeight ±halfWidth at
                            // the start point.
                            surf = NurbsSurface.CreateFromCorners(startPoint + halfHeight, endPoint + halfHeight, endPoint - halfHeight, startPoint - halfHeight);
                            YDirOffset = surf.NormalAt(0.5, 0.5);
                            // halfWidth spans the section in the width direction; halfHeight spans
                            // it in local z.
                            Vector3d halfWidth = B / 2 * YDirOffset;
                            // Order: top-left, top-right, bottom-right, bottom-left, then back to
                            // the first point to close.
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth);
                            ptList.Add(startPoint - halfHeight + halfWidth);
                            ptList.Add(startPoint - halfHeight - halfWidth);
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            Curve Rcurve = new PolylineCurve(ptList);
                            // The brep is the extruded side surface only, with open ends.
                            Surface outer_surf = Surface.CreateExtrusion(Rcurve, memberVector);
                            Member_brep.Add(outer_surf.ToBrep(), member_path);
                            // Four side quads join each outline edge to its copy at the far end.
                            for (int j = 0; j < 4; j++)
                            {
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j], ptList[j + 1], ptList[j + 1] + memberVector, ptList[j] + memberVector));
                            }
                            // The two end caps are added to the mesh, so the rectangular mesh is
                            // closed although the brep is not.
                            Mesh_list.Add(CreateMeshFromPoints(ptList[0], ptList[1], ptList[2], ptList[3]));
                            Mesh_list.Add(CreateMeshFromPoints(ptList[0] + memberVector, ptList[1] + memberVector, ptList[2] + memberVector, ptList[3] + memberVector));
                            Member_mesh_temp.Append(Mesh_list);
                            Member_mesh_temp.Normals.ComputeNormals();
                            Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                            Member_mesh_temp.Compact();

                            //反転操作
                            Member_mesh_temp.Flip(true, true, true);

                            Member_mesh.Add(Member_mesh_temp, member_path);

                            //仕上げの表示
                            if (data.elements[i].finishing[0] != 0 || data.elements[i].finishing[1] != 0 || data.elements[i].finishing[2] != 0 || data.elements[i].finishing[3] != 0)
                            {
                                // finishing holds top, bottom, left and right thicknesses. Top or
                                // bottom alone, or left or right alone, gives separate slabs; any
                                // mix of both pairs falls through to a single wrap-around block.
                                if (data.elements[i].finishing[2] == 0 && data.elements[i].finishing[3] == 0)
                                {
                                    // One true is added per member with finishing, no matter how
                                    // many slabs follow.
                                    hasFinish.Add(true);
                                    //上側の仕上げ
                                    if (data.elements[i].finishing[0] != 0)
                                    {
                                        // Finishing thicknesses are applied as given, without the
                                        // division by 1000 used for section sizes.
                                        List<Point3d> finishList = new List<Point3d>();
                                        // The top slab spans from the top face up by the finish
                                        // thickness, across the full width.
                                        Vector3d finishVector = data.elements[i].finishing[0] * XDirOffset;
                                        finishList.Add(startPoint + halfHeight + finishVector - halfWidth);
                                        finishList.Add(startPoint + halfHeight + finishVector + halfWidth);
                                        finishList.Add(startPoint + halfHeight + halfWidth);
                                        finishList.Add(startPoint + halfHeight - halfWidth);
                                        finishList.Add(startPoint + halfHeight + finishVector - halfWidth);
                                        Curve finish_curve = new PolylineCurve(finishList);
                                        Surface finish_surf = Surface.CreateExtrusion(finish_curve, memberVector);
                                        Member_brep.Add(finish_surf.ToBrep(), member_path);
                                        Mesh_list.Clear();
                                        for (int j = 0; j < 4; j++)
                                        {
                                            Mesh_list.Add(CreateMeshFromPoints(finishList[j], finishList[j + 1], finishList[j + 1] + memberVector, finishList[j] + memberVector));
                                        }
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[0], finishList[1], finishList[2], finishList[3]));
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[0] + memberVector, finishList[1] + memberVector, finishList[2] + memberVector, finishList[3] + memberVector));
                                        // Each slab is a new mesh added as another item in the
                                        // member's branch. DrawViewportWires draws items after the
                                        // first in gray.
                                        Member_mesh_temp = new Mesh();
                                        Member_mesh_temp.Append(Mesh_list);
                                        Member_mesh_temp.Normals.ComputeNormals();
                                        Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                                        Member_mesh_temp.Compact();
                                        Member_mesh_temp.Flip(true, true, true);
                                        Member_mesh.Add(Member_mesh_temp, member_path);
                                    }
                                    //下側の仕上げ
                                    if (data.elements[i].finishing[1] != 0)
                                    {
                                        List<Point3d> finishList = new List<Point3d>();
                                        // The bottom slab spans from the bottom face downward by
                                        // its thickness.
                                        Vector3d finishVector = data.elements[i].finishing[1] * XDirOffset;
                                        finishList.Add(startPoint - halfHeight - halfWidth);
                                        finishList.Add(startPoint - halfHeight + halfWidth);
                                        finishList.Add(startPoint - halfHeight - finishVector + halfWidth);
                                        finishList.Add(startPoint - halfHeight - finishVector - halfWidth);
                                        finishList.Add(startPoint - halfHeight - halfWidth);
                                        Curve finish_curve = new PolylineCurve(finishList);
                                        Surface finish_surf = Surface.CreateExtrusion(finish_curve, memberVector);
                                        Member_brep.Add(finish_surf.ToBrep(), member_path);
                                        Mesh_list.Clear();
                                        for (int j = 0; j < 4; j++)
                                        {
                                            Mesh_list.Add(CreateMeshFromPoints(finishList[j], finishList[j + 1], finishList[j + 1] + memberVector, finishList[j] + memberVector));
                                        }
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[0], finishList[1], finishList[2], finishList[3]));
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[0] + memberVector, finishList[1] + memberVector, finishList[2] + memberVector, finishList[3] + memberVector));
                                        Member_mesh_temp = new Mesh();
                                        Member_mesh_temp.Append(Mesh_list);
                                        Member_mesh_temp.Normals.ComputeNormals();
                                        Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                                        Member_mesh_temp.Compact();
                                        Member_mesh_temp.Flip(true, true, true);
                                        Member_mesh.Add(Member_mesh_temp, member_path);
                                    }
                                }
                                else if (data.elements[i].finishing[0] == 0 && data.elements[i].finishing[1] == 0)
                                {
                                    // The left/right case mirrors the top/bottom one, using the
                                    // width direction.
                                    hasFinish.Add(true);
                                    //左側の仕上げ
                                    if (data.elements[i].finishing[2] != 0)
                                    {
                                        List<Point3d> finishList = new List<Point3d>();
                                        // The left slab extends outward from the −halfWidth face.
                                        Vector3d finishVector = data.elements[i].finishing[2] * YDirOffset;
                                        finishList.Add(startPoint + halfHeight - halfWidth - finishVector);
                                        finishList.Add(startPoint + halfHeight - halfWidth);
                                        finishList.Add(startPoint - halfHeight - halfWidth);
                                        finishList.Add(startPoint - halfHeight - halfWidth - finishVector);
                                        finishList.Add(startPoint + halfHeight - halfWidth - finishVector);
                                        Curve finish_curve = new PolylineCurve(finishList);
                                        Surface finish_surf = Surface.CreateExtrusion(finish_curve, memberVector);
                                        Member_brep.Add(finish_surf.ToBrep(), member_path);
                                        Mesh_list.Clear();
                                        for (int j = 0; j < 4; j++)
                                        {
                                            Mesh_list.Add(CreateMeshFromPoints(finishList[j], finishList[j + 1], finishList[j + 1] + memberVector, finishList[j] + memberVector));
                                        }
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[0], finishList[1], finishList[2], finishList[3]));
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[0] + memberVector, finishList[1] + memberVector, finishList[2] + memberVector, finishList[3] + memberVector));
                                        Member_mesh_temp = new Mesh();
                                        Member_mesh_temp.Append(Mesh_list);
                                        Member_mesh_temp.Normals.ComputeNormals();
                                        Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                                        Member_mesh_temp.Compact();
                                        Member_mesh_temp.Flip(true, true, true);
                                        Member_mesh.Add(Member_mesh_temp, member_path);
                                    }
                                    //右側の仕上げ
                                    if (data.elements[i].finishing[3] != 0)
                                    {
                                        List<Point3d> finishList = new List<Point3d>();
                                        // The right slab extends outward from the +halfWidth face.
                                        Vector3d finishVector = data.elements[i].finishing[3] * YDirOffset;
                                        finishList.Add(startPoint + halfHeight + halfWidth);
                                        finishList.Add(startPoint + halfHeight + halfWidth + finishVector);
                                        finishList.Add(startPoint - halfHeight + halfWidth + finishVector);
                                        finishList.Add(startPoint - halfHeight + halfWidth);
                                        finishList.Add(startPoint + halfHeight + halfWidth);
                                        Curve finish_curve = new PolylineCurve(finishList);
                                        Surface finish_surf = Surface.CreateExtrusion(finish_curve, memberVector);
                                        Member_brep.Add(finish_surf.ToBrep(), member_path);
                                        Mesh_list.Clear();
                                        for (int j = 0; j < 4; j++)
                                        {
                                            Mesh_list.Add(CreateMeshFromPoints(finishList[j], finishList[j + 1], finishList[j + 1] + memberVector, finishList[j] + memberVector));
                                        }
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[0], finishList[1], finishList[2], finishList[3]));
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[0] + memberVector, finishList[1] + memberVector, finishList[2] + memberVector, finishList[3] + memberVector));
                                        Member_mesh_temp = new Mesh();
                                        Member_mesh_temp.Append(Mesh_list);
                                        Member_mesh_temp.Normals.ComputeNormals();
                                        Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                                        Member_mesh_temp.Compact();
                                        Member_mesh_temp.Flip(true, true, true);
                                        Member_mesh.Add(Member_mesh_temp, member_path);
                                    }
                                }
                                else
                                {
                                    //全周の仕上げ
                                    hasFinish.Add(true);
                                    // Mixed finishing becomes one block enclosing the member and
                                    // every finish. For a 0.3 by 0.15 section with top 0.05 and
                                    // left 0.02, the outline is 0.35 tall and 0.17 wide.
                                    List<Point3d> finishList = new List<Point3d>();
                                    Vector3d topFinish = data.elements[i].finishing[0] * XDirOffset;
                                    Vector3d bottomFinish = data.elements[i].finishing[1] * XDirOffset;
                                    Vector3d leftFinish = data.elements[i].finishing[2] * YDirOffset;
                                    Vector3d rightFinish = data.elements[i].finishing[3] * YDirOffset;
                                    // Each corner adds the finishes of the two faces that meet
                                    // there.
                                    finishList.Add(startPoint + halfHeight + topFinish - halfWidth - leftFinish);
                                    finishList.Add(startPoint + halfHeight + topFinish + halfWidth + rightFinish);
                                    finishList.Add(startPoint - halfHeight - bottomFinish + halfWidth + rightFinish);
                                    finishList.Add(startPoint - halfHeight - bottomFinish - halfWidth - leftFinish);
                                    finishList.Add(startPoint + halfHeight + topFinish - halfWidth - leftFinish);
                                    Curve finish_curve = new PolylineCurve(finishList);
                                    Surface finish_surf = Surface.CreateExtrusion(finish_curve, memberVector);
                                    Member_brep.Add(finish_surf.ToBrep(), member_path);
                                    Mesh_list.Clear();
                                    for (int j = 0; j < 4; j++)
                                    {
                                        Mesh_list.Add(CreateMeshFromPoints(finishList[j], finishList[j + 1], finishList[j + 1] + memberVector, finishList[j] + memberVector));
                                    }
                                    Mesh_list.Add(CreateMeshFromPoints(finishList[0], finishList[1], finishList[2], finishList[3]));
                                    Mesh_list.Add(CreateMeshFromPoints(finishList[0] + memberVector, finishList[1] + memberVector, finishList[2] + memberVector, finishList[3] + memberVector));
                                    Member_mesh_temp = new Mesh();
                                    Member_mesh_temp.Append(Mesh_list);
                                    Member_mesh_temp.Normals.ComputeNormals();
                                    Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                                    Member_mesh_temp.Compact();
                                    Member_mesh_temp.Flip(true, true, true);
                                    Member_mesh.Add(Member_mesh_temp, member_path);
                                }
                            }
                        }
                        else if (sec_temp == "H")
                        {
                            //H形断面
                            List<Point3d> ptList = new List<Point3d>();
                            // The H outline has twelve corners plus closure, going round both
                            // flanges and the web. The web is tw wide and each flange tf thick.
                            surf = NurbsSurface.CreateFromCorners(startPoint + halfHeight, endPoint + halfHeight, endPoint - halfHeight, startPoint - halfHeight);
                            YDirOffset = surf.NormalAt(0.5, 0.5);
                            Vector3d halfWidth = B / 2 * YDirOffset;
                            // Half the web thickness, measured in the width direction.
                            Vector3d halfWeb = tw / 2 * YDirOffset;
                            // The flange thickness runs along local z, inward from each flange
                            // face.
                            Vector3d flange = tf * XDirOffset;
                            // Starts at the top-left flange corner and traces clockwise in the
                            // section view.
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth - flange);
                            ptList.Add(startPoint + halfHeight + halfWeb - flange);
                            ptList.Add(startPoint - halfHeight + halfWeb + flange);
                            ptList.Add(startPoint - halfHeight + halfWidth + flange);
                            ptList.Add(startPoint - halfHeight + halfWidth);
                            ptList.Add(startPoint - halfHeight - halfWidth);
                            ptList.Add(startPoint - halfHeight - halfWidth + flange);
                            ptList.Add(startPoint - halfHeight - halfWeb + flange);
                            ptList.Add(startPoint + halfHeight - halfWeb - flange);
                            ptList.Add(startPoint + halfHeight - halfWidth - flange);
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            Curve Rcurve = new PolylineCurve(ptList);
                            Surface outer_surf = Surface.CreateExtrusion(Rcurve, memberVector);
                            Member_brep.Add(outer_surf.ToBrep(), member_path);
                            // Twelve side quads cover the outline. H members get no end caps, so
                            // their mesh is open at both ends.
                            for (int j = 0; j < 12; j++)
                            {
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j], ptList[j + 1], ptList[j + 1] + memberVector, ptList[j] + memberVector));
                            }
                            Member_mesh_temp.Append(Mesh_list);
                            Member_mesh_temp.Normals.ComputeNormals();
                            Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                            Member_mesh_temp.Compact();
                            Member_mesh_temp.Flip(true, true, true);
                            Member_mesh.Add(Member_mesh_temp, member_path);
                        }
                        else if (sec_temp == "L")
                        {
                            //山形断面
                            List<Point3d> ptList = new List<Point3d>();
                            // The angle outline puts its horizontal leg along the top and its
                            // vertical leg on the −halfWidth side.
                            surf = NurbsSurface.CreateFromCorners(startPoint + halfHeight, endPoint + halfHeight, endPoint - halfHeight, startPoint - halfHeight);
                            YDirOffset = surf.NormalAt(0.5, 0.5);
                            Vector3d halfWidth = B / 2 * YDirOffset;
                            Vector3d halfWeb = tw / 2 * YDirOffset;
                            Vector3d flange = tf * XDirOffset;
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth - flange);
                            // The leg's inner corner is half a web thickness in from the
                            // −halfWidth edge, using halfWeb.
                            ptList.Add(startPoint + halfHeight - halfWidth + halfWeb - flange);
                            ptList.Add(startPoint - halfHeight - halfWidth + halfWeb);
                            ptList.Add(startPoint - halfHeight - halfWidth);
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            Curve Rcurve = new PolylineCurve(ptList);
                            Surface outer_surf = Surface.CreateExtrusion(Rcurve, memberVector);
                            Member_brep.Add(outer_surf.ToBrep(), member_path);
                            // Six side quads, with no end caps.
                            for (int j = 0; j < 6; j++)
                            {
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j], ptList[j + 1], ptList[j + 1] + memberVector, ptList[j] + memberVector));
                            }
                            Member_mesh_temp.Append(Mesh_list);
                            Member_mesh_temp.Normals.ComputeNormals();
                            Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                            Member_mesh_temp.Compact();
                            Member_mesh_temp.Flip(true, true, true);
                            Member_mesh.Add(Member_mesh_temp, member_path);
                        }
                        else if (sec_temp == "2L")
                        {
                            //背中合わせの山形断面
                            List<Point3d> ptList = new List<Point3d>();
                            // Two angle outlines sit back to back across the member line, each 2 ×
                            // halfWidth = B wide.
                            surf = NurbsSurface.CreateFromCorners(startPoint + halfHeight, endPoint + halfHeight, endPoint - halfHeight, startPoint - halfHeight);
                            YDirOffset = surf.NormalAt(0.5, 0.5);
                            Vector3d halfWidth = B / 2 * YDirOffset;
                            Vector3d halfWeb = tw / 2 * YDirOffset;
                            Vector3d flange = tf * XDirOffset;
                            // Each angle is held 0.01 off the line, leaving a 0.02 gap between
                            // them.
                            Vector3d gap = 0.01 * YDirOffset;
                            // Points 0–6 trace the +Y angle and return to its start.
                            ptList.Add(startPoint + halfHeight + gap);
                            ptList.Add(startPoint + halfHeight + 2 * halfWidth + gap);
                            ptList.Add(startPoint + halfHeight + 2 * halfWidth - flange + gap);
                            ptList.Add(startPoint + halfHeight + halfWeb - flange + gap);
                            ptList.Add(startPoint - halfHeight + halfWeb + gap);
                            ptList.Add(startPoint - halfHeight + gap);
                            ptList.Add(startPoint + halfHeight + gap);
                            // Points 7–13 trace the mirrored −Y angle.
                            ptList.Add(startPoint + halfHeight - gap);
                            ptList.Add(startPoint + halfHeight - 2 * halfWidth - gap);
                            ptList.Add(startPoint + halfHeight - 2 * halfWidth - flange - gap);
                            ptList.Add(startPoint + halfHeight - halfWeb - flange - gap);
                            ptList.Add(startPoint - halfHeight - halfWeb - gap);
                            ptList.Add(startPoint - halfHeight - gap);
                            ptList.Add(startPoint + halfHeight - gap);
                            Curve Rcurve = new PolylineCurve(ptList);
                            Surface outer_surf = Surface.CreateExtrusion(Rcurve, memberVector);
                            Member_brep.Add(outer_surf.ToBrep(), member_path);
                            // Each pass adds one quad for each half; j + 7 indexes the second
                            // outline.
                            for (int j = 0; j < 6; j++)
                            {
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j], ptList[j + 1], ptList[j + 1] + memberVector, ptList[j] + memberVector));
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j + 7], ptList[j + 8], ptList[j + 8] + memberVector, ptList[j + 7] + memberVector));
                            }
                            Member_mesh_temp.Append(Mesh_list);
                            Member_mesh_temp.Normals.ComputeNormals();
                            Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                            Member_mesh_temp.Compact();
                            Member_mesh_temp.Flip(true, true, true);
                            Member_mesh.Add(Member_mesh_temp, member_path);
                        }
                        else if (sec_temp == "T")
                        {
                            //T形断面
                            List<Point3d> ptList = new List<Point3d>();
                            // A T outline: a flange across the top and a web of thickness tw
                            // running to the bottom.
                            surf = NurbsSurface.CreateFromCorners(startPoint + halfHeight, endPoint + halfHeight, endPoint - halfHeight, startPoint - halfHeight);
                            YDirOffset = surf.NormalAt(0.5, 0.5);
                            Vector3d halfWidth = B / 2 * YDirOffset;
                            Vector3d halfWeb = tw / 2 * YDirOffset;
                            Vector3d flange = tf * XDirOffset;
                            // Nine points including closure, so eight side quads.
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth - flange);
                            ptList.Add(startPoint + halfHeight + halfWeb - flange);
                            ptList.Add(startPoint - halfHeight + halfWeb);
                            ptList.Add(startPoint - halfHeight - halfWeb);
                            ptList.Add(startPoint + halfHeight - halfWeb - flange);
                            ptList.Add(startPoint + halfHeight - halfWidth - flange);
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            Curve Rcurve = new PolylineCurve(ptList);
                            Surface outer_surf = Surface.CreateExtrusion(Rcurve, memberVector);
                            Member_brep.Add(outer_surf.ToBrep(), member_path);
                            // T members get side quads only, with no end caps.
                            for (int j = 0; j < 8; j++)
                            {
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j], ptList[j + 1], ptList[j + 1] + memberVector, ptList[j] + memberVector));
                            }
                            Member_mesh_temp.Append(Mesh_list);
                            Member_mesh_temp.Normals.ComputeNormals();
                            Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                            Member_mesh_temp.Compact();
                            Member_mesh_temp.Flip(true, true, true);
                            Member_mesh.Add(Member_mesh_temp, member_path);
                        }
                        else if (sec_temp == "C")
                        {
                            //溝形断面
                            List<Point3d> ptList = new List<Point3d>();
                            // A channel outline: flanges top and bottom, joined by a web on the
                            // −halfWidth side.
                            surf = NurbsSurface.CreateFromCorners(startPoint + halfHeight, endPoint + halfHeight, endPoint - halfHeight, startPoint - halfHeight);
                            YDirOffset = surf.NormalAt(0.5, 0.5);
                            Vector3d halfWidth = B / 2 * YDirOffset;
                            Vector3d halfWeb = tw / 2 * YDirOffset;
                            Vector3d flange = tf * XDirOffset;
                            // Nine points including closure give eight side quads.
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth);
                            ptList.Add(startPoint + halfHeight + halfWidth - flange);
                            ptList.Add(startPoint + halfHeight - halfWidth + halfWeb - flange);
                            ptList.Add(startPoint - halfHeight - halfWidth + halfWeb + flange);
                            ptList.Add(startPoint - halfHeight + halfWidth + flange);
                            ptList.Add(startPoint - halfHeight + halfWidth);
                            ptList.Add(startPoint - halfHeight - halfWidth);
                            ptList.Add(startPoint + halfHeight - halfWidth);
                            Curve Rcurve = new PolylineCurve(ptList);
                            Surface outer_surf = Surface.CreateExtrusion(Rcurve, memberVector);
                            Member_brep.Add(outer_surf.ToBrep(), member_path);
                            // Side quads only, with no end caps.
                            for (int j = 0; j < 8; j++)
                            {
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j], ptList[j + 1], ptList[j + 1] + memberVector, ptList[j] + memberVector));
                            }
                            Member_mesh_temp.Append(Mesh_list);
                            Member_mesh_temp.Normals.ComputeNormals();
                            Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                            Member_mesh_temp.Compact();
                            Member_mesh_temp.Flip(true, true, true);
                            Member_mesh.Add(Member_mesh_temp, member_path);
                        }
                        else if (sec_temp == "2C")
                        {
                            //背中合わせの溝形断面
                            List<Point3d> ptList = new List<Point3d>();
                            // Two channel outlines back to back, each B wide and 0.01 off the
                            // member line.
                            surf = NurbsSurface.CreateFromCorners(startPoint + halfHeight, endPoint + halfHeight, endPoint - halfHeight, startPoint - halfHeight);
                            YDirOffset = surf.NormalAt(0.5, 0.5);
                            Vector3d halfWidth = B / 2 * YDirOffset;
                            Vector3d halfWeb = tw / 2 * YDirOffset;
                            Vector3d flange = tf * XDirOffset;
                            // The 0.01 offset on each side leaves a 0.02 gap between the channels.
                            Vector3d gap = 0.01 * YDirOffset;
                            ptList.Add(startPoint + halfHeight + gap);
                            ptList.Add(startPoint + halfHeight + 2 * halfWidth + gap);
                            ptList.Add(startPoint + halfHeight + 2 * halfWidth - flange + gap);
                            ptList.Add(startPoint + halfHeight + halfWeb - flange + gap);
                            ptList.Add(startPoint - halfHeight + halfWeb + flange + gap);
                            ptList.Add(startPoint - halfHeight + 2 * halfWidth + flange + gap);
                            ptList.Add(startPoint - halfHeight + 2 * halfWidth + gap);
                            ptList.Add(startPoint - halfHeight + gap);
                            ptList.Add(startPoint + halfHeight + gap);
                            // Points 9–17 trace the mirrored −Y channel.
                            ptList.Add(startPoint + halfHeight - gap);
                            ptList.Add(startPoint + halfHeight - 2 * halfWidth - gap);
                            ptList.Add(startPoint + halfHeight - 2 * halfWidth - flange - gap);
                            ptList.Add(startPoint + halfHeight - halfWeb - flange - gap);
                            ptList.Add(startPoint - halfHeight - halfWeb + flange - gap);
                            ptList.Add(startPoint - halfHeight - 2 * halfWidth + flange - gap);
                            ptList.Add(startPoint - halfHeight - 2 * halfWidth - gap);
                            ptList.Add(startPoint - halfHeight - gap);
                            ptList.Add(startPoint + halfHeight - gap);
                            Curve Rcurve = new PolylineCurve(ptList);
                            Surface outer_surf = Surface.CreateExtrusion(Rcurve, memberVector);
                            Member_brep.Add(outer_surf.ToBrep(), member_path);
                            // Each pass adds one quad for each channel; j + 9 indexes the second
                            // outline.
                            for (int j = 0; j < 8; j++)
                            {
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j], ptList[j + 1], ptList[j + 1] + memberVector, ptList[j] + memberVector));
                                // The second outline mirrors the first, so these quads face the
                                // other way.
                                Mesh_list.Add(CreateMeshFromPoints(ptList[j + 9], ptList[j + 10], ptList[j + 10] + memberVector, ptList[j + 9] + memberVector));
                            }
                            Member_mesh_temp.Append(Mesh_list);
                            Member_mesh_temp.Normals.ComputeNormals();
                            Member_mesh_temp.FaceNormals.ComputeFaceNormals();
                            Member_mesh_temp.Compact();
                            Member_mesh_temp.Flip(true, true, true);
                            Member_mesh.Add(Member_mesh_temp, member_path);
                        }

                        // Rectangular members with finishing added true above. Any other member
                        // that got a branch gets false here, so the list stays one per branch.
                        if (hasFinish.Count < Member_mesh.BranchCount)
                        {
                            // A member whose section type matches no profile branch, such as D1,
                            // adds no mesh branch. The count check then adds nothing for it.
                            hasFinish.Add(false);
                        }
                    }
                }
            }
            #endregion

            // The model receives references to the trees, not copies.
            data.Member_brep = Member_brep;
            data.Member_mesh = Member_mesh;
        }

        //表示用の線・点・文字の設定
        public void SetDisplay()
        {
            // Builds the preview lines, label texts and their positions from the filtered
            // elements, plus the preview number sets the load builders test against.
            points.Clear();
            lines.Clear();
            linesColor.Clear();
            springs.Clear();
            springsColor.Clear();
            walls.Clear();

            // Collects the 0-based node indices touched by any kept beam, mesh or spring. A set
            // stores shared nodes only once.
            HashSet<int> previewNodeNumbers = new HashSet<int>();
            // Filtered beams and springs are kept in model order, which the element-type labels
            // rely on.
            List<DATA.Element> filteredBeamElements = new List<DATA.Element>();
            List<DATA.SpringElement> filteredSpringElements = new List<DATA.SpringElement>();
            // Midpoint coordinates, reused by every label loop below.
            double midX, midY, midZ;

            //梁要素
            for (int i = 0; i < data.nElement; i++)
            {
                // Beam filtering repeats in every loop with the same arguments, so each loop keeps
                // the same beams in the same order.
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    // Line ends come from node coordinates, unlike Render, which uses each
                    // element's stored line.
                    Point3d start = new Point3d(data.nodes[data.elements[i].I].X, data.nodes[data.elements[i].I].Y, data.nodes[data.elements[i].I].Z);
                    Point3d end = new Point3d(data.nodes[data.elements[i].J].X, data.nodes[data.elements[i].J].Y, data.nodes[data.elements[i].J].Z);
                    lines.Add(new Line(start, end));
                    // The color follows the element's preview type from the color settings,
                    // index-aligned with lines.
                    linesColor.Add(data.elements[i].GetPreviewElementColor(data.ColorSetting));
                    previewNodeNumbers.Add(data.elements[i].I);
                    previewNodeNumbers.Add(data.elements[i].J);
                    filteredBeamElements.Add(data.elements[i]);
                }
            }

            //メッシュ要素の節点
            for (int i = 0; i < data.meshelements.Count; i++)
            {
                // Mesh elements add nothing to the line lists; they only contribute their corner
                // nodes.
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.meshelements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    previewNodeNumbers.Add(data.meshelements[i].indexA);
                    previewNodeNumbers.Add(data.meshelements[i].indexB);
                    previewNodeNumbers.Add(data.meshelements[i].indexC);
                    if (data.meshelements[i].indexC != -1)
                    {
                        previewNodeNumbers.Add(data.meshelements[i].indexD);
                    }
                }
            }

            //バネ要素
            for (int i = 0; i < data.nSpring; i++)
            {
                // Kept springs add their line and color, and both end nodes join the preview set.
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.springelements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    Point3d start = new Point3d(data.nodes[data.springelements[i].I].X, data.nodes[data.springelements[i].I].Y, data.nodes[data.springelements[i].I].Z);
                    Point3d end = new Point3d(data.nodes[data.springelements[i].J].X, data.nodes[data.springelements[i].J].Y, data.nodes[data.springelements[i].J].Z);
                    springs.Add(new Line(start, end));
                    springsColor.Add(data.springelements[i].GetPreviewElementColor(data.ColorSetting));
                    previewNodeNumbers.Add(data.springelements[i].I);
                    previewNodeNumbers.Add(data.springelements[i].J);
                    filteredSpringElements.Add(data.springelements[i]);
                }
            }
            // These replace the fields whole for DrawViewportWires' element-type labels.
            FilteredBeamElements = filteredBeamElements;
            FilteredSpringElements = filteredSpringElements;
            // Must be complete before DrawPload, which runs after this method.
            _PreviewNodeNumbers = previewNodeNumbers;

            //節点
            for (int i = 0; i < data.nNode; i++)
            {
                // Every node gets a point, with no filter, so points[k] is node k. Load drawing
                // and boundary marks index it by node number.
                points.Add(new Point3d(data.nodes[i].X, data.nodes[i].Y, data.nodes[i].Z));
            }

            //壁
            for (int i = 0; i < data.wallelements.Count; i++)
            {
                // Wall filtering uses the wall-specific overload.
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.wallelements[i]);
                }
                if (isRemain == true)
                {
                    walls.Add(data.wallelements[i].srf);
                }
            }

            //節点番号
            node_point.Clear();
            // Node labels and positions are rebuilt here because InitializeMembers does not clear
            // them.
            node_text.Clear();
            for (int i = 0; i < data.nNode; i++)
            {
                // Labels appear only for nodes that kept elements touch.
                if (previewNodeNumbers.Contains(data.nodes[i].No))
                {
                    // Labels are 1-based: No 0 shows as "1".
                    node_text.Add((data.nodes[i].No + 1).ToString());
                    node_point.Add(points[i]);
                }
            }

            //要素番号
            element_point.Clear();
            // element_text receives kept beams first, then kept meshes. DrawViewportWires uses
            // this order to pair beam type labels by index.
            element_text.Clear();
            // Holds element No values; DrawUload compares LineNumber − 1 against it.
            HashSet<int> previewBeamElementNumbers = new HashSet<int>();
            for (int i = 0; i < data.nElement; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    midX = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                    midY = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                    midZ = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;
                    // Beam numbers display 1-based.
                    element_text.Add((data.elements[i].No + 1).ToString());
                    element_point.Add(new Point3d(midX, midY, midZ));
                    previewBeamElementNumbers.Add(data.elements[i].No);
                }
            }
            _PreviewBeamElementNumbers = previewBeamElementNumbers;

            // Holds mesh element No values for DrawPressureLoad's MeshNumber − 1 test.
            HashSet<int> previewMeshElementNumbers = new HashSet<int>();
            for (int i = 0; i < data.meshelements.Count; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.meshelements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    element_text.Add((data.meshelements[i].No + 1).ToString());
                    // Mesh labels sit at the average of the first face of the element's mesh.
                    element_point.Add(CentrePointMesh(data.meshelements[i].ms));
                    previewMeshElementNumbers.Add(data.meshelements[i].No);
                }
            }
            _PreviewMeshELementNumbers = previewMeshElementNumbers;

            //バネ番号
            spring_point.Clear();
            // Spring labels and their number set are rebuilt from scratch.
            spring_text.Clear();
            HashSet<int> previewSpringElementNumbers = new HashSet<int>();
            for (int i = 0; i < data.nSpring; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.springelements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    midX = (data.nodes[data.springelements[i].I].X + data.nodes[data.springelements[i].J].X) / 2;
                    midY = (data.nodes[data.springelements[i].I].Y + data.nodes[data.springelements[i].J].Y) / 2;
                    midZ = (data.nodes[data.springelements[i].I].Z + data.nodes[data.springelements[i].J].Z) / 2;
                    // Spring labels show No as stored, while node and element labels add one.
                    spring_text.Add(data.springelements[i].No.ToString());
                    spring_point.Add(new Point3d(midX, midY, midZ));
                    previewSpringElementNumbers.Add(data.springelements[i].No);
                }
            }
            _PreviewSpringELementNumbers = previewSpringElementNumbers;

            //材料名
            material_point.Clear();
            // Material labels for beams, then meshes, then springs, each at its element's midpoint
            // or mesh center.
            material_text.Clear();
            for (int i = 0; i < data.nElement; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    midX = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                    midY = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                    midZ = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;
                    material_text.Add(data.elements[i].Mat.ToString());
                    material_point.Add(new Point3d(midX, midY, midZ));
                }
            }
            for (int i = 0; i < data.meshelements.Count; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.meshelements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    material_text.Add(data.meshelements[i].Mat.ToString());
                    material_point.Add(CentrePointMesh(data.meshelements[i].ms));
                }
            }
            for (int i = 0; i < data.nSpring; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.springelements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    midX = (data.nodes[data.springelements[i].I].X + data.nodes[data.springelements[i].J].X) / 2;
                    midY = (data.nodes[data.springelements[i].I].Y + data.nodes[data.springelements[i].J].Y) / 2;
                    midZ = (data.nodes[data.springelements[i].I].Z + data.nodes[data.springelements[i].J].Z) / 2;
                    // For springs the label text is the spring's No.
                    material_text.Add(data.springelements[i].No.ToString());
                    material_point.Add(new Point3d(midX, midY, midZ));
                }
            }

            //断面名・要素タイプ
            section_point.Clear();
            // Section labels cover beams and meshes only. The element-type lists below also
            // include springs.
            section_text.Clear();
            // Element-type text and positions are written onto the model for other consumers.
            List<string> elementTypeTexts = new List<string>();
            List<Point3d> elementTypePositions = new List<Point3d>();
            for (int i = 0; i < data.nElement; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    midX = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                    midY = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                    midZ = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;
                    // Beams show their section name.
                    section_text.Add(data.elements[i].Sec);
                    section_point.Add(new Point3d(midX, midY, midZ));
                    elementTypeTexts.Add(data.elements[i].GetElementTypeText());
                    elementTypePositions.Add(new Point3d(midX, midY, midZ));
                }
            }
            for (int i = 0; i < data.meshelements.Count; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.meshelements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    // Meshes show their thickness as text.
                    section_text.Add(data.meshelements[i].Thick.ToString());
                    section_point.Add(CentrePointMesh(data.meshelements[i].ms));
                    elementTypeTexts.Add(data.meshelements[i].GetElementTypeText());
                    elementTypePositions.Add(CentrePointMesh(data.meshelements[i].ms));
                }
            }
            for (int i = 0; i < data.nSpring; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.springelements[i], data.nodes);
                }
                if (isRemain == true)
                {
                    midX = (data.nodes[data.springelements[i].I].X + data.nodes[data.springelements[i].J].X) / 2;
                    midY = (data.nodes[data.springelements[i].I].Y + data.nodes[data.springelements[i].J].Y) / 2;
                    midZ = (data.nodes[data.springelements[i].I].Z + data.nodes[data.springelements[i].J].Z) / 2;
                    elementTypeTexts.Add(data.springelements[i].GetElementTypeText());
                    elementTypePositions.Add(new Point3d(midX, midY, midZ));
                }
            }
            // Published as new lists on every call.
            data.ElementTypeTexts = elementTypeTexts;
            data.ElementTypePositions = elementTypePositions;

            //境界条件
            boundary_point.Clear();
            // Boundary, member-end and buckling labels are rebuilt together.
            boundary_text.Clear();
            joint_point.Clear();
            joint_text.Clear();
            backlingLength_text.Clear();
            backlingLength_point.Clear();
            // Only supports on previewed nodes get a symbol.
            for (int i = 0; i < data.nBound; i++)
            {
                if (previewNodeNumbers.Contains(data.boundaries[i].No))
                {
                    // A component counts as fixed only when it equals exactly 1.
                    bool isTranslationFree = data.boundaries[i].X != 1 || data.boundaries[i].Y != 1 || !(data.boundaries[i].Z == 1);
                    bool isRotationFree = data.boundaries[i].RX != 1 || data.boundaries[i].RY != 1 || !(data.boundaries[i].RZ == 1);
                    // All six fixed gives ■. All translations fixed with some rotation free gives
                    // △. Any translation free gives △＿. For example, X = Y = Z = 1 with rotations
                    // 0 gives △.
                    if (!isTranslationFree && !isRotationFree)
                    {
                        boundary_text.Add("■");
                    }
                    else if (!isTranslationFree & isRotationFree)
                    {
                        boundary_text.Add("△");
                    }
                    else
                    {
                        boundary_text.Add("△＿");
                    }
                    // Boundaries store a 0-based node index in No, which indexes the full node
                    // point list.
                    boundary_point.Add(points[data.boundaries[i].No]);
                }
            }

            //材端条件・座屈長さ
            double jointI = 0.0;
            // Member-end values: 0 draws 〇, 1 draws nothing, any other value draws ◎.
            double jointJ = 0.0;
            for (int i = 0; i < data.elements.Count; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    jointI = data.elements[i].JointYI;
                    jointJ = data.elements[i].JointYJ;
                    // Marks sit 0.2 units in from each end along the member. A line from (0,0,0)
                    // to (5,0,0) gets marks at x = 0.2 and x = 4.8.
                    double markOffset = 0.2;
                    Point3d from = data.elements[i].ln.From;
                    Point3d to = data.elements[i].ln.To;
                    double dx = to.X - from.X;
                    double dy = to.Y - from.Y;
                    double dz = to.Z - from.Z;
                    // A zero-length line gives a zero length here and NaN mark positions.
                    double len = Math.Pow(dx * dx + dy * dy + dz * dz, 0.5);
                    Vector3d dir = new Vector3d(dx / len, dy / len, dz / len);
                    Point3d markI = from + markOffset * dir;
                    Point3d markJ = to - markOffset * dir;

                    if (jointJ == 0)
                    {
                        joint_text.Add("〇");
                        joint_point.Add(markJ);
                    }
                    else if (jointJ != 1)
                    {
                        // Any value other than 0 or 1 draws the same ◎ mark.
                        joint_text.Add("◎");
                        joint_point.Add(markJ);
                    }
                    if (jointI == 0)
                    {
                        joint_text.Add("〇");
                        joint_point.Add(markI);
                    }
                    else if (jointI != 1)
                    {
                        joint_text.Add("◎");
                        joint_point.Add(markI);
                    }

                    midX = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                    midY = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                    midZ = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;
                    // Two decimals each. For example, Length 6 with parameters 3 and 6 gives
                    // "L:6.00m Lbx:3.00m Lby:6.00m".
                    string bucklingText = String.Format("L:{0:F2}m Lbx:{1:F2}m Lby:{2:F2}m", data.elements[i].Length, data.elements[i].bucklingParamter[0], data.elements[i].bucklingParamter[1]);
                    backlingLength_text.Add(bucklingText);
                    backlingLength_point.Add(new Point3d(midX, midY, midZ));
                }
            }

            //階番号
            floor_point.Clear();
            // Floor labels give each kept beam its floor number at the midpoint.
            floor_text.Clear();
            for (int i = 0; i < data.nElement; i++)
            {
                bool isRemain = true;
                foreach (AttributeFilter filter in _AttributeFilters)
                {
                    isRemain &= filter.IsRemain(data.elements[i], data.nodes, data.SectionList, data.Member_color);
                }
                if (isRemain == true)
                {
                    midX = (data.nodes[data.elements[i].I].X + data.nodes[data.elements[i].J].X) / 2;
                    midY = (data.nodes[data.elements[i].I].Y + data.nodes[data.elements[i].J].Y) / 2;
                    midZ = (data.nodes[data.elements[i].I].Z + data.nodes[data.elements[i].J].Z) / 2;
                    floor_text.Add(data.elements[i].floorNo.ToString());
                    floor_point.Add(new Point3d(midX, midY, midZ));
                }
            }

            // Copies label lists and sizes onto the model by reference. Every text size except the
            // boundary one is the current fontSize.
            data.node_point = node_point;
            // The model receives the current font size, not the readonly 13 field.
            data.node_size = fontSize;
            data.element_text = element_text;
            data.element_point = element_point;
            data.element_size = fontSize;
            data.spring_text = spring_text;
            data.spring_point = spring_point;
            data.spring_size = fontSize;
            data.material_text = material_text;
            data.material_point = material_point;
            data.material_size = fontSize;
            data.section_text = section_text;
            data.section_point = section_point;
            data.section_size = fontSize;
            data.boundary_text = boundary_text;
            data.boundary_point = boundary_point;
            // Boundary symbols keep their fixed 20-pixel size.
            data.boundary_size = boundary_size;
            data.joint_text = joint_text;
            data.joint_point = joint_point;
            data.joint_size = fontSize;
            data.floor_text = floor_text;
            data.floor_point = floor_point;
            data.floorNo_size = fontSize;
            data.walls = walls;
            data.wallsColor = wallsColor;
        }

        //特性値の追加とデータの反映
        public void SetProperty()
        {
            // Runs over every element, unfiltered. It adds one property string, one color and one
            // line under path {i}, so these trees always have a branch per element.
            for (int i = 0; i < data.elements.Count; i++)
            {

                // Path {i} matches the branch keys Render uses for meshes and breps, so colors can
                // be looked up by the same path.
                GH_Path Member_path = new GH_Path(i);
                int member_type = 0;
                string member_mat = "";
                string member_sec = "";
                // With no section assigned (−1), type stays 0 and material and profile stay empty.
                if (data.elements[i].sec_no != -1)
                {
                    // SectionList is indexed by sec_no − 1, so sec_no is 1-based.
                    member_type = data.SectionList[data.elements[i].sec_no - 1].elementType;
                    member_mat = data.SectionList[data.elements[i].sec_no - 1].materialType;
                    member_sec = data.SectionList[data.elements[i].sec_no - 1].profile;
                }
                // Node numbers in the property string are 1-based.
                int start_node = data.elements[i].I + 1;
                int end_node = data.elements[i].J + 1;

                // Twelve semicolon-separated fields: section, material, profile, type, group,
                // floor, position, rotation, user text, material number, start node and end node.
                // A member on nodes 0 and 1 ends in ";1;2".
                String member_info = String.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}", data.elements[i].Sec,
                    member_mat, member_sec, member_type, data.elements[i].group, data.elements[i].floorNo, data.elements[i].position, data.elements[i].RotateAxis, data.elements[i].userText, 
                    data.elements[i].Mat , start_node, end_node);

                //名前
                Member_property.Add(member_info, Member_path);
                //色
                Member_color.Add(data.linesColor[i], Member_path);
                //ライン
                Member_line.Add(data.elements[i].ln, Member_path);
            }

            // Must be assigned before SetDisplay, whose beam filter calls receive
            // data.Member_color.
            data.Member_color = Member_color;

        }

        //分布荷重の配置
        public void DrawUload()
        {
            //UloadDisplayや関連する数値リストを初期化
            UloadDisplay.Clear();
            // All three lists are cleared together so they stay index-aligned.
            Uload_point.Clear();
            Uload_text.Clear();
            // Max below throws on an empty sequence, so the method returns once the lists are
            // emptied.
            if (data.Uload.Count == 0)
            {
                return;
            }
            // Loop-wide variables. localpoint and transformedpoint hold the two shifted ends of
            // the current load.
            Surface s;
            int i, j, k;

            // The scale comes from the largest absolute value among all distributed loads,
            // including those whose case or element is not shown.
            var maxLoadValue = data.Uload.Max(x => Math.Abs(x.Value));
            // The same scale applies to every surface, so widths stay proportional to values.
            var scale = LoadPreviewState.GetScalingFactor(maxLoadValue);
            // Column matrices hold the two end points, first global, then local.
            MATRIX.Matrix axis = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix axisx = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix axisxlocal = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix axisz = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix pointtransformed = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix pointtransformedx = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix direction = new MATRIX.Matrix(3, 3);
            Point3d localpoint = new Point3d();
            Point3d transformedpoint = new Point3d();

            // Loads are checked one by one; each shown load adds one surface, one text and one
            // point.
            for (k = 0; k < data.Uload.Count; k++)
            {
                // LineNumber is the 1-based element number, so 0 is skipped. The load case must be
                // among the rendered cases.
                if (data.RenderLoadCaseNames.Contains(data.Uload[k].LoadCase) && data.Uload[k].LineNumber != 0)
                {
                    // Only loads on previewed beams are drawn, matched against the 0-based element
                    // numbers from SetDisplay.
                    if (_PreviewBeamElementNumbers.Contains(data.Uload[k].LineNumber - 1))
                    {
                        // Uses the element's node indices for both the local-axis math and the
                        // surface corners.
                        i = data.elements[data.Uload[k].LineNumber - 1].I;
                        j = data.elements[data.Uload[k].LineNumber - 1].J;
                        axisxlocal[0, 0] = data.nodes[i].X;
                        axisxlocal[1, 0] = data.nodes[i].Y;
                        axisxlocal[2, 0] = data.nodes[i].Z;
                        axisz[0, 0] = data.nodes[j].X;
                        axisz[1, 0] = data.nodes[j].Y;
                        axisz[2, 0] = data.nodes[j].Z;
                        // T must hold this solve's matrix for the element, which DrawCordinate
                        // provides through its element-index order.
                        axis = T[data.Uload[k].LineNumber - 1] * axisxlocal;
                        axisx = T[data.Uload[k].LineNumber - 1] * axisz;
                        // Directions 0–2 are local: both ends move by −Value × scale along that
                        // local axis, then return to global coordinates. For dir 2, Value 10 and
                        // scale 0.01, both ends move 0.1 against local z.
                        if (data.Uload[k].dir == 0 || data.Uload[k].dir == 1 || data.Uload[k].dir == 2)
                        {
                            //局所座標系での荷重
                            if (data.Uload[k].dir == 0)
                            {
                                // The minus sign puts positive values on the negative side of the
                                // axis.
                                axis[0, 0] = axis[0, 0] - data.Uload[k].Value * scale;
                                axisx[0, 0] = axisx[0, 0] - data.Uload[k].Value * scale;
                            }
                            else if (data.Uload[k].dir == 1)
                            {
                                axis[1, 0] = axis[1, 0] - data.Uload[k].Value * scale;
                                axisx[1, 0] = axisx[1, 0] - data.Uload[k].Value * scale;
                            }
                            else if (data.Uload[k].dir == 2)
                            {
                                axis[2, 0] = axis[2, 0] - data.Uload[k].Value * scale;
                                axisx[2, 0] = axisx[2, 0] - data.Uload[k].Value * scale;
                            }
                            // The transpose serves as the inverse because the rows are
                            // orthonormal.
                            direction = T[data.Uload[k].LineNumber - 1];
                            // Both ends go back through the same transpose, so the offset edge
                            // stays parallel to the member.
                            pointtransformed = (direction.Trans()) * axis;
                            pointtransformedx = (direction.Trans()) * axisx;
                            localpoint.X = pointtransformed[0, 0];
                            localpoint.Y = pointtransformed[1, 0];
                            localpoint.Z = pointtransformed[2, 0];
                            transformedpoint.X = pointtransformedx[0, 0];
                            transformedpoint.Y = pointtransformedx[1, 0];
                            transformedpoint.Z = pointtransformedx[2, 0];


                        }
                        else if (data.Uload[k].dir == 3 || data.Uload[k].dir == 4 || data.Uload[k].dir == 5)
                        {
                            //全体座標系での荷重
                            if (data.Uload[k].dir == 3)
                            {
                                // Directions 3–5 are global X, Y and Z, applied directly to the
                                // node coordinates with the same negative sign.
                                localpoint.X = axisxlocal[0, 0] - data.Uload[k].Value * scale;
                                localpoint.Y = axisxlocal[1, 0];
                                localpoint.Z = axisxlocal[2, 0];
                                transformedpoint.X = axisz[0, 0] - data.Uload[k].Value * scale;
                                transformedpoint.Y = axisz[1, 0];
                                transformedpoint.Z = axisz[2, 0];
                            }
                            else if (data.Uload[k].dir == 4)
                            {
                                localpoint.X = axisxlocal[0, 0];
                                localpoint.Y = axisxlocal[1, 0] - data.Uload[k].Value * scale;
                                localpoint.Z = axisxlocal[2, 0];
                                transformedpoint.X = axisz[0, 0];
                                transformedpoint.Y = axisz[1, 0] - data.Uload[k].Value * scale;
                                transformedpoint.Z = axisz[2, 0];
                            }
                            else if (data.Uload[k].dir == 5)
                            {
                                localpoint.X = axisxlocal[0, 0];
                                localpoint.Y = axisxlocal[1, 0];
                                localpoint.Z = axisxlocal[2, 0] - data.Uload[k].Value * scale;
                                transformedpoint.X = axisz[0, 0];
                                transformedpoint.Y = axisz[1, 0];
                                transformedpoint.Z = axisz[2, 0] - data.Uload[k].Value * scale;
                            }
                        }
                        // The four-cornered surface runs from node i to its shifted point, to the
                        // shifted point of node j, and back to node j.
                        s = NurbsSurface.CreateFromCorners(points[i], localpoint, transformedpoint, points[j]);
                        UloadDisplay.Add(s);
                        // Labels are rounded to three decimals and placed at the midpoint of the
                        // shifted edge.
                        Uload_text.Add(System.Math.Round(data.Uload[k].Value, 3).ToString());
                        Uload_point.Add((localpoint + transformedpoint) / 2);
                    }
                }
            }
            // The model receives a reference to the list.
            data.UloadDisplay = UloadDisplay;
        }

        //荷重ケース、荷重組み合わせクラス
        public class Load
        {
            /// <summary>
            /// A plain data holder with a number, a name and nine string parameters.
            /// </summary>
            public int no;
            public string name;
            /// <summary>
            /// The field initializer creates nine null slots before either constructor runs.
            /// </summary>
            public string[] p = new string[9];
            /// <summary>
            /// The default constructor replaces all nine slots with empty strings.
            /// </summary>
            public Load()
            {
                no = 0;
                name = "";
                for (int i = 0; i < p.Length; i++) { p[i] = ""; }
            }
            /// <summary>
            /// CopyTo starts at slot 0. A shorter array leaves the remaining slots null, and a
            /// longer one throws.
            /// </summary>
            public Load(int no_in, string name_in, string[] p_in)
            {
                no = no_in;
                name = name_in;
                p_in.CopyTo(p, 0);
            }
        }

        //材料クラス
        public class Material
        {
            /// <summary>
            /// The same shape as Load, plus a type string.
            /// </summary>
            public int no;
            public string name;
            public string type;
            /// <summary>
            /// Nine slots, null until a constructor fills them.
            /// </summary>
            public string[] p = new string[9];

            public Material()
            {
                no = 0;
                name = "";
                type = "";
                for (int i = 0; i < 9; i++)
                {
                    p[i] = "";
                }
            }
            /// <summary>
            /// The argument order is number, type, name, unlike the field order. Parameters copy in
            /// from slot 0 as in Load.
            /// </summary>
            public Material(int no_in, string type_in, string name_in, string[] p_in)
            {
                no = no_in;
                name = name_in;
                type = type_in;
                p_in.CopyTo(p, 0);
            }
        }

        #region 断面、柱梁接合部、壁
        //断面名と座標を格納
        public class Section
        {
            /// <summary>
            /// Describes one section. Render reads type and p; SetProperty reads elementType,
            /// materialType and profile.
            /// </summary>
            public int no;
            public string name;
            public string type;
            public int elementType;
            public string materialType;
            public string profile;
            public int stb_no;
            /// <summary>
            /// Eleven dimension slots; Render reads p[0] to p[3] as size values.
            /// </summary>
            public double[] p = new double[11];

            public Section()
            {
                no = 0;
                name = "";
                type = "";
                elementType = 0;
                materialType = "";
                profile = "";
                stb_no = 0;

                for (int i = 0; i < 11; i++) { p[i] = 0; }
            }
            /// <summary>
            /// p_in longer than eleven throws; a shorter one leaves the remaining slots at 0.
            /// </summary>
            public Section(int no_in, string name_in, string type_in, double[] p_in, int elementType_in, string materialType_in, string profile_in)
            {
                no = no_in;
                name = name_in;
                type = type_in;
                p_in.CopyTo(p, 0);
                elementType = elementType_in;
                materialType = materialType_in;
                profile = profile_in;
            }
        }

        //鉄骨柱梁接合部
        public class SteelJoint
        {
            /// <summary>
            /// Joint data with twenty numeric parameters and a staggered flag.
            /// </summary>
            public int no;
            public string name;
            public string type;
            public int elementType;
            public string materialType;
            public bool IsStaggered;
            /// <summary>
            /// Twenty slots, zero unless the constructor copies values in.
            /// </summary>
            public double[] p = new double[20];

            public SteelJoint()
            {
                no = 0;
                name = "";
                type = "";
                elementType = 0;
                materialType = "";
                IsStaggered = false;
                for (int i = 0; i < 20; i++) { p[i] = 0; }
            }
            /// <summary>
            /// p_in longer than twenty throws; a shorter one leaves zeros.
            /// </summary>
            public SteelJoint(int no_in, string name_in, string type_in, double[] p_in, int elementType_in, string materialType_in, bool staggered_in)
            {
                no = no_in;
                name = name_in;
                type = type_in;
                p_in.CopyTo(p, 0);
                elementType = elementType_in;
                materialType = materialType_in;
                IsStaggered = staggered_in;
            }
        }

        //壁厚
        public class Thick
        {
            /// <summary>
            /// Holds a thickness with its number and material.
            /// </summary>
            public int no;
            public int thickNo;
            public double thick;
            public string materialType;
            public Thick()
            {
                no = 0;
                thickNo = 0;
                thick = 0;
                materialType = "";
            }
            /// <summary>
            /// Copies each argument into the field of the same role.
            /// </summary>
            public Thick(int no_in, int thickNo_in, double thick_in, string materialType_in)
            {
                no = no_in;
                thickNo = thickNo_in;
                thick = thick_in;
                materialType = materialType_in;
            }
        }

        //壁
        public class Wall
        {
            /// <summary>
            /// A wall type. Render reads thick from the model's wall list by sec_no − 1.
            /// </summary>
            public int no;
            public string WallName;
            public double thick;
            public string materialType;
            public Wall()
            {
                no = 0;
                WallName = "";
                thick = 0;
                materialType = "";
            }
            /// <summary>
            /// The second argument is stored as WallName.
            /// </summary>
            public Wall(int no_in, string thickNo_in, double thick_in, string materialType_in)
            {
                no = no_in;
                WallName = thickNo_in;
                thick = thick_in;
                materialType = materialType_in;
            }
        }


        #endregion

        //接合部
        public DataTree<Point3d> PointJoint = new DataTree<Point3d>();
        /// <summary>
        /// Joint point and line trees, declared alongside the joint element data.
        /// </summary>
        public DataTree<Line> LineJoint = new DataTree<Line>();

        //表示用の文字と位置
        readonly List<string> node_text = new List<string>();
        /// <summary>
        /// Each text list pairs by index with the point list declared beside it. SetDisplay fills
        /// both together.
        /// </summary>
        readonly List<Point3d> node_point = new List<Point3d>();
        /// <summary>
        /// These readonly sizes are fixed. The drawing code uses fontSize, except for boundary
        /// symbols.
        /// </summary>
        readonly double node_size = 13;
        readonly List<string> element_text = new List<string>();
        readonly List<Point3d> element_point = new List<Point3d>();
        readonly double element_size = 13;
        readonly List<string> spring_text = new List<string>();
        readonly List<Point3d> spring_point = new List<Point3d>();
        readonly double spring_size = 13;
        readonly List<string> material_text = new List<string>();
        readonly List<Point3d> material_point = new List<Point3d>();
        readonly double material_size = 13;
        readonly List<string> section_text = new List<string>();
        readonly List<Point3d> section_point = new List<Point3d>();
        readonly double section_size = 13;
        readonly List<string> boundary_text = new List<string>();
        readonly List<Point3d> boundary_point = new List<Point3d>();
        /// <summary>
        /// Pixel height of boundary symbols and spring marks, also passed to spring type labels.
        /// </summary>
        readonly double boundary_size = 20;
        readonly List<string> backlingLength_text = new List<string>();
        readonly List<Point3d> backlingLength_point = new List<Point3d>();
        readonly double backlingLength_size = 13;
        readonly List<string> joint_text = new List<string>();
        readonly List<Point3d> joint_point = new List<Point3d>();
        /// <summary>
        /// Declared for member-end marks, which are drawn at fontSize/100 instead.
        /// </summary>
        readonly double joint_size = 15;
        readonly List<string> floor_text = new List<string>();
        readonly List<Point3d> floor_point = new List<Point3d>();
        readonly double floorNo_size = 13;

        /// <summary>
        /// One point per model node, in node order, rebuilt by SetDisplay.
        /// </summary>
        public List<Point3d> points = new List<Point3d>();
        /// <summary>
        /// Declared alongside the node points for joint nodes.
        /// </summary>
        public List<Point3d> jointPoints = new List<Point3d>();

        //荷重表示
        public List<Line> XPload = new List<Line>();
        /// <summary>
        /// Point-load lines and labels, cleared by DrawPload and published onto the model.
        /// </summary>
        public List<Line> YPload = new List<Line>();
        public List<Line> ZPload = new List<Line>();
        public List<Point3d> PointsPload = new List<Point3d>();
        readonly List<string> XPload_text = new List<string>();
        readonly List<string> YPload_text = new List<string>();
        readonly List<string> ZPload_text = new List<string>();
        readonly List<Point3d> XPload_point = new List<Point3d>();
        readonly List<Point3d> YPload_point = new List<Point3d>();
        readonly List<Point3d> ZPload_point = new List<Point3d>();
        /// <summary>
        /// Distributed-load surfaces, index-aligned with Uload_text and Uload_point.
        /// </summary>
        public List<Surface> UloadDisplay = new List<Surface>();
        readonly List<string> Uload_text = new List<string>();
        readonly List<Point3d> Uload_point = new List<Point3d>();
        public List<Brep> FloadDisplay = new List<Brep>();
        readonly List<string> Fload_text = new List<string>();
        readonly List<Point3d> Fload_point = new List<Point3d>();
        /// <summary>
        /// Pressure-load meshes, index-aligned with PressureLoad_text.
        /// </summary>
        public List<Mesh> PressureLoadDisplay = new List<Mesh>();
        /// <summary>
        /// Holds each pressure value as text.
        /// </summary>
        readonly List<string> PressureLoad_text = new List<string>();
        public List<Line> FloadBeamDisplay = new List<Line>();
        public List<Mesh> FloadMeshDisplay = new List<Mesh>();
        public List<Line> FloadDivideDisplay = new List<Line>();

        //部材のDataTree
        DataTree<Mesh> Member_mesh = new DataTree<Mesh>();
        /// <summary>
        /// Member breps in branch {element index}: the body first, then any finishing slabs.
        /// </summary>
        DataTree<Brep> Member_brep = new DataTree<Brep>();
        /// <summary>
        /// One flag per Member_mesh branch, in branch order, telling DrawViewportWires whether the
        /// branch holds finishing meshes after the body.
        /// </summary>
        List<bool> hasFinish = new List<bool>();
        DataTree<Brep> Member_modelpipe = new DataTree<Brep>();
        DataTree<Brep> Member_wall = new DataTree<Brep>();
        DataTree<Mesh> Member_wall_mesh = new DataTree<Mesh>();
        List<Brep> Member_3dpoint = new List<Brep>();
        DataTree<string> Member_property = new DataTree<string>();
        DataTree<string> Member_name = new DataTree<string>();
        DataTree<string> Member_material = new DataTree<string>();
        /// <summary>
        /// A color for every element under path {i}, filled by SetProperty and also used by the
        /// beam filters.
        /// </summary>
        DataTree<Color> Member_color = new DataTree<Color>();
        /// <summary>
        /// The element lines under path {i}, one per element.
        /// </summary>
        DataTree<Line> Member_line = new DataTree<Line>();
        DataTree<Brep> Steelbar_brep = new DataTree<Brep>();
        DataTree<Brep> Joint_brep = new DataTree<Brep>();
        /// <summary>
        /// A section file instance held by the component.
        /// </summary>
        SectionFile sectionFile = new SectionFile();

        //プレビュー用の線・メッシュ
        List<Line> lines = new List<Line>();
        /// <summary>
        /// One color per kept beam line, index-aligned with lines.
        /// </summary>
        List<Color> linesColor = new List<Color>();
        /// <summary>
        /// Filtered mesh elements' meshes, aligned with meshesColor and FilteredMeshElements.
        /// </summary>
        List<Mesh> meshes = new List<Mesh>();
        /// <summary>
        /// The color given with each filtered mesh; its alpha sets render-view transparency.
        /// </summary>
        List<Color> meshesColor = new List<Color>();
        /// <summary>
        /// Kept spring lines, index-aligned with springsColor.
        /// </summary>
        List<Line> springs = new List<Line>();
        List<Color> springsColor = new List<Color>();
        List<Line> jointLines = new List<Line>();
        List<Color> jointLinesColor = new List<Color>();

        //断面リスト
        List<Section> SectionList = new List<Section>();
        /// <summary>
        /// Section lists, cleared where listed in InitializeMembers. Geometry uses the model's
        /// SectionList, not these.
        /// </summary>
        List<Section> SectionInput = new List<Section>();
        List<Section> SectionColumnListSTB = new List<Section>();
        List<Section> SectionBeamListSTB = new List<Section>();
        List<Section> SectionBraceListSTB = new List<Section>();

        //荷重リスト
        List<Assemble_GLoad> Gload = new List<Assemble_GLoad>();
        /// <summary>
        /// Load lists by kind, typed by the Assemble component's load classes.
        /// </summary>
        List<Assemble_FLoad> Fload = new List<Assemble_FLoad>();
        List<Assemble_ULoad> Uload = new List<Assemble_ULoad>();
        List<Assemble_ULoad> UloadDivide = new List<Assemble_ULoad>();
        List<Assemble_ULoad> UloadFload = new List<Assemble_ULoad>();
        List<Assemble_PLoad> Pload = new List<Assemble_PLoad>();
        List<Assemble_PresLoad> Presload = new List<Assemble_PresLoad>();

        /// <summary>
        /// Thickness and joint lists, both cleared on every solve.
        /// </summary>
        List<Thick> ThickList = new List<Thick>();
        List<SteelJoint> JointList = new List<SteelJoint>();

        /// <summary>
        /// Floors and grids held by the component; grid drawing reads the model's own lists.
        /// </summary>
        public List<DATA.Floor> floors = new List<DATA.Floor>();

        public List<DATA.Grid> GridX = new List<DATA.Grid>();
        public List<DATA.Grid> GridY = new List<DATA.Grid>();

        //方向余弦マトリックス
        List<MATRIX.Matrix> T = new List<MATRIX.Matrix>();
        /// <summary>
        /// Joint-element matrices, one per joint element, rebuilt in DrawCordinate.
        /// </summary>
        List<MATRIX.Matrix> Tjoint = new List<MATRIX.Matrix>();
        public List<string> DistanceLog = new List<string>();

        //部材リスト部
        List<Load> LoadList = new List<Load>();
        /// <summary>
        /// Load and material lists, cleared each solve by InitializeMembers.
        /// </summary>
        List<Material> MaterialList = new List<Material>();
        List<ModelViewComponent.Wall> WallList = new List<ModelViewComponent.Wall>();

        //節点と部材を統合してまとめて格納するリスト
        public List<Surface> walls { get; set; } = new List<Surface>();
        /// <summary>
        /// Wall colors, published with the walls.
        /// </summary>
        List<Color> wallsColor = new List<Color>();
        /// <summary>
        /// Filters from the last solve. An empty list keeps every element.
        /// </summary>
        List<AttributeFilter> _AttributeFilters = new List<AttributeFilter>();

        /// <summary>
        /// 0-based node indices touched by kept elements; load drawing and node labels test against
        /// it.
        /// </summary>
        HashSet<int> _PreviewNodeNumbers = new HashSet<int>();
        HashSet<int> _PreviewBeamElementNumbers = new HashSet<int>();
        HashSet<int> _PreviewMeshELementNumbers = new HashSet<int>();
        HashSet<int> _PreviewSpringELementNumbers = new HashSet<int>();

        /// <summary>
        /// Kept beams in model order, paired by index with the first entries of element_point.
        /// </summary>
        public List<DATA.Element> FilteredBeamElements = new List<DATA.Element>();
        public List<DATA.MeshElement> FilteredMeshElements = new List<DATA.MeshElement>();
        public List<DATA.SpringElement> FilteredSpringElements = new List<DATA.SpringElement>();
        /// <summary>
        /// Force arrows for the current solve, replaced whole by DrawPload and rescaled on each
        /// redraw.
        /// </summary>
        public List<PreviewForceArrow> FilteredForceArrows { get; set; } = new List<PreviewForceArrow>();
        /// <summary>
        /// Moment arrows, handled the same way as the force arrows.
        /// </summary>
        public List<PreviewMomentArrow> FilteredMomentArrows { get; set; } = new List<PreviewMomentArrow>();
    }
}
