/*
 * Builds Infragistics toolbar tools from ComponentInfo descriptions, then adjusts how each placed
 * tool instance looks on the ribbon, the quick bar or a menu. CreateTool picks a tool class from
 * info.Type and fills the shared caption, tooltip, display style and images through ApplyInfo. It
 * registers every tool it makes in the root tools collection. The Update methods run later on tool
 * instances and only set flags; IsFirstInGroup is only ever set to true, never cleared.
 */
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Drawing;
using System.Reflection;

namespace caltaVan.Components.Extensions;

public static class ComponentInfoExtensions
{
    /// <summary>
    /// Returns null for a null or empty name and for a name with no matching resource, so callers
    /// may assign the result straight to an appearance image.
    /// </summary>
    private static Image? LoadImage(string? name)
    {
        if (string.IsNullOrEmpty(name))
            return null;

        // Images are embedded resources in this assembly, found by name. For example "Foo"
        // resolves to caltaVan.Components.Images.Foo.png.
        var assembly = typeof(ComponentsForToolbarServiceExtensions).Assembly;
        var resourceName = $"caltaVan.Components.Images.{name}.png";
        // The stream is disposed on return, so a Bitmap copy that does not need it is returned.
        using var stream = assembly.GetManifestResourceStream(resourceName);
        if (stream == null)
            return null;

        using var image = Image.FromStream(stream);
        return new Bitmap(image);
    }

    /// <summary>
    /// Either image name gives ImageAndText, with the small name checked first. Only when both
    /// names are null or empty is the style TextOnlyAlways.
    /// </summary>
    private static ToolDisplayStyle ToToolDisplayStyle(this ComponentInfo info)
    {
        if (!string.IsNullOrEmpty(info.SmallImageName))
            return ToolDisplayStyle.ImageAndText;

        if (!string.IsNullOrEmpty(info.LargeImageName))
            return ToolDisplayStyle.ImageAndText;

        return ToolDisplayStyle.TextOnlyAlways;
    }

    /// <summary>
    /// Returns null when info is null or AddToToolBar is false; otherwise returns the top-level
    /// tool, which has already been added to tools.
    /// </summary>
    public static ToolBase? CreateTool(this ComponentInfo info, RootToolsCollection tools)
    {
        if(info == null || !info.AddToToolBar)
            return null;

        var key = info.Key;
        switch (info.Type)
        {
            // The guard needs a non-null, non-empty Items list; a DropDown with no items fails it
            // and falls through to default, where it becomes a plain ButtonTool.
            case ComponentType.DropDown when info.Items is { Count: > 0 }:
                var popup = new PopupMenuTool(key)
                {
                    DropDownArrowStyle = DropDownArrowStyle.Segmented
                };
                popup.ApplyInfo(info);
                tools.Add(popup);

                // Each child button is added to the root collection before the popup references it
                // by key, because AddTool works by key.
                foreach (var item in info.Items)
                {
                    var btn = new ButtonTool(item.Key);
                    btn.ApplyInfo(item);
                    tools.Add(btn);
                    popup.Tools.AddTool(btn.Key);
                }
                return popup;
            case ComponentType.PopupControl:
                var popupControl = new PopupControlContainerTool(key);
                popupControl.ApplyInfo(info);
                tools.Add(popupControl);

                return popupControl;
            case ComponentType.Default:
            default:
                // ApplyInfo returns the same tool, which lets creation, setup and assignment
                // happen in one expression.
                var defaultToolBar = new ButtonTool(key).ApplyInfo(info);
                tools.Add(defaultToolBar);
                return defaultToolBar;
        }
    }

    /// <summary>
    /// Writes SharedProps, so every instance of the tool on any toolbar or menu shows these values.
    /// Each call loads fresh Bitmap copies for the large and small images.
    /// </summary>
    private static T ApplyInfo<T>(this T tool, ComponentInfo info) where T: ToolBase
    {
        tool.SharedProps.Caption = info.Name;
        tool.SharedProps.ToolTipText = info.Tooltip;
        tool.SharedProps.DisplayStyle = ToToolDisplayStyle(info);
        tool.SharedProps.AppearancesLarge.Appearance.Image = LoadImage(info!.LargeImageName);
        tool.SharedProps.AppearancesSmall.Appearance.Image = LoadImage(info.SmallImageName);

        return tool;
    }

    /// <summary>
    /// With UseLarge, both the minimum and preferred ribbon sizes become Large. Otherwise only the
    /// minimum becomes Normal, and the preferred size is left as it was.
    /// </summary>
    public static void UpdateToolBarItem(this ComponentInfo? info, ToolBase tool, bool isFirstInGroup)
    {
        if (info == null || tool == null)
            return;

        if (info.UseLarge)
        {
            tool.InstanceProps.MinimumSizeOnRibbon = RibbonToolSize.Large;
            tool.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
        }
        else
        {
            tool.InstanceProps.MinimumSizeOnRibbon = RibbonToolSize.Normal;
        }

        if (isFirstInGroup)
            tool.InstanceProps.IsFirstInGroup = true;
    }
    
    public static void UpdateQuickBarItem(this ComponentInfo? info, ToolBase tool, bool isFirstInGroup)
    {
        if (info == null || tool == null)
            return;

        if (isFirstInGroup)
            tool.InstanceProps.IsFirstInGroup = true;
    }

    /// <summary>
    /// Only the first tool of a group is switched to TextOnlyInMenus here; the others keep the
    /// display style set through SharedProps.
    /// </summary>
    public static void UpdateMenuItem(this ComponentInfo? info, ToolBase tool, bool isFirstInGroup)
    {
        if (info == null || tool == null)
            return;

        if (isFirstInGroup)
        {
            tool.InstanceProps.IsFirstInGroup = true;
            tool.InstanceProps.DisplayStyle = ToolDisplayStyle.TextOnlyInMenus;
        }
    }
}
