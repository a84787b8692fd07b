using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using EEL.Properties;

namespace EEL
{
  public class FilterComponent : GH_Component
  {
    private List<string> _autoGeneratingKey = new List<string>()
    {
        "*Member Type", "*Section Type", "*Position", "*Element Type"
    };

    public FilterComponent()
      : base("EEL Filter", "Filter", "フィルタリング条件を設定するコンポーネント\nModel View, Solver Viewコンポーネントで使用します。", "EEL", "View")
    {

    }

    public override bool AppendMenuItems(ToolStripDropDown menu)
    {
      base.AppendMenuItems(menu);

      // menu に項目を追加する
      Menu_AppendSeparator(menu);
      Menu_AppendItem(menu, "Open EEL Official Document", WebsiteController.OpenWebSiteMenu_OnClick);
      Menu_AppendItem(menu, "Open EEL Component Index", WebsiteController.OpenComponentIndexMenu_OnClick);
      Menu_AppendItem(menu, "Open EEL Component Help", WebsiteController.OpenFilterComponentHelpMenu_Onclick);

      // Returning true lets Grasshopper show the menu with the added items.
      return true;
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Key", "Key", "フィルタリングを行う属性のキー\nValue Listコンポーネントから選択してください。\n*の付いているキーはValuesインプットにValue Listコンポーネントが生成されます。", GH_ParamAccess.item);
      pManager[0].Optional = true;
      pManager.AddGenericParameter("Values", "Values", "フィルタリングを行う属性の値", GH_ParamAccess.list);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Filter", "Filter", "フィルタリング条件\nModel View, Solver ViewコンポーネントのFilterインプットに接続してください。", GH_ParamAccess.item);
    }
    private void DisconnectAllValueInput(GH_Document ghDocument)
    {
      // 自動生成されたValueインプットはすぐに削除する
      bool isAlreadyExistsAutoGenarateParam = this._autoGeneratingKey.Contains(this.Params.Input[1].Sources.First().NickName);
      if (isAlreadyExistsAutoGenarateParam)
      {
        ghDocument.RemoveObject(this.Params.Input[1].Sources[0], true);
      }
      else
      {
        this.Params.Input[1].RemoveAllSources();
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Value Listコンポーネントを生成
      var ghDocument = Instances.ActiveCanvas.Document;
      // The controller places generated parameters beside this component's attributes and wires
      // them into the given input index.
      var paramController = new ComponentInputParamController(ghDocument, this.Attributes, this.Params);
      paramController.AddParam(0, AutoGenerateInputParam.FilterKeysValueList);

      // If Key is unconnected, GetData leaves this default, so the component still outputs a Color
      // filter.
      var key = "Color"; // デフォルトの値
      DA.GetData(0, ref key);

      // Key keywordとバリュー自動生成のパラメータタイプのディクショナリを作成する
      var autogenerateTypeDic = new Dictionary<string, AutoGenerateInputParam>()
        {
          {"*Member Type" , AutoGenerateInputParam.FilterValuesMemberTypeValueList},
          {"*Section Type", AutoGenerateInputParam.FilterValuesSectionTypeValueList },
          {"*Position", AutoGenerateInputParam.FilterValuesPositionValueList },
          {"*Element Type", AutoGenerateInputParam.FilterValuesBeamElementType }
        };
      var valueInput = this.Params.Input[1];
      var emptyValueInput = valueInput.SourceCount == 0;
      var isAutoGenerateKey = this._autoGeneratingKey.Contains(key);
      if (isAutoGenerateKey)
      {
        // A source whose nickname differs from the starred key belongs to an earlier key. For
        // example, switching from "*Position" to "*Member Type" marks the Position list for
        // removal before the Member Type list is added.
        bool isAlreadyExistsAutoGenarateParam = emptyValueInput == false
                                             && valueInput.Sources.First().NickName != key;
        // 自動生成されたValueインプットはすぐに削除する処理を予約
        if (isAlreadyExistsAutoGenarateParam)
        {
          // The removal is deferred to a later solution so that the document is not changed while
          // this solve is running.
          ghDocument.ScheduleSolution(1, this.DisconnectAllValueInput);
        }
        // The dictionary lookup cannot miss here, because the key has already been checked against
        // the same four starred keys.
        paramController.AddParam(1, autogenerateTypeDic[key]); // Valueの入力欄を修正
      }
      else
      {
        // AutoGenarateパラメータにマッチしなかった時、もしバリュー入力にAutoGenarateされたパラメータがいたら削除する処理を予約
        bool isAlredyExistsAutoGenarateParam = emptyValueInput == false
                                            && this._autoGeneratingKey.Contains(valueInput.Sources.First().NickName);
        // A plain key such as "Name" cannot use a generated list, so any generated list left on
        // Values is removed.
        if (isAlredyExistsAutoGenarateParam)
        {
          ghDocument.ScheduleSolution(1, this.DisconnectAllValueInput);
        }
      }

      // Valueインプットの説明文を作成
      string attributeKey = key.Replace("*", string.Empty);
      // The description is refreshed on every solve, so the tooltip follows the current key.
      this.Params.Input[1].Description = $"フィルタリングを行う属性の値\n{AttributeFilter.GetValueInputDescription(attributeKey)}";

      // ユーザーが入力したインプットからAttributeFilterを作成してデータアウトプットに出力
      var obj = new AttributeFilter(attributeKey);
      // The asterisk was stripped, so "*Member Type" and "Member Type" both reach the integer
      // case. An unknown key throws ArgumentException, and an empty Values input yields an empty
      // list of the chosen type.
      switch (attributeKey)
      {
        case "Name":
        case "Material(BeamElement)":
        case "Material(SectionList)":
        case "UserText":
        case "Position":
        case "Section Type":
        case "Group":
        case "Profile":
          var categorys = new List<GH_String>();
          DA.GetDataList(1, categorys);
          obj.SetStringValues(categorys.Select((x) => x.Value).ToList());
          break;
        case "Element Type":
        case "FloorNo":
        case "ThickNo":
        case "Element No":
        case "Member Type":
        case "Node No I":
        case "Node No J":
          var intCategory = new List<GH_Integer>();
          DA.GetDataList(1, intCategory);
          obj.SetIntValues(intCategory.Select((x) => x.Value).ToList());
          break;
        case "Rotation":
        case "iX[m]":
        case "jX[m]":
        case "iY[m]":
        case "jY[m]":
        case "iZ[m]":
        case "jZ[m]":
        case "Length[m]":
          var doubleCategory = new List<GH_Number>();
          DA.GetDataList(1, doubleCategory);
          obj.SetDoubleValues(doubleCategory.Select((x) => x.Value).ToList());
          break;
        case "Color":
          var colorCategory = new List<GH_Colour>();
          DA.GetDataList(1, colorCategory);
          obj.SetColorValues(colorCategory.Select((x) => x.Value).ToList());
          break;
        case "RangeX[m]":
        case "RangeY[m]":
        case "RangeZ[m]":
          var intervalCategory = new List<GH_Interval>();
          DA.GetDataList(1, intervalCategory);
          obj.SetIntervals(intervalCategory.Select((x) => x.Value).ToList());
          break;
        default:
          throw new ArgumentException(EelErrorMessage.InvalidKeyInput);
      }
      // The filter is output even when no values were given.
      DA.SetData(0, obj);
    }


    /// <summary>
    /// (非推奨) ドキュメントオブジェクトのアイコンを作る場合はアイコン画像(24*24)にこのプロパティをオーバーライドします。
    /// ビルトインアイコン画像を変更したい場合は, Icon_24x24プロパティをオーバーライドしてください。
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return EEL.Properties.Resources.EEL_Filter;
      }
    }

    /// <summary>
    /// ドキュメントオブジェクトの一意なIDにオーバーライドします。このGUIDはGHAファイルごとに異なるGUIDを設定してください。
    /// </summary>
    public override Guid ComponentGuid
    {
      // This GUID identifies the component in saved definitions, so changing it would break files
      // that already contain it.
      get { return new Guid("FCA150AE-3E9D-4AF9-B46B-E7FA24F14495"); }
    }
  }
}
