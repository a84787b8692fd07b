/*
 * Supplies the plugin metadata Grasshopper reads when loading this assembly: a display name, a
 * fixed Guid identity, no icon, and empty description and author fields.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace CEDXMtoGH_RH7
{
    public class CEDXMtoGHInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "CEDXMtoGHRH7";
            }
        }
        public override Bitmap Icon
        {
            get
            {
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
                // Grasshopper identifies the assembly by this Id, so changing it makes the library
                // appear as a different plugin.
                return new Guid("5ed5e4d7-9522-4be3-92dc-7984c01ff929");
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
