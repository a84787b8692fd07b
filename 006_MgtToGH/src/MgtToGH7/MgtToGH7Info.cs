using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace MgtToGH7
{
	public class MgtToGH7Info : GH_AssemblyInfo
	{
		public override string Name => "MgtToGH7";

		//Return a 24x24 pixel bitmap to represent this GHA library.
		public override Bitmap Icon => null;

		//Return a short string describing the purpose of this GHA library.
		public override string Description => "";

		/// <summary>
		/// Grasshopper identifies the library by this GUID, so it has to stay fixed between builds.
		/// </summary>
		public override Guid Id => new Guid("E3C0A101-EAD7-4BA6-BC31-ED8FF05B3B5E");

		//Return a string identifying you or your company.
		public override string AuthorName => "";

		//Return a string representing your preferred contact details.
		public override string AuthorContact => "";
	}
}
