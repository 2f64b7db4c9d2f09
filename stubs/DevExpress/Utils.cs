// Stands in for the DevExpress WPF library (utilities: DevExpress.Utils) and the DevExpress.DataProcessing
// namespace the project imports. Written from the project's calls only.
namespace DevExpress.Utils
{
    /// <summary>A three-way switch: set on, set off, or left to the default.</summary>
    public enum DefaultBoolean
    {
        True,
        False,
        Default,
    }
}

namespace DevExpress.DataProcessing
{
    internal static class NamespaceMarker { }
}
