/*
 * Turns the solver's results into display and export data for the shell solver component.
 * SetLineElementStressPostProcessing and DrawPlateStress rebuild shared fields only when the
 * render lock is off. The line-element fields are the stress-diagram data for beam and spring
 * elements. The plate fields are the per-element principal-stress arrows, labels and colours,
 * which DrawPlateStress builds by calling PrincipalVector once for membrane stress and once for
 * fiber stress. ExportDataGrid copies node displacements, element forces, plate stresses,
 * reactions, sections and material estimates into attributes.Condition and the output trees.
 * DrawViewportWires then reads those shared fields under the same render_lock and per-result view
 * toggles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Exceptions;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using System.Windows.Forms;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Render;
using Grasshopper.Kernel.Geometry;
using EEL.Analysis;
using DATA;
using MATRIX;
namespace EEL 
{
	public partial class ShellSolverComponent: GH_Component 
	{
		/// <summary>
		/// 線材の内力図解析を行う関数
		/// </summary>
		/// <param name="isRenderLock"></param>
		public void SetLineElementStressPostProcessing(bool isRenderLock)
		{
			// When the lock is set, nothing is rebuilt and LineElementStressPostProcessingData
			// keeps whatever it held before.
			if (!isRenderLock)
			{
				// 線材要素の内力を要素ごとに格納したリスト
				List<EEL.Analysis.LineElementStress>line_element_stress = data.elements.Select(e => e.Stress).ToList();
				// Spring elements are appended after the beam elements in each of the four lists,
				// so index k refers to the same element in all of them; the lists must be built in
				// this same order.
				line_element_stress.AddRange(data.springelements.Select(e => e.Stress).ToList());

				// 要素の座標情報を格納したリスト
				List<Line> lines_ij_coordinate = data.elements.Select(e => e.ln).ToList();
				lines_ij_coordinate.AddRange(data.springelements.Select(e => e.ln).ToList());

				// 要素の要素長を格納したリスト
				List<double> lines_length = data.elements.Select(e => e.Length).ToList();
				// Spring elements take their length from their line geometry, while beam elements
				// use their Length property.
				lines_length.AddRange(data.springelements.Select(e => e.ln.Length).ToList());

				// 要素の回転行列を格納したリスト
				List<MATRIX.Matrix> T_element = data.Tcompo.Select(T => T.Trans()).ToList();
				// Each rotation matrix goes through Trans() and follows the same
				// beams-then-springs order as the stress list, so matrices line up with elements
				// by index.
				T_element.AddRange(data.TcompoSpring.Select(T => T.Trans()).ToList());

				// With no line or spring elements, LineElementStressPostProcessingData is not
				// reassigned.
				if (line_element_stress.Count != 0)
				{
					// 線材要素の内力図を描く為、描画スケールを算出する。
					double stressDisplayRatio = attributes.Condition.autoScale == true ? stress_ratio : displayParameter / attributes.Condition.stressValueDisplay;

					// 座標情報を計算する
					LineElementStressPostProcessingData = new LineElementStressPostProcessing(line_element_stress, lines_ij_coordinate, lines_length, T_element, stressDisplayRatio, digitsNumber, dimension);// 描画数値の桁数を指定する。
				}
			}
		}

		/// <summary>
		/// 面材の応力分布解析を行う関数
		/// </summary>
		/// <param name="isRenderLock"></param>
		public void DrawPlateStress(
			bool isRenderLock)
		{
			// Under the render lock, the eight result lists keep their previous contents, so the
			// viewport keeps showing the last successful result.
			if (isRenderLock)
			{
				return;
			}

			// 解析結果の格納場所を初期化
			result_FV_arrow.Clear();
			result_FV_point.Clear();
			result_FV_text.Clear();
			result_FV_color.Clear();
			result_MV_arrow.Clear();
			result_MV_point.Clear();
			result_MV_text.Clear();
			result_MV_color.Clear();

			// 要素数が0以上であれば、計算を行う
			if (data.meshelements.Count > 0)
			{
				//膜応力分布可視化
				var FV_result = PrincipalVector(MembraneStress);

				// Item1, Item2 and Item3 are indexed [element][direction], with two principal
				// directions per element, and hold the arrow lines, label text and colour.
				for(int i=0; i<FV_result.Item1.Count; i++)
				{
					for(int j=0; j<2; j++)
					{
						// 線材の大きさが0より大きければ、計算結果を格納
						if(FV_result.Item1[i][j].Count > 0)
						{
							// Only directions that produced arrows are kept, so the result_FV
							// lists stay parallel to each other but no longer line up with mesh
							// element indices.
							result_FV_arrow.Add(FV_result.Item1[i][j]);
							// The label anchor is the end point of the main shaft, which is always
							// the first line added for a direction.
							result_FV_point.Add(FV_result.Item1[i][j][0].To);
							result_FV_text.Add(FV_result.Item2[i][j]);
							result_FV_color.Add(FV_result.Item3[i][j]);
						}
					}
				}

				// resultを初期化し、result_FV_arrowから取り出す。
				result_FV_arrow_out.Clear(); 
				// Each kept arrow set gets its own branch {i}, where i counts kept arrows rather
				// than mesh elements.
				for (int i = 0; i < result_FV_arrow.Count; i++)
				{
					GH_Path p = new GH_Path(i);
					result_FV_arrow_out.AddRange(result_FV_arrow[i], p);
				}

				//曲げ応力分布可視化
				var MV_result = PrincipalVector(FiberStress);

				// Same flow as the membrane loop, applied to the bending results and the result_MV
				// lists.
				for (int i = 0; i < MV_result.Item1.Count; i++)
				{
					for (int j = 0; j < 2; j++)
					{
						// 線材の大きさが0より大きければ、計算結果を格納
						if (MV_result.Item1[i][j].Count > 0)
						{
							result_MV_arrow.Add(MV_result.Item1[i][j]);
							result_MV_point.Add(MV_result.Item1[i][j][0].To);
							result_MV_text.Add(MV_result.Item2[i][j]);
							result_MV_color.Add(MV_result.Item3[i][j]);
						}
					}
				}

				// resultを初期化し、result_MV_arrowから取り出す。
				result_MV_arrow_out.Clear();
				for (int i = 0; i < result_MV_arrow.Count; i++)
				{
					GH_Path p = new GH_Path(i);
					result_MV_arrow_out.AddRange(result_MV_arrow[i], p);
				}
			}
		}


		/// <summary>
		/// Builds, for every mesh element, two double-headed arrows along its principal (or
		/// aligned) stress directions, the rounded stress labels and a colour per direction. Each
		/// branch of ShellStress must hold at least six values. There must be at least one mesh
		/// element, because Max and Min on an empty list throw. Arrow length and colour depend on
		/// the stress range across all elements, so the whole set is built in one pass.
		/// </summary>
		public (List< List<List<Line>>>, List< List<string>>, List< List<Color>>) PrincipalVector(
			DataTree<double> ShellStress
			)
		{
			List<List<List<Line>>> result_geo = new List<List<List<Line>>>();
			List<List<string>> result_text= new List<List<string>>();
			List<List<Color>> result_color = new List<List<Color>>();

			// 膜応力または曲げ応力をリストに格納
			List<double> Stress_SX = new List<double>();
			List<double> Stress_SY = new List<double>();
			List<double> Stress_SXY = new List<double>();
			List<double> Stress_10 = new List<double>();
			List<double> Stress_11 = new List<double>();
			List<double> Stress_Theta = new List<double>();

			// 各応力の数だけ回す
			for (int i = 0; i < data.meshelements.Count; i++)
			{
				// Branch i is read as SX, SY, SXY, the two principal values and the principal
				// angle in degrees; branch order must match data.meshelements.
				Stress_SX.Add(ShellStress.Branch(i)[0]);
				Stress_SY.Add(ShellStress.Branch(i)[1]);
				Stress_SXY.Add(ShellStress.Branch(i)[2]);
				Stress_10.Add(ShellStress.Branch(i)[3]);
				Stress_11.Add(ShellStress.Branch(i)[4]);
				// Degrees become radians, for example 90 becomes 90/360·2π = π/2.
				Stress_Theta.Add(ShellStress.Branch(i)[5] / 360d * Math.PI*2);
			}

			//主方向０度方向と1度方向のsigmaが絶対値で大きいか小さいか
			List<bool> check = new List<bool>();

			for(int i=0; i<Stress_10.Count;i++)
			{
				check.Add(Math.Abs(Stress_10[i]) < Math.Abs(Stress_11[i]));				
			}

			// 正負表示が片方のみの場合、片方を0にする
			if (!Positive_view || !Negative_view)
			{
				// With only tension shown, negative principal values become 0; with only
				// compression shown, positive ones become 0; with neither shown, every value
				// becomes 0. With both shown, nothing changes.
				if (Positive_view)
				{
					// 引張のみ
					Stress_10 = Stress_10.Select(x => x > 0 ? x : 0).ToList();
					Stress_11 = Stress_11.Select(x => x > 0 ? x : 0).ToList();
				}
				else if (Negative_view)
				{
					// 圧縮のみ
					Stress_10 = Stress_10.Select(x => x < 0 ? x : 0).ToList();
					Stress_11 = Stress_11.Select(x => x < 0 ? x : 0).ToList();
				}
				else
				{
					Stress_10 = Stress_10.Select(x => 0.0).ToList();
					Stress_11 = Stress_11.Select(x => 0.0).ToList();
				}
			}

			// 応力ベクトルの大きさの目安となる値の算出　→　最大値・最小値に基づく
			List<double> stresses = new List<double>(Stress_10);
			// Both principal values of every element are pooled, so scale and colour are shared
			// across directions and elements.
			stresses.AddRange(Stress_11);
			// maxStress is taken before the zeros are filtered out, so the auto scale always
			// divides by the largest magnitude of either principal value. If every value is zero
			// (or is zeroed by the tension/compression filter), maxStress is 0, the auto-scale
			// division is skipped and standard stays 0.
			double maxStress = Math.Max(Math.Abs(stresses.Max()), Math.Abs(stresses.Min()));
			// Zeros are dropped before the colour range is taken. Despite their names,
			// maxStressAbs and minStressAbs are signed extremes: for {-5, 0, 12} they become 12
			// and -5.
			stresses = stresses.Where(x => x != 0).ToList();
			double maxStressAbs = 0d;
			double minStressAbs = 0d;
			if (stresses.Count > 0)
			{
				maxStressAbs = stresses.Max();
				minStressAbs = stresses.Min();
			}

			// 各三角形面素について、各主応力とその方向の値を許容された文字列に四捨五入して表示する	
			for (int i = 0; i < data.meshelements.Count; i++)
			{
				// The point and axes start at zero and stay that way if the element's face is
				// neither a triangle nor a quad.
				DATA.MeshElement element = data.meshelements[i];
				Point3d point = new Point3d(0, 0, 0);
				Vector3d XAxis = new Vector3d(0, 0, 0);
				Vector3d YAxis = new Vector3d(0, 0, 0);
				Vector3d ZAxis = new Vector3d(0, 0, 0);
				int[] xyz = new int[] { 0, 1, 2 };
				// Only the first face of the element's mesh decides whether the element is treated
				// as a triangle or a quad.
				if (element.ms.Faces[0].IsTriangle)
				{
					int A = data.meshelements[i].indexA;
					int B = data.meshelements[i].indexB;
					int C = data.meshelements[i].indexC;
					double[] node1 = new double[] { data.nodes[A].X, data.nodes[A].Y, data.nodes[A].Z };
					double[] node2 = new double[] { data.nodes[B].X, data.nodes[B].Y, data.nodes[B].Z };
					double[] node3 = new double[] { data.nodes[C].X, data.nodes[C].Y, data.nodes[C].Z };
					// The rows of trans are the element's local x, y and z axes. The arrows sit at
					// the centroid, which is the plain average of the node coordinates.
					var (trans, Area) = TransformMatrix(node1, node2, node3);
					List<double> center = xyz.Select(x => (node1[x] + node2[x] + node3[x]) / 3).ToList();
					point = new Point3d(center[0], center[1], center[2]);
					XAxis = new Vector3d(trans[0][0], trans[0][1], trans[0][2]);
					YAxis = new Vector3d(trans[1][0], trans[1][1], trans[1][2]);
					ZAxis = new Vector3d(trans[2][0], trans[2][1], trans[2][2]);
				}
				else if (data.meshelements[i].ms.Faces[0].IsQuad)
				{
					int A = element.indexA;
					int B = element.indexB;
					int C = element.indexC;
					int D = element.indexD;
					double[] node1 = new double[] { data.nodes[A].X, data.nodes[A].Y, data.nodes[A].Z };
					double[] node2 = new double[] { data.nodes[B].X, data.nodes[B].Y, data.nodes[B].Z };
					double[] node3 = new double[] { data.nodes[C].X, data.nodes[C].Y, data.nodes[C].Z };
					double[] node4 = new double[] { data.nodes[D].X, data.nodes[D].Y, data.nodes[D].Z };
					
					// ヤング係数とポアソン比 
					double E = data.materials.Where(x => x.Name == element.Mat).ToList()[0].YoungRatio;
					double nu = data.materials.Where(x => x.Name == element.Mat).ToList()[0].Poisson;
					var trans = TransformMatrix(node1, node2, node3, node4);
					List<double> center = xyz.Select(x => (node1[x] + node2[x] + node3[x] + node4[x]) / 4).ToList();
					point = new Point3d(center[0], center[1], center[2]);
					XAxis = new Vector3d(trans[0][0], trans[0][1], trans[0][2]);
					YAxis = new Vector3d(trans[1][0], trans[1][1], trans[1][2]);
					ZAxis = new Vector3d(trans[2][0], trans[2][1], trans[2][2]);
				}
				// The plane sits at the centroid, spanned by the local x and y axes. Rotating it
				// later about ZAxis turns its XAxis into the arrow direction.
				Plane principalPlane = new Plane(point, XAxis, YAxis);
				// Alignment applies only when AlignPlane is valid and the element normal has a
				// component along AlignPlane.ZAxis.
				if (AlignPlane.IsValid && ZAxis * AlignPlane.ZAxis != 0d)
				{
					// 面内の三角形の場合、必ず、弱軸優先
					Vector3d UVector = AlignPlane.XAxis;
					Vector3d vVector = AlignPlane.ZAxis;
					Vector3d Local_x = ZAxis;
					// AlignPlane.XAxis is projected onto the element plane along AlignPlane.ZAxis;
					// the scalar is (n·U)/(n·V) with n as the element normal. If the element
					// normal is perpendicular to AlignPlane.ZAxis, the denominator is 0 and the element
					// is not aligned.
					Vector3d proj_x = UVector - (Local_x.X * UVector.X + Local_x.Y * UVector.Y + Local_x.Z * UVector.Z) / (Local_x.X * vVector.X + Local_x.Y * vVector.Y + Local_x.Z * vVector.Z) * vVector; // 主軸の軸線ベクトルをローカル座標に変換、ローカルベクトル=Σw(Global) 
					// The angle is measured from local x to the projected align direction, within
					// the element plane.
					double YAngle = Vector3d.VectorAngle(XAxis, proj_x, principalPlane);
					// Mohr's circle: the centre is (SX+SY)/2 and the radius is sqrt(((SX−SY)/2)² +
					// SXY²). For SX=10, SY=2, SXY=3, the centre is 6 and the radius 5; when
					// Stress_Theta equals YAngle, the two values become 11 and 1.
					double center = (Stress_SX[i] + Stress_SY[i]) / 2;
					double r = Math.Sqrt(Math.Pow(Stress_SX[i] - center, 2) + Math.Pow(Stress_SXY[i], 2));
					// The two values become the normal stresses along the aligned direction and
					// its perpendicular, rather than the principal values.
					Stress_10[i] = center + r * Math.Cos(2 * (Stress_Theta[i] - YAngle));
					Stress_11[i] = center - r * Math.Cos(2 * (Stress_Theta[i] - YAngle));
					// The recomputed values skipped the earlier tension/compression filter, so it
					// is applied again here; with both views off, min then max leaves 0.
					if (!Positive_view)
					{
						Stress_10[i] = Math.Min(Stress_10[i], 0);
						Stress_11[i] = Math.Min(Stress_11[i], 0);
					}
					if (!Negative_view)
					{
						Stress_10[i] = Math.Max(Stress_10[i], 0);
						Stress_11[i] = Math.Max(Stress_11[i], 0);
					}
					// Replacing the angle with YAngle makes the arrows follow the align direction
					// instead of the principal direction.
					Stress_Theta[i] = YAngle;
				}
				
				// principalPlane is rotated in place, so its XAxis now points along the first
				// direction.
				principalPlane.Rotate(Stress_Theta[i], ZAxis);
				List<List<Line>> lines = new List<List<Line>>() { new List<Line>(), new List<Line>() };
				double[] alpha = new double[]{ Stress_10[i],Stress_11[i]};
				for (int j = 0; j < 2; j++)
				{
					// standard is half the shaft length. With auto scale, the largest magnitude
					// gets StressVectorDisplayRatio·displayParameter: for alpha 5, maxStress 20,
					// ratio 2 and parameter 1, it is 0.5. Without auto scale, it is
					// |alpha|·displayParameter.
					double standard = 0d;
					double arrowRatio = 0.25;// 矢印の形状を指定
					if (attributes.Condition.autoScale == true)
					{
						// 自動スケール変換にチェックが入っている場合
						standard = maxStress == 0d ? 0d : Math.Abs(alpha[j]) / maxStress * StressVectorDisplayRatio * displayParameter;
					}
					else
					{
						// 自動スケール変換にチェックが入っていない場合
						standard = Math.Abs(alpha[j]) * displayParameter;
					}
					// A zero length adds no lines, leaving that direction's list empty, so
					// DrawPlateStress skips it.
					if (standard != 0d)
					{
						// ベクトルの方向を指定
						if (j == 1)
						{
							// The plane is already rotated for the first direction, so turning it
							// a further 90° gives the perpendicular direction; this happens at
							// most once per element.
							principalPlane.Rotate(Math.PI / 2d, ZAxis);
						}

						// 座標データを計算
						Line mainLine = new Line(point, principalPlane.XAxis, standard);
						mainLine.Extend(standard, 0);
						lines[j].Add(mainLine);

						// 矢印の形状を計算
						if (alpha[j] < 0d)
						{
							// For compression, the barbs at each end spread away from the
							// centroid, so the heads point inward; each barb is arrowRatio times
							// standard long.
							lines[j].Add(new Line(mainLine.From, -principalPlane.XAxis + principalPlane.YAxis, arrowRatio * standard));
							lines[j].Add(new Line(mainLine.From, -principalPlane.XAxis - principalPlane.YAxis, arrowRatio * standard));
							lines[j].Add(new Line(mainLine.To, principalPlane.XAxis + principalPlane.YAxis, arrowRatio * standard));
							lines[j].Add(new Line(mainLine.To, principalPlane.XAxis - principalPlane.YAxis, arrowRatio * standard));
						}
						else
						{
							// For tension, the barbs at each end lean back toward the centroid, so
							// the heads point outward.
							lines[j].Add(new Line(mainLine.From, principalPlane.XAxis + principalPlane.YAxis, arrowRatio * standard));
							lines[j].Add(new Line(mainLine.From, principalPlane.XAxis - principalPlane.YAxis, arrowRatio * standard));
							lines[j].Add(new Line(mainLine.To, -principalPlane.XAxis + principalPlane.YAxis, arrowRatio * standard));
							lines[j].Add(new Line(mainLine.To, -principalPlane.XAxis - principalPlane.YAxis, arrowRatio * standard));
						}
					}
				}
				// Entry i of result_geo, result_text and result_color belongs to mesh element i,
				// with both directions present even when empty.
				result_geo.Add(lines);

				// 文字列の計算
				string Text_10 = Math.Round(Stress_10[i], 2).ToString();
				string Text_11 = Math.Round(Stress_11[i], 2).ToString();
				result_text.Add(new List<string>() { Text_10, Text_11 });

				// 色付けの計算
				int hs = 240;
				int he = 0;

				// When the negative extreme has the larger magnitude, the ends swap, so the
				// larger-magnitude end always gets the value 0. For min -30 and max 10, -30 maps
				// to 0 and 10 to 240.
				if(Math.Abs(minStressAbs) > Math.Abs(maxStressAbs))
				{
					hs = 0;
					he = 240;
				}
				
				// The colour ratio maps minStressAbs→0 and maxStressAbs→1. For example, with a min
				// of -10, a max of 30 and a value of 10, the ratio is 20/40 = 0.5, so the hue is
				// 120. If min equals max, the ratio is 0.
				var ratio0 = maxStressAbs == minStressAbs ? 0d : (Stress_10[i] - minStressAbs) / Math.Abs(maxStressAbs - minStressAbs);
				var ratio1 = maxStressAbs == minStressAbs ? 0d : (Stress_11[i] - minStressAbs) / Math.Abs(maxStressAbs - minStressAbs);
				// The interpolated value is rounded half away from zero before the colour is
				// built.
				Color col0 = GetColorFromHSV(Math.Round(hs + ((he - hs) * ratio0), MidpointRounding.AwayFromZero), 255, 255);
				Color col1 = GetColorFromHSV(Math.Round(hs + ((he - hs) * ratio1), MidpointRounding.AwayFromZero), 255, 255);
				result_color.Add(new List<Color>() { col0, col1 });
			}
			return (result_geo, result_text, result_color);
		}

		/// <summary>
		/// 各種解析結果 (リアクション・変位・内力・見積り) を解析条件の出力データに転記する。
		/// </summary>
		public void ExportDataGrid()
		{
			// The output trees are cleared up front, so they come out empty if the attributes are
			// not of the custom type.
			StressOut.Clear();
			SpringStressOut.Clear();
			DeformationOut.Clear();

			if (this.m_attributes is EELShellSolverCustomAttributes customAttributes)
			{
				// The cast sets the shared attributes field, which PrincipalVector and
				// SetLineElementStressPostProcessing read for the auto-scale setting.
				attributes = (EELShellSolverCustomAttributes)m_attributes;

				FEMShellCondition condition = attributes.Condition;
				condition.NodeCount = data.nNode;
				condition.ElementCount = data.nElement;
				condition.SpringElementCount = data.nSpring;
				condition.MeshElementCount = data.meshelements.Count;
				condition.SectionCount = data.sections.Count;
				condition.EstimateCount = MaterialEstimate.Count;
				// ReactionForces is a flat array with six values per node, so integer division by
				// 6 gives the row count.
				condition.RForceCount = ReactionForces.Length / 6;
				// Boundary numbers are reported once each, even if several boundaries share a
				// number.
				condition.RForceNo = data.boundaries.Select(x=> x.No).Distinct().ToArray();


				// 節点変位の格納
				if (data.nNode > 0)
				{
					// 変位の格納庫を初期化
					condition.DeformationValues.Clear();
					double u, v, w, xr, yr, zr;
					u = 0d;
					v = 0d;
					w = 0d;
					xr = 0d;
					yr = 0d;
					zr = 0d;
					int No = 0;

					// 節点の数だけイテレーション
					for (int i = 0; i < data.nNode; i++)
					{
						// The node's own number, not the loop index, picks its six
						// degree-of-freedom slots in dIndex (6·No to 6·No+5). A value of -1 means
						// there is no solved entry and the component is reported as 0. Otherwise
						// it indexes tu: for No=3 and dIndex[18]=7, u = tu[7].
						No = data.nodes[i].No;

						// 節点の拘束情報がマイナスで無い場合、変位を格納
						if (data.dIndex[6 * No] != -1)
						{
							u = data.tu[data.dIndex[6 * No]];
						}
						else
						{
							u = 0d;
						}
						if (data.dIndex[6 * No + 1] != -1)
						{
							v = data.tu[data.dIndex[6 * No + 1]];
						}
						else
						{
							v = 0d;
						}
						if (data.dIndex[6 * No + 2] != -1)
						{
							w = data.tu[data.dIndex[6 * No + 2]];
						}
						else
						{
							w = 0d;
						}
						if (data.dIndex[6 * No + 3] != -1)
						{
							xr = data.tu[data.dIndex[6 * No + 3]];
						}
						else
						{
							xr = 0d;
						}
						if (data.dIndex[6 * No + 4] != -1)
						{
							yr = data.tu[data.dIndex[6 * No + 4]];
						}
						else
						{
							yr = 0d;
						}
						if (data.dIndex[6 * No + 5] != -1)
						{
							zr = data.tu[data.dIndex[6 * No + 5]];
						}
						else
						{
							zr = 0d;
						}

						// The same six values go to the condition grid and to DeformationOut
						// branch {i}, so both follow node list order.
						condition.DeformationValues.Add(new ValuePair6<double, double, double, double, double, double>(u, v, w, xr, yr, zr));

						var p = new Grasshopper.Kernel.Data.GH_Path(i);
						var values = new List<double> { u, v, w, xr, yr, zr };
						DeformationOut.AddRange(values, p);
					}
				}

				// 変形を構造力学的な量に直すための係数(内力図を見やすくする為、scale倍する)
				double scale = dimension;
				double d = dimension * dimension;

				// ExportData_建ち上がり!要素数が0を超えている場合のみ計算を実行するようにしている。
				if (data.nElement > 0)
				{
					condition.StressValues.Clear();
					condition.ElementEstimateValues.Clear();

					for (int i = 0; i < data.nElement; i++)
					{
						DATA.Element element = data.elements[i];
						double[] ivalue = new double[12];

						// 要素が梁要素である場合の出力を指定する。
						if (element.type == 0)
						{
							ivalue[0] = data.elements[i].Stress.N.IValue / scale;
							ivalue[1] = data.elements[i].Stress.Qy.IValue / scale;
							ivalue[2] = data.elements[i].Stress.Qz.IValue / scale;
							ivalue[3] = data.elements[i].Stress.Mx.IValue / d;
							ivalue[4] = data.elements[i].Stress.My.IValue / d;
							ivalue[5] = data.elements[i].Stress.Mz.IValue / d;
							ivalue[6] = data.elements[i].Stress.N.JValue / scale;
							ivalue[7] = data.elements[i].Stress.Qy.JValue / scale;
							ivalue[8] = data.elements[i].Stress.Qz.JValue / scale;
							ivalue[9] = data.elements[i].Stress.Mx.JValue / d;
							ivalue[10] = data.elements[i].Stress.My.JValue / d;
							ivalue[11] = data.elements[i].Stress.Mz.JValue / d;
						}
						else
						{
							// 要素が支持バネ要素である場合の出力を指定する。
							ivalue[0] = data.elements[i].Stress.N.IValue / scale;
							ivalue[6] = data.elements[i].Stress.N.JValue / scale;
						}

						condition.StressValues.Add(new ValuePair12<double, double, double, double, double, double, double, double, double, double, double, double>(ivalue[0], ivalue[1], ivalue[2], ivalue[3], ivalue[4], ivalue[5], ivalue[6], ivalue[7], ivalue[8], ivalue[9], ivalue[10], ivalue[11]));
						// Rows are numbered from 1, and sec_no is treated as a 1-based index into
						// SectionList.
						condition.ElementEstimateValues.Add(new ValuePair5<int, string, double, double, double>(
							i + 1,
							data.SectionList[data.elements[i].sec_no - 1].materialType,
							data.elements[i].Length, data.elements[i].volume, data.elements[i].weight
							));

						var p = new GH_Path(i);
						// StressOut gets a copy of the twelve values under branch {i}, matching
						// the StressValues row order.
						var output = new double[12];
						for(int j=0;j<12;j++)
						{
							output[j] = ivalue[j];
						}
						StressOut.AddRange(output, p);
					}
				}

				// ExportData_建ち上がり!要素数が0を超えている場合のみ計算を実行するようにしている。
				if (data.nSpring > 0)
				{
					condition.SpringStressValues.Clear();

					for (int i = 0; i < data.nSpring; i++)
					{
						DATA.SpringElement springelement = data.springelements[i];
						double[] ivalue = new double[12];

						// Spring elements use the same twelve-value layout and type rule as beam
						// elements.
						if (springelement.type == 0)
						{
							// 要素が梁要素である場合の出力を指定する。
							ivalue[0] = data.springelements[i].Stress.N.IValue / scale;
							ivalue[1] = data.springelements[i].Stress.Qy.IValue / scale;
							ivalue[2] = data.springelements[i].Stress.Qz.IValue / scale;
							ivalue[3] = data.springelements[i].Stress.Mx.IValue / d;
							ivalue[4] = data.springelements[i].Stress.My.IValue / d;
							ivalue[5] = data.springelements[i].Stress.Mz.IValue / d;
							ivalue[6] = data.springelements[i].Stress.N.JValue / scale;
							ivalue[7] = data.springelements[i].Stress.Qy.JValue / scale;
							ivalue[8] = data.springelements[i].Stress.Qz.JValue / scale;
							ivalue[9] = data.springelements[i].Stress.Mx.JValue / d;
							ivalue[10] = data.springelements[i].Stress.My.JValue / d;
							ivalue[11] = data.springelements[i].Stress.Mz.JValue / d;
						}
						else
						{
							// 要素が支持バネ要素である場合の出力を指定する。
							ivalue[0] = data.springelements[i].Stress.N.IValue / scale;
							ivalue[6] = data.springelements[i].Stress.N.JValue / scale;
						}

						condition.SpringStressValues.Add(new ValuePair12<double, double, double, double, double, double, double, double, double, double, double, double>(ivalue[0], ivalue[1], ivalue[2], ivalue[3], ivalue[4], ivalue[5], ivalue[6], ivalue[7], ivalue[8], ivalue[9], ivalue[10], ivalue[11]));

						var p = new GH_Path(i);
						var output = new double[12];
						for (int j = 0; j < 12; j++)
						{
							output[j] = ivalue[j];
						}
						SpringStressOut.AddRange(output, p);
					}
				}

				// 三角形/四角形面外材要素についてエクスポート結果を作る
				if (data.meshelements.Count > 0)
				{
					// 面材データを格納する配列を初期化
					condition.PlateStressValues.Clear();


					// 要素数分だけイテレーションを行う
					for (int i = 0; i < data.meshelements.Count; i++)
					{
						// Both branches are read as X, Y, XY, max, min and angle, and the twelve
						// values go into one row per mesh element.
						List<double> outputMembrane = data.membranestress.Branch(i);
						List<double> outputFiber = data.bendingstress.Branch(i);

						double SX = outputMembrane[0];
						double SY = outputMembrane[1];
						double SXY = outputMembrane[2];
						double SMax = outputMembrane[3];
						double SMin = outputMembrane[4];
						double SYAngle = outputMembrane[5];
						double MX = outputFiber[0];
						double MY = outputFiber[1];
						double MXY = outputFiber[2];
						double MMax = outputFiber[3];
						double MMin = outputFiber[4];
						double MYAngle = outputFiber[5];

						// A NaN angle is exported as 0.
						if (double.IsNaN(SYAngle))
						{
							SYAngle = 0;
						}
						if (double.IsNaN(MYAngle))
						{
							MYAngle = 0;
						}

						// 面外材データ配列に格納
						condition.PlateStressValues.Add(new ValuePair12<double, double, double, double, double, double, double, double, double, double, double, double>
						  (SX, SY, SXY, SMax, SMin, SYAngle, MX,
						  MY, MXY, MMax, MMin, MYAngle));
					}
				}

				// リアクションフォースの格納
				if (data.boundaries.Count > 0)
				{
					// Only when at least one boundary exists is the list cleared and rebuilt, with
					// six consecutive ReactionForces entries per row.
					condition.ReactionForceValues.Clear();
					// 節点数だけ配列を回す。
					for (int i = 0; i < ReactionForces.Length / 6; i++)
					{
						condition.ReactionForceValues.Add(new ValuePair6<double, double, double, double, double, double>(
							ReactionForces[i * 6 + 0],
							ReactionForces[i * 6 + 1],
							ReactionForces[i * 6 + 2],
							ReactionForces[i * 6 + 3],
							ReactionForces[i * 6 + 4],
							ReactionForces[i * 6 + 5]));
					}
				}

				// セクションリストの格納
				if (data.sections.Count > 0)
				{
					condition.SectionsValues.Clear();
					// 断面数だけ配列を回す。
					for (int i = 0; i < data.sections.Count; i++)
					{
						// Each section contributes one row of its name and eight section
						// properties, in data.sections order.
						condition.SectionsValues.Add(
							new ValuePair9<string, double, double, double, double, double, double, double, double>(
							data.sections[i].Name,
							data.sections[i].A,
							data.sections[i].Ix,
							data.sections[i].Iy,
							data.sections[i].K,
							data.sections[i].Zx,
							data.sections[i].Zy,
							data.sections[i].ix,
							data.sections[i].iy));
					}
				}

				// Each material estimate contributes one row of name, total length, volume and
				// weight.
				if (MaterialEstimate.Count > 0)
				{
					condition.MaterialEstimateValues.Clear();
					for (int i = 0; i < MaterialEstimate.Count; i++)
					{
						condition.MaterialEstimateValues.Add(new ValuePair4<string, double, double, double>(
							MaterialEstimate[i].MaterialName,
							MaterialEstimate[i].SumLength,
							MaterialEstimate[i].SumVolume,
							MaterialEstimate[i].SumWeight));
					}
				}
			}
		}
		/// <summary>
		/// Grasshopper calls this to draw the preview, and it only reads the fields the methods
		/// above prepared.
		/// </summary>
		public override void DrawViewportWires(IGH_PreviewArgs args)
		{
			// && binds tighter than ||, so a locked component never draws, and a hidden one draws
			// only while selected.
			if (this.Hidden && !this.Attributes.Selected || Locked)
			{
				return;
			}
			// 失敗の時は計算を実行しない
			if (!render_lock)
			{
				// Each enabled diagram draws from LineElementStressPostProcessingData, built by
				// SetLineElementStressPostProcessing.
				if (N_view)
				{
					LineElementStressPostProcessingData.N.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
				}
				if (Qy_view)
				{
					LineElementStressPostProcessingData.Qy.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
				}
				if (Qz_view)
				{
					LineElementStressPostProcessingData.Qz.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
				}
				if (My_view)
				{
					LineElementStressPostProcessingData.My.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
				}
				if (Mz_view)
				{
					LineElementStressPostProcessingData.Mz.DrawStressDiagram(args, StressValue_view, StressFill_view, fontSize);
				}
				
				// Any one of the displacement toggles is enough to draw both the displacement
				// lines and the contour on MergedMesh.
				if (DX_view || DY_view || DZ_view || DXY_view || DYZ_view || DXZ_view || DXYZ_view)
				{
					DrawDisplacement();
					DrawDisplacementConta(args, MergedMesh, colors);
				}
				if (ND_view)
				{
					DrawND(args, data.lines);
					DrawNDShell(args, data.meshes);
				}
				if (FVector_view)
				{
					// The four lists passed here are the parallel lists that DrawPlateStress fills
					// for membrane stress, and the next call uses its bending counterparts.
					DrawVector(args, result_FV_arrow, result_FV_point, result_FV_text, result_FV_color);
				}
				if (MVector_view)
				{
					DrawVector(args, result_MV_arrow, result_MV_point, result_MV_text, result_MV_color);
				}

				// Any enabled reaction component triggers one DrawReactionForce call that covers
				// all of them.
				if (ReactionForceFX_view || ReactionForceFY_view|| ReactionForceFZ_view|| ReactionForceRX_view || ReactionForceRY_view || ReactionForceRZ_view)
				{
					DrawReactionForce(args);
				}
			}
			return;
		}
	}
}
