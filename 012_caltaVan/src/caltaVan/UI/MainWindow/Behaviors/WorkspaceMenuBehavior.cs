/*
 * Customizes the context menus of floating workspace windows in a DevExpress dock layout. Once
 * attached, it handles the layout manager's ShowingMenu event. It strips the built-in caption menu
 * items and suppresses the menu unless the target is a FloatGroup or the only LayoutPanel inside
 * one. For such targets it adds Clone, Rename, an optional Lock/Unlock item and an optional zoom
 * strip, and routes clicks to the three Action properties set by the owner. A separate set of
 * public handlers serves a WPF ContextMenu: they find the float group through the menu's placement
 * target and adjust its Lock and Zoom items when the menu opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using caltaVan.Context;
using caltaVan.Core.Behaviors;
using caltaVan.Core.Component;
using caltaVan.ViewModels;
using caltaVan.Views;

namespace caltaVan.UI.MainWindow.Behaviors;

public sealed class WorkspaceMenuBehavior : AbstractDisposableBehavior<DockLayoutManager>
{
    /// <summary>
    /// Callbacks supplied by the owner. Every call site uses ?.Invoke, so a null callback turns the
    /// matching click into a no-op.
    /// </summary>
    public Action<FloatGroup>? CloneWorkspace { get; set; }
    public Action<FloatGroup>? RenameWorkspace { get; set; }
    public Action<FloatGroup>? ToggleLock { get; set; }

    /// <summary>
    /// Every time a menu is shown, each of these standard caption items gets a remove action, so
    /// none of them appear beside the workspace commands.
    /// </summary>
    private static readonly string[] DevExpressCaptionMenuItemNames =
    [
        "MenuItemClosedPanels",
        "MenuItemClose",
        "MenuItemCloseAllButThis",
        "MenuItemDockable",
        "MenuItemFloating",
        "MenuItemAutoHide",
        "MenuItemHide",
        "MenuItemHideItem",
        "MenuItemRestoreItem",
        "MenuItemRename",
        "MenuItemPinTab",
        "MenuItemMoveToNextTabGroup",
        "MenuItemMoveToPreviousTabGroup",
        "MenuItemNewHorizontalTabbedGroup",
        "MenuItemNewVerticalTabbedGroup",
        "MenuItemBeginCustomization",
        "MenuItemEndCustomization",
        "MenuItemShowCustomizationWindow",
        "MenuItemHideCustomizationWindow"
    ];

    /// <summary>
    /// Built once and shared by every zoom button that OnShowingMenu creates.
    /// </summary>
    private static readonly DataTemplate ZoomChromeTemplate = CreateZoomChromeTemplate();

    /// <summary>
    /// Renders a ZoomViewerViewModel as a ZoomViewerControlsView with AlwaysVisible set, vertically
    /// centered and with no margin, so the zoom controls sit inline in the menu row.
    /// </summary>
    private static DataTemplate CreateZoomChromeTemplate()
    {
        FrameworkElementFactory content = new(typeof(ZoomViewerControlsView));
        content.SetValue(ZoomViewerControlsView.AlwaysVisibleProperty, true);
        content.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
        content.SetValue(FrameworkElement.MarginProperty, new Thickness(0));
        return new DataTemplate(typeof(ZoomViewerViewModel)) { VisualTree = content };
    }

    protected override void OnAttach()
    {
        AssociatedObject.ShowingMenu += OnShowingMenu;
    }

    /// <summary>
    /// AssociatedObject is read into a local and null-checked, so when it is null the unsubscribe
    /// is skipped instead of throwing.
    /// </summary>
    protected override void OnDispose()
    {
        DockLayoutManager? layoutManager = AssociatedObject;
        if (layoutManager is not null)
        {
            layoutManager.ShowingMenu -= OnShowingMenu;
        }
    }

    /// <summary>
    /// All three click handlers resolve the float group from the clicked MenuItem's parent menu. If
    /// no group is found, the click is ignored.
    /// </summary>
    public void OnCloneWorkspaceMenuClick(object sender, RoutedEventArgs e)
    {
        FloatGroup? floatGroup = GetWorkspaceMenuFloatGroup(sender);
        if (floatGroup is not null)
        {
            this.CloneWorkspace?.Invoke(floatGroup);
        }
    }

    public void OnRenameWorkspaceMenuClick(object sender, RoutedEventArgs e)
    {
        FloatGroup? floatGroup = GetWorkspaceMenuFloatGroup(sender);
        if (floatGroup is not null)
        {
            this.RenameWorkspace?.Invoke(floatGroup);
        }
    }

    public void OnLockWorkspaceMenuClick(object sender, RoutedEventArgs e)
    {
        FloatGroup? floatGroup = GetWorkspaceMenuFloatGroup(sender);
        if (floatGroup is not null)
        {
            this.ToggleLock?.Invoke(floatGroup);
        }
    }

    /// <summary>
    /// The Zoom item is visible only when a float group resolves and yields a zoom model. That
    /// model, or null, becomes the item's DataContext.
    /// </summary>
    public void OnWorkspaceMenuOpened(object sender, RoutedEventArgs e)
    {
        if (sender is not ContextMenu menu)
        {
            return;
        }

        FloatGroup? floatGroup = GetWorkspaceMenuFloatGroup(menu);
        MenuItem? zoomMenuItem = FindMenuItemByTag(menu, "Zoom");
        if (zoomMenuItem is not null)
        {
            ZoomViewerViewModel? zoom = floatGroup is null ? null : ResolveZoom(floatGroup);
            zoomMenuItem.Visibility = zoom is null ? Visibility.Collapsed : Visibility.Visible;
            zoomMenuItem.DataContext = zoom;
            // The header is a separate FrameworkElement; set its DataContext
            // explicitly so the header template's bindings resolve.
            if (zoomMenuItem.Header is FrameworkElement header)
            {
                header.DataContext = zoom;
            }
        }

        // The lock item is found by its current header, so both texts are tried. After an opening
        // rewrites the header to "Unlock", a search for "Lock" alone would miss it.
        MenuItem? lockMenuItem = FindMenuItem(menu, "Lock") ?? FindMenuItem(menu, "Unlock");
        if (lockMenuItem is null)
        {
            return;
        }

        var isComposedWorkspace = floatGroup is not null && DockFloatNavigator.IsComposedWorkspace(floatGroup);
        lockMenuItem.Visibility = isComposedWorkspace ? Visibility.Visible : Visibility.Collapsed;
        if (isComposedWorkspace)
        {
            // The null-forgiving operator holds here because isComposedWorkspace is true only when
            // floatGroup is non-null.
            lockMenuItem.Header = WorkspaceLock.GetIsLocked(floatGroup!) ? "Unlock" : "Lock";
        }
    }

    private void OnShowingMenu(object? sender, ShowingMenuEventArgs e)
    {
        // The removal actions are added first, even for menus that end up suppressed.
        RemoveDevExpressCaptionMenuItems(e);

        BaseLayoutItem? layoutItem = GetMenuLayoutItem(e);
        // Any other target, such as a panel sharing its float group with other items, gets no menu
        // at all.
        if (layoutItem is null || !IsFloatWorkspaceMenuTarget(layoutItem))
        {
            e.Show = false;
            return;
        }

        FloatGroup? floatGroup = DockFloatNavigator.FindFloatGroup(layoutItem);
        if (floatGroup is null)
        {
            e.Show = false;
            return;
        }

        // Clone and Rename take link indexes 0 and 1, so they lead the menu. The lambdas capture
        // floatGroup and read the Action properties at click time.
        BarButtonItem cloneButton = new()
        {
            Content = "Clone"
        };
        BarItemLinkActionBase.SetItemLinkIndex(cloneButton, 0);
        cloneButton.ItemClick += (_, _) => this.CloneWorkspace?.Invoke(floatGroup);
        e.ActionList.Add(cloneButton);

        BarButtonItem renameButton = new()
        {
            Content = "Rename"
        };
        BarItemLinkActionBase.SetItemLinkIndex(renameButton, 1);
        renameButton.ItemClick += (_, _) => this.RenameWorkspace?.Invoke(floatGroup);
        e.ActionList.Add(renameButton);

        // Tracks the next free slot. With a lock button the zoom button goes at index 3; without
        // one it takes index 2.
        var nextLinkIndex = 2;
        if (DockFloatNavigator.IsComposedWorkspace(floatGroup))
        {
            // The header reflects the lock state at the time the menu opens. The button itself is
            // not updated after ToggleLock runs.
            BarButtonItem lockButton = new()
            {
                Content = WorkspaceLock.GetIsLocked(floatGroup) ? "Unlock" : "Lock"
            };
            BarItemLinkActionBase.SetItemLinkIndex(lockButton, nextLinkIndex);
            lockButton.ItemClick += (_, _) => this.ToggleLock?.Invoke(floatGroup);
            e.ActionList.Add(lockButton);
            nextLinkIndex++;
        }

        ZoomViewerViewModel? zoom = ResolveZoom(floatGroup);
        if (zoom is not null)
        {
            // The zoom button shows the view model through the shared template in content-only
            // mode and has no ItemClick handler, so interaction goes through the embedded
            // controls.
            BarButtonItem zoomButton = new()
            {
                Content = zoom,
                ContentTemplate = ZoomChromeTemplate,
                BarItemDisplayMode = BarItemDisplayMode.Content
            };
            BarItemLinkActionBase.SetItemLinkIndex(zoomButton, nextLinkIndex);
            e.ActionList.Add(zoomButton);
        }
    }

    private static void RemoveDevExpressCaptionMenuItems(ShowingMenuEventArgs e)
    {
        foreach (var name in DevExpressCaptionMenuItemNames)
        {
            e.ActionList.Add(new RemoveBarItemAndLinkAction { ItemName = name });
        }
    }

    /// <summary>
    /// Prefers the item carried by an ItemContextMenu. Otherwise a layout-item target is used
    /// directly, any other UIElement is mapped through DockLayoutManager.GetLayoutItem, and
    /// anything else yields null.
    /// </summary>
    private static BaseLayoutItem? GetMenuLayoutItem(ShowingMenuEventArgs e)
    {
        if (e.Menu is ItemContextMenu itemContextMenu && itemContextMenu.Item is not null)
        {
            return itemContextMenu.Item;
        }

        return e.TargetElement switch
        {
            BaseLayoutItem layoutItem => layoutItem,
            UIElement element => DockLayoutManager.GetLayoutItem(element),
            _ => null
        };
    }

    /// <summary>
    /// A LayoutPanel qualifies only when it is the single item of its parent FloatGroup. If that
    /// group holds two items, the panel is rejected.
    /// </summary>
    private static bool IsFloatWorkspaceMenuTarget(BaseLayoutItem item)
    {
        if (item is FloatGroup)
        {
            return true;
        }

        return item is LayoutPanel { Parent: FloatGroup parentFloatGroup } layoutPanel &&
               parentFloatGroup.Items is { Count: 1 } items &&
               ReferenceEquals(items[0], layoutPanel);
    }

    /// <summary>
    /// A MenuItem uses its parent ContextMenu's PlacementTarget, and a ContextMenu uses its own.
    /// The layout item comes from DockLayoutManager, falling back to
    /// DockFloatNavigator.FindLayoutItem, and is then mapped to its float group. A nested item
    /// whose parent is not a ContextMenu yields null.
    /// </summary>
    private static FloatGroup? GetWorkspaceMenuFloatGroup(object sender)
    {
        DependencyObject? element = sender switch
        {
            MenuItem menuItem when menuItem.Parent is ContextMenu { PlacementTarget: { } parent } => parent,
            ContextMenu menu when menu.PlacementTarget is { } parent => parent,
            _ => null
        };

        return element is null
            ? null
            : DockFloatNavigator.FindFloatGroup(DockLayoutManager.GetLayoutItem(element) ?? DockFloatNavigator.FindLayoutItem(element));
    }

    /// <summary>
    /// Lookup order: the host's zoom viewer when the host exists with ShowZoomControls set.
    /// Otherwise, for a group whose single item is a LayoutPanel, a NativeWpfView in its Tag, then
    /// one in its Content. Returning null hides the Zoom item and skips the zoom button.
    /// </summary>
    private static ZoomViewerViewModel? ResolveZoom(FloatGroup floatGroup)
    {
        ContextHost? host = DockCaption.GetHost(floatGroup);
        if (host is { ShowZoomControls: true })
        {
            return host.ZoomViewer;
        }

        if (floatGroup.Items is { Count: 1 } items &&
            items[0] is LayoutPanel layoutPanel)
        {
            if (layoutPanel.Tag is NativeWpfView nativeView)
            {
                return nativeView.ZoomViewer;
            }

            if (layoutPanel.Content is NativeWpfView contentView)
            {
                return contentView.ZoomViewer;
            }
        }

        return null;
    }

    /// <summary>
    /// Scans only top-level items and returns the first whose string Tag matches ordinally, which
    /// is case-sensitive. Items whose Tag is not a string are skipped.
    /// </summary>
    private static MenuItem? FindMenuItemByTag(ContextMenu menu, string tag)
    {
        foreach (var candidate in menu.Items)
        {
            if (candidate is MenuItem { Tag: string candidateTag } menuItem &&
                string.Equals(candidateTag, tag, StringComparison.Ordinal))
            {
                return menuItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Same scan as FindMenuItemByTag, but matches on a string Header. Items with element headers
    /// never match.
    /// </summary>
    private static MenuItem? FindMenuItem(ContextMenu menu, string header)
    {
        foreach (var candidate in menu.Items)
        {
            if (candidate is MenuItem { Header: string candidateHeader } menuItem &&
                string.Equals(candidateHeader, header, StringComparison.Ordinal))
            {
                return menuItem;
            }
        }

        return null;
    }
}
