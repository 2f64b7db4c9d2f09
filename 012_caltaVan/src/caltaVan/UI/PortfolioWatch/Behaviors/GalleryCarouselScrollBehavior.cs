using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using caltaVan.Core.Behaviors;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch.Behaviors;

/// <summary>
/// Drives the <see cref="ScrollViewer"/> of the navigator's <see cref="GalleryControl"/>. The navigator's own
/// <see cref="PrevButton"/> ("&lt;") and <see cref="NextButton"/> ("&gt;") <see cref="RepeatButton"/>s scroll it
/// by one item per click (clamped to its extent) and are disabled at either end. Mouse-wheel scrolling over the
/// gallery is handled the same way (one item per notch). Because the gallery lays out horizontally or vertically
/// (<see cref="NavigatorViewModel.IsVertical"/>), the direction is read each time a step size or direction is needed.
/// </summary>
/// <remarks>
/// The step size comes from the first realized <see cref="GalleryItemControl"/>'s laid-out size.
/// <see cref="FallbackStep"/> covers the time before any item is realized, or when a realized item is still
/// zero-sized.
/// </remarks>
public sealed class GalleryCarouselScrollBehavior : AbstractDisposableBehavior<ScrollViewer>
{
    /// <summary>
    /// Step used when no gallery item is realized yet or the first one measures 1 pixel or less; a
    /// real item's laid-out size replaces it.
    /// </summary>
    private const double FallbackStep = 96d;

    /// <summary>Tolerance when comparing pixel offsets, to absorb scroll-fractional rounding.</summary>
    private const double Epsilon = 0.5;

    /// <summary>
    /// The navigator's "&lt;" <see cref="RepeatButton"/>, which scrolls the gallery one item back (leftward when
    /// laid out horizontally, upward when laid out vertically). Disabled at the start of the gallery's extent.
    /// </summary>
    public static readonly DependencyProperty PrevButtonProperty = DependencyProperty.Register(nameof(PrevButton), typeof(RepeatButton), typeof(GalleryCarouselScrollBehavior),
                                                                                               new PropertyMetadata(default(RepeatButton), OnButtonChanged));

    /// <summary>
    /// The navigator's "&gt;" <see cref="RepeatButton"/>, the mirror of <see cref="PrevButton"/>. Disabled once the gallery's been scrolled
    /// fully to its end.
    /// </summary>
    public static readonly DependencyProperty NextButtonProperty = DependencyProperty.Register(nameof(NextButton), typeof(RepeatButton), typeof(GalleryCarouselScrollBehavior),
                                                                                               new PropertyMetadata(default(RepeatButton), OnButtonChanged));

    /// <summary>
    /// The buttons whose Click handlers are currently attached, kept apart from the dependency
    /// properties so a replaced button can be unhooked from the old instance.
    /// </summary>
    private RepeatButton? _hookedPrev;
    private RepeatButton? _hookedNext;
    /// <summary>
    /// Held so PropertyChanged can be unsubscribed from the same instance it was subscribed to,
    /// even after the DataContext has moved on.
    /// </summary>
    private NavigatorViewModel? _viewModel;

    /// <summary>See <see cref="PrevButtonProperty"/>.</summary>
    public RepeatButton? PrevButton
    {
        get => (RepeatButton?)GetValue(PrevButtonProperty);
        set => SetValue(PrevButtonProperty, value);
    }

    /// <summary>See <see cref="NextButtonProperty"/>.</summary>
    public RepeatButton? NextButton
    {
        get => (RepeatButton?)GetValue(NextButtonProperty);
        set => SetValue(NextButtonProperty, value);
    }

    protected override void OnAttach()
    {
        AssociatedObject.PreviewMouseWheel += OnPreviewMouseWheel;
        AssociatedObject.ScrollChanged += OnScrollChanged;
        AssociatedObject.SizeChanged += OnSizeChanged;
        AssociatedObject.DataContextChanged += OnDataContextChanged;
        // The DataContext may already be set at attach time, in which case DataContextChanged will
        // not fire for it.
        BindViewModel(AssociatedObject.DataContext as NavigatorViewModel);
        HookButtons();
        // Sets the initial enabled state before any scroll or size event has arrived.
        UpdateButtons();
    }

    protected override void OnDispose()
    {
        // Unhooks the view model and buttons before the scroll viewer handlers so no callback runs
        // against a half-detached behavior.
        UnbindViewModel();
        UnhookButtons();
        if (AssociatedObject is not null)
        {
            AssociatedObject.PreviewMouseWheel -= OnPreviewMouseWheel;
            AssociatedObject.ScrollChanged -= OnScrollChanged;
            AssociatedObject.SizeChanged -= OnSizeChanged;
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
        }

        base.OnDispose();
    }

    private static void OnButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Button properties can be set from XAML before attach or after dispose; hooking then
        // would attach handlers that are never removed.
        if (d is GalleryCarouselScrollBehavior behavior && !behavior.IsDisposed && behavior.AssociatedObject is not null)
        {
            behavior.HookButtons();
            behavior.UpdateButtons();
        }
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The DataContext may arrive after this behavior attaches — rebind when it changes.
        BindViewModel(e.NewValue as NavigatorViewModel);
    }

    private void BindViewModel(NavigatorViewModel? viewModel)
    {
        UnbindViewModel();
        if (viewModel is null)
        {
            return;
        }

        _viewModel = viewModel;
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    private void UnbindViewModel()
    {
        if (_viewModel is null)
        {
            return;
        }

        _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        _viewModel = null;
    }

    /// <summary>
    /// When the gallery flips between horizontal and vertical layout (<see cref="INotifyPropertyChanged"/>
    /// property name "IsVertical", or none given), reset both axes' scroll offsets to the start so the
    /// now-perpendicular direction isn't pinned at a stale mid-gallery position, and re-evaluate which
    /// "&lt;"/"&gt;" buttons are usable in the new orientation.
    /// </summary>
    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null property name means that all properties changed, so it is treated like an
        // IsVertical change.
        if (e.PropertyName is not (nameof(NavigatorViewModel.IsVertical) or null))
        {
            return;
        }

        // Both axes are reset because the offset on the previously used axis would otherwise carry
        // over into the new layout.
        AssociatedObject.ScrollToHorizontalOffset(0);
        AssociatedObject.ScrollToVerticalOffset(0);
        UpdateButtons();
    }

    private void HookButtons()
    {
        // Reference comparison makes repeated calls idempotent, so the same button is never
        // subscribed twice.
        if (!ReferenceEquals(_hookedPrev, PrevButton))
        {
            if (_hookedPrev is not null)
            {
                _hookedPrev.Click -= OnScrollPrev;
            }

            _hookedPrev = PrevButton;
            if (_hookedPrev is not null)
            {
                _hookedPrev.Click += OnScrollPrev;
            }
        }

        if (!ReferenceEquals(_hookedNext, NextButton))
        {
            if (_hookedNext is not null)
            {
                _hookedNext.Click -= OnScrollNext;
            }

            _hookedNext = NextButton;
            if (_hookedNext is not null)
            {
                _hookedNext.Click += OnScrollNext;
            }
        }
    }

    private void UnhookButtons()
    {
        if (_hookedPrev is not null)
        {
            _hookedPrev.Click -= OnScrollPrev;
            _hookedPrev = null;
        }

        if (_hookedNext is not null)
        {
            _hookedNext.Click -= OnScrollNext;
            _hookedNext = null;
        }
    }

    private void OnScrollPrev(object sender, RoutedEventArgs e)
    {
        ScrollBy(-GetStep());
    }

    private void OnScrollNext(object sender, RoutedEventArgs e)
    {
        ScrollBy(GetStep());
    }

    private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // Delta is positive when the wheel turns away from the user; any magnitude counts as one
        // item, so a 240-delta notch still moves one step.
        var direction = e.Delta > 0 ? -1 : 1; // wheel-up = previous, wheel-down = next
        ScrollBy(direction * GetStep());
        // Marking the event handled stops the ScrollViewer from also applying its own wheel scroll
        // on top of this step.
        e.Handled = true; // don't let the gallery do its own item-by-item scrolling
    }

    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        UpdateButtons();
    }

    private void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        UpdateButtons();
    }

    private bool IsVerticalLayout => _viewModel?.IsVertical == true;

    private void ScrollBy(double delta)
    {
        if (IsVerticalLayout)
        {
            // The maximum is clamped at zero so a viewport larger than the extent yields [0, 0]
            // rather than a negative range that Math.Clamp would reject.
            var maxOffset = Math.Max(0d, AssociatedObject.ExtentHeight - AssociatedObject.ViewportHeight);
            AssociatedObject.ScrollToVerticalOffset(Math.Clamp(AssociatedObject.VerticalOffset + delta, 0d, maxOffset));
        }
        else
        {
            var maxOffset = Math.Max(0d, AssociatedObject.ExtentWidth - AssociatedObject.ViewportWidth);
            AssociatedObject.ScrollToHorizontalOffset(Math.Clamp(AssociatedObject.HorizontalOffset + delta, 0d, maxOffset));
        }
    }

    /// <summary>
    /// Step size is one realized gallery item's width (or height, when laid out vertically), or
    /// <see cref="FallbackStep"/> if no item is realized yet or its size is not yet known.
    /// </summary>
    private double GetStep()
    {
        var item = FindFirstGalleryItem(AssociatedObject);
        if (item is null)
        {
            return FallbackStep;
        }

        var itemSize = IsVerticalLayout ? item.ActualHeight : item.ActualWidth;
        // An item at 0 or 1 pixel has not been laid out yet; stepping by it would leave the
        // gallery apparently stuck.
        return itemSize > 1d ? itemSize : FallbackStep;
    }

    private void UpdateButtons()
    {
        var canPrev = CanScrollPrev();
        var canNext = CanScrollNext();

        if (PrevButton is not null)
        {
            PrevButton.IsEnabled = canPrev;
        }

        if (NextButton is not null)
        {
            NextButton.IsEnabled = canNext;
        }
    }

    private bool CanScrollPrev()
    {
        return IsVerticalLayout ? AssociatedObject.VerticalOffset > Epsilon : AssociatedObject.HorizontalOffset > Epsilon;
    }

    private bool CanScrollNext()
    {
        // Example: offset 400 + viewport 300 against an extent of 700.2 is not below 699.7, so the
        // end counts as reached despite the fractional remainder.
        return IsVerticalLayout
                   ? AssociatedObject.VerticalOffset + AssociatedObject.ViewportHeight < AssociatedObject.ExtentHeight - Epsilon
                   : AssociatedObject.HorizontalOffset + AssociatedObject.ViewportWidth < AssociatedObject.ExtentWidth - Epsilon;
    }

    /// <summary>
    /// Depth-first search for the first realized <see cref="GalleryItemControl"/> in the visual tree, used to
    /// measure one gallery item's size.
    /// </summary>
    private static GalleryItemControl? FindFirstGalleryItem(DependencyObject root)
    {
        // Returns on the first match in depth-first order, so with uniform item sizes any realized
        // item gives the same step.
        if (root is GalleryItemControl item)
        {
            return item;
        }

        var childCount = VisualTreeHelper.GetChildrenCount(root);
        for (var i = 0; i < childCount; i++)
        {
            var found = FindFirstGalleryItem(VisualTreeHelper.GetChild(root, i));
            if (found is not null)
            {
                return found;
            }
        }

        return null;
    }
}
