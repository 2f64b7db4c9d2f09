using System.Collections.Generic;
using caltaVan.Core.Component;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Components;

/// <summary>
/// A window as the toolbar, quick bar, menu and ribbon offer it: its key (the name it opens by),
/// its caption and tooltip, its images, and where it goes. A null key is a separator.
/// </summary>
public class ComponentInfo
{
    /// <summary>Splits the tool list into groups; it may be added any number of times.</summary>
    public static ComponentInfo Separator { get; } = new(null, string.Empty);

    public ComponentInfo(string key, string name, string tooltip = null)
    {
        Key = key;
        Name = name;
        Tooltip = tooltip ?? name;
    }

    public string Key { get; }

    /// <summary>Caption; a line break splits the large button's label.</summary>
    public string Name { get; }

    public string Tooltip { get; }

    public ComponentType Type { get; init; } = ComponentType.Default;

    public string LargeImageName { get; init; }

    public string SmallImageName { get; init; }

    /// <summary>Shown with the large image.</summary>
    public bool UseLarge { get; init; }

    public bool AddToToolBar { get; init; } = true;

    public bool AddToQuickBar { get; init; }

    public bool AddToMenu { get; init; }

    /// <summary>Key of the tool this one is placed after.</summary>
    public string AfterTool { get; init; }

    /// <summary>Caption of the menu tool this one is placed before.</summary>
    public string BeforeMenuTool { get; init; }

    /// <summary>The entries of a drop-down.</summary>
    public List<ComponentInfo> Items { get; init; }

    /// <summary>The shell ribbon group; when null the component definition's group is used.</summary>
    public WpfShellRibbonGroup? RibbonGroup { get; init; }

    /// <summary>Set for windows that are WPF components.</summary>
    public WpfComponentInfo WpfInfo { get; init; }
}

/// <summary>The WPF component a toolbar entry opens.</summary>
public class WpfComponentInfo
{
    public FormTypeEnum FormTypeEnum { get; init; }

    public TypeWindows TypeWindows { get; init; }

    /// <summary>How many windows of it may be open; null for no limit.</summary>
    public WpfComponentLimit Limit { get; init; }
}

/// <summary>A window count limit read from the application setting <paramref name="ConfigKey"/>, else <paramref name="DefaultValue"/>.</summary>
public sealed record WpfComponentLimit(string ConfigKey, int DefaultValue);
