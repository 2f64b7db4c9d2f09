/*
 * Shows the second and later symbols of a symbol list presenter in a hover popup beside the
 * presenter's anchor element, with one shared popup per presentation-source root visual. A
 * presenter hands itself, its anchor and its symbol collection to Show, and the popup then tracks
 * that presenter as its owner until Hide clears it. While open, the popup listens to the symbol
 * collection's change events and to the nearest scrolling ancestor of the anchor. Leaving both the
 * anchor and the popup, scrolling, or an owner with fewer than two symbols closes it. Unloading
 * the root disposes the instance and drops it from the registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;

namespace caltaVan.Controls;

internal sealed class SymbolListPresenterMorePopup
{
    /// <summary>
    /// One popup per root visual; every presenter under the same root shares it, and _owner says
    /// which presenter it is showing at the moment.
    /// </summary>
    private static readonly Dictionary<Visual, SymbolListPresenterMorePopup> Instances = new();
    /// <summary>
    /// Loaded lazily on the first ThemeResources read and shared by all instances.
    /// </summary>
    private static ResourceDictionary? _themeResources;

    private SymbolListPresenter? _owner;
    private FrameworkElement? _placementTarget;
    private ScrollViewer? _scrollViewer;
    private INotifyCollectionChanged? _symbolsNotify;

    private readonly Visual _hostRoot;
    private readonly Popup _popup;
    private readonly ScrollViewer _popupScrollViewer;
    private readonly ItemsControl _itemsControl;
    private readonly Border _popupContent;

    private SymbolListPresenterMorePopup(Visual hostRoot)
    {
        _hostRoot = hostRoot;
        if (hostRoot is FrameworkElement frameworkElement)
            frameworkElement.Unloaded += OnHostRootUnloaded;

        _itemsControl = new ItemsControl
        {
            ItemsPanel = (ItemsPanelTemplate)ThemeResources["SymbolListPresenter.Inner.ItemsPanel"],
            ItemTemplate = (DataTemplate)ThemeResources["SymbolListPresenter.Inner.ItemTemplate"],
            Margin = new Thickness(8)
        };

        _popupScrollViewer = new ScrollViewer
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            CanContentScroll = true,
            PanningMode = PanningMode.None,
            Content = _itemsControl
        };

        _popupContent = new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(4),
            MaxHeight = 120,
            Child = _popupScrollViewer
        };
        _popupContent.SetResourceReference(Border.BackgroundProperty, "Brushes.Surface.700");
        _popupContent.SetResourceReference(Border.BorderBrushProperty, "Brushes.Surface.600");

        _popup = new Popup
        {
            AllowsTransparency = true,
            PopupAnimation = PopupAnimation.Fade,
            StaysOpen = true,
            Placement = PlacementMode.Right,
            HorizontalOffset = 0,
            VerticalOffset = -4,
            Child = _popupContent
        };

        _popupContent.MouseEnter += OnPopupContentMouseEnter;
        _popupContent.MouseLeave += OnPopupContentMouseLeave;
    }

    /// <summary>
    /// The item panel and item template are taken from this dictionary, so popup items are laid out
    /// the same way as the presenter's own list.
    /// </summary>
    private static ResourceDictionary ThemeResources => _themeResources ??= new ResourceDictionary
    {
        Source = new Uri("/Trader.Common;component/Themes/Controls/SymbolListPresenter.xaml", UriKind.Relative)
    };

    public static Visual? ResolveHostRoot(DependencyObject element)
    {
        // Walks up through visual parents, or logical parents where there is no visual parent, and
        // returns the root of the first visual attached to a presentation source; an element not
        // yet shown returns null.
        for (var node = element; node is not null; node = GetParent(node))
        {
            if (node is Visual visual)
            {
                var source = PresentationSource.FromVisual(visual);
                if (source?.RootVisual is Visual hostRoot)
                    return hostRoot;
            }
        }

        return null;
    }

    public static SymbolListPresenterMorePopup? TryGetFor(DependencyObject element)
    {
        var hostRoot = ResolveHostRoot(element);
        return hostRoot is null ? null : GetFor(hostRoot);
    }

    public static SymbolListPresenterMorePopup GetFor(Visual hostRoot)
    {
        // The first request for a root creates its popup; later requests reuse it until that root
        // unloads.
        if (!Instances.TryGetValue(hostRoot, out var popup))
        {
            popup = new SymbolListPresenterMorePopup(hostRoot);
            Instances.Add(hostRoot, popup);
        }

        return popup;
    }

    public void Show(SymbolListPresenter owner, FrameworkElement placementTarget, ICollection<string>? symbols)
    {
        // A list of zero or one symbol has nothing beyond the first to show, so the call leaves
        // any current state as it is.
        if (symbols is null || symbols.Count <= 1)
            return;

        var previousOwner = _owner;
        _owner = owner;
        _placementTarget = placementTarget;
        _popup.PlacementTarget = placementTarget;
        _itemsControl.DataContext = owner;
        SubscribeSymbols(symbols);
        _itemsControl.ItemsSource = GetSymbolsForPopup(symbols);

        AttachScrollClose(placementTarget);

        // If the popup is already open for another anchor, UpdateLayout lets it re-place itself
        // against the new PlacementTarget instead of reopening.
        if (!_popup.IsOpen)
            _popup.IsOpen = true;
        else
            _popup.UpdateLayout();

        // The scroll position is reset only when the owner changes, so hovering the same presenter
        // again keeps where the user scrolled.
        if (!ReferenceEquals(previousOwner, owner))
            _popupScrollViewer.ScrollToVerticalOffset(0);
    }

    public void RefreshSymbols(SymbolListPresenter? owner, ICollection<string>? symbols)
    {
        // Only the current owner's refresh counts, and only while open; a deferred refresh after
        // Hide finds _owner null and does nothing.
        if (_owner is null || !ReferenceEquals(_owner, owner) || !_popup.IsOpen)
            return;

        _itemsControl.DataContext = _owner;
        // Dropping to one symbol or fewer leaves nothing to list, so the popup closes.
        if (symbols is null || symbols.Count <= 1)
        {
            Hide();
            return;
        }

        SubscribeSymbols(symbols);
        _itemsControl.ItemsSource = GetSymbolsForPopup(symbols);
    }

    public void HideIfOwnedBy(SymbolListPresenter owner)
    {
        if (ReferenceEquals(_owner, owner))
            Hide();
    }

    private void Hide()
    {
        _popup.IsOpen = false;
        _owner = null;
        _placementTarget = null;
        _itemsControl.DataContext = null;
        UnsubscribeSymbols();
        DetachScrollClose();
    }

    public void RefreshOwner(SymbolListPresenter owner)
    {
        if (!ReferenceEquals(_owner, owner))
            return;
        _itemsControl.DataContext = owner;
    }

    private void SubscribeSymbols(ICollection<string>? symbols)
    {
        // Unsubscribing first keeps at most one collection hooked, even when Show is called again
        // for a new owner.
        UnsubscribeSymbols();

        _symbolsNotify = symbols as INotifyCollectionChanged;
        if (_symbolsNotify is not null)
            _symbolsNotify.CollectionChanged += OnSymbolsCollectionChanged;
    }

    private void UnsubscribeSymbols()
    {
        if (_symbolsNotify is null)
            return;

        _symbolsNotify.CollectionChanged -= OnSymbolsCollectionChanged;
        _symbolsNotify = null;
    }

    private void OnSymbolsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // The refresh is queued on the owner's dispatcher and reads _owner and its Symbols when it
        // runs, not when the event fired.
        _owner?.Dispatcher.BeginInvoke(new Action(() => RefreshSymbols(_owner, _owner?.Symbols)));
    }

    private void OnPopupContentMouseEnter(object? sender, MouseEventArgs e)
    {
        if (_popup.IsOpen)
            return;

        _popup.IsOpen = true;
    }

    private void OnPopupContentMouseLeave(object? sender, MouseEventArgs e)
    {
        TryClose();
    }

    public void OnAnchorMouseEnter(SymbolListPresenter owner, FrameworkElement placementTarget, ICollection<string>? symbols)
    {
        Show(owner, placementTarget, symbols);
    }

    public void OnAnchorMouseLeave()
    {
        TryClose();
    }

    private void TryClose()
    {
        if (!_popup.IsOpen)
            return;

        // A null placement target counts as hovered, so the popup is never closed here without an
        // anchor to check.
        var anchorHover = _placementTarget is null || _placementTarget.IsMouseOver;
        var popupHover = _popupContent.IsMouseOver;
        // The popup stays open while the pointer is over either the anchor or the popup itself,
        // which lets the user move from one to the other.
        if (!anchorHover && !popupHover)
            Hide();
    }

    private void AttachScrollClose(DependencyObject? start)
    {
        DetachScrollClose();
        // Only the nearest ScrollViewer at or above the anchor is watched; any scroll change,
        // including a layout-driven one, hides the popup so it does not stay at a spot the anchor
        // has moved away from.
        for (var node = start; node is not null; node = GetParent(node))
        {
            if (node is ScrollViewer scrollViewer)
            {
                _scrollViewer = scrollViewer;
                _scrollViewer.ScrollChanged += OnScrollChanged;
                break;
            }
        }
    }

    private void DetachScrollClose()
    {
        if (_scrollViewer is null)
            return;

        _scrollViewer.ScrollChanged -= OnScrollChanged;
        _scrollViewer = null;
    }

    private void OnScrollChanged(object? sender, ScrollChangedEventArgs e)
    {
        Hide();
    }

    private void OnHostRootUnloaded(object? sender, RoutedEventArgs e)
    {
        Dispose();
    }

    private void Dispose()
    {
        // After this, GetFor for the same root builds a fresh instance because the entry is
        // removed from Instances.
        Hide();

        if (_hostRoot is FrameworkElement frameworkElement)
            frameworkElement.Unloaded -= OnHostRootUnloaded;

        Instances.Remove(_hostRoot);

        _popupContent.MouseEnter -= OnPopupContentMouseEnter;
        _popupContent.MouseLeave -= OnPopupContentMouseLeave;
    }

    private static DependencyObject? GetParent(DependencyObject node)
    {
        // Falling back to the logical parent lets the walk continue past elements with no visual
        // parent.
        return VisualTreeHelper.GetParent(node) ?? LogicalTreeHelper.GetParent(node);
    }

    private static ICollection<string> GetSymbolsForPopup(ICollection<string> symbols)
    {
        if (symbols is IList<string> list)
        {
            // Copies everything after index 0 into a new list; for ["A","B","C"] the popup lists B
            // and C. Math.Max keeps the capacity at 0 for an empty list.
            var result = new List<string>(Math.Max(0, list.Count - 1));
            for (var i = 1; i < list.Count; i++)
                result.Add(list[i]);
            return result;
        }

        return symbols.Skip(1).ToList();
    }
}
