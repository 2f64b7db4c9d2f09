/*
 * Holds the string keys used in the settings tree and in the legacy preferences, with defaults for
 * the ribbon and clock flags. Instance GUIDs are written as 32 hex digits in "N" form. Panel names
 * add a leading 'p', which FromPanelName checks before parsing back.
 */
using caltaVan.Core.Component;

namespace caltaVan.Core.Settings;

public static class SettingsKeys
{
    public const string General = "general";
    public const string Shell = "shell";
    public const string Instances = "instances";

    public const string DockXml = "dockXml";
    public const string DesktopFloating = "desktopFloating";
    public const string RibbonSimplified = "ribbonSimplified";
    public const string WidgetPickerOpen = "widgetPickerOpen";
    public const string ShowRibbonGroupCaptions = "showRibbonGroupCaptions";
    public const bool DefaultShowRibbonGroupCaptions = true;
    public const string ShowClockInRibbon = "showClockInRibbon";
    public const bool DefaultShowClockInRibbon = true;
    public const string ShowClockInStatusBar = "showClockInStatusBar";
    public const bool DefaultShowClockInStatusBar = true;
    public const string WindowLeft = "windowLeft";
    public const string WindowTop = "windowTop";
    public const string WindowWidth = "windowWidth";
    public const string WindowHeight = "windowHeight";
    public const string WindowState = "windowState";

    public const string ComponentNode = "ComponentNode";
    public const string Symbol = "Symbol";
    public const string LinkGroup = "LinkGroup";
    public const string WorkspaceLocked = "WorkspaceLocked";
    public const string WorkspaceTitles = "workspaceTitles";
    public const string Zoom = "Zoom";
    public const string Columns = "Columns";

    /// <summary>
    /// Produces 32 lowercase hex digits with no hyphens, the same form that EnumerateInstances
    /// parses back with TryParseExact.
    /// </summary>
    public static string InstanceKey(Guid instanceId) => instanceId.ToString("N");

    public static string ToPanelName(Guid instanceId) => "p" + instanceId.ToString("N");

    public static Guid? FromPanelName(string? name)
    {
        // A panel name must be exactly 33 characters, a 'p' followed by 32 hex digits. Any other
        // length or first character gives null without parsing.
        if (string.IsNullOrEmpty(name) || name.Length != 33 || name[0] != 'p') return null;
        return Guid.TryParseExact(name[1..], "N", out Guid id) ? id : null;
    }

    /// <summary>
    /// This is the throwing variant: an empty or malformed panel name raises ArgumentException
    /// instead of returning null.
    /// </summary>
    public static ComponentInstanceId FromPanelName(ComponentId componentId, string panelName)
    {
        Guid id = FromPanelName(panelName)
                  ?? throw new ArgumentException("Invalid panel name.", nameof(panelName));
        return new ComponentInstanceId(componentId, id);
    }
}
