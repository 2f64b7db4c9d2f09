/*
 * Code-behind for a control whose appearance popup is opened and closed through the
 * EditAppearanceButton toggle. While the popup is open, it hooks left-button presses on the host
 * window or root visual and closes the popup when a press lands outside the toggle button within
 * this control's own presentation source. Escape also closes it. Closing unchecks the toggle
 * rather than setting the popup's IsOpen. The hook is removed when the popup closes or the control
 * unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Editors;

namespace caltaVan.UI.HotKeyControls;

public partial class HotKeyButtonOptionsView : UserControl
{
    /// <summary>
    /// Element that carries the outside-click handler while the popup is open; null when nothing is
    /// hooked.
    /// </summary>
    private UIElement? _outsideClickRoot;

    public HotKeyButtonOptionsView()
    {
        InitializeComponent();
        AppearancePopup.CustomPopupPlacementCallback = PlaceAppearancePopup;
        Unloaded += OnUnloaded;
    }

    /// <summary>
    /// Right-aligns the popup with the toolbar button and places its top 4 px below the button.
    /// </summary>
    private static CustomPopupPlacement[] PlaceAppearancePopup(Size popupSize, Size targetSize, Point offset)
    {
        const double topBelowButton = 4;
        // For example, with a 100 px wide button and a 250 px wide popup, x is -150, which lines
        // the right edges up. With a 28 px tall button, y is 32.
        var x = targetSize.Width - popupSize.Width;
        var y = targetSize.Height + topBelowButton;
        return new[]
        {
            new CustomPopupPlacement(new Point(x, y), PopupPrimaryAxis.Horizontal)
        };
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        // Escape is consumed only when the popup is open; otherwise it continues as usual.
        if (e.Key == Key.Escape && AppearancePopup.IsOpen)
        {
            CloseAppearancePopup();
            e.Handled = true;
            return;
        }

        base.OnPreviewKeyDown(e);
    }

    private void AppearancePopup_OnOpened(object? sender, EventArgs e)
    {
        SubscribeOutsideClick();
    }

    private void AppearancePopup_OnClosed(object? sender, EventArgs e)
    {
        UnsubscribeOutsideClick();
    }

    private void OnUnloaded(object? sender, RoutedEventArgs e)
    {
        UnsubscribeOutsideClick();
    }

    private void SubscribeOutsideClick()
    {
        // Removing any earlier hook first keeps repeated Opened events from attaching the handler
        // twice.
        UnsubscribeOutsideClick();
        // Falls back to the presentation source's root visual when the control is not inside a WPF
        // Window.
        _outsideClickRoot = Window.GetWindow(this) as UIElement
            ?? PresentationSource.FromVisual(this)?.RootVisual as UIElement;
        if (_outsideClickRoot == null)
            return;

        _outsideClickRoot.PreviewMouseLeftButtonDown += OnOutsidePreviewMouseLeftButtonDown;
    }

    private void UnsubscribeOutsideClick()
    {
        if (_outsideClickRoot == null)
            return;

        _outsideClickRoot.PreviewMouseLeftButtonDown -= OnOutsidePreviewMouseLeftButtonDown;
        _outsideClickRoot = null;
    }

    private void OnOutsidePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (!AppearancePopup.IsOpen || e.OriginalSource is not DependencyObject source)
            return;

        // Presses on the toggle button are left to the button itself, which closes the popup by
        // unchecking.
        if (IsInside(EditAppearanceButton, source))
            return;

        var sourcePresentationSource = GetPresentationSource(source);
        var controlPresentationSource = PresentationSource.FromVisual(this);
        if (sourcePresentationSource != null && controlPresentationSource != null
            && !ReferenceEquals(sourcePresentationSource, controlPresentationSource))
        {
            // Popup content can live outside this visual tree but still belongs
            // to our popup, so we must not close it on popup clicks.
            return;
        }

        CloseAppearancePopup();
    }

    private void CloseAppearancePopup()
    {
        EditAppearanceButton.IsChecked = false;
    }

    private static bool IsInside(FrameworkElement root, DependencyObject source)
    {
        if (ReferenceEquals(root, source))
            return true;

        try
        {
            // IsAncestorOf can throw InvalidOperationException; here that counts as not inside.
            return root.IsAncestorOf(source);
        }
        catch (InvalidOperationException)
        {
            return false;
        }
    }

    private static PresentationSource? GetPresentationSource(DependencyObject source)
    {
        // Elements that are not Visuals are resolved through FromDependencyObject instead.
        if (source is not Visual visual)
            return PresentationSource.FromDependencyObject(source);

        return PresentationSource.FromVisual(visual);
    }

    private void LabelColorSwatch_OnClick(object sender, MouseButtonEventArgs e)
    {
        // Opens the label color editor's own popup and marks the click handled.
        LabelColorEdit.ShowPopup();
        e.Handled = true;
    }

    private void ButtonColorSwatch_OnClick(object sender, MouseButtonEventArgs e)
    {
        // Does the same for the button color editor.
        ButtonColorEdit.ShowPopup();
        e.Handled = true;
    }
}
