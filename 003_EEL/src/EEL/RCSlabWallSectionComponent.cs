/*
 * Builds display meshes of an RC slab or wall and its reinforcement from each input surface. Each
 * surface is offset along its normal by the thickness to give the two faces. Main bars are spaced
 * along one pair of edges and distribution bars along the other, placed as one central layer (type
 * 0) or two layers inside the cover (type 1). Bar lines become pipe meshes, and all results for
 * surface i go to branch {i} of both output trees.
 */
using EEL.Properties;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EEL
{
	public class RCSlabWallSectionComponent : GH_Component
	{
		public RCSlabWallSectionComponent()
		  : base("EEL RC SlabWall Section", "RC SlabWall Section",
				"RCスラブの配筋を表示するコンポーネント",
				"EEL", "RC")
		{
		}

		public override bool AppendMenuItems(System.Windows.Forms.ToolStripDropDown menu)
		{
			base.AppendMenuItems(menu);
			/// <seealso cref="WebsiteController"/>

			Menu_AppendSeparator(menu);
			Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
			Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
			Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenRCSlabWallSectionComponentHelpMenu_Onclick);

			return true;
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddSurfaceParameter("Surface", "Surface", "スラブの範囲を示すサーフェス(Surface) [m]", GH_ParamAccess.list);
			pManager.AddIntegerParameter("Type", "Type", "配筋タイプ\n0 : シングル\n1 : ダブル", GH_ParamAccess.item);
			pManager.AddNumberParameter("t", "t", "スラブ厚あるいは壁厚 [m]", GH_ParamAccess.item);
			pManager.AddNumberParameter("CoverThickness", "c", "かぶり厚さ [m]", GH_ParamAccess.item);
			pManager.AddNumberParameter("Rotation", "Rotation", "使用しないインプットです。入力は不要です。", GH_ParamAccess.item); // ver 1.0の時代から残っているインプット
			pManager.AddNumberParameter("MainSteelDiameter", "MainD", "主筋径 [m]", GH_ParamAccess.item);
			pManager.AddNumberParameter("MainSteelPitch", "MainSteelPitch", "主筋ピッチ [m]", GH_ParamAccess.item);
			pManager.AddNumberParameter("SubSteelDiameter", "SubD", "配力筋径 [m]", GH_ParamAccess.item);
			pManager.AddNumberParameter("SubSteelPitch", "SubSteelPitch", "配力筋ピッチ [m]", GH_ParamAccess.item);
			pManager.AddIntegerParameter("Direction", "Direction", "主筋方向\n0 : サーフェスのu方向\n1 : サーフェスのv方向", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			// Both outputs carry meshes despite the Brep names; sections get the two face meshes,
			// and bars get main-bar pipes followed by distribution-bar pipes.
			pManager.AddMeshParameter("SectionBrep", "SectionBrep", "部材断面 [m]", GH_ParamAccess.tree);
			pManager.AddMeshParameter("SteelBarBrep", "SteelBarBrep", "鉄筋モデル(Brep)", GH_ParamAccess.tree);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<Surface> sur = new List<Surface>();
			double t = 0; double cover = 0; double rot = 0;
			double mD = 0; double mP = 0; double sD = 0; double sP = 0;
			int type = 0;
			int direction = 0;

			// 配筋を見たい断面がインプットに接続されていない時にエラーに陥るのを避ける
			if (!DA.GetDataList(0, sur)) { return; }
			// Every input, Rotation included, must have data; if any one is missing the component
			// returns with no output.
			if (!DA.GetData(1, ref type)) { return; }
			if (!DA.GetData(2, ref t)) { return; }
			if (!DA.GetData(3, ref cover)) { return; }
			if (!DA.GetData(4, ref rot)) { return; }
			if (!DA.GetData(5, ref mD)) { return; }
			if (!DA.GetData(6, ref mP)) { return; }
			if (!DA.GetData(7, ref sD)) { return; }
			if (!DA.GetData(8, ref sP)) { return; }
			if (!DA.GetData(9, ref direction)) { return; }

			DataTree<Mesh> section = new DataTree<Mesh>();
			DataTree<Mesh> steelbar = new DataTree<Mesh>();

			List<Line> ud = new List<Line>();
			List<Line> lr = new List<Line>();
			List<Brep> b = new List<Brep>();
			List<Mesh> sd = new List<Mesh>();
			List<Surface> sf = new List<Surface>();
			List<Brep> mbr = new List<Brep>();
			List<Brep> sbr = new List<Brep>();
			List<Mesh> msh = new List<Mesh>();
			List<Mesh> ssh = new List<Mesh>();

			for (int i = 0; i < sur.Count; i++)
			{
				// The working lists are shared across surfaces, so they are emptied first to keep
				// one surface's geometry out of the next branch.
				ud.Clear(); lr.Clear(); b.Clear(); sd.Clear(); sf.Clear();
				mbr.Clear(); sbr.Clear(); msh.Clear(); ssh.Clear();
				Interval u = new Interval();
				Interval v = new Interval();
				GH_Path path = new GH_Path(i);

				# region 躯体と配筋表現のサーフェスを作成
				// A single normal taken at parameter (0.5, 0.5) gives the offset direction for the
				// whole surface, so every layer is a straight translation of the base surface.
				Vector3d nor = sur[i].NormalAt(0.5, 0.5);

				// Mesh用のBaseSurface作成
				NurbsSurface mesh = new NurbsSurface(sur[i].ToNurbsSurface()); // BaseSurfaceをNurbsSurface化
				// The copy moved by t is the opposite face; sf then holds both faces, which are
				// the only parts meshed for the section.
				mesh.Transform(Transform.Translation(nor * t));
				sf.Add(sur[i]); sf.Add(mesh);
				# endregion

				# region 鉄筋線分のデータ作成
				// データの始点・終点取得
				u = sur[i].Domain(0);
				v = sur[i].Domain(1);
				Point3d pt00 = sur[i].PointAt(u[0], v[0]);
				Point3d pt10 = sur[i].PointAt(u[1], v[0]);
				Point3d pt01 = sur[i].PointAt(u[0], v[1]);
				Point3d pt11 = sur[i].PointAt(u[1], v[1]);
				Line l0 = new Line(pt00, pt10);
				Line l1 = new Line(pt01, pt11);
				Line l2 = new Line(pt00, pt01);
				// l0 and l1 run in u at the v-min and v-max sides, while l2 and l3 run in v at the
				// u-min and u-max sides; each bar spans between one matching pair.
				Line l3 = new Line(pt10, pt11);

				// 配筋の始点・終点の作成（リスト）
				List<Point3d> fstart = new List<Point3d>();
				List<Point3d> tend = new List<Point3d>();
				double fl = 0;
				double dl = 0;
				// Direction 0 runs main bars along u, so their count comes from the length they
				// are spaced along, l2's; direction 1 swaps this. Other values leave both
				// lengths zero and no bars are made.
				if (direction == 0) { fl = l2.Length; dl = l0.Length; }
				else if (direction == 1) { fl = l0.Length; dl = l2.Length; }

				// ワーク。配筋の線分を作る時の始終点のループに使う。
				int c0 = (int)(Math.Ceiling(fl / mP) - 1);
				// Bars sit only at interior divisions, so the count is one less than the number of
				// gaps, and rounding up keeps the real spacing at or below the pitch. With fl = 5
				// and mP = 0.3, ceil(16.67) − 1 = 16 bars at ratios 1/17 … 16/17, about 0.294 m
				// apart.
				int cc0 = (int)(Math.Ceiling(dl / sP) - 1);
				double r0 = 1D / (c0 + 1);
				double rr0 = 1D / (cc0 + 1);
				double rat = 0;

				for (int j = 0; j < c0; j++)
				{
					rat = (j + 1) * r0;
					// Under direction 0, main bars start on l2 and end on l3, so they run in u;
					// the distribution bars below then go from l0 to l1 and run in v.
					if (direction == 0) { fstart.Add(l2.PointAt(rat)); tend.Add(l3.PointAt(rat)); }
					else if (direction == 1) { fstart.Add(l0.PointAt(rat)); tend.Add(l1.PointAt(rat)); }

					if (type == 0)
					{
						Line l00;
						l00 = new Line(fstart[j], tend[j]);
						// Single layer: the main bar's centre sits mD/2 above mid-thickness and
						// the distribution bar's centre sD/2 below it, so the two touch at the
						// mid-plane.
						Vector3d ml3 = nor * (t / 2 + mD / 2);
						l00.Transform(Transform.Translation(ml3));
						ud.Add(l00);
					}
					else if (type == 1)
					{
						Line l00;
						l00 = new Line(fstart[j], tend[j]);
						// Double layer: bars sit cover plus half a diameter in from each face;
						// with t = 0.2, cover = 0.03 and mD = 0.013, the offsets are 0.0365 and
						// 0.1635.
						Vector3d ml0 = nor * (mD / 2 + cover);
						l00.Transform(Transform.Translation(ml0));
						ud.Add(l00);

						Line l01 = new Line(fstart[j], tend[j]);
						Vector3d ml1 = nor * (t - (mD / 2 + cover) );
						l01.Transform(Transform.Translation(ml1));
						ud.Add(l01);
					}
				}

				// 配力筋の線分作成
				fstart.Clear();
				tend.Clear();

				for (int j = 0; j < cc0; j++)
				{
					rat = (j + 1) * rr0;
					if (direction == 0) { fstart.Add(l0.PointAt(rat)); tend.Add(l1.PointAt(rat)); }
					else if (direction == 1) { fstart.Add(l2.PointAt(rat)); tend.Add(l3.PointAt(rat)); }

					if (type == 0)
					{
						Line l10;
						l10 = new Line(fstart[j], tend[j]);
						Vector3d ml3 = nor * (t / 2 - sD / 2);
						l10.Transform(Transform.Translation(ml3));
						lr.Add(l10);
					}
					else if (type == 1)
					{
						Line l10 = new Line(fstart[j], tend[j]);
						// Distribution bars lie one main-bar diameter further in than the main
						// bars, so they sit inside them at both faces.
						Vector3d ml4 = nor * (sD / 2 + cover + mD);
						l10.Transform(Transform.Translation(ml4));
						lr.Add(l10);

						Line l11 = new Line(fstart[j], tend[j]);
						Vector3d ml5 = nor * (t - (sD / 2 + cover + mD));
						l11.Transform(Transform.Translation(ml5));
						lr.Add(l11);
					}
				}
				# endregion

				#region 表示用メッシュ情報
				// Brep化・Mesh化
				for (int j = 0; j < sf.Count; j++)
				{
					Brep bp = sf[j].ToBrep();
					sd.AddRange(Mesh.CreateFromBrep(bp));
				}

				// 配筋を表現するメッシュ作る
				for (int j = 0; j < ud.Count; j++)
				{
					NurbsCurve bc = new NurbsCurve(ud[j].ToNurbsCurve());
					// The pipe radius is half the bar diameter, with 12 segments around and open
					// ends.
					msh.Add(Mesh.CreateFromCurvePipe(bc, mD/2, 12, 1, MeshPipeCapStyle.None, false));
				}
				for (int j = 0; j < lr.Count; j++)
				{
					NurbsCurve bc = new NurbsCurve(lr[j].ToNurbsCurve());
					ssh.Add(Mesh.CreateFromCurvePipe(bc, sD/2, 12, 1, MeshPipeCapStyle.None, false));
				}
				#endregion

				section.AddRange(sd, path);
				steelbar.AddRange(msh, path);
				steelbar.AddRange(ssh, path);
			}
			DA.SetDataTree(0, section);
			DA.SetDataTree(1, steelbar);
		}

		protected override Bitmap Icon => Resources.RCSlab;

		public override Guid ComponentGuid => new Guid("D5AAF77C-2D07-45B2-9364-107E9995CAB3");
	}
}
