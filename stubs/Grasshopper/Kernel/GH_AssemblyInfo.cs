// Stand-in for Grasshopper (Grasshopper.Kernel.GH_AssemblyInfo: what a plug-in says about itself), written from the project's calls.
using System;
using System.Drawing;

namespace Grasshopper.Kernel
{
    /// <summary>Describes a plug-in assembly; Grasshopper finds one subclass in each plug-in it loads.</summary>
    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => GetType().Assembly.GetName().Name;
        public virtual Bitmap Icon => null;
        public virtual string Description => "";
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => "";
        public virtual string AuthorContact => "";
        public virtual string Version => GetType().Assembly.GetName().Version.ToString();
    }
}
