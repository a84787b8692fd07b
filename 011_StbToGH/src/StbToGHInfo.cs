/*
 * Registers the plugin assembly with Grasshopper under the name StbToGH and a fixed ID, and its
 * remaining metadata getters return constant values.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace StbToGH
{
    public class StbToGHInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return "StbToGH";
            }
        }
        public override Bitmap Icon
        {
            get
            {
                // No assembly icon is supplied.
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
                // Grasshopper identifies the assembly by this ID, so it must stay the same across
                // builds.
                return new Guid("77afb5f1-fa38-457b-ac9b-beb5595f05c9");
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
