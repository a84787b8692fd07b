/*
 * Builds one bearing wall from a 壁情報 element, using story 0 when 層 is absent. The 線分2D 始点終点
 * attribute holds two "x,y" points separated by a space. Heights are not read here;
 * AssignTopBottomDistance copies them from the wall with the same segment text and story. GetNodes
 * uses Bottom as z, so it gives z 0 until that assignment succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter.Member
{
  /// <summary>
  /// CADIFの「壁情報」タグの1要素に対応するモデル情報を表現します。
  /// </summary>
  public class BearingWallMember : AbstractMember
  {
    /// <summary>
    /// 取得CEDXMファイルで定義された始点と終点の座標値
    /// </summary>
    public string StartEnd { get; set; }
    private string StartNode { get; set; }
    private string EndNode { get; set; }
    public string Specification { get; set; }
    public double Magnification { get; set; }
    public double Thickness { get; set; }
    public double Height { get; set; }
    public double Top { get; set; }
    public double Bottom { get; set; }
    public BearingWallMember(XElement xCEDXMBearing, List<Story> stories)
    {
      var storyNo = xCEDXMBearing.Element("層") != null ?
        int.Parse(xCEDXMBearing.Element("層").Value) :
        0;
      // Throws when no story has this number.
      this.Story = stories.Where(x => x.No == storyNo).ElementAt(0);

      this.Magnification = double.Parse(xCEDXMBearing.Element("壁倍率").Value);
      var node = xCEDXMBearing.Element("線分2D").Attribute("始点終点").Value;
      this.StartEnd = node;
      // Only the first two space-separated parts are used, so a doubled space would leave EndNode
      // empty.
      this.StartNode = node.Split(' ')[0];
      this.EndNode = node.Split(' ')[1];
      this.Specification = string.IsNullOrEmpty(xCEDXMBearing.Element("壁下地仕様")?.Value)
        ? string.Empty
        : xCEDXMBearing.Element("壁下地仕様").Value;
      this.Thickness = string.IsNullOrEmpty(xCEDXMBearing.Element("壁厚")?.Value)
        ? 0
        : double.Parse(xCEDXMBearing.Element("壁厚").Value);
    }

    /// <summary>
    /// 指定した「壁情報」に対応するモデルに、データを割り当てます。
    /// </summary>
    public bool AssignTopBottomDistance(IReadOnlyList<WallMember> walls)
    {
      // Walls match on exact segment text and the same Story instance; with no match, false is
      // returned and Top, Bottom and Height stay 0.
      int count = walls.Where(x => x.StartEnd == this.StartEnd).Where(x => x.Story == this.Story).Count();
      if (count == 0)
      {
        return false;
      }

      // When several walls match, the first one in the list supplies the heights.
      var sameWall = walls.Where(x => x.StartEnd == this.StartEnd).Where(x => x.Story == this.Story).ToList()[0];
      this.Top = sameWall.TopHeight;
      this.Bottom = sameWall.BottomHeight;
      // Example: a top of 2800 and a bottom of 300 give a height of 2500.
      this.Height = this.Top - this.Bottom;
      return true;
    }

    protected override List<CEDXMNode> GetNodes()
    {
      var nodes = new List<CEDXMNode>();
      var s = this.StartNode.Split(',').Select(double.Parse).ToList();
      var e = this.EndNode.Split(',').Select(double.Parse).ToList();
      // Both nodes take Bottom as their z, so the base line runs along the foot of the wall.
      s.Add(this.Bottom);
      e.Add(this.Bottom);
      nodes.Add(new CEDXMNode(s[0], s[1], s[2]));
      nodes.Add(new CEDXMNode(e[0], e[1], e[2]));

      return nodes;
    }
  }
}
