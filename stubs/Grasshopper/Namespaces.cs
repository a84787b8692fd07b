// Stand-in for Grasshopper and GH_IO: namespaces the project imports but uses nothing from. Each needs one type to exist.

namespace GH_IO.Serialization
{
    /// <summary>
    /// Grasshopper fills these namespaces with types; here each holds only this empty class.
    /// </summary>
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.Documentation
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.GUI.Base
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.GUI.Canvas.Interaction
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.GUI.Canvas.Space
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.GUI.HTML
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.Kernel.Exceptions
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.Kernel.Expressions
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.Kernel.Parameters.Hints
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.Kernel.Parameters.Hints.Humanizer
{
    internal static class NamespaceStandIn { }
}

namespace Grasshopper.Kernel.Types.Transforms
{
    internal static class NamespaceStandIn { }
}
