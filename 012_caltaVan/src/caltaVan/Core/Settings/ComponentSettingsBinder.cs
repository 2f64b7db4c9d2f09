using System.Windows;

namespace caltaVan.Core.Settings;

/// <summary>
/// Holds the settings node a settings-backed component is bound to.
/// </summary>
public sealed class ComponentSettingsBinder
{
    /// <summary>
    /// Null when the component is not bound to any node.
    /// </summary>
    public global::caltaVan.Core.Settings.IComponentSettings? Node { get; set; }
}
