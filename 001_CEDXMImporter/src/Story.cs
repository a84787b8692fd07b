namespace CEDXMImporter
{
  /// <summary>
  /// 建物の「階」情報を保持するためのクラスです。
  /// </summary>
  public class Story
  {
    /// <summary>
    /// 階数を表現します。
    /// 1階建ての場合、基礎情報は "0" に、上階情報は "1" に設定されます。
    /// 2階建ての場合、基礎情報は "0" に、一階は "1" に、二階は "2" が設定されます。
    /// </summary>
    public int No { get; private set; }
    /// <summary>
    /// 高さ情報を表現します。
    /// </summary>
    public double Z { get; private set; }

    /// <summary>
    /// Story number 0 is the base level; upper stories are numbered from 1.
    /// </summary>
    public Story(int no, double z)
    {
      this.No = no;
      this.Z = z;
    }
  }
}
