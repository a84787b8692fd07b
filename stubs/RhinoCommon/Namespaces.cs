// Stand-in for RhinoCommon: namespaces that the project's files name in `using` lines without using any member
// of them. Each holds one type so that the namespace exists.
namespace Rhino.Collections { internal static class NamespaceMarker { } }
namespace Rhino.Render { internal static class NamespaceMarker { } }
namespace Rhino.Runtime { internal static class NamespaceMarker { } }
namespace Rhino.Runtime.InteropWrappers { internal static class NamespaceMarker { } }
namespace Rhino.NodeInCode { internal static class NamespaceMarker { } }
namespace Rhino.Commands { internal static class NamespaceMarker { } }
namespace Rhino.UI { internal static class NamespaceMarker { } }
namespace Rhino.UI.Gumball { internal static class NamespaceMarker { } }
namespace Rhino.UI.Controls { internal static class NamespaceMarker { } }
namespace Rhino.Input { internal static class NamespaceMarker { } }
namespace Rhino.Input.Gumball { internal static class NamespaceMarker { } }
namespace Rhino.ApplicationSettings { internal static class NamespaceMarker { } }
namespace Rhino.DocObjects.Custom { internal static class NamespaceMarker { } }
