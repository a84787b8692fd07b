/*
 * Reads the member sections of an XML building model and turns each XML element into a typed
 * member object tied to its story. The Member constructor takes the parent elements for framing
 * members, walls, bearing walls, footings and auxiliary members, and fills one read-only list per
 * kind through a private Get method. Bearing walls are matched against the walls that were already
 * parsed, and bottom plates take their names from the footings that were already named, so the
 * order of those steps matters. RafterMember and StudMember keep their end points as raw "x,y,z"
 * strings and parse them only in GetNodes. WallMember keeps 2D points and adds the story height as
 * the third coordinate.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;


namespace CEDXMImporter
{
    namespace Member
    {
        /// <summary>
        /// Holds every parsed member list for one model. Any list whose XML section was passed as
        /// null is left null rather than empty, so callers must check each list before use.
        /// </summary>
        public class Member
        {
            public IReadOnlyList<ColumnMember> Columns { get; private set; }
            public IReadOnlyList<BeamMember> Beams { get; private set; }
            public IReadOnlyList<WallMember> Walls { get; private set; }
            public IReadOnlyList<BearingWallMember> Bearings { get; private set; }
            public IReadOnlyList<FootingMember> Footings { get; private set; }
            public IReadOnlyList<BottomPlateMember> BottomPlates { get; private set; }
            public IReadOnlyList<StudMember> Studs { get; private set; }
            public IReadOnlyList<DiagonalMember> Diagonals { get; private set; }
            public IReadOnlyList<WindowSupportMember> WindowSupports { get; private set; }
            public IReadOnlyList<JoistMember> Joists { get; private set; }
            public IReadOnlyList<RafterMember> Rafters { get; private set; }
            /// <summary>
            /// Public and settable, unlike the lists above; nothing in this class writes to it.
            /// </summary>
            public List<List<string>> FootingNames { get; set; }

            
            /// <summary>
            /// xMembers is always read, so passing null for it throws, while the other four
            /// sections are optional. The stories list is handed to every member constructor so
            /// that each member can look up its own story by number.
            /// </summary>
            public Member(XElement xMembers, XElement xWalls, XElement xBearings, XElement xFootings, XElement xAuxiliary, List<Story> stories)
            {
                List<XElement> xColumns = xMembers.Elements("柱材").ToList();
                Columns = GetColumns(xColumns, stories);

                List<XElement> xBeams = xMembers.Elements("横架材").ToList();
                Beams = GetBeams(xBeams, stories);

                // Bearing walls are parsed only inside the wall branch because GetBearings passes
                // Walls to AssignTopBottomDistance. With walls missing, Bearings stays null even
                // if xBearings is given.
                if (xWalls != null)
                {
                    List<XElement> xWall = xWalls.Elements("壁").ToList();
                    Walls = GetWalls(xWall, stories);

                    if (xBearings != null)
                    {
                        List<XElement> xBearing = xBearings.Elements("耐力壁").ToList();
                        Bearings = GetBearings(xBearing, stories);
                    }
                }

                // Footings must be built before BottomPlates. GetBottomPlates reads Footings to
                // copy each footing's generated name, and it builds its plates from the same
                // footing elements.
                if (xFootings != null)
                {
                    List<XElement> xFooting = xFootings.Elements("布基礎").ToList();
                    Footings = GetFootings(xFooting, stories);
                    BottomPlates = GetBottomPlates(xFooting, stories);
                }

                if (xAuxiliary != null)
                {
                    List<XElement> xAuxs = xAuxiliary.Elements("補助部材").ToList();

                    // Every auxiliary element must have a "種類"/"コード" child, or the Value access
                    // throws. Codes 1, 2, 5 and 6 each map to one kind, codes 3 and 4 both go to
                    // WindowSupports, and elements with any other code are not kept in any list.
                    List<XElement> xStuds = xAuxs.Where(x => x.Element("種類").Element("コード").Value == "1").ToList();
                    Studs = GetStuds(xStuds, stories);

                    List<XElement> xDiagonals = xAuxs.Where(x => x.Element("種類").Element("コード").Value == "2").ToList();
                    Diagonals = GetDiagonals(xDiagonals, stories);

                    List<XElement> xWindowSupports = xAuxs.Where(x => x.Element("種類").Element("コード").Value == "3" || x.Element("種類").Element("コード").Value == "4").ToList();
                    WindowSupports = GetWindowSupports(xWindowSupports, stories);

                    List<XElement> xJoists = xAuxs.Where(x => x.Element("種類").Element("コード").Value == "5").ToList();
                    Joists = GetJoists(xJoists, stories);

                    List<XElement> xRafters = xAuxs.Where(x => x.Element("種類").Element("コード").Value == "6").ToList();
                    Rafters = GetRafters(xRafters, stories);
                }
            }

            /// <summary>
            /// Builds one ColumnMember for each element, in document order. A null input returns
            /// null and an empty input returns an empty list; the constructor calls it with a
            /// ToList result, so it gets a list, never null. The other Get methods for single kinds
            /// follow the same pattern.
            /// </summary>
            private List<ColumnMember> GetColumns(List<XElement> xColumns, List<Story> stories)
            {
                if (xColumns != null)
                {
                    List<ColumnMember> columns = new List<ColumnMember>();
                    for (int i = 0; i < xColumns.Count(); i++)
                    {
                        columns.Add(new ColumnMember(xColumns.ElementAt(i), stories));
                    }
                    return columns;
                }
                else
                {
                    return null;
                }
            }

            private List<BeamMember> GetBeams(List<XElement> xBeams, List<Story> stories)
            {
                if (xBeams != null)
                {
                    List<BeamMember> beams = new List<BeamMember>();
                    for (int i = 0; i < xBeams.Count(); i++)
                    {
                        beams.Add(new BeamMember(xBeams.ElementAt(i), stories));
                    }
                    return beams;
                }
                else
                {
                    return null;
                }
            }

            private List<WallMember> GetWalls(List<XElement> xWalls, List<Story> stories)
            {
                if (xWalls != null)
                {
                    List<WallMember> walls = new List<WallMember>();
                    for (int i = 0; i < xWalls.Count(); i++)
                    {
                        walls.Add(new WallMember(xWalls.ElementAt(i), stories));
                    }
                    return walls;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Keeps a bearing wall only when AssignTopBottomDistance returns true against the
            /// already parsed Walls. A bearing wall that is rejected is left out with no error, so
            /// Bearings can be shorter than the input.
            /// </summary>
            private List<BearingWallMember> GetBearings(List<XElement> xBearings, List<Story> stories)
            {
                if (xBearings != null)
                {
                    List<BearingWallMember> bearings = new List<BearingWallMember>();
                    for (int i = 0; i < xBearings.Count(); i++)
                    {
                        BearingWallMember temp = new BearingWallMember(xBearings.ElementAt(i), stories);
                        if (temp.AssignTopBottomDistance(Walls))
                        {
                            bearings.Add(temp);
                        }
                    }
                    return bearings;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Gives each footing a name of the form FG plus a number, counted in order of first
            /// appearance of each distinct footing code. Footings that share a code share a name.
            /// For example, codes A, B, A, C give FG1, FG2, FG1, FG3.
            /// </summary>
            private List<FootingMember> GetFootings(List<XElement> xFootings, List<Story> stories)
            {
                if (xFootings != null)
                {
                    List<FootingMember> footings = new List<FootingMember>();
                    for (int i = 0; i < xFootings.Count(); i++)
                    {
                        footings.Add(new FootingMember(xFootings.ElementAt(i), stories));

                    }
                    List<string> codeList = new List<string>();
                    List<string> nameList = new List<string>();
                    int num = 1;

                    foreach (var x in footings)
                    {
                        string code = x.GetFootingCode();

                        // codeList and nameList grow together, so an index into one is valid for
                        // the other. num goes up only when a new code is found, which keeps the
                        // numbers free of gaps.
                        if (!codeList.Contains(code))
                        {
                            codeList.Add(x.GetFootingCode());
                            nameList.Add("FG" + num.ToString());
                            x.EELName = nameList.Last();
							num++;
                        }
                        else
                        {
                            int index = codeList.IndexOf(code);
                            x.EELName = nameList[index];
                        }
                    }

                    return footings;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Parses the footing elements a second time as bottom plates. A plate is kept only if
            /// its thickness and both widths are strictly positive, so any zero or negative value
            /// drops that plate.
            /// </summary>
            private List<BottomPlateMember> GetBottomPlates(List<XElement> xFootings, List<Story> stories)
            {
                if (xFootings != null)
                {
                    List<BottomPlateMember> bottomPlates = new List<BottomPlateMember>();
                    for (int i = 0; i < xFootings.Count(); i++)
                    {
                        bottomPlates.Add(new BottomPlateMember(xFootings.ElementAt(i), stories));
                    }

                    bottomPlates = bottomPlates.Where(x => x.BottomPlateThickness > 0 && x.BottomPlateWidth1 > 0 && x.BottomPlateWidth2 > 0).ToList();

                    // Each footing code appears here at the index of its footing. IndexOf finds
                    // the first footing with a given code, and since all footings with one code
                    // share one name, the first is enough. A plate whose code matches no footing
                    // would get index -1 and the indexer would throw.
                    List<string> xFootingCodes = Footings.Select(x => x.GetFootingCode()).ToList();

                    foreach (var x in bottomPlates)
                    {
                        string code = x.GetFootingCode();
                        // With a matching footing named FG2, the plate is named FG2_BottomPlate.
                        x.EELName = Footings[xFootingCodes.IndexOf(code)].EELName + "_BottomPlate";
                    }

                    return bottomPlates;
                }
                else
                {
                    return null;
                }
            }

            private List<StudMember> GetStuds(List<XElement> xStuds, List<Story> stories)
            {
                if (xStuds != null)
                {
                    List<StudMember> studs = new List<StudMember>();
                    for (int i = 0; i < xStuds.Count(); i++)
                    {
                        studs.Add(new StudMember(xStuds.ElementAt(i), stories));
                    }
                    return studs;
                }
                else
                {
                    return null;
                }
            }

            private List<DiagonalMember> GetDiagonals(List<XElement> xDiagonals, List<Story> stories)
            {
                if (xDiagonals != null)
                {
                    List<DiagonalMember> diagonals = new List<DiagonalMember>();
                    for (int i = 0; i < xDiagonals.Count(); i++)
                    {
                        diagonals.Add(new DiagonalMember(xDiagonals.ElementAt(i), stories));
                    }
                    return diagonals;
                }
                else
                {
                    return null;
                }
            }

            private List<WindowSupportMember> GetWindowSupports(List<XElement> xWindowSupports, List<Story> stories)
            {
                if (xWindowSupports != null)
                {
                    List<WindowSupportMember> windowSupports = new List<WindowSupportMember>();
                    for (int i = 0; i < xWindowSupports.Count(); i++)
                    {
                        windowSupports.Add(new WindowSupportMember(xWindowSupports.ElementAt(i), stories));
                    }
                    return windowSupports;
                }
                else
                {
                    return null;
                }
            }

            private List<JoistMember> GetJoists(List<XElement> xJoists, List<Story> stories)
            {
                if (xJoists != null)
                {
                    List<JoistMember> joists = new List<JoistMember>();
                    for (int i = 0; i < xJoists.Count(); i++)
                    {
                        joists.Add(new JoistMember(xJoists.ElementAt(i), stories));
                    }
                    return joists;
                }
                else
                {
                    return null;
                }
            }

            private List<RafterMember> GetRafters(List<XElement> xRafters, List<Story> stories)
            {
                if (xRafters != null)
                {
                    List<RafterMember> rafters = new List<RafterMember>();
                    for (int i = 0; i < xRafters.Count(); i++)
                    {
                        rafters.Add(new RafterMember(xRafters.ElementAt(i), stories));
                    }
                    return rafters;
                }
                else
                {
                    return null;
                }
            }
        }



        /// <summary>
        /// Builds a line member from an auxiliary element of type code 6. It keeps the raw start
        /// and end point strings and the correction values, and builds its section code from the
        /// timber species, grade, both dimensions and Rotation.
        /// </summary>
        public class RafterMember : AbstractStructuralMember, IEELLineMember
        {
			/// <summary>
			/// Builds a new EELSection from the current section code on each read, so changes to
			/// species, grade, dimensions or Rotation show up in the next read.
			/// </summary>
			public EELSection Section
			{
				get { return new EELSection(GetSectionCode()); }
			}
			
            private string StartNode { get; set; }
            private string EndNode { get; set; }
            private double StartNode_HeightCorrection { get; set; }
            private double EndNode_HeightCorrection { get; set; }
            private double StartNode_Correction { get; set; }
            private double EndNode_Correction { get; set; }
            public int LeaningDirection { get; set; }
            public double LeaningDistance { get; set; }
            public int Top { get; set; }

            public RafterMember(XElement xCEDXMRafter, List<Story> stories)
			{
				{
					// Takes the first story whose No equals the "層" value. If no story matches,
					// ElementAt(0) throws, so every story number in the XML must exist in stories.
					int storyNo = int.Parse(xCEDXMRafter.Element("層").Value);
					Story = stories.Where(x => x.No == storyNo).ElementAt(0);
				}

				TypeCode = int.Parse(xCEDXMRafter.Element("種類").Element("コード").Value);
				// A dimension of exactly zero is replaced with 0.1, so the section never has a
				// zero size. The value is parsed twice, once for the test and once for the result.
				Dim1 = double.Parse(xCEDXMRafter.Element("寸法").Element("寸法1").Value) != 0 ? double.Parse(xCEDXMRafter.Element("寸法").Element("寸法1").Value) : 0.1;
				Dim2 = double.Parse(xCEDXMRafter.Element("寸法").Element("寸法2").Value) != 0 ? double.Parse(xCEDXMRafter.Element("寸法").Element("寸法2").Value) : 0.1;
				string val = xCEDXMRafter.Element("樹種").Value;
				// A blank species becomes a fixed default. Spaces and hyphens are removed from
				// both species and grade, so "A - B" and "AB" give the same section code.
				TimberSpecies = val != string.Empty ? val.Replace(" ", string.Empty).Replace("-", string.Empty) : "スギ";
				TimberGrade = xCEDXMRafter.Element("等級").Value.Replace(" ", string.Empty).Replace("-", string.Empty);
				XElement xStart = xCEDXMRafter.Element("始点3D");
				XElement xEnd = xCEDXMRafter.Element("終点3D");
				// The "点" attribute is kept as a raw comma-separated string and parsed only in
				// GetNodes. It must hold at least three numbers, or the indexing there throws.
				StartNode = xStart.Attribute("点").Value;
				EndNode = xEnd.Attribute("点").Value;
				var xID = xCEDXMRafter.Element("ID");
				ID = string.IsNullOrEmpty(xID?.Value) ? string.Empty : xID.Value;
				// Each correction is 0 when its element is missing or empty; a present but
				// non-numeric value makes double.Parse throw.
				StartNode_Correction = string.IsNullOrEmpty(xStart?.Element("補正値")?.Value) ? 0 : double.Parse(xStart.Element("補正値").Value);
				EndNode_Correction = string.IsNullOrEmpty(xEnd?.Element("補正値")?.Value) ? 0 : double.Parse(xEnd.Element("補正値").Value);
				StartNode_HeightCorrection = string.IsNullOrEmpty(xStart?.Element("高さ補正値")?.Value) ? 0 : double.Parse(xStart.Element("高さ補正値").Value);
				EndNode_HeightCorrection = string.IsNullOrEmpty(xEnd?.Element("高さ補正値")?.Value) ? 0 : double.Parse(xEnd.Element("高さ補正値").Value);
			}
			
			/// <summary>
			/// Splits each stored point on commas and builds two nodes, start then end. For
			/// example, "0,910,2800" gives a node at (0, 910, 2800). Any values after the third are
			/// ignored.
			/// </summary>
			protected override List<CEDXMNode> GetNodes()
			{
				List<CEDXMNode> nodes = new List<CEDXMNode>();
				List<double> temp1 = StartNode.Split(',').Select(double.Parse).ToList();
				List<double> temp2 = EndNode.Split(',').Select(double.Parse).ToList();
				nodes.Add(new CEDXMNode(temp1[0], temp1[1], temp1[2]));
				nodes.Add(new CEDXMNode(temp2[0], temp2[1], temp2[2]));
				return nodes;
			}		
			
			public string GetSectionCode()
			{
				// Joins species, grade, Dim2 and Dim1 to two decimals, Rotation and a fixed suffix
				// with commas. For example, species S, grade G, Dim1 105, Dim2 45 and Rotation 0
				// give "S,G,45.00,105.00,0,垂木". Dim2 comes before Dim1 in the code.
				string code = TimberSpecies + "," + TimberGrade + string.Format(",{0:F2}", Dim2) + string.Format(",{0:F2}", Dim1) + string.Format(",{0}", Rotation) + ",垂木";
				return code;
			}
        }
		
		/// <summary>
		/// Builds a line member from an auxiliary element of type code 1. It reads the same fields
		/// as RafterMember and also reads rotation and leaning values from the "間柱" child. Its
		/// section code ends in a different fixed suffix.
		/// </summary>
		public class StudMember : AbstractStructuralMember, IEELLineMember
        {
			public EELSection Section
			{
				get { return new EELSection(GetSectionCode()); }
			}
			
            private string StartNode { get; set; }
            private string EndNode { get; set; }
            private double StartNode_HeightCorrection { get; set; }
            private double EndNode_HeightCorrection { get; set; }
            private double StartNode_Correction { get; set; }
            private double EndNode_Correction { get; set; }
            public int LeaningDirection { get; set; }
            public double LeaningDistance { get; set; }

            /// <summary>
            /// Same parsing rules as the rafter constructor: the story number must match an entry
            /// in stories, zero dimensions become 0.1, and a blank species becomes the default.
            /// </summary>
            public StudMember(XElement xCEDXMStud, List<Story> stories)
            {
				{
					int storyNo = int.Parse(xCEDXMStud.Element("層").Value);
					Story = stories.Where(x => x.No == storyNo).ElementAt(0);
				}

				TypeCode = int.Parse(xCEDXMStud.Element("種類").Element("コード").Value);
				Dim1 = double.Parse(xCEDXMStud.Element("寸法").Element("寸法1").Value) != 0 ? double.Parse(xCEDXMStud.Element("寸法").Element("寸法1").Value) : 0.1;
				Dim2 = double.Parse(xCEDXMStud.Element("寸法").Element("寸法2").Value) != 0 ? double.Parse(xCEDXMStud.Element("寸法").Element("寸法2").Value) : 0.1;
				string val = xCEDXMStud.Element("樹種").Value;
				TimberSpecies = val != string.Empty ? val.Replace(" ", string.Empty).Replace("-", string.Empty) : "スギ";
				TimberGrade = xCEDXMStud.Element("等級").Value.Replace(" ", string.Empty).Replace("-", string.Empty);
				XElement xStart = xCEDXMStud.Element("始点3D");
				XElement xEnd = xCEDXMStud.Element("終点3D");
				StartNode = xStart.Attribute("点").Value;
				EndNode = xEnd.Attribute("点").Value;
				XElement xStud = xCEDXMStud.Element("間柱");
				// The "間柱" child is optional. Each of rotation, leaning direction and leaning
				// distance is 0 when the child or its value is missing or empty, and the direction
				// is parsed as an integer.
				Rotation = string.IsNullOrEmpty(xStud?.Element("間柱角度")?.Value) ? 0 : double.Parse(xStud.Element("間柱角度").Value);
				LeaningDirection = string.IsNullOrEmpty(xStud?.Element("間柱寄り方向")?.Value) ? 0 : int.Parse(xStud.Element("間柱寄り方向").Value);
				LeaningDistance = string.IsNullOrEmpty(xStud?.Element("間柱寄り量")?.Value) ? 0 : double.Parse(xStud.Element("間柱寄り量").Value);
				var xID = xCEDXMStud.Element("ID");
				ID = string.IsNullOrEmpty(xID?.Value) ? string.Empty : xID.Value;
				StartNode_Correction = string.IsNullOrEmpty(xStart?.Element("補正値")?.Value) ? 0 : double.Parse(xStart.Element("補正値").Value);
				EndNode_Correction = string.IsNullOrEmpty(xEnd?.Element("補正値")?.Value) ? 0 : double.Parse(xEnd.Element("補正値").Value);
				StartNode_HeightCorrection = string.IsNullOrEmpty(xStart?.Element("高さ補正値")?.Value) ? 0 : double.Parse(xStart.Element("高さ補正値").Value);
				EndNode_HeightCorrection = string.IsNullOrEmpty(xEnd?.Element("高さ補正値")?.Value) ? 0 : double.Parse(xEnd.Element("高さ補正値").Value);
            }
			
			/// <summary>
			/// Parses the stored points exactly as RafterMember does, giving a start node and an
			/// end node.
			/// </summary>
			protected override List<CEDXMNode> GetNodes()
			{
				List<CEDXMNode> nodes = new List<CEDXMNode>();
				List<double> temp1 = StartNode.Split(',').Select(double.Parse).ToList();
				List<double> temp2 = EndNode.Split(',').Select(double.Parse).ToList();
				nodes.Add(new CEDXMNode(temp1[0], temp1[1], temp1[2]));
				nodes.Add(new CEDXMNode(temp2[0], temp2[1], temp2[2]));
				return nodes;
			}			

			public string GetSectionCode()
			{
				// Has the same layout as the rafter code. Only the last field differs, so two
				// members of the same size and timber but different kinds give different section
				// codes.
				string code = TimberSpecies + "," + TimberGrade + string.Format(",{0:F2}", Dim2) + string.Format(",{0:F2}", Dim1) + string.Format(",{0}", Rotation) + ",間柱";
				return code;
			}	
        }
		/// <summary>
		/// Reads a wall as a 2D line segment on a story, together with its top and bottom heights
		/// and an optional thickness. Bearing walls are checked against these walls through
		/// AssignTopBottomDistance.
		/// </summary>
		public class WallMember : AbstractMember
        {
            public string StartEnd { get; set; }
            private string StartNode { get; set; }
            private string EndNode { get; set; }
            public double Thickness { get; set; }
            public double TopHeight { get; set; }
            public double BottomHeight { get; set; }

            public WallMember(XElement xCEDXMWall, List<Story> stories)
            {
                {
                    // A missing "層" element means story 0, so stories must then contain an entry
                    // with No 0, or ElementAt(0) throws.
                    int storyNo = xCEDXMWall.Element("層") != null ? int.Parse(xCEDXMWall.Element("層").Value) : 0;
                    Story = stories.Where(x => x.No == storyNo).ElementAt(0);
                }

                // The "始点終点" attribute holds two points separated by one space, each written as
                // "x,y". The full string is kept in StartEnd and the two halves are kept
                // separately.
                string temp = xCEDXMWall.Element("線分2D").Attribute("始点終点").Value;
                StartEnd = temp;
                StartNode = temp.Split(' ').ToList()[0];
                EndNode = temp.Split(' ').ToList()[1];
                TopHeight = double.Parse(xCEDXMWall.Element("上端高").Value);
                BottomHeight = double.Parse(xCEDXMWall.Element("下端高").Value);
                var xThickness = xCEDXMWall.Element("壁厚");
                // A missing or empty wall thickness gives 0 rather than an error.
                Thickness = string.IsNullOrEmpty(xThickness?.Value) ? 0 : double.Parse(xThickness.Value);
            }

            /// <summary>
            /// Adds the story's Z to each 2D point so that both nodes lie at the story level. For
            /// example, "0,0 910,0" on a story with Z 2900 gives (0, 0, 2900) and (910, 0, 2900). A
            /// point with more than two values would push Z out of the third slot.
            /// </summary>
            protected override List<CEDXMNode> GetNodes()
            {
                List<CEDXMNode> nodes = new List<CEDXMNode>();
                List<double> temp1 = StartNode.Split(',').Select(double.Parse).ToList();
                List<double> temp2 = EndNode.Split(',').Select(double.Parse).ToList();
                temp1.Add(this.Story.Z);
                temp2.Add(this.Story.Z);
                nodes.Add(new CEDXMNode(temp1[0], temp1[1], temp1[2]));
                nodes.Add(new CEDXMNode(temp2[0], temp2[1], temp2[2]));
                return nodes;
            }
        }
    }
}
