/*
 * Builds one beam from a 構造材情報 element. The constructor reads story, type, dimensions, species,
 * grade, end points and optional ID, shape and rotation, then sets the climbing flag from the end
 * heights. GetStructureType uses that flag together with TypeCode, and GetSectionCode joins
 * species, grade, sizes, rotation and structure type into the text from which Section is made on
 * each access. Node text holds comma-separated x,y,z values that GetNodes parses into the base
 * line's two nodes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter.Member
{
  using System;

  /// <summary>
  /// CADIFの「構造材情報」タグの1要素に対応するモデル情報を表現します。
  /// </summary>
  public class BeamMember : AbstractStructuralMember,IEELLineMember
  {
    /// <summary>
    /// 梁部材の断面情報を取得します。
    /// </summary>
    public EELSection Section => new EELSection(GetSectionCode());
    private string StartNode { get; set; }
    private string EndNode { get; set; }
    private string StartNode_correction { get; set; }

    private string EndNode_correction { get; set; }
    public bool BoolClimbing { get; set; }

    public BeamMember(XElement xCEDXMBeam, List<Story> stories)
    {
      var storyNo = int.Parse(xCEDXMBeam.Element("層").Value);
      // Takes the first story with this number and throws when none exists.
      this.Story = stories.Where(x => x.No == storyNo).ElementAt(0);
      this.TypeCode = int.Parse(xCEDXMBeam.Element("種類").Element("コード").Value);
      // A zero size becomes 0.1, so 寸法1 of 0 yields Dim1 = 0.1 while 120 stays 120.
      this.Dim1 = double.Parse(xCEDXMBeam.Element("寸法").Element("寸法1").Value) != 0 ? double.Parse(xCEDXMBeam.Element("寸法").Element("寸法1").Value): 0.1;
      this.Dim2 = double.Parse(xCEDXMBeam.Element("寸法").Element("寸法2").Value) != 0 ? double.Parse(xCEDXMBeam.Element("寸法").Element("寸法2").Value): 0.1;
      string tim = xCEDXMBeam.Element("樹種").Value;
      // Spaces and hyphens are removed so that material codes built from species and grade match
      // regardless of spacing; an empty species becomes スギ.
      this.TimberSpecies = tim != string.Empty ? tim.Replace(" ", string.Empty).Replace("-", string.Empty): "スギ";
      this.TimberGrade = xCEDXMBeam.Element("等級").Value.Replace(" ", string.Empty).Replace("-", string.Empty);
      this.StartNode = xCEDXMBeam.Element("始端3D").Attribute("点").Value;
      this.EndNode = xCEDXMBeam.Element("終端3D").Attribute("点").Value;
      var idEl = xCEDXMBeam.Element("ID");
      // ID, 形状 and ローリング角度 are optional and fall back to empty, 0 and 0.
      this.ID = string.IsNullOrEmpty(idEl?.Value) ? string.Empty : idEl.Value;
      var shpEl = xCEDXMBeam.Element("形状");
      this.ShapeCode = string.IsNullOrEmpty(shpEl?.Value) ? 0 : int.Parse(shpEl.Value);
      var rotEl = xCEDXMBeam.Element("ローリング角度");
      this.Rotation = string.IsNullOrEmpty(rotEl?.Value) ? 0 : double.Parse(rotEl.Value);
      var s_correction = xCEDXMBeam.Element("始端3D").Element("補正値");
      this.StartNode_correction = string.IsNullOrEmpty(s_correction?.Value) ? "0" : s_correction.Value;
      var e_correction = xCEDXMBeam.Element("始端3D").Element("補正値");
      this.EndNode_correction = string.IsNullOrEmpty(e_correction?.Value) ? "0" : e_correction.Value;
      // Must run after StartNode and EndNode are set, because it parses them; GetStructureType
      // reads the flag it sets.
      GetBoolClimbing();
    }

    protected override List<CEDXMNode> GetNodes()
    {
      var nodes = new List<CEDXMNode>();
      var s = this.StartNode.Split(',').Select(double.Parse).ToList();
      var e = this.EndNode.Split(',').Select(double.Parse).ToList();
      double s_x = Convert.ToDouble(StartNode_correction);
      double e_x = Convert.ToDouble(EndNode_correction);
      nodes.Add(new CEDXMNode(s[0], s[1], s[2]));
      nodes.Add(new CEDXMNode(e[0], e[1], e[2]));

      return nodes;
    }

    public string GetSectionCode()
    {
      var type = GetStructureType();
      // Example: スギ, E70, 105, 240 and rotation 0 with TypeCode 7 give
      // "スギ,E70,105.00,240.00,0.00,母屋"; F2 formats with the current culture.
      var id = TimberSpecies + "," + TimberGrade + string.Format(",{0:F2}", Dim1) + string.Format(",{0:F2}", Dim2) + string.Format(",{0:F2}", Rotation) + ","+ type;

      return id;
    }

    public void GetBoolClimbing()
    {
      var s = this.StartNode.Split(',').Select(double.Parse).ToList();
      var e = this.EndNode.Split(',').Select(double.Parse).ToList();
      // True when the end heights differ by at least 1, since the squared difference is compared
      // with 1: heights 3000 and 3000.5 give 0.25 and stay flat.
      BoolClimbing = Math.Pow(s[2] - e[2], 2) >= 1;
    }

    public string GetStructureType()
    {
      var struc = "梁";
      // Checks run in this order, so a climbing beam whose TypeCode is 3, 6, 1, 2, 9, 10, 11, 13
      // or 7 keeps that earlier label; 登り梁 applies only when none matched.
      if (this.TypeCode == 3 || this.TypeCode == 6)
        struc = "火打ち梁";
      else if (this.TypeCode == 1 || this.TypeCode == 2 || this.TypeCode == 9 || this.TypeCode == 10 || this.TypeCode == 11 || this.TypeCode == 13)
        struc = "小梁";
      else if (this.TypeCode == 7)
        struc = "母屋";
      else if (this.TypeCode == 12 || this.BoolClimbing == true)
        struc = "登り梁";

      return struc;
    }
  }
}
