/*
 * Holds the shell solver component's supporting members. These are a lookup-or-create for Rhino
 * document materials, plain holders for loads, sections, materials and per-material totals, small
 * mesh and list builders, a member transformation matrix, per-element volume and weight totals,
 * and the hookup to the custom attributes. CreateAttributes installs
 * EELShellSolverCustomAttributes, and that class calls UpdateRender after each radio-button click.
 * UpdateRender copies the attribute state into the component's view flags and scale factors and
 * redraws unless render_lock is set. Statistics and RaiseSectionMaterialErrorMessages both walk
 * the shared element data; the first treats sec_no and mat_no as 1-based indices, and the second
 * treats -1 or 999 as unassigned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EEL.Properties;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Display;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.Kernel.Attributes;
using System.Drawing;

namespace EEL
{
  public partial class ShellSolverComponent : GH_Component
  {
    #region 材料名を引数に番号を返すメソッド
    //*****************************************************
    public int GetMaterialNumber(RhinoDoc rd, string materialName, Color color)
    {
      // Find gives -1 when no material has the name; an existing index is returned as is and color
      // is ignored, so repeated calls with one name reuse one material.
      int index = rd.Materials.Find(materialName, true);
      if (index == -1)
      {
        int newindex = rd.Materials.Add();
        Rhino.DocObjects.Material mat = rd.Materials[newindex];
        mat.Name = materialName;
        mat.DiffuseColor = color;
        mat.SpecularColor = color;
        // CommitChanges writes the name and colours back to the document's table; without it the
        // edits stay on the local Material object.
        mat.CommitChanges();
        index = newindex;
      }
      return index;
    }
    //*****************************************************
    #endregion

    public class Estimate
    {
      /// <summary>
      /// Per-material totals that Statistics fills, keyed by the section's material type.
      /// </summary>
      public string MaterialName;
      public double SumLength;
      public double SumVolume;
      public double SumWeight;

      public Estimate()
      {
        MaterialName = "";
        SumLength = 0;
        SumVolume = 0;
        SumWeight = 0;
      }

      /// <summary>
      /// Leaves the three sums at their default of zero; Statistics assigns them right after adding
      /// the entry.
      /// </summary>
      public Estimate(string Name)
      {
        MaterialName = Name;
      }
    }

    /// <summary>
    /// The parameterless constructor leaves Ln at its default and LinePoints and PointNumber null,
    /// so readers must check before use.
    /// </summary>
    public class FEM_ULoad
    {
      public Line Ln;
      public List<Point3d> LinePoints;
      public List<int> PointNumber;
      public int LineNumber;
      public double Value;
      public string LoadCase;
      public int dir;

      public FEM_ULoad()
      {
        Value = 0;
        LoadCase = "";
        dir = 0;
      }

      /// <summary>
      /// The lists are stored by reference, so later changes to pts or num show through here.
      /// </summary>
      public FEM_ULoad(Line ln, List<Point3d> pts, List<int> num, int lnum, double v, string lc, int d)
      {
        Ln = ln;
        LinePoints = pts;
        PointNumber = num;
        LineNumber = lnum;
        Value = v;
        LoadCase = lc;
        dir = d;
      }
    }

    public class FEM_PLoad
    {
      public Point3d Points;
      public int PointNumber;
      public double X;
      public double Y;
      public double Z;
      public double MX;
      public double MY;
      public double MZ;
      public string LoadCase;

      public FEM_PLoad()
      {
        LoadCase = "";
      }

      public FEM_PLoad(Point3d pts, int num, double x, double y, double z, double mx, double my, double mz, string lc)
      {
        Points = pts;
        PointNumber = num;
        X = x;
        Y = y;
        Z = z;
        MX = mx;
        MY = my;
        MZ = mz;
        LoadCase = lc;
      }
    }

    /// <summary>
    /// The parameterless constructor leaves Sur and both lists null and fdir at 0, which is neither
    /// listed direction code.
    /// </summary>
    public class FEM_FLoad
    {
      public Surface Sur;
      public List<Point3d> FloorPoints;
      public List<int> PointNumber;
      public string LoadName;
      public string LoadCase;
      public int dir;   //梁の方向
      public int fdir;  //床の方向 1:X方向, 2:Y方向

      public FEM_FLoad()
      {
        LoadName = "";
        LoadCase = "";
        dir = 0;
      }

      public FEM_FLoad(Surface s, List<Point3d> pts, List<int> num, string ln, string lc, int d, int fd)
      {
        Sur = s;
        FloorPoints = pts;
        PointNumber = num;
        LoadName = ln;
        LoadCase = lc;
        dir = d;
        fdir = fd;
      }
    }

    public class FEM_LoadInput
    {
      public List<FEM_FLoad> F_Loads { get; set; }
      public List<FEM_ULoad> U_Loads { get; set; }
      public List<FEM_PLoad> P_Loads { get; set; }

      /// <summary>
      /// All three lists start empty rather than null, so callers can add straight away.
      /// </summary>
      public FEM_LoadInput()
      {
        F_Loads = new List<FEM_FLoad>();
        U_Loads = new List<FEM_ULoad>();
        P_Loads = new List<FEM_PLoad>();
      }
    }

    public class SectionInput
    {
      public int no;
      public string name;
      public string type;
      public int elementType;
      /// <summary>
      /// Fixed at 11 entries; in the second constructor CopyTo throws if p_in is longer, and a
      /// shorter p_in leaves the rest at zero.
      /// </summary>
      public double[] p = new double[11];

      public SectionInput()
      {
        no = 0;
        name = "";
        type = "";
        elementType = 0;
        for (int i = 0; i < 11; i++)
        {
          p[i] = 0;
        }
      }

      public SectionInput(int no_in, string name_in, string type_in, double[] p_in, int elementType_in)
      {
        no = no_in;
        name = name_in;
        type = type_in;
        // The values are copied into this object's own array, so the caller can reuse p_in
        // afterwards.
        p_in.CopyTo(p, 0);
        elementType = elementType_in;
      }
    }

    public class LoadInput
    {
      public int no;
      public string name;
      public string[] p = new string[9];

      public LoadInput()
      {
        no = 0;
        name = "";
        for (int i = 0; i < 9; i++)
        {
          p[i] = "";
        }
      }

      public LoadInput(int no_in, string name_in, string[] p_in)
      {
        no = no_in;
        name = name_in;
        p_in.CopyTo(p, 0);
      }
    }

    public class MaterialInput
    {
      public int no;
      public string name;
      public string type;
      /// <summary>
      /// Five slots; a longer p_in makes CopyTo throw.
      /// </summary>
      public string[] p = new string[5];

      public MaterialInput()
      {
        no = 0;
        name = "";
        type = "";
        for (int i = 0; i < 5; i++)
        {
          p[i] = "";
        }
      }

      /// <summary>
      /// Argument order is type before name, the reverse of SectionInput.
      /// </summary>
      public MaterialInput(int no_in, string type_in, string name_in, string[] p_in)
      {
        no = no_in;
        name = name_in;
        type = type_in;
        p_in.CopyTo(p, 0);
      }
    }

    /// <summary>
    /// One quad face whose corners follow the argument order, so that order sets the winding and
    /// normal direction.
    /// </summary>
    Rhino.Geometry.Mesh CreateMeshFromPoints(Rhino.Geometry.Point3d point1, Rhino.Geometry.Point3d point2, Rhino.Geometry.Point3d point3, Rhino.Geometry.Point3d point4)
    {
      var mesh = new Rhino.Geometry.Mesh();
      Rhino.Geometry.MeshFace meshFace = new Rhino.Geometry.MeshFace();
      meshFace.A = 0;
      meshFace.B = 1;
      meshFace.C = 2;
      meshFace.D = 3;

      mesh.Vertices.Add(point1);
      mesh.Vertices.Add(point2);
      mesh.Vertices.Add(point3);
      mesh.Vertices.Add(point4);

      mesh.Faces.AddFace(meshFace);

      return mesh;
    }

    Rhino.Geometry.Mesh CreateMeshFrom3Points(Rhino.Geometry.Point3d point1, Rhino.Geometry.Point3d point2, Rhino.Geometry.Point3d point3)
    {
      var mesh = new Rhino.Geometry.Mesh();
      Rhino.Geometry.MeshFace meshFace = new Rhino.Geometry.MeshFace();
      
      meshFace.A = 0;
      meshFace.B = 1;
      meshFace.C = 2;

      mesh.Vertices.Add(point1);
      mesh.Vertices.Add(point2);
      mesh.Vertices.Add(point3);

      mesh.Faces.AddFace(meshFace);

      return mesh;
    }

    List<double> Create1DList(int d1)
    {
      List<double> Newlist = new List<double>();

      for (int i = 0; i < d1; i++)
      {
        Newlist.Add(0);
      }

      return Newlist;
    }

    /// <summary>
    /// Each of the d1 rows is a separate list of d2 zeros, so writing to one row never changes
    /// another; zero or negative sizes give empty lists.
    /// </summary>
    List<List<double>> Create2DList(int d1, int d2)
    {
      List<List<double>> newList = new List<List<double>>();

      for (int i = 0; i < d1; i++)
      {
        List<double> list = new List<double>();
        for (int j = 0; j < d2; j++)
        {
          list.Add(0);
        }
        newList.Add(list);
      }
      return newList;
    }

    // メッシュ要素用の局所座標系における単位ベクトル
    MATRIX.Matrix Make_t_Disp(double dx, double dy, double dz, double l1, double l2, double c, double s, int l, double r)
    {
      // The result is t_b * t_a. t_a holds direction cosines built from dx, dy, dz, l1, l2, c and
      // s, and t_b rotates about the first axis by r, given in degrees.
      MATRIX.Matrix t_a = new MATRIX.Matrix(3, 3);
      MATRIX.Matrix t_b = new MATRIX.Matrix(3, 3);
      MATRIX.Matrix t_c = new MATRIX.Matrix(3, 3);
      double x1;
      double y, yxz, yxy;
      double PAI;

      // Acos(-1) is π, used to turn degrees into radians.
      PAI = System.Math.Acos(-1);

      yxz = dx / l1;
      yxy = dy / l1;
      x1 = dz / l1;
      y = System.Math.Sqrt(yxz * yxz + yxy + yxy);

      double eps = 0.0001;
      // If dx and dy are both under 0.0001, the member is taken as vertical and fixed axes signed
      // by x1 = dz / l1 replace the general rows. x1 is then reused as the angle r - 90 degrees; r
      // = 0 gives -π/2, so t_b's rows become (1, 0, 0), (0, 0, -1), (0, 1, 0).
      if (System.Math.Abs(dx) < eps && System.Math.Abs(dy) < eps)
      {
        t_a[0, 0] = 0.0;
        t_a[0, 1] = 0.0;
        t_a[0, 2] = x1;
        t_a[1, 0] = x1;
        t_a[1, 1] = 0.0;
        t_a[1, 2] = 0.0;
        t_a[2, 0] = 0.0;
        t_a[2, 1] = 1.0;
        t_a[2, 2] = 0.0;

        x1 = (r - 90.0) * PAI / 180.0;
      }
      else
      {

        t_a[0, 0] = dx / l1;
        t_a[0, 1] = dy / l1;
        t_a[0, 2] = dz / l1;
        t_a[1, 0] = -dy / l2;
        t_a[1, 1] = dx / l2;
        t_a[1, 2] = 0.0;
        t_a[2, 0] = -dx * s / l2;
        t_a[2, 1] = -dy * s / l2;
        t_a[2, 2] = c;

        // Otherwise r is used unchanged, in radians.
        x1 = r * PAI / 180.0;
      }

      t_b[0, 0] = 1.0;
      t_b[0, 1] = 0.0;
      t_b[0, 2] = 0.0;
      t_b[1, 0] = 0.0;
      t_b[1, 1] = System.Math.Cos(x1);
      t_b[1, 2] = System.Math.Sin(x1);
      t_b[2, 0] = 0.0;
      t_b[2, 1] = -System.Math.Sin(x1);
      t_b[2, 2] = System.Math.Cos(x1);

      t_c = t_b * t_a;
      return t_c;
    }

    // 統計
    void Statistics()
    {
      // For each element, volume is section A / 1,000,000 times the line length, and weight is
      // volume times Rho / 9.80665. Example: A = 2000 and length 5 give volume 0.01; with Rho =
      // 77, the weight is about 0.0785. sec_no and mat_no must already be valid 1-based numbers.
      for (int i = 0; i < data.nElement; i++)
      {
        double volume = data.sections[data.elements[i].sec_no -1].A / 1000000 * data.elements[i].ln.Length;
        double weight = volume * data.materials[data.elements[i].mat_no-1].Rho / 9.80665;

        data.elements[i].volume = volume;
        data.elements[i].weight = weight;
        // Totals are grouped by the section list's materialType, not by mat_no. A type not seen
        // before starts an Estimate holding this element's values; otherwise the values are added
        // to its entry.
        int indexAtList = MaterialEstimate.FindIndex(n => n.MaterialName == data.SectionList[data.elements[i].sec_no - 1].materialType);
        if (indexAtList == -1)
        {
          //同じ鋼材が見つからない
          MaterialEstimate.Add(new Estimate(data.SectionList[data.elements[i].sec_no - 1].materialType));
          MaterialEstimate[MaterialEstimate.Count - 1].SumLength = data.elements[i].ln.Length;
          MaterialEstimate[MaterialEstimate.Count - 1].SumVolume = volume;
          MaterialEstimate[MaterialEstimate.Count - 1].SumWeight = weight;
        }
        else
        {
          //同じ鋼材が見つかった
          MaterialEstimate[indexAtList].SumLength += data.elements[i].ln.Length;
          MaterialEstimate[indexAtList].SumVolume += volume;
          MaterialEstimate[indexAtList].SumWeight += weight;
        }
      } // 集計
    }

    #region 変形図の更新
    //**********************************************************
    public void UpdateRender()
    {
      // アタッチメント情報をフラグに代入
      displacement_ratio = attributes.Condition.deformationDisplay * displayParameter;
      stress_ratio = attributes.Condition.stressDisplay * displayParameter;
      ReactionForceDisplayRatio = attributes.Condition.ReactionForceDisplay * displayParameter;
      StressVectorDisplayRatio = attributes.Condition.StressVectorDisplay * displayParameter;
      fontSize = attributes.Condition.FontSize;
      digitsNumber = attributes.Condition.DigitsNumber;

      // These indices follow ResultRadioName in the attributes, where the 12–18 group is kept
      // exclusive.
      N_view = attributes.ResultRadioChecked[0];
      Qy_view = attributes.ResultRadioChecked[1];
      Qz_view = attributes.ResultRadioChecked[2];
      My_view = attributes.ResultRadioChecked[3];
      Mz_view = attributes.ResultRadioChecked[4];
      StressValue_view = attributes.ResultRadioChecked[5];
      StressFill_view = attributes.ResultRadioChecked[6];
      FVector_view = attributes.ResultRadioChecked[7];
      MVector_view = attributes.ResultRadioChecked[8];
      Positive_view = attributes.ResultRadioChecked[9];
      Negative_view = attributes.ResultRadioChecked[10];
      PlateStressValue_view = attributes.ResultRadioChecked[11];
      DX_view = attributes.ResultRadioChecked[12];
      DY_view = attributes.ResultRadioChecked[13];
      DZ_view = attributes.ResultRadioChecked[14];
      DXY_view = attributes.ResultRadioChecked[15];
      DYZ_view = attributes.ResultRadioChecked[16];
      DXZ_view = attributes.ResultRadioChecked[17];
      DXYZ_view = attributes.ResultRadioChecked[18];
      ND_view = attributes.ResultRadioChecked[19];
      DisplacementValue_view = attributes.ResultRadioChecked[20];
      DisplacementRender_view = attributes.ResultRadioChecked[21];

      ReactionForceFX_view = attributes.ResultRadioChecked[22];
      ReactionForceFY_view = attributes.ResultRadioChecked[23];
      ReactionForceFZ_view = attributes.ResultRadioChecked[24];
      ReactionForceRX_view = attributes.ResultRadioChecked[25];
      ReactionForceRY_view = attributes.ResultRadioChecked[26];
      ReactionForceRZ_view = attributes.ResultRadioChecked[27];
      ReactionForceValue_view = attributes.ResultRadioChecked[28];


      // Unlocked, displacement and plate stress are redrawn, and the displacement render is
      // rebuilt only when its option is on. The active Rhino views are then redrawn so the changes
      // appear.
      if (!render_lock)
      {
        DrawDisplacement();

        if (DisplacementRender_view)
        {
          AssignDisplacementResult();
          Render();
        }

        DrawPlateStress(render_lock);

        RhinoDoc.ActiveDoc.Views.Redraw();
      }
    }
    //**********************************************************
    #endregion

    //材料名未指定の警告
    List<String> RaiseSectionMaterialErrorMessages()
    {
      // エラーメッセージの格納
      List<String> myErrorMessages = new List<String>();

      // Beam elements mark a missing section or material with -1; each missing value on each
      // element adds its own message, so duplicates are kept.
      foreach (DATA.Element el in data.elements)
      {
        if (el.sec_no == -1)
        {
          myErrorMessages.Add(EelErrorMessage.NotAssignedSectionNameInBeamElement);
        }
        if (el.mat_no == -1)
        {
          myErrorMessages.Add(EelErrorMessage.NotAssignedMaterialNameInBeamElement);
        }
      }

      // Mesh elements use 999 instead of -1 as the unassigned marker for thickness and material.
      foreach (DATA.MeshElement el in data.meshelements)
      {
        if (el.thick_no == 999)
        {
          myErrorMessages.Add(EelErrorMessage.NotAssignedSectionNameInMeshElement);
        }
        if (el.mat_no == 999)
        {
          myErrorMessages.Add(EelErrorMessage.NotAssignedMaterialNameInMeshElement);
        }
      }

      return myErrorMessages;
    }

    #region Breps CreateMemberで箱抜き作成
    Brep CreateMember(Point3d position, double length, Vector3d direction, Curve section)
    {
      Brep output;
      // The extrusion is only length long when direction is a unit vector.
      Surface ext = Surface.CreateExtrusion(section, length * direction);
      output = ext.ToBrep();
      return output;
    }
    #endregion
    //**********************************************************

    #region コンポーネントのレイアウト
    //********************************************************    
    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override System.Drawing.Bitmap Icon => Resources.ShellSolver;

    /// <summary>
    /// The fixed GUID identifies this component type in saved Grasshopper files.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{062B190A-C361-4B63-921C-85A75EA7EF98}");

    public override void CreateAttributes()
    {
      // The typed attributes field is kept beside m_attributes so UpdateRender can read Condition
      // and ResultRadioChecked without a cast.
      attributes = new EELShellSolverCustomAttributes(this);
      m_attributes = attributes;
    }
    //********************************************************
    #endregion
  }
}
