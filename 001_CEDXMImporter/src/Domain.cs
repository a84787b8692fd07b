/*
 * Turns a CADIF XML document into a domain model and renders CSV-style row lists from it. The
 * constructor strips namespaces, builds the grid from the 入力点情報 coordinates, and builds the story
 * list with a ground story first. Only then does it create the members, which look stories up by
 * number. The two list properties rebuild their rows from the members on every read, and the
 * material list also rereads a material database CSV from the user's application data folder each
 * time. Material rows are matched by turning each member's species and grade text into a label
 * through GetMaterial, GetDivision and GetGrade.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Linq;

namespace CEDXMImporter
{
  using Member;

  public class Domain
  {
    public Member.Member Members { get; private set; }
    /// <summary>
    /// Index 0 is always the ground story (No 0, Z 0) added by the constructor; later entries
    /// follow the order of the レベル elements.
    /// </summary>
    public List<Story> Stories { get; private set; } = new List<Story>();
    public Grid Grid { get; private set; }

    /// <summary>
    /// Evaluated on each access, so the rows reflect the current Members; null when Members is
    /// null.
    /// </summary>
    public List<string> EELSectionList => GetEELSectionList(this.Members);
    /// <summary>
    /// Each access reads the material database file again, so a missing file makes every read
    /// throw.
    /// </summary>
    public List<string> EELMaterialList => GetEELMaterialList(this.Members);

    /// <summary>
    /// Element lookups use bare names, which works only because the loop first rewrites every
    /// element name to its local name; attribute names are left as they are. A missing CADIF root,
    /// 物件情報 or 構造基準レベル element makes the constructor throw.
    /// </summary>
    public Domain(XDocument xDocument)
    {
      // Remove XML namespaces
      foreach (var node in xDocument.Descendants())
        node.Name = node.Name.LocalName;

      var xCadif = xDocument.Element("CADIF");
      var xFileInfo = xCadif.Element("ファイル情報");
      var xApartment = xCadif.Element("物件情報");
      // When this element, its 通り芯/X番付 path or the first X 座標 text is missing or empty, the grid
      // falls back to a 0–10000 square on both axes; otherwise both X番付 and Y番付 are read, and Y番付
      // must then exist.
      var xInputPoints = xCadif.Element("入力点情報");
      var xBearings = xCadif.Element("壁情報");
      var xBearingPiers = xCadif.Element("耐力要素情報");
      var xFraming = xCadif.Element("構造材情報");
      var xFootings = xCadif.Element("基礎情報");
      var xOtherFraming = xCadif.Element("補助部材情報");

      // Calculate X and Y grid list
      this.Grid = string.IsNullOrEmpty(xInputPoints?.Element("通り芯")?.Element("X番付")?.Elements("座標").FirstOrDefault()?.Value)
        ? new Grid(10000, 10000)
        : new Grid(
        xInputPoints.Element("通り芯").Element("X番付"),
        xInputPoints.Element("通り芯").Element("Y番付"));

      // Add lower story
      this.Stories.Add(new Story(0, 0));

      // Get story level infomation
      var xGroundLevel = xApartment.Element("構造基準レベル");
      // Stories must be complete before the members are built, because members pick their story by
      // number.
      var xLevels = xGroundLevel.Elements("レベル").ToList();
      foreach (var xLevel in xLevels)
      {
        // Each レベル gives its story number from the 階 attribute and its height from its text, so
        // <レベル 階="1">3000</レベル> becomes Story(1, 3000); missing or non-numeric values throw. A レベル
        // with 階 0 adds a second story 0, and lookups that take the first match still get the
        // ground story at Z 0.
        var storyNo = xLevel.Attribute("階").Value;
        var z = xLevel.Value;
        this.Stories.Add(new Story(int.Parse(storyNo), double.Parse(z)));
      }

      // Create member
      this.Members = new Member.Member(xFraming,xBearings,xBearingPiers,xFootings,xOtherFraming,this.Stories);
    }

    /// <summary>
    /// Builds a SECTION block: a title row, a header row, then one row per distinct section name.
    /// Members are visited in the order columns, beams, footings, bottom plates, studs, diagonals,
    /// window supports, joists, rafters. The first member carrying a name decides its row, and
    /// later members with the same name are skipped. Columns and beams are read without a null
    /// check; the other collections are skipped when null.
    /// </summary>
    private List<string> GetEELSectionList(Member.Member members)
    {
      if (members == null)
        return null;

      var csv = new List<string>();
      // Names already written; checked with a linear Contains for each member.
      var secList = new List<string>();
      csv.Add("SECTION");
      csv.Add("Name,Section Type,P1,P2,P3,P4,P5,P6,P7,P8,P9,P10,Rotation,Structure,Material,Profile");
      foreach (var c in members.Columns)
      {
        if (!secList.Contains(c.Section.Name))
        {
          var sec = c.Section;
          // P values are joined as they are, so the row width follows how many values the section
          // holds.
          var pList = string.Join(",", sec.P.ToArray());

          // The rotation field after the P values is written as 0 in every branch, whatever the
          // member's rotation.
          csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + ","  + sec.Material + "," + sec.Profile);

          secList.Add(c.Section.Name);
        }
      }
      foreach (var b in members.Beams)
      {
        if (!secList.Contains(b.Section.Name))
        {
          var sec = b.Section;
          var pList = string.Join(",", sec.P.ToArray());

          csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + "," + sec.Material + "," + sec.Profile);

          secList.Add(b.Section.Name);
        }
      }
      if (members.Footings != null)
      {
        foreach (var f in members.Footings)
        {
          if (!secList.Contains(f.Section.Name))
          {
            var sec = f.Section;
            var pList = string.Join(",", sec.P.ToArray());

            csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + "," + sec.Material + "," + sec.Profile);

            secList.Add(f.Section.Name);
          }
        }
      }
      if (members.BottomPlates != null)
      {
        foreach (var bp in members.BottomPlates)
        {
          if (!secList.Contains(bp.Section.Name))
          {
            var sec = bp.Section;
            var pList = string.Join(",", sec.P.ToArray());

            csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + "," + sec.Material + "," + sec.Profile);

            secList.Add(bp.Section.Name);
          }
        }
      }
      if (members.Studs != null)
      {
        foreach (var st in members.Studs)
        {
          if (!secList.Contains(st.Section.Name))
          {
            var sec = st.Section;
            var pList = string.Join(",", sec.P.ToArray());

            csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + "," + sec.Material + "," + sec.Profile);

            secList.Add(st.Section.Name);
          }
        }
      }
      if (members.Diagonals != null)
      {
        foreach (var d in members.Diagonals)
        {
          if (!secList.Contains(d.Section.Name))
          {
            var sec = d.Section;
            var pList = string.Join(",", sec.P.ToArray());

            csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + "," + sec.Material + "," + sec.Profile);

            secList.Add(d.Section.Name);
          }
        }
      }
      if (members.WindowSupports != null)
      {
        foreach (var w in members.WindowSupports)
        {
          if (!secList.Contains(w.Section.Name))
          {
            var sec = w.Section;
            var pList = string.Join(",", sec.P.ToArray());

            csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + "," + sec.Material + "," + sec.Profile);

            secList.Add(w.Section.Name);
          }
        }
      }
      if (members.Joists != null)
      {
        foreach (var j in members.Joists)
        {
          if (!secList.Contains(j.Section.Name))
          {
            var sec = j.Section;
            var pList = string.Join(",", sec.P.ToArray());

            csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + "," + sec.Material + "," + sec.Profile);

            secList.Add(j.Section.Name);
          }
        }
      }
      if (members.Rafters != null)
      {
        foreach (var r in members.Rafters)
        {
          if (!secList.Contains(r.Section.Name))
          {
            var sec = r.Section;
            var pList = string.Join(",", sec.P.ToArray());

            csv.Add(sec.Name + "," + sec.SectionType + "," + pList + ",0," + sec.StructureType.ToString() + "," + sec.Material + "," + sec.Profile);

            secList.Add(r.Section.Name);
          }
        }
      }

      // With no members in any visited collection, only the two heading rows come back.
      return csv;
    }
    /// <summary>
    /// Builds a MATERIAL block: a title row, a header row and a fixed concrete row. After those
    /// come one USER row per distinct species+grade code whose label is found in the database,
    /// visited as columns, beams, studs, diagonals, window supports, joists, rafters. Footings and
    /// bottom plates are not visited here.
    /// </summary>
    private List<string> GetEELMaterialList(Member.Member members)
    {
      if (members == null)
        return null;

      var database = new List<string[]>();
      var mp = Path.Combine(
        System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
        "Grasshopper\\Libraries\\EEL\\CEDXM", "材料データベース.csv");
      // Each shift_jis line is split on commas with no quote handling, and column 0 serves as the
      // lookup label.
      using (var sr = new StreamReader(mp, Encoding.GetEncoding("shift_jis")))
      {
        while (!sr.EndOfStream)
        {
          var line = sr.ReadLine();
          var values = line.Split(',');
          database.Add(values);
        }
      }

      // IndexOf returns the first line whose label matches, so a label repeated in the file uses
      // its earliest row.
      var labelList = database.Select(x => x[0]).ToList();

      var pencode = new List<string>();
      var csv = new List<string>();
      csv.Add("MATERIAL");
      csv.Add("Type, Name, Code/YoungRatio[N/mm2],ポワソン比,線膨張係数,比重,質量密度,Fc,Ft,Fb,Fs");
      // This concrete row is always third, whether or not any member uses it.
      csv.Add("CONC,Concrete,Fc24,0,0,0,0,0,0,0,0");

      foreach (var c in members.Columns)
      {
        // Example: species ベイマツ with grade 甲種2級 gives code ベイマツ甲種2級, which resolves to べいまつ, 甲 and
        // 2級 and so to the label べいまつ甲2級. When no grade is found, the division is left out, as in
        // すぎ無等級.
        var code = c.TimberSpecies + c.TimberGrade;
        var material = GetMaterial(code);
        // Columns pass 0, so a column code with neither 甲 nor 乙 resolves to 乙; every other member
        // kind passes 1 and defaults to 甲.
        var division = GetDivision(code, 0);
        var grade = GetGrade(code);
        var label = grade == "無等級" ? material + grade : material + division + grade;
        // Dedup is by the raw species+grade code, so two spellings of one species give two rows
        // with the same values.
        // A label missing from the database gets no row, and the listing goes on.
        if (pencode.Contains(code) || !labelList.Contains(label))
          continue;
        var num = labelList.IndexOf(label);
        var mat = database[labelList.IndexOf(label)];
        // The code fills the Name field, and database columns 5, 7 and 8 fill the next three
        // numeric fields, with zeros between. Columns 1 to 4 fill the last four header fields, Fc,
        // Ft, Fb and Fs.
        csv.Add(string.Format("USER,{0},{1},{2},0,{3},0,{4},{5},{6},{7}", code, mat[5], mat[7], mat[8], mat[1], mat[2], mat[3], mat[4]));
        pencode.Add(code);
      }
      foreach (var b in members.Beams)
      {
        var code = b.TimberSpecies + b.TimberGrade;
        var material = GetMaterial(code);
        var division = GetDivision(code, 1);
        var grade = GetGrade(code);
        var label = grade == "無等級" ? material + grade : material + division + grade;
        if (pencode.Contains(code) || !labelList.Contains(label))
          continue;
        var num = labelList.IndexOf(label);

        bool mtBoo = (label == "べいつが甲1級");
        bool mlBoo = (labelList.ElementAtOrDefault(43) == "べいつが甲1級");
        var mlId = labelList.ElementAtOrDefault(43);
        var mat = database[labelList.IndexOf(label)];
        csv.Add(string.Format("USER,{0},{1},{2},0,{3},0,{4},{5},{6},{7}", code, mat[5], mat[7], mat[8], mat[1], mat[2], mat[3], mat[4]));
        pencode.Add(code);
      }
      if (members.Studs != null)
      {
        foreach (var s in members.Studs)
        {
          var code = s.TimberSpecies + s.TimberGrade;
          var material = GetMaterial(code);
          var division = GetDivision(code, 1);
          var grade = GetGrade(code);
          var label = grade == "無等級" ? material + grade : material + division + grade;
          if (pencode.Contains(code) || !labelList.Contains(label))
            continue;
          var mat = database[labelList.IndexOf(label)];
          csv.Add(string.Format("USER,{0},{1},{2},0,{3},0,{4},{5},{6},{7}", code, mat[5], mat[7], mat[8], mat[1], mat[2], mat[3], mat[4]));
          pencode.Add(code);
        }
      }
      if (members.Diagonals != null)
      {
        foreach (var d in members.Diagonals)
        {
          var code = d.TimberSpecies + d.TimberGrade;
          var material = GetMaterial(code);
          var division = GetDivision(code, 1);
          var grade = GetGrade(code);
          var label = grade == "無等級" ? material + grade : material + division + grade;
          if (pencode.Contains(code) || !labelList.Contains(label))
            continue;
          var mat = database[labelList.IndexOf(label)];
          csv.Add(string.Format("USER,{0},{1},{2},0,{3},0,{4},{5},{6},{7}", code, mat[5], mat[7], mat[8], mat[1], mat[2], mat[3], mat[4]));
          pencode.Add(code);
        }
      }
      if (members.WindowSupports != null)
      {
        foreach (var w in members.WindowSupports)
        {
          var code = w.TimberSpecies + w.TimberGrade;
          var material = GetMaterial(code);
          var division = GetDivision(code, 1);
          var grade = GetGrade(code);
          var label = grade == "無等級" ? material + grade : material + division + grade;
          if (pencode.Contains(code) || !labelList.Contains(label))
            continue;
          var mat = database[labelList.IndexOf(label)];
          csv.Add(string.Format("USER,{0},{1},{2},0,{3},0,{4},{5},{6},{7}", code, mat[5], mat[7], mat[8], mat[1], mat[2], mat[3], mat[4]));
          pencode.Add(code);
        }
      }
      if (members.Joists != null)
      {
        foreach (var j in members.Joists)
        {
          var code = j.TimberSpecies + j.TimberGrade;
          var material = GetMaterial(code);
          var division = GetDivision(code, 1);
          var grade = GetGrade(code);
          var label = grade == "無等級" ? material + grade : material + division + grade;
          if (pencode.Contains(code) || !labelList.Contains(label))
            continue;
          var mat = database[labelList.IndexOf(label)];
          csv.Add(string.Format("USER,{0},{1},{2},0,{3},0,{4},{5},{6},{7}", code, mat[5], mat[7], mat[8], mat[1], mat[2], mat[3], mat[4]));
          pencode.Add(code);
        }
      }
      if (members.Rafters != null)
      {
        foreach (var r in members.Rafters)
        {
          var code = r.TimberSpecies + r.TimberGrade;
          var material = GetMaterial(code);
          var division = GetDivision(code, 1);
          var grade = GetGrade(code);
          var label = grade == "無等級" ? material + grade : material + division + grade;
          if (pencode.Contains(code) || !labelList.Contains(label))
            continue;
          var mat = database[labelList.IndexOf(label)];
          csv.Add(string.Format("USER,{0},{1},{2},0,{3},0,{4},{5},{6},{7}", code, mat[5], mat[7], mat[8], mat[1], mat[2], mat[3], mat[4]));
          pencode.Add(code);
        }
      }

      // Codes with no matching label add nothing, so the result can be just the three fixed rows.
      return csv;
    }

    /// <summary>
    /// Maps free-text species to one database spelling by substring tests in a fixed order, with
    /// the first hit winning. Kana, katakana and kanji spellings all count, so 米松 and ベイ松 both give
    /// べいまつ.
    /// </summary>
    private string GetMaterial(string code)
    {
      if (code.Contains("あかまつ") || code.Contains("アカマツ") || code.Contains("赤松") || code.Contains("あか松") || code.Contains("アカ松"))
        return "あかまつ";
      if (code.Contains("べいまつ") || code.Contains("ベイマツ") || code.Contains("米松") || code.Contains("べい松") || code.Contains("ベイ松"))
        return "べいまつ";
      // Tested before からまつ because a code containing ダフリカからまつ also contains からまつ and would
      // otherwise resolve to the shorter name.
      if (code.Contains("ダフリカ"))
        return "ダフリカからまつ";
      if (code.Contains("からまつ") || code.Contains("カラマツ") || code.Contains("落葉松") || code.Contains("唐松") || code.Contains("から松") || code.Contains("カラ松"))
        return "からまつ";
      if (code.Contains("ひば") || code.Contains("ヒバ"))
        return "ひば";
      if (code.Contains("ひのき") || code.Contains("ヒノキ") || code.Contains("檜") || code.Contains("桧"))
        return "ひのき";
      if (code.Contains("べいつが") || code.Contains("ベイツガ") || code.Contains("米栂"))
        return "べいつが";
      if (code.Contains("えぞまつ") || code.Contains("エゾマツ") || code.Contains("蝦夷松") || code.Contains("えぞ松") || code.Contains("エゾ松"))
        return "えぞまつ";
      if (code.Contains("とどまつ") || code.Contains("トドマツ") || code.Contains("椴松") || code.Contains("とど松") || code.Contains("トド松"))
        return "とどまつ";
      if (code.Contains("すぎ") || code.Contains("スギ") || code.Contains("杉") || code.Contains("椙"))
        return "すぎ";

      // no choice -> return すぎ
      return "すぎ";
    }
    /// <summary>
    /// 甲 is tested before 乙, so a code containing both resolves to 甲. Only num 1 defaults to 甲; 0,
    /// 2 and any other value give 乙.
    /// </summary>
    private string GetDivision(string code, int num)
    {
      if (code.Contains("甲"))
        return "甲";
      if (code.Contains("乙"))
        return "乙";

      // no choice -> return by num
      if (num == 0)
        return "乙";
      if (num == 1)
        return "甲";
      if (num == 2)
        return "乙";

      return "乙";
    }
    /// <summary>
    /// Accepts half-width, full-width and kanji digits with either 級 or 等, so ２等 and 二級 both give
    /// 2級. Grade 1 is tested first and wins when several forms appear.
    /// </summary>
    private string GetGrade(string code)
    {
      if (code.Contains("1級") || code.Contains("1等") || code.Contains("１級") || code.Contains("１等") || code.Contains("一級") || code.Contains("一等"))
        return "1級";
      if (code.Contains("2級") || code.Contains("2等") || code.Contains("２級") || code.Contains("２等") || code.Contains("二級") || code.Contains("二等"))
        return "2級";
      if (code.Contains("3級") || code.Contains("3等") || code.Contains("３級") || code.Contains("３等") || code.Contains("三級") || code.Contains("三等"))
        return "3級";

      // no return -> return 無等級
      return "無等級";
    }
  }
}
