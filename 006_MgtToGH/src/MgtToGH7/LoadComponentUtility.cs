using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using MgtImporter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MgtToGH7 {
	/// <summary>
	/// Keeps a Grasshopper value list in step with the model's assigned load case names.
	/// </summary>
	public sealed class LoadComponentUtility {
		public static void ReplaceLoadCaseValueListContents(in Domain mgtDomain, in IList<IGH_Param> loadCaseInputSources) {
			if (loadCaseInputSources.Count != 1) { throw new ArgumentException("LoadCaseインプットにはコンポーネントを1つのみ接続してください。"); } // 強制

			var loadCaseValueList = loadCaseInputSources[0] as GH_ValueList;
			var valueListContentsHash = loadCaseValueList.ListItems.Select(x => x.Value.ToString()).ToHashSet();
			var mgtLoadCaseNameHash = mgtDomain.AssignedLoadCaseNames.ToHashSet();

			// Both subset checks plus the equal counts make this set equality, so a reordered list
			// still counts as identical and the user's current pick is kept.
			bool isListIdentical = valueListContentsHash.Count == mgtLoadCaseNameHash.Count
				&& valueListContentsHash.IsSubsetOf(mgtLoadCaseNameHash)
				&& mgtLoadCaseNameHash.IsSubsetOf(valueListContentsHash);

			if (!isListIdentical) {
				loadCaseValueList.ListItems.Clear();
				loadCaseValueList.SelectedItems.Clear();
				foreach (var caseName in mgtDomain.AssignedLoadCaseNames) {
					// Each item's expression is the name in double quotes, so the list emits it as
					// text.
					loadCaseValueList.ListItems.Add(new GH_ValueListItem(caseName, $"\"{caseName}\""));
				}

				// Only reached after a rebuild, so the first case becomes the selection whenever
				// the list content has changed.
				loadCaseValueList.SelectItem(0);
			}
		}
	}
}
