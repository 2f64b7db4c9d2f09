// Stand-in for INSTANT.Library.Security (security helpers).
namespace INSTANT.Library.Security { internal static class NamespaceMarker { } }
