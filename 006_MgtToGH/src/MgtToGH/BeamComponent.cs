using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Policy;
using System.Text.RegularExpressions;

namespace MgtToGH {
	public class BeamComponent : GH_Component {

		/// <summary>
		/// Initializes a new instance of the BeamComponent class.
		/// </summary>
		public BeamComponent()
		  : base("MGT Beam", "Beam",
			  "柱や梁などの線材要素の情報を出力するコンポーネント",
			  "EEL", "MGT Import") {
		}

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
			pManager.AddGenericParameter("MGT", "MGT", "MGT情報\nImportコンポーネントのMGTアウトプットを接続してください。", GH_ParamAccess.item);
			pManager.AddIntegerParameter("ElementType", "ElementType", "要素タイプ", GH_ParamAccess.list);
			pManager[1].Optional = true;
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
			pManager.AddLineParameter("Line", "Line", "部材線分 [m]\nEELに接続する場合はEEL BeamElementコンポーネントのLineインプットに接続してください。", GH_ParamAccess.list);
			pManager.AddTextParameter("ElementName", "ElementName", "断面名称\nEELに接続する場合はEEL BeamElementコンポーネントのElementNameインプットに接続してください。", GH_ParamAccess.list);
			pManager.AddTextParameter("MaterialName", "MaterialName", "材料名称\nEELに接続する場合はEEL BeamElementコンポーネントのMaterialNameインプットに接続してください。", GH_ParamAccess.list);
			pManager.AddIntegerParameter("ElementType", "ElementType", "要素タイプ\n0 : 一般梁要素\n1 : トラス要素\n2 : 引張専用要素\n3 : 圧縮専用要素", GH_ParamAccess.list);
			pManager.AddIntegerParameter("StructuralType", "StructuralType", "構造タイプ", GH_ParamAccess.list);
			pManager.AddNumberParameter("Rotation", "Rotation", "断面の材軸回りの回転角度 [度]\nEELに接続する場合はEEL BeamElementコンポーネントのRotationインプットに接続してください。", GH_ParamAccess.list);
			pManager.AddIntegerParameter("JointType", "JointType", "接合タイプ\n0 : 固-固\n1 : ピン-固\n2 : 固-ピン\n3 : ピン-ピン\nEELに接続する場合はEEL BeamElementコンポーネントのJointTypeインプットに接続してください。", GH_ParamAccess.list);
			pManager.AddIntegerParameter("ElementID", "ElementID", "Midasファイル内での要素番号\nEELでのmgtファイル出力時に要素番号を指定する場合は、EEL BeamElementコンポーネントのIDインプットに接続してください。", GH_ParamAccess.list);

			// Grafting every output puts each element on its own branch, one item per branch.
			pManager[0].DataMapping = GH_DataMapping.Graft;
			pManager[1].DataMapping = GH_DataMapping.Graft;
			pManager[2].DataMapping = GH_DataMapping.Graft;
			pManager[3].DataMapping = GH_DataMapping.Graft;
			pManager[4].DataMapping = GH_DataMapping.Graft;
			pManager[5].DataMapping = GH_DataMapping.Graft;
			pManager[6].DataMapping = GH_DataMapping.Graft;
			pManager[7].DataMapping = GH_DataMapping.Graft;

			pManager[0].Simplify = true;
			pManager[1].Simplify = true;
			pManager[2].Simplify = true;
			pManager[3].Simplify = true;
			pManager[4].Simplify = true;
			pManager[5].Simplify = true;
			pManager[6].Simplify = true;
			pManager[7].Simplify = true;
		}

		/// <summary>
		/// Puts the element type value list on input 1 through ComponentInputParamController.
		/// </summary>
		private void AddAutoGenerateInputs() {
			var doc = Grasshopper.Instances.ActiveCanvas.Document;
			var paramHandler = new ComponentInputParamController(doc, Attributes, Params);
			paramHandler.AddParam(1, AutoGenerateInputParam.ElementTypeValueList);
		}

		/// <summary>
		/// Runs before each solve so the element type picker is in place before input 1 is read.
		/// </summary>
		protected override void BeforeSolveInstance() {
			AddAutoGenerateInputs();
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object can be used to retrieve data from input parameters and 
		/// to store data in output parameters.</param>
		protected override void SolveInstance(IGH_DataAccess DA) {
			MgtImporter.Domain mgtDomain = null;
			if (!DA.GetData(0, ref mgtDomain)) { return; }


			var elementTypeNumbers = new List<int>();
			// The return value is ignored; if input 1 has no data the list stays empty, and
			// GetFrameElements then keeps no elements.
			DA.GetDataList(1, elementTypeNumbers);

			var mgtBeams = GetFrameElements(mgtDomain, elementTypeNumbers);
			if (mgtBeams == null) { return; }

			var nodes = mgtDomain.Nodes;
			var mgtSections = mgtDomain.Sections;
			var mgtMaterials = mgtDomain.Materials;
			var releases = mgtDomain.BeamEndReleases;

			var lines = new List<Line>();
			var sectionNames = new List<string>();
			var materialNames = new List<string>();
			var elementTypes = new List<int>();
			var structureTypes = new List<int>();
			var rotationAngles = new List<double>();
			var jointTypes = new List<int>();
			var elementIDs = new List<int>();
			var unsupportedIds = new List<int>();

			for (int i = 0; i < mgtBeams.Count; i++) {
				lines.Add(MgtToRhino.ToLine(mgtBeams[i], nodes));
				elementTypes.Add((int)mgtBeams[i].Type);
				rotationAngles.Add(mgtBeams[i].Angle);
				// Non-BEAM elements always report joint type 3 (pin-pin); only BEAM elements look
				// up their end releases.
				jointTypes.Add(mgtBeams[i].Type == MgtImporter.Model.ElementType.BEAM ? 
				               GetReleaseConsition(mgtBeams[i], releases) : 3);
				// Every element gets structural type 1; no other value is ever produced here.
				structureTypes.Add(1);
				elementIDs.Add(mgtBeams[i].No);

				var sectionName = mgtSections.Where(x => x.No == mgtBeams[i].ProNo);
				var materialName = mgtMaterials.Where(x => x.No == mgtBeams[i].MatNo);
				// Where never returns null, so the null checks here never fire; emptiness is what
				// decides the outcome.
				var existSection = sectionName != null && sectionName.Count() != 0;
				var existMaterial = materialName != null && materialName.Count() != 0;

				if (existSection && existMaterial) {
					sectionNames.Add(sectionName.First().NameRegistered);
					materialNames.Add(materialName.First().NameRegistered);
				} else {
					// A missing section or material marks both names, even when only one of them
					// is missing.
					sectionNames.Add("Unsuppoted");
					materialNames.Add("Unsuppoted");
					unsupportedIds.Add(mgtBeams[i].No);
				}
			}

			if (unsupportedIds.Count > 0) {
				// The id list is wrapped at 100 characters so that a long remark stays readable.
				AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, $"要素番号{InsertLineBreaks(string.Join(",", unsupportedIds), 100)}は未対応の断面や材料(SRCなど)を使っているため、断面名と材料名はUnsupportedとして出力します");
			}

			DA.SetDataList(0, lines);
			DA.SetDataList(1, sectionNames);
			DA.SetDataList(2, materialNames);
			DA.SetDataList(3, elementTypes);
			DA.SetDataList(4, structureTypes);
			DA.SetDataList(5, rotationAngles);
			DA.SetDataList(6, jointTypes);
			DA.SetDataList(7, elementIDs);
		}

		private static string InsertLineBreaks(string text, int lineLength) {
			if (lineLength <= 0)
				throw new ArgumentException("lineLength must be greater than 0.");

			// 正規表現を用いて改行を挿入
			string pattern = $".{{1,{lineLength}}}";
			string replacement = "$0\n"; // 挿入する改行
			string result = Regex.Replace(text, pattern, replacement);

			// 余計な改行を削除
			if (result.EndsWith("\n")) {
				// The last match always gets a trailing newline, which is removed here. For
				// "1,2,3" with length 2, the result is "1,\n2,\n3".
				result = result.TrimEnd('\n');
			}

			return result;
		}

		/// <summary>
		/// Keeps only beams whose type number is in elementTypeNumbers, in the same order as
		/// Domain.Beams; duplicate numbers do not duplicate elements.
		/// </summary>
		private List<MgtImporter.Model.IFrameElement> GetFrameElements(MgtImporter.Domain mgtDomain, IReadOnlyList<int> elementTypeNumbers) {
			var mgtElements = new List<MgtImporter.Model.IFrameElement>();
			foreach (var item in mgtDomain.Beams) {
				if (elementTypeNumbers.Contains((int)item.Type)) {
					mgtElements.Add(item);
				}
			}

			return mgtElements;
		}


		private List<string> GetReleaseConditions(
            IReadOnlyList<MgtImporter.Model.IFrameElement> elements,
            IReadOnlyList<MgtImporter.Boundary.BeamEndRelease> releases) {

            var outputs = new List<string>();
			if (releases == null) {
				AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "梁要素端部結合条件は登録されていません。　結合条件：固-固を出力します。");
				for (int i = 0; i < elements.Count; i++) { outputs.Add("0"); }
				return outputs;
			}

			var releaseTexts = GetBeamEndReleaseText(elements ,releases);
			for (int i = 0; i < releaseTexts.Count; i++) {
				// Field 1 of "id;type;ki;kj" holds the release type.
				var text = releaseTexts[i].Split(';')[1];
				outputs.Add(text);
			}
			return outputs;

		}

		/// <summary>
		/// Returns the EEL joint type of one frame, or 0 (fixed-fixed) when the model has no
		/// releases. The remark is added once per call, so it can repeat for every beam.
		/// </summary>
		private int GetReleaseConsition(MgtImporter.Model.IFrameElement frame, IReadOnlyList<MgtImporter.Boundary.BeamEndRelease> releases) {
			if (releases == null) {
				AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "梁要素端部結合条件は登録されていません。　結合条件：固-固を出力します。");
				return 0;
			}

			var releaseTextOfComponent = GetBeamEndReleaseText(new List<MgtImporter.Model.IFrameElement>() { frame }, releases)[0];
			var releaseText = releaseTextOfComponent.Split(';')[1];

			// int.Parse throws if field 1 isn't an integer; GetBeamEndReleaseText always writes an
			// int there.
			return int.Parse(releaseText);

		}

		/// <summary>
		/// Builds one "index;releaseType;ki;kj" string per element, where ki and kj are
		/// comma-joined six-value lists.
		/// </summary>
		private List<string> GetBeamEndReleaseText(IReadOnlyList<MgtImporter.Model.IFrameElement> beamElements, IReadOnlyList<MgtImporter.Boundary.BeamEndRelease> beamEndReleases) {

			if (beamElements == null) { return null; }
			var outputs = new List<string>();

			if (beamEndReleases == null) {
				// 結合条件が登録されていないなら固定条件を返す
				string ki = string.Join(",", Enumerable.Repeat(0.0, 6));
				string kj = string.Join(",", Enumerable.Repeat(0.0, 6));
				for (int i = 0; i < beamElements.Count; i++) {
					var beamNo = beamElements[i].No;
					// The id is the position of the first element with this No, so two elements
					// that share a No both get the lower index.
					var id = beamElements.ToList().FindIndex(x => x.No == beamNo);
					outputs.Add($"{id};0;{ki};{kj}");
				}
				return outputs;
			}

			for (int i = 0; i < beamElements.Count; i++) {

				var beamEndReleaseExist = beamEndReleases.Select(x => x.BeamNo).Contains(beamElements[i].No);
				if (beamEndReleaseExist) {
					var beamNo = beamElements[i].No;
					var id = beamElements.ToList().FindIndex(x => x.No == beamNo);
					// If several releases name the same beam, only the first one is used.
					var release = beamEndReleases.Where(x => x.BeamNo == beamElements[i].No).ToList()[0];
					var releaseTypeInt = MgtImporter.Boundary.BeamEndRelease.GetReleaseTypeInEEL(release);
					var ki = string.Join(",", release.Ki);
					var kj = string.Join(",", release.Kj);
					var typeText = $"{id};{(int)releaseTypeInt};{ki};{kj}";
					outputs.Add(typeText);
				} else {
					var beamNo = beamElements[i].No;
					var id = beamElements.ToList().FindIndex(x => x.No == beamNo);
					string ki = string.Join(",", Enumerable.Repeat(0.0, 6));
					string kj = string.Join(",", Enumerable.Repeat(0.0, 6));
					var text = $"{id};0;{ki};{kj}";
					outputs.Add(text);
				}

			}

			return outputs;
		}

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => MgtToGH7.Properties.Resources.mgtBeam;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("884f20e6-518f-4540-aa8a-378aa555790a");
	}
}
