using System.Collections.Generic;

namespace CEDXMImporter.Member
{
  /// <summary>
  /// 木造軸組モデルの構造材の「基底クラス」。
  /// </summary>
  public abstract class AbstractMember
  {
    /// <summary>
    /// 紐づけ用に付与したIDを取得します。
    /// </summary>
    public string ID { get; protected set; }
    /// <summary>
    /// 木造軸組モデルの構造材が位置する「階」を取得します。
    /// </summary>
    public Story Story { get; protected set; }

    /// <summary>
    /// モデル内に定義された2つのノードを取得します。
    /// </summary>
    /// <returns></returns>
    protected abstract List<CEDXMNode> GetNodes();
    /// <summary>
    /// 線分を取得します。
    /// </summary>
    public CEDXMLine BaseLine => GetLine();

    /// <summary>
    /// 2つのノードから線分を取得します。
    /// </summary>
    /// <returns></returns>
    protected CEDXMLine GetLine()
    {
      // Derived classes must return at least two nodes; only the first two are used.
      var nodes = GetNodes();
      var line = new CEDXMLine(nodes[0], nodes[1]);

      return line;
    }
  }

  /// <summary>
  /// Shared fields of framing members read from the file; its own node list is null, so BaseLine
  /// throws unless a subclass overrides GetNodes.
  /// </summary>
  public class AbstractStructuralMember : AbstractMember
  {
    /// <summary>
    /// 部材の種類を取得します。
    /// </summary>
    public int TypeCode { get; protected set; }
    /// <summary>
    /// 部材の断面形状を取得します。
    /// </summary>
    public int ShapeCode { get; protected set; }
    /// <summary>
    /// 部材の寸法情報１を取得します。
    /// </summary>
    public double Dim1 { get; protected set; }
    /// <summary>
    /// 部材の寸法情報２を取得します。
    /// </summary>
    public double Dim2 { get; protected set; }
    /// <summary>
    /// 部材の樹種を取得します。
    /// </summary>
    public string TimberSpecies { get; protected set; }
    /// <summary>
    /// 部材の等級を取得します。
    /// </summary>
    public string TimberGrade { get; protected set; }
    /// <summary>
    /// ローリング角度を取得します。
    /// </summary>
    public double Rotation { get; protected set; }

    protected override List<CEDXMNode> GetNodes()
    {
        return null;
    }
  }
}
