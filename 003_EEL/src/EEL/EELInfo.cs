using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace EEL
{
    /// <summary>
    /// Identifies the EEL plug-in assembly to Grasshopper; the Id must stay fixed so saved definitions
    /// keep resolving the library.
    /// </summary>
    public class EELInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "EEL";
            }
        }
        public override Bitmap Icon
        {
            get
            {
                // No library icon is supplied; each component has its own icon.
                return null;
            }
        }
        public override string Description
        {
            get
            {
                return "";
            }
        }
        public override Guid Id
        {
            get
            {
                return new Guid("346ce3ff-d636-45e7-b4fb-7d33a759468f");
            }
        }

        public override string AuthorName
        {
            get
            {
                return "";
            }
        }
        public override string AuthorContact
        {
            get
            {
                return "";
            }
        }
    }
}
