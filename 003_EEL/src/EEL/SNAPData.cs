/*
 * Converts an in-memory structural model (nodes, members, sections, materials, restraints, loads
 * and floors held in public list properties) into text input files in two record layouts: .s7i
 * from WriteSNAP and .s8i from WriteSNAPs8i. Each writer opens a StreamWriter and writes a version
 * header. It then walks the lists block by block, writing a REM heading and slash-separated
 * records, scaling node coordinates by Dimension and turning zero-based node and element numbers
 * into one-based ones. The .s8i writer first asks GetSecMatPair for the distinct section, material
 * and structure-code combinations actually used by members, and GetBarDiamNumList for the bar
 * diameters in RC sections. Those drive its material and section blocks, with GetSteelMaterialNum
 * and GetOilDamperName turning names into codes. The caller must fill every list the chosen writer
 * reads before calling it; the writers only read the lists and keep no other state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using DATA;
using static EEL.AssembleComponent;
using Section = EEL.AssembleComponent.Section;
using Material = EEL.AssembleComponent.Material;
using Rhino.Geometry;

namespace EEL
{
	/// <summary>
	/// Holds the model lists filled by the caller and serializes them. Members point into
	/// SectionList through sec_no, which is one-based: the writers read SectionList[sec_no - 1],
	/// and sec_no 999 marks a member to skip. Names (section, material, load) are matched with
	/// exact string equality, and the first match in list order is used.
	/// </summary>
	public class SNAPData
	{
		/// <summary>
		/// Node X, Y and Z are multiplied by this factor as they are written, so a node at X = 2.5
		/// is written as 2500. Section sizes, load values and floor heights in floor names are
		/// written without scaling.
		/// </summary>
		public readonly double Dimension = 1000.0;  //寸法の単位を段[mm]に指定

		/// <summary>
		/// No is zero-based and is written as No + 1. In the .s8i file, floorNo is compared with
		/// Floor.No to group nodes into floor records.
		/// </summary>
		public List<Node> Nodes { get; set; }
		public List<Element> Elements { get; set; }
		/// <summary>
		/// Not read by either writer.
		/// </summary>
		public List<MeshElement> MeshElements { get; set; }
		public List<SpringElement> SpringElements { get; set; }
		/// <summary>
		/// Read two ways: by position through sec_no - 1 to classify members by elementType, and by
		/// name in the .s8i section blocks to fetch dimensions p[...].
		/// </summary>
		public List<Section> SectionList { get; set; }
		/// <summary>
		/// Read only by WriteSNAP, which picks rows by their type string; rows of any other type
		/// are passed over without output.
		/// </summary>
		public List<Section> SectionColumnListSNAP { get; set; }
		public List<Section> SectionBeamListSNAP { get; set; }
		public List<Section> SectionBraceListSNAP { get; set; }
		/// <summary>
		/// Not read by either writer.
		/// </summary>
		public List<Thick> ThickList { get; set; }
		/// <summary>
		/// Looked up by name from members and section/material pairs. A name referenced by a
		/// written member must exist here, otherwise indexing the empty match list with [0] throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public List<Material> Materials { get; set; }
		/// <summary>
		/// No is the zero-based node number the restraint belongs to. X through RZ are
		/// per-direction flags that each writer turns into a six-digit code, with slightly
		/// different rules for the two formats.
		/// </summary>
		public List<Boundary> Boundaries { get; set; }
		/// <summary>
		/// Area-load definitions looked up by name from FLoads when writing LSF records.
		/// </summary>
		public List<AssembleComponent.Load> Loads { get; set; }
		/// <summary>
		/// PointNumber is written exactly as stored, without the +1 shift used for nodes elsewhere.
		/// </summary>
		public List<Assemble_PLoad> PLoads { get; set; }
		/// <summary>
		/// PointNumber[0] and PointNumber[1] are the member's end nodes, written as index + 1.
		/// </summary>
		public List<Assemble_ULoad> ULoads { get; set; }
		/// <summary>
		/// Only entries with BeamCount 0 produce output. Their FloorPoints must coincide exactly
		/// with node coordinates.
		/// </summary>
		public List<Assemble_FLoad> FLoads { get; set; }

		/// <summary>
		/// Each floor yields one or more FL records in the .s8i file, listing the nodes whose
		/// floorNo equals the floor's No.
		/// </summary>
		public List<Floor> Floors { get; set; }
		/// <summary>
		/// The node block is written only when outputNode is set, and the beam, column and truss
		/// blocks only when outputElement is set. The axis, section, restraint and load blocks
		/// after them are written regardless of the flags, so Elements, the three SNAP section
		/// lists, Boundaries, PLoads and ULoads must all be non-null even when those flags are
		/// false.
		/// </summary>
		public void WriteSNAP(
			string fileName,
			bool outputNode,
			bool outputElement,
			bool outputMaterial,
			bool outputSection,
			bool outputBoundary,
			bool outputLoad,
			bool outputJoint)
		{
			// Creates or overwrites fileName.s7i using the StreamWriter default encoding (UTF-8),
			// unlike the .s8i writer which uses Shift_JIS.
			StreamWriter textWriter = new StreamWriter(fileName + ".s7i");
			int i, j;
			// Per node, stays true until some boundary matches that node, so that a blank
			// restraint tail can end the line when none does.
			bool add = true;
			textWriter.WriteLine("REM / ﾊﾞｰｼﾞｮﾝ番号");
			textWriter.WriteLine("VER / 7001");
			#region 節点
			if (outputNode)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 節点");
				// The record tag is written without a line break and every record starts with "/".
				// The first record therefore shares the tag's line, and each record's line is
				// ended by the restraint-tail WriteLine below.
				textWriter.Write("ND");
				for (i = 0; i < Nodes.Count; i++)
				{
					// Reset for each node so that a match on an earlier node does not suppress the
					// blank tail of this one.
					add = true;
					//節点番号
					textWriter.Write("/" + (Nodes[i].No + 1).ToString() + "," +
						//X軸方向座標
						(Nodes[i].X * Dimension).ToString() + "," +
						//Y軸方向座標
						(Nodes[i].Y * Dimension).ToString() + "," +
						//Z軸方向座標（階高）
						(Nodes[i].Z * Dimension).ToString());

					// Scans every boundary, not just the first match: if two boundaries share a
					// node number, both tails are written, and the second lands on a line of its
					// own.
					for (j = 0; j < Boundaries.Count; j++)
					{
						//節点条件
						if (Nodes[i].No == Boundaries[j].No)
						{
							textWriter.WriteLine(",S" + (Boundaries[j].No.ToString() + 1).ToString() + ", , ");
							add = false;
						}
					}
					if (add)
					{
						// No boundary referenced this node, so three empty restraint fields close
						// its line.
						textWriter.WriteLine(", , , ");
					}

				}
			}
			#endregion

			#region 梁・柱
			if (outputElement)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / はり");
				textWriter.Write("GR");
				for (i = 0; i < Elements.Count; i++)
				{
					// A sec_no of 999 marks a member with no section, and it is skipped. Any other
					// value must lie between 1 and SectionList.Count, or the index below throws.
					if (Elements[i].sec_no != 999)
					{

						// The section's elementType sorts members into blocks: 1 goes to GR
						// (beams), 0 to CL (columns) and 2 to TS (trusses). Other values are not
						// written in any of these three blocks.
						if (SectionList[Elements[i].sec_no - 1].elementType == 1)
						{
							var sectionType = SectionList[Elements[i].sec_no - 1].type;
							// Material code from the section type string: RC types give 0, wood
							// W_SB/W_SR give 2, and anything else gives 1. For example, an "H"
							// section is written with 1.
							var secMatType = 1;
							if (sectionType == "RC_Beam" || sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB")
							{
								secMatType = 0;
							}
							else if (sectionType == "W_SB" || sectionType == "W_SR")
							{
								secMatType = 2;
							}
							// The trailing AXIS name uses the same No + 1 as the AX record below,
							// which is how a member line is tied to its rotation record.
							textWriter.WriteLine("/" + (Elements[i].I + 1).ToString() + "," +
								(Elements[i].J + 1).ToString() + "," + secMatType.ToString() + ", " +
								Elements[i].Sec + ", DEFAULT,,AXIS" + (Elements[i].No + 1).ToString());
						}
					}
				}

				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 柱");
				textWriter.Write("CL");
				for (i = 0; i < Elements.Count; i++)
				{
					if (Elements[i].sec_no != 999)
					{

						if (SectionList[Elements[i].sec_no - 1].elementType == 0)
						{
							var sectionType = SectionList[Elements[i].sec_no - 1].type;
							var secMatType = 1;
							// Same material-code rule as the beam block, so a section type gets
							// one code whichever of the two blocks it appears in.
							if (sectionType == "RC_Beam" || sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB")
							{
								secMatType = 0;
							}
							else if (sectionType == "W_SB" || sectionType == "W_SR")
							{
								secMatType = 2;
							}
							textWriter.WriteLine("/" + (Elements[i].I + 1).ToString() + "," +
								(Elements[i].J + 1).ToString() + "," + secMatType.ToString() + "," + Elements[i].Sec +
								", DEFAULT,,AXIS" + (Elements[i].No + 1).ToString());
						}
					}
				}

				textWriter.WriteLine("");
				textWriter.WriteLine("REM / トラス");
				textWriter.Write("TS");
				for (i = 0; i < Elements.Count; i++)
				{
					if (Elements[i].sec_no != 999)
					{
						//要素番号
						if (SectionList[Elements[i].sec_no - 1].elementType == 2)
						{
							var sectionType = SectionList[Elements[i].sec_no - 1].type;
							// The truss block uses a different mapping from the beam and column
							// blocks: default 0, RC types 2 and wood types 1. A W_SB section is
							// therefore written as 2 in GR/CL but as 1 in TS.
							var secMatType = 0;
							if (sectionType == "RC_Beam" || sectionType == "RC_Column_SR" || sectionType == "RC_Column_SB")
							{
								secMatType = 2;
							}
							else if (sectionType == "W_SB" || sectionType == "W_SR")
							{
								secMatType = 1;
							}
							// Truss records end at the section name and carry no axis reference.
							textWriter.WriteLine("/" + (Elements[i].I + 1).ToString() + "," +
								(Elements[i].J + 1).ToString() + "," + secMatType.ToString() + "," + Elements[i].Sec);
						}
					}
				}
			}
			#endregion

			//部材軸
			#region 部材軸
			textWriter.WriteLine("");
			// Written even when outputElement is false. Only members of type 0 get an AX line, and
			// RotateAxis is written unchanged, whereas the .s8i writer adds 180 for structureType
			// 0.
			textWriter.WriteLine("REM /部材軸");
			textWriter.Write("AX");
			for (i = 0; i < Elements.Count; i++)
			{
				//筋交い及び支承部材の場合，設定しない
				if (Elements[i].type == 0)
				{
					//要素番号
					textWriter.WriteLine("/AXIS" + (Elements[i].No + 1).ToString() + ",1,3," + Elements[i].RotateAxis.ToString());
				}
			}
			#endregion

			//RC・SRC断面梁
			#region RC・SRC断面梁
			//梁と柱のRC・SRC断面が混在していても，断面名だけは分けて表示するように変更
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /断面-RC/SRCはり");
			textWriter.Write("DG");
			// Reused through the following section blocks as the shape or direction code written
			// in each record. It is 0 here for every RC beam.
			int gravity = 0;
			for (i = 0; i < SectionBeamListSNAP.Count; i++)
			{
				// Only RC_Beam rows are written here, with p[0] and p[1] as the two dimensions.
				if (SectionBeamListSNAP[i].type == "RC_Beam")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,コン材料数，上記断面寸法
					textWriter.WriteLine("/" + SectionBeamListSNAP[i].name + "," + ",," + "4," + gravity.ToString() + "," +
						SectionBeamListSNAP[i].p[0].ToString() + "," +
						SectionBeamListSNAP[i].p[1].ToString());
				}
			}
			#endregion

			//RC・SRC断面柱
			#region RC・SRC断面柱
			//梁と柱のRC・SRC断面が混在していても，断面名だけは分けて表示するように変更
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /断面-RC/SRC柱");
			textWriter.Write("DC");
			for (i = 0; i < SectionColumnListSNAP.Count; i++)
			{
				// RC_Column_SB writes p[1] before p[0], the reverse of the beam block's order.
				if (SectionColumnListSNAP[i].type == "RC_Column_SB")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,コン材料数，上記断面寸法
					textWriter.WriteLine("/" + SectionColumnListSNAP[i].name + "," + ",," + "2,0,"
						+ SectionColumnListSNAP[i].p[1].ToString() + "," + SectionColumnListSNAP[i].p[0].ToString());
				}
				else if (SectionColumnListSNAP[i].type == "RC_Column_SR")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,コン材料数，上記断面寸法
					//ｺﾝｸﾘｰﾄ種別:0の場合，小口径鉄筋ﾒｯｼｭ（被り）寸法は0固定
					textWriter.WriteLine("/" + SectionColumnListSNAP[i].name + "," + ",," + "2,0,"
						+ SectionColumnListSNAP[i].p[0].ToString() + ",0.0");
				}
			}
			#endregion

			//S断面梁
			#region S断面梁
			//梁と柱のS断面が混在していても，断面名だけは分けて表示するように変更
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /断面-Sはり");
			textWriter.Write("DGS");
			for (i = 0; i < SectionBeamListSNAP.Count; i++)
			{
				// Reset for each row. Rows whose type matches none of the branches write nothing,
				// so the -1 never reaches the file.
				gravity = -1;
				// Beam shape codes are B → 4, H → 0, C → 1 and 2C → 3. B writes p[0]..p[3] plus an
				// empty field, H adds p[6], C adds p[6] and p[7], and 2C writes p[0]..p[3]
				// followed by p[5], p[6] and then p[4].
				if (SectionBeamListSNAP[i].type == "B")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,各断面寸法
					gravity = 4;
					textWriter.WriteLine("/" + SectionBeamListSNAP[i].name + ",,,4," + gravity.ToString() + "," +
						SectionBeamListSNAP[i].p[0].ToString() + "," + SectionBeamListSNAP[i].p[1].ToString() + "," +
						SectionBeamListSNAP[i].p[2].ToString() + "," + SectionBeamListSNAP[i].p[3].ToString() + ",");
				}
				else if (SectionBeamListSNAP[i].type == "H")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,各断面寸法
					gravity = 0;
					textWriter.WriteLine("/" + SectionBeamListSNAP[i].name + ",,,4," + gravity.ToString() + "," +
						SectionBeamListSNAP[i].p[0].ToString() + "," + SectionBeamListSNAP[i].p[1].ToString() + "," +
						SectionBeamListSNAP[i].p[2].ToString() + "," + SectionBeamListSNAP[i].p[3].ToString() + "," +
						SectionBeamListSNAP[i].p[6].ToString());
				}
				else if (SectionBeamListSNAP[i].type == "C")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,各断面寸法
					gravity = 1;
					textWriter.WriteLine("/" + SectionBeamListSNAP[i].name + ",,,4," + gravity.ToString() + "," +
						SectionBeamListSNAP[i].p[0].ToString() + "," + SectionBeamListSNAP[i].p[1].ToString() + "," +
						SectionBeamListSNAP[i].p[2].ToString() + "," + SectionBeamListSNAP[i].p[3].ToString() + "," +
						SectionBeamListSNAP[i].p[6].ToString() + "," +
						SectionBeamListSNAP[i].p[7].ToString());
				}
				else if (SectionBeamListSNAP[i].type == "2C")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,各断面寸法
					gravity = 3;
					textWriter.WriteLine("/" + SectionBeamListSNAP[i].name + ",,,4," + gravity.ToString() + "," +
						SectionBeamListSNAP[i].p[0].ToString() + "," + SectionBeamListSNAP[i].p[1].ToString() + "," +
						SectionBeamListSNAP[i].p[2].ToString() + "," + SectionBeamListSNAP[i].p[3].ToString() + "," +
						SectionBeamListSNAP[i].p[5].ToString() + "," + SectionBeamListSNAP[i].p[6].ToString() + "," +
						SectionBeamListSNAP[i].p[4].ToString());
				}
			}
			#endregion

			//S断面柱
			#region S断面柱
			//梁と柱のS断面が混在していても，断面名だけは分けて表示するように変更
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /断面-S柱");
			textWriter.Write("DCS");
			for (i = 0; i < SectionColumnListSNAP.Count; i++)
			{
				gravity = -1;
				// Column shape codes are P → 4, B → 2, CB → 3 and H → 0. A box section is coded 4
				// as a beam but 2 as a column, so the same type string gets a different code per
				// block.
				if (SectionColumnListSNAP[i].type == "P")
				{   //断面の形状: 円形 高さ:P0 厚さ:P1
					gravity = 4;
					textWriter.WriteLine("/" + SectionColumnListSNAP[i].name + ",,,2," + gravity.ToString(
						) + "," + SectionColumnListSNAP[i].p[0].ToString()
						+ "," + SectionColumnListSNAP[i].p[1].ToString() +
						",,,");
				}
				else if (SectionColumnListSNAP[i].type == "B")
				{   //断面の形状:箱形 高さ:P0 幅:P1 ﾌﾗﾝｼﾞ厚さ:P2 ｳｪﾌﾞ厚さ:P3
					gravity = 2;
					textWriter.WriteLine("/" + SectionColumnListSNAP[i].name + ",,,2," + gravity.ToString(
						) + "," + SectionColumnListSNAP[i].p[0].ToString() + "," + SectionColumnListSNAP[i].p[1].ToString()
						+ "," + SectionColumnListSNAP[i].p[2].ToString() + "," + SectionColumnListSNAP[i].p[3].ToString() +
						",");
				}
				else if (SectionColumnListSNAP[i].type == "CB")
				{   //断面の形状:角形鋼管 高さ:P0 幅:P1 ﾌﾗﾝｼﾞ厚さ:P2 ｳｪﾌﾞ厚さ:P3
					gravity = 3;
					textWriter.WriteLine("/" + SectionColumnListSNAP[i].name + ",,,2," + gravity.ToString(
						) + "," + SectionColumnListSNAP[i].p[0].ToString() + "," + SectionColumnListSNAP[i].p[1].ToString()
						+ "," + SectionColumnListSNAP[i].p[2].ToString() + "," + SectionColumnListSNAP[i].p[3].ToString() +
						",");
				}
				else if (SectionColumnListSNAP[i].type == "H")
				{   //断面の形状: H形鋼 せい:P0 幅:P1 ﾌﾗﾝｼﾞ厚さ:P2 ｳｪﾌﾞ厚さ:P3
					gravity = 0;
					textWriter.WriteLine("/" + SectionColumnListSNAP[i].name + ",,,2," + gravity.ToString()
						+ "," + SectionColumnListSNAP[i].p[0].ToString()
						+ "," + SectionColumnListSNAP[i].p[1].ToString()
						+ "," + SectionColumnListSNAP[i].p[2].ToString() + "," + SectionColumnListSNAP[i].p[3].ToString()
						+ "," + SectionColumnListSNAP[i].p[6].ToString());
				}
			}
			#endregion


			//S筋交い
			#region S筋交い
			//梁と柱のS断面が混在していても，断面名だけは分けて表示するように変更
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /断面-Sトラス");
			//'DT サンプル断面名１(ﾄﾗｽ)   ,20,350,7（ﾄﾗｽ本数）,,,,,,, 【 円形鋼管断面 】
			// 　　サンプル断面名２(ﾄﾗｽ)    ,21,250,300,13,13,18,18,8, , 【 圧延角形鋼管 】
			// 　　サンプル断面名３(ﾄﾗｽ)    ,16,200,200,8,12,12,13,,, 【 H形鋼 】
			// 　　サンプル断面名４(ﾄﾗｽ)    ,0,120,,,,,,,, 【 丸鋼 】
			// 　　サンプル断面名５(ﾄﾗｽ)    ,1,80,29,8,,,,,, 【 平鋼 】
			// 　　サンプル断面名６(ﾄﾗｽ)    ,2,75,75,4,8,9,12.5,,, 【 等辺山形鋼 】
			// 　　サンプル断面名７(ﾄﾗｽ)    ,8,50,50,4,7,8,1,50,50,5,7,8, 【 2等辺山形鋼 】
			// 　　サンプル断面名８(ﾄﾗｽ)    ,10,125,65,6,8,10,12.5,,, 【 溝形鋼 】
			// 　　サンプル断面名９(ﾄﾗｽ)    ,14,125,65,6,8,10,12.5,6,8,10,12.5, 【 2溝形鋼 】
			textWriter.Write("DT");
			for (i = 0; i < SectionBraceListSNAP.Count; i++)
			{
				// Brace codes follow the sample list above: P 20, CB 21, H 16, SR 0, SB 1, L 2, 2L
				// 8, C 10 and 2C 14. Unlike the beam and column blocks, the code comes directly
				// after the name, with no empty fields in between.
				if (SectionBraceListSNAP[i].type == "P")
				{
					gravity = 20;
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[0].ToString() + "," +
						SectionBraceListSNAP[i].p[1].ToString() + ",,,");
				}
				else if (SectionBraceListSNAP[i].type == "CB")
				{
					gravity = 21;
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[0].ToString() + "," +
						SectionBraceListSNAP[i].p[1].ToString() + "," + SectionBraceListSNAP[i].p[2].ToString() + "," + SectionBraceListSNAP[i].p[3].ToString() + ",");
				}
				else if (SectionBraceListSNAP[i].type == "H")
				{
					gravity = 16;
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[0].ToString() + "," +
						SectionBraceListSNAP[i].p[1].ToString() + "," + SectionBraceListSNAP[i].p[2].ToString() + "," + SectionBraceListSNAP[i].p[3].ToString() +
						"," + SectionBraceListSNAP[i].p[6].ToString());
				}
				else if (SectionBraceListSNAP[i].type == "SR")
				{
					gravity = 0;
					// A round bar has only its diameter p[0]; the remaining dimension fields are
					// left empty.
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[0].ToString() + ",,,,");
				}
				else if (SectionBraceListSNAP[i].type == "SB")
				{
					gravity = 1;
					// SB writes p[1] before p[0].
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[1].ToString() +
						"," + SectionBraceListSNAP[i].p[0].ToString() + ",,,");
				}
				else if (SectionBraceListSNAP[i].type == "L")
				{
					gravity = 2;
					// L writes p[0], p[1] and p[2], then skips p[3] and writes p[4] and p[5].
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[0].ToString() +
						"," + SectionBraceListSNAP[i].p[1].ToString() + "," + SectionBraceListSNAP[i].p[2].ToString() + "," + SectionBraceListSNAP[i].p[4].ToString() + "," +
						SectionBraceListSNAP[i].p[5].ToString());
				}
				else if (SectionBraceListSNAP[i].type == "2L")
				{
					gravity = 8;
					// 2L writes p[1] before p[0], then p[2], p[5], p[6] and finally p[4].
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[1].ToString() +
						"," + SectionBraceListSNAP[i].p[0].ToString() + "," + SectionBraceListSNAP[i].p[2].ToString() + "," + SectionBraceListSNAP[i].p[5].ToString() +
						"," + SectionBraceListSNAP[i].p[6].ToString() + "," + SectionBraceListSNAP[i].p[4].ToString());
				}
				else if (SectionBraceListSNAP[i].type == "C")
				{
					gravity = 10;
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[0].ToString() + "," +
						SectionBraceListSNAP[i].p[1].ToString() + "," + SectionBraceListSNAP[i].p[2].ToString() + "," + SectionBraceListSNAP[i].p[3].ToString() +
						"," + SectionBraceListSNAP[i].p[6].ToString() + "," + SectionBraceListSNAP[i].p[7].ToString());
				}
				else if (SectionBraceListSNAP[i].type == "2C")
				{
					gravity = 14;
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," + gravity.ToString() + "," + SectionBraceListSNAP[i].p[0].ToString() + "," +
						SectionBraceListSNAP[i].p[1].ToString() + "," + SectionBraceListSNAP[i].p[2].ToString() + "," + SectionBraceListSNAP[i].p[3].ToString() +
						"," + SectionBraceListSNAP[i].p[5].ToString() + "," + SectionBraceListSNAP[i].p[6].ToString() + "," + SectionBraceListSNAP[i].p[4].ToString());
				}
			}
			#endregion

			#region W断面梁
			//梁と柱の木断面が混在していても，断面名だけは分けて表示するように変更
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /断面-木はり");
			textWriter.Write("DGW");
			for (i = 0; i < SectionBeamListSNAP.Count; i++)
			{
				// Only W_SB rows are written in the wood blocks, so W_SR sections get no wood
				// section record, even though their members are written with material code 2
				// above.
				if (SectionBeamListSNAP[i].type == "W_SB")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,各断面寸法
					textWriter.WriteLine("/" + SectionBeamListSNAP[i].name + ",,,4," + SectionBeamListSNAP[i].p[0].ToString() + "," +
						SectionBeamListSNAP[i].p[1].ToString());
				}
			}
			#endregion

			//木断面柱
			#region W断面柱
			//梁と柱の木断面が混在していても，断面名だけは分けて表示するように変更
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /断面-木柱");
			textWriter.Write("DCW");
			for (i = 0; i < SectionColumnListSNAP.Count; i++)
			{
				if (SectionColumnListSNAP[i].type == "W_SB")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,各断面寸法
					textWriter.WriteLine("/" + SectionColumnListSNAP[i].name + ",,,2," +
						SectionColumnListSNAP[i].p[1].ToString() + "," + SectionColumnListSNAP[i].p[0].ToString());
				}
			}
			#endregion

			#region W 断面筋交い
			//梁と柱の木断面が混在していても，断面名だけは分けて表示するように変更
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /断面-木トラス");
			textWriter.Write("DTW");
			//'DT サンプル断面名１(ﾄﾗｽ),,30.0,50.0
			for (i = 0; i < SectionBraceListSNAP.Count; i++)
			{
				// Wood brace records hold only the name and two dimensions, without the empty
				// Cap_App/Bond_App fields of the wood beam and column records.
				if (SectionBraceListSNAP[i].type == "W_SB")
				{
					//断面名，Cap_App,Bond_App,断面種別,重量方向,各断面寸法
					//断面名，幅，せい
					textWriter.WriteLine("/" + SectionBraceListSNAP[i].name + "," +
						SectionBraceListSNAP[i].p[0].ToString() + "," + SectionBraceListSNAP[i].p[1].ToString());
				}
			}
			#endregion

			#region 拘束
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /拘束");
			textWriter.Write("SP");
			int BCX, BCY, BCZ, BCRX, BCRY, BCRZ;
			// One SP record per boundary in list order. A duplicate node number produces a
			// repeated record.
			for (i = 0; i < Boundaries.Count; i++)
			{
				// For each of the six directions a stored flag of 0 is written as 1 and any other
				// value as 0. For example X=1, Y=1, Z=1, RX=0, RY=0, RZ=0 gives the digits 000111.
				if (Boundaries[i].X == 0)
				{
					BCX = 1;//自由
				}
				else
				{
					BCX = 0;//固定
				}
				if (Boundaries[i].Y == 0)
				{
					BCY = 1;//自由
				}
				else
				{
					BCY = 0;//固定
				}
				if (Boundaries[i].Z == 0)
				{
					BCZ = 1;//自由
				}
				else
				{
					BCZ = 0;//固定
				}
				if (Boundaries[i].RX == 0)
				{
					BCRX = 1;//自由
				}
				else
				{
					BCRX = 0;//固定
				}
				if (Boundaries[i].RY == 0)
				{
					BCRY = 1;//自由
				}
				else
				{
					BCRY = 0;//固定
				}
				if (Boundaries[i].RZ == 0)
				{
					BCRZ = 1;//自由
				}
				else
				{
					BCRZ = 0;//固定
				}
				// The six digits are concatenated with no separator, in the order X, Y, Z, RX, RY,
				// RZ.
				textWriter.WriteLine("/S" + (Boundaries[i].No.ToString() + 1).ToString() +
					"," + BCX.ToString() + BCY.ToString() + BCZ.ToString() + BCRX.ToString() + BCRY.ToString() + BCRZ.ToString());
			}
			#endregion

			#region 荷重　節点荷重
			#region 節点荷重
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /追加節点荷重");
			textWriter.Write("AN");
			// Fields are load case, node number as stored, then three forces and three moments,
			// separated by ", ".
			for (i = 0; i < PLoads.Count; i++)
			{
				textWriter.WriteLine("/" + PLoads[i].LoadCase + "," + PLoads[i].PointNumber.ToString() + ", " +
					PLoads[i].X.ToString() + ", " + PLoads[i].Y.ToString() + ", " + PLoads[i].Z.ToString() + ", " +
					PLoads[i].MX.ToString() + ", " + PLoads[i].MY.ToString() + ", " + PLoads[i].MZ.ToString());
			}
			#endregion

			#region 部材荷重
			textWriter.WriteLine("");
			textWriter.WriteLine("REM /追加部材荷重");
			textWriter.Write("AM");
			for (i = 0; i < ULoads.Count; i++)
			{
				// End nodes are shifted to one-based. The fixed 2 comes before the direction and
				// value, and the same layout is reused for the .s8i LMB record.
				textWriter.WriteLine("/" + ULoads[i].LoadCase + "," + (ULoads[i].PointNumber[0] + 1) + ", " +
									  (ULoads[i].PointNumber[1] + 1) + ",2," + ULoads[i].dir.ToString() + "," +
									  ULoads[i].Value.ToString());
			}
			#endregion
			#endregion

			// Flushing before disposal writes out any buffered text. The file stays open until
			// this point, so it is incomplete if an exception occurs earlier in the method.
			textWriter.Flush();
			textWriter.Dispose();
		}


		//DAT型ファイルの出力
		public void WriteSNAPs8i(
			string fileName,
			bool outputNode,
			bool outputElement,
			bool outputMaterial,
			bool outputSection,
			bool outputBoundary,
			bool outputLoad,
			bool outputJoint)
		{
			// Creates or overwrites fileName.s8i in Shift_JIS, with append set to false. On .NET
			// Core and later, GetEncoding accepts this name only after CodePagesEncodingProvider
			// has been registered. Blocks run in a fixed order: nodes, restraints and floors
			// (outputNode); joints and members (outputElement); then axes, materials, sections,
			// dampers and loads, which are written regardless of the flags.
			StreamWriter textWriter =
				new StreamWriter(fileName + ".s8i", false, Encoding.GetEncoding("shift_jis"));

			int i, j;
			bool add = true;
			// Same header as the .s7i file, but with a different version number.
			textWriter.WriteLine("REM / ﾊﾞｰｼﾞｮﾝ番号");
			textWriter.WriteLine("VER / 8003");

			#region ▼▼▼▼▼▼▼▼▼▼ 節点 ▼▼▼▼▼▼▼▼▼▼
			// Assigned and read only inside the outputNode block, so no later block depends on it.
			List<List<string>> tmBoundaries;
			if (outputNode)
			{
				// Each boundary becomes a pair: its six-digit restraint code and its one-based
				// node number as text. Both the node records and the SP records below read these
				// pairs.
				tmBoundaries = new List<List<string>>();
				foreach (var boundary in Boundaries)
				{
					// Here a flag of exactly 1 gives 0 and anything else gives 1. This matches the
					// .s7i rule for flags of 0 and 1, but a stored 2 is written as 0 there and as
					// 1 here.
					var valX = boundary.X == 1 ? 0 : 1;
					var valY = boundary.Y == 1 ? 0 : 1;
					var valZ = boundary.Z == 1 ? 0 : 1;
					var valRX = boundary.RX == 1 ? 0 : 1;
					var valRY = boundary.RY == 1 ? 0 : 1;
					var valRZ = boundary.RZ == 1 ? 0 : 1;
					var tmpStr = string.Format("{0}{1}{2}{3}{4}{5}", valX, valY, valZ, valRX, valRY, valRZ);
					// Example: node No 4 with X, Y and Z set to 1 and the rotations set to 0 gives
					// ["000111", "5"].
					tmBoundaries.Add(new List<string> { tmpStr, string.Format("{0}", boundary.No + 1) });
				}
                // The heading is written only for a non-null, non-empty list, but the loop below
                // reads Nodes.Count directly, so Nodes must not be null once outputNode is set.
                if (Nodes?.Count > 0)
                {
                    textWriter.WriteLine("");
                    textWriter.WriteLine("REM / 節点");
                    textWriter.WriteLine("");
                }

				for (i = 0; i < Nodes.Count; i++)
				{
					// Each node record gets its own ND tag, unlike the .s7i layout where one tag
					// heads all the records.
					textWriter.Write("ND / " + (Nodes[i].No + 1) + "," +
						(Nodes[i].X * Dimension) + "," +
						(Nodes[i].Y * Dimension) + "," +
						(Nodes[i].Z * Dimension));
					// Matches nodes to restraints by comparing the one-based number as text. When
					// several boundaries name the same node, the first one in Boundaries order is
					// used.
					if (tmBoundaries.Select(x => x[1]).Contains(string.Format("{0}", Nodes[i].No + 1)))
					{
						// The node refers to its restraint by the code itself, prefixed with S;
						// for example "S000111".
						textWriter.WriteLine(",,,S" +
							tmBoundaries.Where(x => x[1] == string.Format("{0}", Nodes[i].No + 1)).ToList()[0][0]);
					} else
					{
						// Nodes without a restraint end with three empty fields.
						textWriter.WriteLine(",,,");
					}
				}

                if (Boundaries.Count > 0)
                {
                    textWriter.WriteLine("");
                    textWriter.WriteLine("REM / 拘束");
                    textWriter.WriteLine("");
                }

                for (i = 0; i < tmBoundaries.Count; i++)
				{
					// Each record names the restraint S plus its code and gives the code as its
					// value, e.g. "SP / S000111,000111". Boundaries with identical flags therefore
					// produce repeated records with the same name.
					textWriter.WriteLine("SP / S" + tmBoundaries[i][0] + "," + tmBoundaries[i][0]);
				}
                #endregion

                if (Elements?.Count > 0)
                {
                    textWriter.WriteLine("");
                    textWriter.WriteLine("REM / 層");
                    textWriter.WriteLine("");
                }

                // Floors must be non-null when outputNode is set.
                if (Floors.Count > 0)
				{
					#region ▼▼▼▼▼▼▼▼▼▼ 層 ▼▼▼▼▼▼▼▼▼▼
					for (int fi = 0; fi < Floors.Count; fi++)
					{
						// The floor label is built from the floor's list position and its Z value,
						// unscaled. For example fi = 0 and Z = 3.5 give "Floor0_3.5m".
						var tmpAdd = string.Format("FL / Floor{0}_{1}m,0,,,,,", fi, Floors[fi].Z);

						var tmNodeList = new List<List<Node>>();
						var tmpNodeList = new List<Node>();

						// Counts the nodes placed in the current row. It starts at 1 so that the
						// row is closed right after its tenth node is added.
						var index = 1;
						for (i = 0; i < Nodes.Count; i++)
						{
							if (Nodes[i].floorNo == Floors[fi].No)
							{
								tmpNodeList.Add(Nodes[i]);
								// After the tenth node the row is closed and index drops to 0; the
								// increment below brings it back to 1 for the next row. For
								// example, 23 nodes on one floor give rows of 10, 10 and 3.
								if (index == 10) 
								{
									index = 0;
									tmNodeList.Add(tmpNodeList);
									tmpNodeList = new List<Node>();
								}
								index++;
							}
						}
						// Keeps the last partial row. A floor with no nodes produces no FL record.
						if (tmpNodeList.Count > 0) 
						{
							tmNodeList.Add(tmpNodeList);
						}
						// Each row is written as its own FL record under the same floor label.
						for (i = 0; i < tmNodeList.Count; i++)
						{
							var tmpFinal = "";
							var finalStr = "";
							for (j = 0; j < tmNodeList[i].Count; j++)
							{
								// Each node adds a pair: the constant 1 and the one-based node
								// number. For example, nodes 0 and 4 give ",1,1,1,5".
								finalStr += ",1";
								finalStr += string.Format(",{0}", tmNodeList[i][j].No + 1);
							}
							textWriter.WriteLine(tmpAdd + tmpFinal + finalStr);
						}
					}

					#endregion
				}
			}
			// Computed even when outputElement is false, because every section block below is
			// driven by these entries. Each entry holds [key, section name, material name,
			// structure code "0"/"1"/"2", and for most entries a generated label].
			var secMatPair = GetSecMatPair();

			#region ▼▼▼▼▼▼▼▼▼▼ 梁 柱 ▼▼▼▼▼▼▼▼▼▼
			if (outputElement)
			{

				if (Elements?.Count > 0)
				{
					textWriter.WriteLine("");
					textWriter.WriteLine("REM / 接合");
					textWriter.WriteLine("");
				}
				// The four BD records are written whenever outputElement is set, even with no
				// members. Their first fields 11, 10, 01 and 00 are the names that the joint
				// fields of GR and CL records point to.
				textWriter.WriteLine("BD / 11, 000000");
				textWriter.WriteLine("BD / 10, 000001");
				textWriter.WriteLine("BD / 01, 000010");
				textWriter.WriteLine("BD / 00, 000011");

                if (Elements?.Count > 0)
                {
                    textWriter.WriteLine("");
                    textWriter.WriteLine("REM / 梁");
                    textWriter.WriteLine("");

                    for (i = 0; i < Elements.Count; i++)
					{
						if (Elements[i].sec_no != 999)
						{
							// elementType 1 or 3 goes to the beam block, 0 to the column block, 2
							// or 4 to the truss block, and 16 to the damper block.
							if (SectionList[Elements[i].sec_no - 1].elementType == 1 || SectionList[Elements[i].sec_no - 1].elementType == 3)
							{
								var sectionType = SectionList[Elements[i].sec_no - 1].type;
								var secMatType = 1;
								// Members with a null or empty Mat are skipped completely: no
								// beam, column or truss record is written for them.
								if (!string.IsNullOrEmpty(Elements[i].Mat))
								{
									// Uses the first material with the member's name: concrete
									// gives 0, user type gives 2, and anything else (steel
									// included) keeps 1.
									if (MaterialType.IsConcrete(Materials.Where(x => x.name == Elements[i].Mat).ToList()[0].type))
									{
										secMatType = 0;
									}
									else if (MaterialType.IsUser(Materials.Where(x => x.name == Elements[i].Mat).ToList()[0].type))
									{
										secMatType = 2;
									}

									// The end-I code is JointYI followed by JointZI with no
									// separator, and the same for end J. With values of 0 or 1
									// this yields one of the BD names 11, 10, 01 or 00; for
									// example JointYI = 1 and JointZI = 0 give "10".
									textWriter.WriteLine("GR / " + (Elements[i].I + 1) + "," + (Elements[i].J + 1) + ",,,,"
										+ secMatType + ", " + Elements[i].Sec + ",,,,,AXIS" + (Elements[i].No + 1) + "," + Elements[i].JointYI +
										Elements[i].JointZI + "," + Elements[i].JointYJ + Elements[i].JointZJ);
								}
							}
						}
					}
				}

                if (Elements?.Count > 0)
                {
                    textWriter.WriteLine("");
                    textWriter.WriteLine("REM / 柱");
                    textWriter.WriteLine("");

                    for (i = 0; i < Elements.Count; i++)
					{
						if (Elements[i].sec_no != 999)
						{
							if (SectionList[Elements[i].sec_no - 1].elementType == 0)
							{
								var sectionType = SectionList[Elements[i].sec_no - 1].type;
								var secMatType = 1;
								if (!string.IsNullOrEmpty(Elements[i].Mat))
								{
									if (MaterialType.IsConcrete(Materials.Where(x => x.name == Elements[i].Mat).ToList()[0].type))
									{
										secMatType = 0;
									}
									else if (MaterialType.IsUser(Materials.Where(x => x.name == Elements[i].Mat).ToList()[0].type))
									{
										secMatType = 2;
									}

									// The column layout has two fewer empty fields before AXIS
									// than the beam layout, and a space after the comma before the
									// joint codes.
									textWriter.WriteLine("CL / " + (Elements[i].I + 1) + "," + (Elements[i].J + 1) + ",,,,"
													+ secMatType + ", " + Elements[i].Sec + ",,,AXIS" +
													(Elements[i].No + 1) + ", " + Elements[i].JointYI + Elements[i].JointZI +
													"," + Elements[i].JointYJ + Elements[i].JointZJ);
								}
							}
						}
					}
				}

                if (Elements?.Count > 0)
                {
                    textWriter.WriteLine("");
                    textWriter.WriteLine("REM / トラス");
                    textWriter.WriteLine("");

                    for (i = 0; i < Elements.Count; i++)
					{
						if (Elements[i].sec_no != 999)
						{
							if (SectionList[Elements[i].sec_no - 1].elementType == 2 || SectionList[Elements[i].sec_no - 1].elementType == 4)
							{
								var sectionType = SectionList[Elements[i].sec_no - 1].type;
								var secMatType = 1;
								if (!string.IsNullOrEmpty(Elements[i].Mat))
								{
									if (MaterialType.IsConcrete(Materials.Where(x => x.name == Elements[i].Mat).ToList()[0].type))
									{
										secMatType = 0;
									}
									else if (MaterialType.IsUser(Materials.Where(x => x.name == Elements[i].Mat).ToList()[0].type))
									{
										secMatType = 2;
									}

									// Truss records carry material code, section name and a final
									// constant 1, with no axis or joint fields.
									textWriter.WriteLine("TS / " + (Elements[i].I + 1) + "," + (Elements[i].J + 1) + "," + secMatType + "," + Elements[i].Sec + ",,,,,,,,1");
								}
							}
						}
					}
				}

                if (Elements?.Count > 0)
                {
                    textWriter.WriteLine("");
                    textWriter.WriteLine("REM / 粘性オイルダンパー");
                    textWriter.WriteLine("");

                    for (i = 0; i < Elements.Count; i++)
					{
						if (Elements[i].sec_no != 999)
						{
							//制振付きの場合
							if (SectionList[Elements[i].sec_no - 1].elementType == 16)
							{
								var sectionType = SectionList[Elements[i].sec_no - 1].type;
								textWriter.WriteLine("RD / " + Elements[i].Sec + "," + (Elements[i].I + 1) + "," + (Elements[i].J + 1) + ",1," + Elements[i].Sec + ",,,,,,,,,1");
							}
						}
					}
				}
			}
			#endregion

			// Elements must be non-null here whatever the flags are. The heading appears only if
			// at least one member has type 0.
			if (Elements.Where(x => x.type == 0).ToList()?.Count > 0)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 部材軸");
				textWriter.WriteLine("");
			}

			for (i = 0; i < Elements.Count; i++)
			{
				//'筋交い及び支承の場合，設定しない
				if (Elements[i].type == 0)
				{
					// structureType 0 adds 180 to RotateAxis and structureType 1 writes it
					// unchanged, so RotateAxis 90 becomes 270 and 90 respectively. Type 0 members
					// with any other structureType get no AX line.
					if (Elements[i].structureType == 0)
					{
						textWriter.WriteLine("AX / AXIS" + (Elements[i].No + 1).ToString() + ",1,3," + (Elements[i].RotateAxis + 180).ToString());
					}
					else if (Elements[i].structureType == 1)
					{
						textWriter.WriteLine("AX / AXIS" + (Elements[i].No + 1).ToString() + ",1,3," + (Elements[i].RotateAxis).ToString());
					}
				}
			}

			// Built from every RC section in SectionList, used by a member or not. The diameters
			// become the M-prefixed bar names referenced by the RC section records below.
			var barDiamNumList = GetBarDiamNumList(SectionList);

			if (Materials.Count > 0)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 材質-コンクリート");
				textWriter.WriteLine("");
			}
			for (i = 0; i < Materials.Count; i++)
			{
				if (MaterialType.IsConcrete(Materials[i].type))
				{
					// The Fc prefix is stripped from the concrete strength, so "Fc24" is written
					// as 24.
					textWriter.WriteLine("MC / " + Materials[i].name + ",0," + Materials[i].p[0].Replace("Fc", ""));
				}
			}

			if (barDiamNumList.Count > 0)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 材質-鉄筋");
				textWriter.WriteLine("");
			}
			for (i = 0; i < barDiamNumList.Count; i++)
			{
				// Example: a diameter of 13 with code 1 gives "MB / M13,0,2,,1,,,". Whole-number
				// diameters print without a decimal point, so the names line up with the M{...}
				// references in DGR and DCL records.
				textWriter.WriteLine("MB / " + string.Format("M{0},0,2,,{1},,,", barDiamNumList[i][0], barDiamNumList[i][1]));
			}
			// Written whether or not any bar exists, because the RC_Column_SR section record below
			// refers to bar material "tentative".
			textWriter.WriteLine("MB / tentative");

			if (Materials.Count > 0)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 材質-鉄骨");
				textWriter.WriteLine("");
			}
			for (i = 0; i < Materials.Count; i++)
			{
				if (MaterialType.Steels.Contains(Materials[i].type))
				{
					// The steel grade in p[0] is converted to its numeric code and written in two
					// fields. For example "SN490" gives "MS / name,6,,6,", and an unlisted grade
					// gives 29.
					textWriter.WriteLine("MS / " + Materials[i].name + "," + GetSteelMaterialNum(Materials[i].p[0]) + ",," + GetSteelMaterialNum(Materials[i].p[0]) + ",");
				}
			}

			if (Materials.Count > 0)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 材質-木");
				textWriter.WriteLine("");
			}
			for (i = 0; i < Materials.Count; i++)
			{
				if (MaterialType.IsUser(Materials[i].type))
				{
					// Every user-type material gets the same fixed parameter string after its
					// name.
					textWriter.WriteLine("MW / " + Materials[i].name + ",,,0,001001,0,0");
				}
			}

			#region ▼▼▼▼▼▼▼▼▼▼ RC/SRC断面梁 ▼▼▼▼▼▼▼▼▼▼
			// Selects the pairs whose material is concrete and whose structure code is "1"
			// (structureType 1 or 3). The material lookup throws if a pair's material name is
			// missing, which GetSecMatPair already rules out.
			var rcBeam = secMatPair.Where(x => MaterialType.IsConcrete(Materials.Where(y => y.name == x[2]).ToList()[0].type) && x[3] == "1").ToList();
			if (rcBeam.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 断面-RC/SRCはり");
				textWriter.WriteLine("");

				for (i = 0; i < rcBeam.Count; i++)
				{
					// Fetches the first section with the pair's name. Dimensions p[0] and p[1]
					// come first, then the material name.
					var sec = SectionList.Where(y => y.name == rcBeam[i][1]).ToList()[0];
					// The format fills bar references from the section: p[7] appears as M{p[7]},
					// and p[7] * 1.5 is written as a spacing-like value. For example p[7] = 13
					// gives M13 and 19.5. Bar sizes p[7] and p[8] match what GetBarDiamNumList
					// collects for RC_Beam, so each M name here has an MB record.
					textWriter.WriteLine(
						"DGR / " + rcBeam[i][1] + ",,,,,"
						+ sec.p[0] + "," + sec.p[1] + ","
						+ rcBeam[i][2] + string.Format(",{0},M{1},0,,{2},{3},M{4},0,,{5},{6},M{7},0,,{8},{9},M{10},0,,{11},,1,M{12},M{13},{14},0,", sec.p[3], sec.p[7], sec.p[2], sec.p[4], sec.p[7], sec.p[7] * 1.5, sec.p[5], sec.p[7], sec.p[2], sec.p[6], sec.p[7], sec.p[7] * 1.5, sec.p[8], sec.p[8], sec.p[9]));
				}
			}
			#endregion

			#region ▼▼▼▼▼▼▼▼▼▼ RC/SRC断面柱 ▼▼▼▼▼▼▼▼▼▼
			var rcColumn = secMatPair.Where(x => MaterialType.IsConcrete(Materials.Where(y => y.name == x[2]).ToList()[0].type) && x[3] == "0").ToList();
			if (rcColumn.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 断面-RC/SRC柱");
				textWriter.WriteLine("");

				for (i = 0; i < rcColumn.Count; i++)
				{
					var sec = SectionList.Where(y => y.name == rcColumn[i][1]).ToList()[0];
					// RC_Column_SB writes p[1] before p[0]. Its bar references M{p[5]} and M{p[6]}
					// are the diameters GetBarDiamNumList collects for this type.
					if (sec.type == "RC_Column_SB")
					{
						textWriter.WriteLine(
							"DCL / " + rcColumn[i][1] + ",,,,,"
							+ sec.p[1] + "," + sec.p[0] + ","
							+ rcColumn[i][2]
							+ string.Format(",0,{0},M{1},0,,{2},0,,0,,0,{3},M{4},0,,{5},0,,0,,0,0,0,,0,0,1,M{6},M{7},{8},1,M{9},M{10},{11},0,", sec.p[3], sec.p[5], sec.p[2], sec.p[4], sec.p[5], sec.p[2], sec.p[6], sec.p[6], sec.p[7], sec.p[6], sec.p[6], sec.p[7]));
					}
					else if (sec.type == "RC_Column_SR")
					{
						// RC_Column_SR writes only p[0] as its size and fills the rest with fixed
						// values and the "tentative" bar material written earlier.
						textWriter.WriteLine("DCL / " + rcColumn[i][1] + ",,,,," + sec.p[0] + ",0.0," + rcColumn[i][2] +
							",0,8,tentative,0,,40,0,,0,,0,,,,,,,,0,,0,0,0,,0,0,1,tentative,tentative,100,1,tentative,tentative,100,0,");
					}
				}
			}
			#endregion

			#region ▼▼▼▼▼▼▼▼▼▼ S断面梁 ▼▼▼▼▼▼▼▼▼▼
			// Steel pairs with structure code "1". The material name closes each record, after the
			// dimensions and padding fields.
			var sBeam = secMatPair.Where(x => MaterialType.IsSteel(Materials.Where(y => y.name == x[2]).ToList()[0].type) && x[3] == "1").ToList();
			if (sBeam.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 断面-Sはり");
				textWriter.WriteLine("");

				for (i = 0; i < sBeam.Count; i++)
				{
					var sec = SectionList.Where(y => y.name == sBeam[i][1]).ToList()[0];
					// Shape codes repeat the .s7i beam codes (B 4, H 0, C 1, 2C 3). A type
					// matching no branch writes nothing.
					var gravity = -1;
					if (sec.type == "B")
					{
						gravity = 4;
						textWriter.WriteLine("DGRS / " + sBeam[i][1] + ",,,"
							+ gravity + ",,,,,,,"
							+ sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3]
							+ ",,,," + sBeam[i][2]);
					}
					else if (sec.type == "H")
					{
						gravity = 0;
						textWriter.WriteLine("DGRS / " + sBeam[i][1] + ",,,"
							+ gravity + ",,,,,,,"
							+ sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3]
							+ "," + sec.p[6] + ",,," + sBeam[i][2]);
					}
					else if (sec.type == "C")
					{
						gravity = 1;
						textWriter.WriteLine("DGRS / " + sBeam[i][1] + ",,,"
							+ gravity + ",,,,,,,"
							+ sec.p[0] + ","
							+ sec.p[1] + "," + sec.p[2] + "," + sec.p[3] + "," + sec.p[6]
							+ "," + sec.p[7] + ",,"
							+ sBeam[i][2]);
					}
					else if (sec.type == "2C")
					{
						gravity = 3;
						textWriter.WriteLine("DGRS / " + sBeam[i][1] + ",,,"
							+ gravity + ",,,,,,,"
							+ sec.p[0] + ","
							+ sec.p[1] + "," + sec.p[2] + "," + sec.p[3] + "," + sec.p[5]
							+ "," + sec.p[6] + "," + sec.p[4]
							+ "," + sBeam[i][2]);
					}
				}
			}
			#endregion

			#region ▼▼▼▼▼▼▼▼▼▼ S断面柱 ▼▼▼▼▼▼▼▼▼▼
			// Steel pairs with structure code "0" (any structureType other than 1 to 4). Codes
			// match the .s7i column codes: P 4, B 2, CB 3, H 0.
			var sColumn = secMatPair.Where(x => MaterialType.IsSteel(Materials.Where(y => y.name == x[2]).ToList()[0].type) && x[3] == "0").ToList();
			if (sColumn.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 断面-S柱");
				textWriter.WriteLine("");

				for (i = 0; i < sColumn.Count; i++)
				{
					var sec = SectionList.Where(y => y.name == sColumn[i][1]).ToList()[0];
					var gravity = -1;
					if (sec.type == "P")
					{
						gravity = 4;
						// The column layout has one more empty field before the code than the beam
						// layout.
						textWriter.WriteLine("DCLS / " + sColumn[i][1] + ",,,,"
						 + gravity + ",,,,,,,"
						 + sec.p[0] + "," + sec.p[1]
						 + ",,,," + sColumn[i][2]);
					}
					else if (sec.type == "B")
					{
						gravity = 2;
						textWriter.WriteLine("DCLS / " + sColumn[i][1] + ",,,,"
						 + gravity + ",,,,,,,"
						 + sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3]
						 + ",," + sColumn[i][2]);
					}
					else if (sec.type == "CB")
					{
						gravity = 3;
						textWriter.WriteLine("DCLS / " + sColumn[i][1] + ",,,,"
						 + gravity + ",,,,,,,"
						 + sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3]
						 + ",," + sColumn[i][2]);
					}
					else if (sec.type == "H")
					{
						gravity = 0;
						textWriter.WriteLine("DCLS / " + sColumn[i][1] + ",,,,"
						 + gravity + ",,,,,,,"
						 + sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3]
						 + "," + sec.p[6]
						 + "," + sColumn[i][2]);
					}
				}
			}
			#endregion

			#region ▼▼▼▼▼▼▼▼▼▼ S断面筋交い ▼▼▼▼▼▼▼▼▼▼
			// Steel pairs with structure code "2" (structureType 2 or 4), written as DTSS records.
			var sBrace = secMatPair.Where(x => MaterialType.IsSteel(Materials.Where(y => y.name == x[2]).ToList()[0].type) && x[3] == "2").ToList();
			if (sBrace.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 断面-S柱");
				textWriter.WriteLine("");

				for (i = 0; i < sBrace.Count; i++)
				{
					var sec = SectionList.Where(y => y.name == sBrace[i][1]).ToList()[0];
					var gravity = -1;
					if (sec.type == "P")
					{
						gravity = 20;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[0] + "," + sec.p[1] + ",,,,,," + sBrace[i][2]);
					}
					else if (sec.type == "CB")
					{
						gravity = 21;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3]
							+ ",,,," + sBrace[i][2]);
					}
					else if (sec.type == "H")
					{
						gravity = 16;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3] + "," + sec.p[6]
							+ ",,," + sBrace[i][2]);
					}
					else if (sec.type == "SR")
					{
						gravity = 0;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[0] + ",,,,,,," + sBrace[i][2]);
					}
					else if (sec.type == "SB")
					{
						gravity = 1;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[1] + "," + sec.p[0] + ",,,,,," + sBrace[i][2]);
					}
					else if (sec.type == "L")
					{
						gravity = 2;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[4] + "," + sec.p[5] + ",,,"
							+ sBrace[i][2]);
					}
					else if (sec.type == "2L")
					{
						// The 2L brace code is 6 here, whereas the .s7i brace block writes 8 for
						// the same type.
						gravity = 6;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[1] + "," + sec.p[0] + "," + sec.p[2] + "," + sec.p[5] + "," + sec.p[6] + "," + sec.p[4] + ",,"
							+ sBrace[i][2]);
					}
					else if (sec.type == "C")
					{
						gravity = 10;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3] + "," + sec.p[6] + "," + sec.p[7] + ",,"
							+ sBrace[i][2]);
					}
					else if (sec.type == "2C")
					{
						gravity = 14;
						textWriter.WriteLine("DTSS / " + sBrace[i][1] + "," + gravity
							+ ",,,,,," + sec.p[0] + "," + sec.p[1] + "," + sec.p[2] + "," + sec.p[3] + "," +
							sec.p[5] + "," + sec.p[6] + "," + sec.p[4] + ","
							+ sBrace[i][2]);
					}
				}
			}
			#endregion

			#region ▼▼▼▼▼▼▼▼▼▼ W断面梁 ▼▼▼▼▼▼▼▼▼▼
			// Pairs with a user-type material and structure code "1". Only W_SB sections are
			// written.
			var wBeam = secMatPair.Where(x => MaterialType.IsUser(Materials.Where(y => y.name == x[2]).ToList()[0].type) && x[3] == "1").ToList();
			if (wBeam.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 断面-木梁");
				textWriter.WriteLine("");

				for (i = 0; i < wBeam.Count; i++)
				{
					var sec = SectionList.Where(y => y.name == wBeam[i][1]).ToList()[0];
					if (sec.type == "W_SB")
					{
						textWriter.WriteLine("DGRW / " + wBeam[i][1] + ",,,,"
							+ sec.p[0] + "," + sec.p[1] + ",,,,,"
							+ wBeam[i][2]);
					}
				}
			}

			#endregion

			#region ▼▼▼▼▼▼▼▼▼▼ W断面柱 ▼▼▼▼▼▼▼▼▼▼
			var wColumn = secMatPair.Where(x => MaterialType.IsUser(Materials.Where(y => y.name == x[2]).ToList()[0].type) && x[3] == "0").ToList();
			if (wColumn.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 断面-木梁");
				textWriter.WriteLine("");

				for (i = 0; i < wColumn.Count; i++)
				{
					var sec = SectionList.Where(y => y.name == wColumn[i][1]).ToList()[0];
					if (sec.type == "W_SB")
					{
						// As in the .s7i file, wood columns write p[1] before p[0].
						textWriter.WriteLine("DCLW / " + wColumn[i][1] + ",,,2," +
							sec.p[1] + "," + sec.p[0] + ",,,,,,"
							+ wColumn[i][2]);
					}
				}
			}
			#endregion

			#region ▼▼▼▼▼▼▼▼▼▼ W断面筋交い ▼▼▼▼▼▼▼▼▼▼
			var wBrace = secMatPair.Where(x => MaterialType.IsUser(Materials.Where(y => y.name == x[2]).ToList()[0].type) && x[3] == "2").ToList();
			if (wBrace.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 断面-木梁");
				textWriter.WriteLine("");

				for (i = 0; i < wBrace.Count; i++)
				{
					var sec = SectionList.Where(y => y.name == wBrace[i][1]).ToList()[0];
					if (sec.type == "W_SB")
					{
						textWriter.WriteLine("DTSW / " + wBrace[i][1] + ","
							+ sec.p[0] + "," + sec.p[1] + ","
							+ wBrace[i][2]);
					}
				}
			}
			#endregion

			// Dampers are found by the exact section name "D1", not by elementType. Each such
			// section writes one DVOD record whose last field is looked up from the section's
			// profile.
			var secDi = SectionList.Where(x => x.name == "D1").ToList();
			if (secDi.Any())
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 粘性オイルダンパー");
				textWriter.WriteLine("");

				for (i = 0; i < secDi.Count; i++)
				{
					// The profile must equal one of the ids in GetOilDamperName's table (1 to 160,
					// compared as trimmed text), otherwise the lookup throws.
					textWriter.WriteLine("DVOD / " + secDi[i].name + ",72,032,001," + GetOilDamperName(secDi[i].profile));
				}
			}

			#region ▼▼▼▼▼▼▼▼▼▼ 節点荷重 ▼▼▼▼▼▼▼▼▼▼
			if (PLoads?.Count > 0)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 節点荷重");
				textWriter.WriteLine("");

				for (i = 0; i < PLoads.Count; i++)
				{
					// Same field order as the .s7i AN record, with the node number written as
					// stored.
					textWriter.WriteLine("LND / " + PLoads[i].LoadCase + "," + PLoads[i].PointNumber.ToString() + ", " +
						PLoads[i].X.ToString() + ", " + PLoads[i].Y.ToString() + ", " + PLoads[i].Z.ToString() + ", " +
						PLoads[i].MX.ToString() + ", " + PLoads[i].MY.ToString() + ", " + PLoads[i].MZ.ToString());
				}
			}
			#endregion
			#region ▼▼▼▼▼▼▼▼▼▼ 部材荷重 ▼▼▼▼▼▼▼▼▼▼
			if (ULoads?.Count > 0)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 部材荷重");
				textWriter.WriteLine("");

				for (i = 0; i < ULoads.Count; i++)
				{
					// Same layout as the .s7i AM record, with both end nodes shifted to one-based.
					textWriter.WriteLine("LMB / " + ULoads[i].LoadCase + "," + (ULoads[i].PointNumber[0] + 1) + ", " +
										  (ULoads[i].PointNumber[1] + 1) + ",2," + ULoads[i].dir.ToString() + "," +
										  ULoads[i].Value.ToString());
				}
			}
			#endregion
			#region ▼▼▼▼▼▼▼▼▼▼ 面荷重 ▼▼▼▼▼▼▼▼▼▼
			if (FLoads?.Count > 0)
			{
				textWriter.WriteLine("");
				textWriter.WriteLine("REM / 面荷重");
				textWriter.WriteLine("");

				for (var fi = 0; fi < FLoads.Count; fi++)
				{
					// Only loads with BeamCount 0 produce an LSF record; the others are passed
					// over.
					if (FLoads[fi].BeamCount == 0) 
					{
						// Maps fdir to the record's first field: 2 → 3, 3 → 0, 4 → 1, 5 → 2, and
						// anything else → -1.
						var upStr = "-1";
						if (FLoads[fi].fdir == 2)
						{
							upStr = "3";
						}
						else if (FLoads[fi].fdir == 3)
						{
							upStr = "0";
						}
						else if (FLoads[fi].fdir == 4)
						{
							upStr = "1";
						}
						else if (FLoads[fi].fdir == 5)
						{
							upStr = "2";
						}
						// Each floor point (x, y, z) must equal a node's unscaled coordinates
						// exactly, as doubles, or the [0] index throws. The first matching node's
						// one-based number is used.
						var nodeNos = FLoads[fi].FloorPoints.Select(x => Nodes.Where(y => y.X == x[0] && y.Y == x[1] && y.Z == x[2]).ToList()[0].No + 1).ToList();
						// The second field comes from FloorType: 1 gives "1", 2 gives "2", and
						// anything else gives "0".
						var secStr = "0";
						var iPt = FLoads[fi].FloorPoints[0];
						var jPt = FLoads[fi].FloorPoints[1];
						var pPt = FLoads[fi].FloorPoints[2];
						// Compares squared distances: from point 0 to point 1, and from point 2 to
						// point 1. For example i = (0,0,0), j = (6,0,0), p = (6,4,0) give 36 and
						// 16, which takes the first branch.
						double iLength = Math.Pow(iPt[0] - jPt[0], 2) + Math.Pow(iPt[1] - jPt[1], 2) + Math.Pow(iPt[2] - jPt[2], 2);
						double pLength = Math.Pow(pPt[0] - jPt[0], 2) + Math.Pow(pPt[1] - jPt[1], 2) + Math.Pow(pPt[2] - jPt[2], 2);
						if (iLength > pLength)
						{
							if (FLoads[fi].FloorType == 1)
							{
								secStr = "1";
							}
							else if (FLoads[fi].FloorType == 2)
							{
								secStr = "2";
							}
							else
							{
								secStr = "0";
							}
						}
						else 
						{
							if (FLoads[fi].FloorType == 2)
							{
								secStr = "2";
							}
							else if (FLoads[fi].FloorType == 1)
							{
								secStr = "1";
							}
							else
							{
								secStr = "0";
							}
						}
						// The load definition must exist by name. Its p[0], p[1], p[3], p[4], p[6]
						// and p[7] are written, and p[2] and p[5] are left out.
						var tmpLoad = Loads.Where(x => x.name == FLoads[fi].LoadName).ToList()[0];
						var tmpNodeStr = "";
						// Appends each node number as ",n" after four empty fields, so nodes 1, 2,
						// 6 and 5 end the record with ",1,2,6,5".
						for (i = 0; i < nodeNos.Count; i++)
						{
							tmpNodeStr += string.Format(",{0}", nodeNos[i]);
						}
						textWriter.WriteLine("LSF / " + upStr
							+ "," + secStr
							+ "," + tmpLoad.p[0]
							+ "," + tmpLoad.p[1] + "," + tmpLoad.p[3]
							+ "," + tmpLoad.p[4] + "," + tmpLoad.p[6]
							+ "," + tmpLoad.p[7] + ",,,," + tmpNodeStr);
					}
				}
			}
			#endregion

			// A fixed DYD record ends every .s8i file, whatever the flags and list contents.
			textWriter.WriteLine("DYD / ,,,,,,,,,,,,,,,,,,100,,,");

			// Nothing reaches the file for sure until this flush; an exception earlier in the
			// method leaves the file incomplete.
			textWriter.Flush();
			textWriter.Dispose();
		}

		/// <summary>
		/// Collects bar diameters from RC sections and pairs each with a size code. The type is
		/// matched with Contains, so any type string containing RC_Column_SB or RC_Beam counts.
		/// Column types contribute p[5] and p[6], beam types p[7] and p[8]. The result is a list of
		/// [diameter, code] in order of first appearance, and an empty list when no RC section
		/// exists.
		/// </summary>
		public List<List<double>> GetBarDiamNumList(List<Section> sectionList)
		{
			List<double> diamList = new List<double>();
			foreach (Section sec in sectionList)
			{
				if (sec.type.Contains("RC_Column_SB"))
				{
					diamList.Add(sec.p[5]);
					diamList.Add(sec.p[6]);
				}
				else if (sec.type.Contains("RC_Beam"))
				{
					diamList.Add(sec.p[7]);
					diamList.Add(sec.p[8]);
				}
			}
			// Distinct compares doubles exactly and keeps first-occurrence order, so 13 and 13.0
			// merge, while 13.0001 would stay separate.
			diamList = diamList.Distinct().ToList();

			List<List<double>> barDiamNumList = new List<List<double>>();
			foreach (double diam in diamList)
			{
				// Listed diameters get codes 0 to 11 in ascending size (10 → 0, 13 → 1, 22 → 4, 51
				// → 11). Any other value, such as 20, gets 12.
				double barDiamNum = 12;
				if (diam == 10)
				{
					barDiamNum = 0;
				}
				else if (diam == 13)
				{
					barDiamNum = 1;
				}
				else if (diam == 16)
				{
					barDiamNum = 2;
				}
				else if (diam == 19)
				{
					barDiamNum = 3;
				}
				else if (diam == 22)
				{
					barDiamNum = 4;
				}
				else if (diam == 25)
				{
					barDiamNum = 5;
				}
				else if (diam == 29)
				{
					barDiamNum = 6;
				}
				else if (diam == 32)
				{
					barDiamNum = 7;
				}
				else if (diam == 35)
				{
					barDiamNum = 8;
				}
				else if (diam == 38)
				{
					barDiamNum = 9;
				}
				else if (diam == 41)
				{
					barDiamNum = 10;
				}
				else if (diam == 51)
				{
					barDiamNum = 11;
				}
				else
				{
					barDiamNum = 12;
				}
				// Each row is [diameter, code]. The .s8i writer prints the diameter as the bar
				// name and the code as a field.
				barDiamNumList.Add(new List<double> { diam, barDiamNum });
			}
			return barDiamNumList;
		}

		//断面と断面材料の散りを確保する
		public List<List<string>> GetSecMatPair()
		{
			// Each row becomes [key, section name, material name, structure code]; the second pass
			// may add a fifth item, a label.
			List<List<string>> secMatPairList = new List<List<string>>();
			int rcBeam, rcColumn, rcBrace;
			rcBeam = 0;
			rcColumn = 0;
			rcBrace = 0;
			int sBeam, sColumn, sBrace;
			sBeam = 0;
			sColumn = 0;
			sBrace = 0;
			int wBeam, wColumn, wBrace;
			wBeam = 0;
			wColumn = 0;
			wBrace = 0;
			// The first pass builds one row per distinct section, material and structure code used
			// by members, in member order.
			for (var i = 0; i < Elements.Count; i++)
			{
				// structureType 1 or 3 gives "1", 2 or 4 gives "2", and anything else gives "0".
				// The section blocks read "0" as column, "1" as beam and "2" as brace.
				string structureType = "0";
				if (Elements[i].structureType == 1 || Elements[i].structureType == 3)
				{
					structureType = "1";
				}
				else if (Elements[i].structureType == 2 || Elements[i].structureType == 4)
				{
					structureType = "2";
				}
				// The key joins section, material and code with hyphens, for example "G1-SN490-1".
				// A combination already present is not added again.
				if (!secMatPairList.Select(x => x[0]).Contains(Elements[i].Sec + "-" + Elements[i].Mat + "-" + structureType))
				{
					// Members whose section or material name is missing from SectionList or
					// Materials are left out. This lets the writer's later name lookups on these
					// rows find a match.
					if (SectionList.Select(x => x.name).ToList().Contains(Elements[i].Sec))
					{
						if (Materials.Select(x => x.name).ToList().Contains(Elements[i].Mat))
						{
							secMatPairList.Add(new List<string> { Elements[i].Sec + "-" + Elements[i].Mat + "-" + structureType, Elements[i].Sec, Elements[i].Mat, structureType });
						}
					}
				}
			}

			// The second pass appends a running label per material family and structure code. For
			// example, the first concrete column pair gets "rcColumn1" and the second steel beam
			// pair gets "sBeam2".
			for (var i = 0; i < secMatPairList.Count; i++) 
			{
				// Concrete pairs with code "2" match no inner branch and get no label. The same
				// holds for materials that are neither concrete, steel nor user type.
				if (MaterialType.IsConcrete(Materials.Where(x => x.name == secMatPairList[i][2]).ToList()[0].type))
				{
					//RC切り替え
					if (secMatPairList[i][3] == "0")
					{
						rcColumn++;
						secMatPairList[i].Add(string.Format("rcColumn{0}", rcColumn));
					}
					else if (secMatPairList[i][3] == "1") 
					{
						rcBeam++;
						secMatPairList[i].Add(string.Format("rcBeam{0}", rcBeam));
					}
				}
				else if (MaterialType.IsSteel(Materials.Where(x => x.name == secMatPairList[i][2]).ToList()[0].type))
				{
					//S切り替え
					if (secMatPairList[i][3] == "0")
					{
						sColumn++;
						secMatPairList[i].Add(string.Format("sColumn{0}", sColumn));
					}
					else if (secMatPairList[i][3] == "1")
					{
						sBeam++;
						secMatPairList[i].Add(string.Format("sBeam{0}", sBeam));
					}
					else if (secMatPairList[i][3] == "2")
					{
						sBrace++;
						secMatPairList[i].Add(string.Format("sBrace{0}", sBrace));
					}
				}
				else if (MaterialType.IsUser(Materials.Where(x => x.name == secMatPairList[i][2]).ToList()[0].type))
				{
					//木切り替え
					if (secMatPairList[i][3] == "0")
					{
						wColumn++;
						secMatPairList[i].Add(string.Format("wColumn{0}", wColumn));
					}
					else if (secMatPairList[i][3] == "1")
					{
						wBeam++;
						secMatPairList[i].Add(string.Format("wBeam{0}", wBeam));
					}
					else if (secMatPairList[i][3] == "2")
					{
						wBrace++;
						secMatPairList[i].Add(string.Format("wBrace{0}", wBrace));
					}
				}
			}
			return secMatPairList;
		}

		/// <summary>
		/// Turns a steel grade name into its numeric code by exact, case-sensitive comparison with
		/// the table below. STK400 shares code 7 with STKR400 and STK490 shares 8 with STKR490. Any
		/// other string, including one with extra spaces, gives "29".
		/// </summary>
		public string GetSteelMaterialNum(string material) 
		{
			//'MS 材料番号,下限,上限,ｺﾝｸﾘｰﾄ中の場合ｺﾝｸﾘｰﾄ材料番号   //－0 :SS400(F＝  235  M＝  400) (    )
			////＊0 :SS400(F＝  235  M＝  400) ( TX ) 
			////＊1 :SS490(F＝  275  M＝  490) ( TX ) 
			////＊2 :SM400(F＝  235  M＝  400) ( TX ) 
			////＊3 :SM490(F＝  325  M＝  490) ( TX ) 
			////＊4 :SM520(F＝  355  M＝  520) ( T  ) 
			////＊5 :SN400(F＝  235  M＝  400) ( TX ) 
			////＊6 :SN490(F＝  325  M＝  490) ( TX ) 
			////＊7 :STKR400(F＝  235  M＝  400) ( TX ) ,STK400
			////＊8 :STKR490(F＝  355  M＝  490) ( TX ) ,STK490
			////＊9 :BCR295(F＝  295  M＝  490) ( TX ) 
			////＊10:BCP235(F＝  235  M＝  400) ( TX ) 
			////＊11:BCP325(F＝  325  M＝  490) ( TX ) 
			////＊12:BCP325T(F＝  325  M＝  490) ( TX ) 
			////＊13:NBCP325EX(F＝  325  M＝  520) ( TX ) 
			////＊14:NBCP440(F＝  440  M＝  590) ( TX ) 
			////＊15:SHC400(F＝  235  M＝  400) ( TX ) 
			////＊16:SHC490(F＝  325  M＝  490) ( TX ) 
			////＊17:SHCK490(F＝  325  M＝  490) ( TX ) 
			////＊18:SHC275-EN(F＝  275  M＝  430) ( TX ) 
			////＊19:SHC355-EN(F＝  355  M＝  510) ( TX ) 
			////＊20:SUS304A(F＝  205  M＝  520) ( TX ) 
			////＊21:SUS316A(F＝  205  M＝  520) ( TX ) 
			////＊22:SUS304N2A(F＝  460  M＝  620) ( TX ) 
			////＊23:SSC400(F＝  235  M＝  400) ( TX ) 
			////＊24:HBL385(F＝  345  M＝  -	) ( T  ) 
			////＊25:P - 385(F＝  345  M＝  -	) ( T  ) 
			////＊26:G385(F＝  345  M＝  -	) ( TX ) 
			////＊27:G385T(F＝  345  M＝  -	) ( TX ) 
			////＊28:UBCR365(F＝  355  M＝  -	) ( TX ) 
			////－29:普通鋼(手資料入力)(F＝  235  M＝  400) ( TX )
			List<string[]> steelListSNAP = new List<string[]>
			{
			   new string []{"0","SS400"},
			   new string []{"1","SS490"},
			   new string []{"2","SM400"},
			   new string []{"3","SM490"},
			   new string []{"4","SM520"},
			   new string []{"5","SN400"},
			   new string []{"6","SN490"},
			   new string []{"7","STKR400"},
			   new string []{"7","STK400"},
			   new string []{"8","STKR490"},
			   new string []{"8","STK490"},
			   new string []{"9","BCR295"},
			   new string []{"10","BCP235"},
			   new string []{"11","BCP325"},
			   new string []{"12","BCP325T"},
			   new string []{"13","NBCP325EX"},
			   new string []{"14","NBCP440"},
			   new string []{"15","SHC400"},
			   new string []{"16","SHC490"},
			   new string []{"17","SHCK490"},
			   new string []{"18","SHC275-EN"},
			   new string []{"19","SHC355-EN"},
			   new string []{"20","SUS304A"},
			   new string []{"21","SUS316A"},
			   new string []{"22","SUS304N2A"},
			   new string []{"23","SSC400"},
			   new string []{"24","HBL385"},
			   new string []{"25","P-385"},
			   new string []{"26","G385"},
			   new string []{"27","G385T"},
			   new string []{"28","UBCR365"}
			};
			// FirstOrDefault returns null when no row has this name, which sends control to the
			// fallback code.
			var tmpSec = steelListSNAP.Where(x => x[1] == material).FirstOrDefault();
			string id;
			if (tmpSec != null && tmpSec.Any())
			{
				// The first element of the matched row is its code; for example "SM490" gives "3".
				id = tmpSec[0];
			}
			else 
			{
				id = "29";
			}
			return id;
		}

		/// <summary>
		/// Looks up the display name for a damper id from a fixed table. Table ids are stored
		/// right-aligned to three characters and trimmed before comparison, so "7" matches the
		/// stored id. The argument itself is not trimmed, so " 7" matches nothing, and an id
		/// outside 1 to 160 makes the [0] index throw.
		/// </summary>
		public string GetOilDamperName(string id) 
		{
			List<string[]> damperListSNAP = new List<string[]>
			{
				new string[]{"  1","H052P1215-Ce7.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{"  2","H052P1215-Ce10-ｽﾄﾛｰｸ±60mm"},
				new string[]{"  3","H052P1215-Ce12.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{"  4","H052P1215-Ce15-ｽﾄﾛｰｸ±60mm"},
				new string[]{"  5","H052P1215-Ce17.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{"  6","H052P1615-Ce7.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{"  7","H052P1615-Ce10-ｽﾄﾛｰｸ±80mm"},
				new string[]{"  8","H052P1615-Ce12.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{"  9","H052P1615-Ce15-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 10","H052P1615-Ce17.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 11","H052P2015-Ce7.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 12","H052P2015-Ce10-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 13","H052P2015-Ce12.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 14","H052P2015-Ce15-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 15","H052P2015-Ce17.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 16","H052P2415-Ce7.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 17","H052P2415-Ce10-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 18","H052P2415-Ce12.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 19","H052P2415-Ce15-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 20","H052P2415-Ce17.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 21","H052P1230-Ce7.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 22","H052P1230-Ce10-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 23","H052P1230-Ce12.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 24","H052P1230-Ce15-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 25","H052P1230-Ce17.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 26","H052P1630-Ce7.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 27","H052P1630-Ce10-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 28","H052P1630-Ce12.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 29","H052P1630-Ce15-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 30","H052P1630-Ce17.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 31","H052P2030-Ce7.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 32","H052P2030-Ce10-Fｽﾄﾛｰｸ±100mm"},
				new string[]{" 33","H052P2030-Ce12.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 34","H052P2030-Ce15-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 35","H052P2030-Ce17.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 36","H052P2430-Ce7.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 37","H052P2430-Ce10-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 38","H052P2430-Ce12.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 39","H052P2430-Ce15-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 40","H052P2430-Ce17.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 41","H102P1215-Ce15-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 42","H102P1215-Ce20-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 43","H102P1215-Ce25-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 44","H102P1215-Ce30-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 45","H102P1215-Ce35-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 46","H102P1615-Ce15-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 47","H102P1615-Ce20-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 48","H102P1615-Ce25-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 49","H102P1615-Ce30-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 50","H102P1615-Ce35-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 51","H102P2015-Ce15-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 52","H102P2015-Ce20-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 53","H102P2015-Ce25-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 54","H102P2015-Ce30-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 55","H102P2015-Ce35-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 56","H102P2415-Ce15-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 57","H102P2415-Ce20-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 58","H102P2415-Ce25-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 59","H102P2415-Ce30-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 60","H102P2415-Ce35-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 61","H102P1230-Ce15-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 62","H102P1230-Ce20-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 63","H102P1230-Ce25-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 64","H102P1230-Ce30-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 65","H102P1230-Ce35-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 66","H102P1630-Ce15-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 67","H102P1630-Ce20-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 68","H102P1630-Ce25-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 69","H102P1630-Ce30-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 70","H102P1630-Ce35-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 71","H102P2030-Ce15-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 72","H102P2030-Ce20-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 73","H102P2030-Ce25-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 74","H102P2030-Ce30-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 75","H102P2030-Ce35-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 76","H102P2430-Ce15-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 77","H102P2430-Ce20-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 78","H102P2430-Ce25-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 79","H102P2430-Ce30-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 80","H102P2430-Ce35-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 81","H152P1215-Ce22.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 82","H152P1215-Ce30-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 83","H152P1215-Ce37.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 84","H152P1215-Ce45-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 85","H152P1215-Ce52.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{" 86","H152P1615-Ce22.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 87","H152P1615-Ce30-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 88","H152P1615-Ce37.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 89","H152P1615-Ce45-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 90","H152P1615-Ce52.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{" 91","H152P2015-Ce22.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 92","H152P2015-Ce30-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 93","H152P2015-Ce37.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 94","H152P2015-Ce45-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 95","H152P2015-Ce52.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{" 96","H152P2415-Ce22.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 97","H152P2415-Ce30-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 98","H152P2415-Ce37.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{" 99","H152P2415-Ce45-ｽﾄﾛｰｸ±120mm"},
				new string[]{"100","H152P2415-Ce52.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{"101","H152P1230-Ce22.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{"102","H152P1230-Ce30-ｽﾄﾛｰｸ±60mm"},
				new string[]{"103","H152P1230-Ce37.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{"104","H152P1230-Ce45-ｽﾄﾛｰｸ±60mm"},
				new string[]{"105","H152P1230-Ce52.5-ｽﾄﾛｰｸ±60mm"},
				new string[]{"106","H152P1630-Ce22.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{"107","H152P1630-Ce30-ｽﾄﾛｰｸ±80mm"},
				new string[]{"108","H152P1630-Ce37.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{"109","H152P1630-Ce45-ｽﾄﾛｰｸ±80mm"},
				new string[]{"110","H152P1630-Ce52.5-ｽﾄﾛｰｸ±80mm"},
				new string[]{"111","H152P2030-Ce22.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{"112","H152P2030-Ce30-ｽﾄﾛｰｸ±100mm"},
				new string[]{"113","H152P2030-Ce37.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{"114","H152P2030-Ce45-ｽﾄﾛｰｸ±100mm"},
				new string[]{"115","H152P2030-Ce52.5-ｽﾄﾛｰｸ±100mm"},
				new string[]{"116","H152P2430-Ce22.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{"117","H152P2430-Ce30-ｽﾄﾛｰｸ±120mm"},
				new string[]{"118","H152P2430-Ce37.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{"119","H152P2430-Ce45-ｽﾄﾛｰｸ±120mm"},
				new string[]{"120","H152P2430-Ce52.5-ｽﾄﾛｰｸ±120mm"},
				new string[]{"121","H202P1215-Ce30-ｽﾄﾛｰｸ±60mm"},
				new string[]{"122","H202P1215-Ce40-ｽﾄﾛｰｸ±60mm"},
				new string[]{"123","H202P1215-Ce50-ｽﾄﾛｰｸ±60mm"},
				new string[]{"124","H202P1215-Ce60-ｽﾄﾛｰｸ±60mm"},
				new string[]{"125","H202P1215-Ce70-ｽﾄﾛｰｸ±60mm"},
				new string[]{"126","H202P1615-Ce30-ｽﾄﾛｰｸ±80mm"},
				new string[]{"127","H202P1615-Ce40-ｽﾄﾛｰｸ±80mm"},
				new string[]{"128","H202P1615-Ce50-ｽﾄﾛｰｸ±80mm"},
				new string[]{"129","H202P1615-Ce60-ｽﾄﾛｰｸ±80mm"},
				new string[]{"130","H202P1615-Ce70-ｽﾄﾛｰｸ±80mm"},
				new string[]{"131","H202P2015-Ce30-ｽﾄﾛｰｸ±100mm"},
				new string[]{"132","H202P2015-Ce40-ｽﾄﾛｰｸ±100mm"},
				new string[]{"133","H202P2015-Ce50-ｽﾄﾛｰｸ±100mm"},
				new string[]{"134","H202P2015-Ce60-ｽﾄﾛｰｸ±100mm"},
				new string[]{"135","H202P2015-Ce70-ｽﾄﾛｰｸ±100mm"},
				new string[]{"136","H202P2415-Ce30-ｽﾄﾛｰｸ±120mm"},
				new string[]{"137","H202P2415-Ce40-ｽﾄﾛｰｸ±120mm"},
				new string[]{"138","H202P2415-Ce50-ｽﾄﾛｰｸ±120mm"},
				new string[]{"139","H202P2415-Ce60-ｽﾄﾛｰｸ±120mm"},
				new string[]{"140","H202P2415-Ce70-ｽﾄﾛｰｸ±120mm"},
				new string[]{"141","H202P1230-Ce30-ｽﾄﾛｰｸ±60mm"},
				new string[]{"142","H202P1230-Ce40-ｽﾄﾛｰｸ±60mm"},
				new string[]{"143","H202P1230-Ce50-ｽﾄﾛｰｸ±60mm"},
				new string[]{"144","H202P1230-Ce60-ｽﾄﾛｰｸ±60mm"},
				new string[]{"145","H202P1230-Ce70-ｽﾄﾛｰｸ±60mm"},
				new string[]{"146","H202P1630-Ce30-ｽﾄﾛｰｸ±80mm"},
				new string[]{"147","H202P1630-Ce40-ｽﾄﾛｰｸ±80mm"},
				new string[]{"148","H202P1630-Ce50-ｽﾄﾛｰｸ±80mm"},
				new string[]{"149","H202P1630-Ce60-ｽﾄﾛｰｸ±80mm"},
				new string[]{"150","H202P1630-Ce70-ｽﾄﾛｰｸ±80mm"},
				new string[]{"151","H202P2030-Ce30-ｽﾄﾛｰｸ±100mm"},
				new string[]{"152","H202P2030-Ce40-ｽﾄﾛｰｸ±100mm"},
				new string[]{"153","H202P2030-Ce50-ｽﾄﾛｰｸ±100mm"},
				new string[]{"154","H202P2030-Ce60-ｽﾄﾛｰｸ±100mm"},
				new string[]{"155","H202P2030-Ce70-ｽﾄﾛｰｸ±100mm"},
				new string[]{"156","H202P2430-Ce30-ｽﾄﾛｰｸ±120mm"},
				new string[]{"157","H202P2430-Ce40-ｽﾄﾛｰｸ±120mm"},
				new string[]{"158","H202P2430-Ce50-ｽﾄﾛｰｸ±120mm"},
				new string[]{"159","H202P2430-Ce60-ｽﾄﾛｰｸ±120mm"},
				new string[]{"160","H202P2430-Ce70-ｽﾄﾛｰｸ±120mm"}
			};
			// Returns the second element of the first row whose trimmed id equals the argument.
			var tmpStr = damperListSNAP.Where(x => x[0].Trim() == id).ToList()[0][1];
			return tmpStr;
		}
	}
}
