using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace caltaVan.Extensions;

/// <summary>
/// Shell window extensions, that allows the content to be placed on the
/// title bar part.
/// </summary>
public static class WindowExtensions
{    
    public static readonly DependencyProperty TitleLeftContentProperty;
    public static readonly DependencyProperty TitleRightContentProperty;
    public static readonly DependencyProperty TopContentProperty;
    public static readonly DependencyProperty BottomContentProperty;
    public static readonly DependencyProperty OverlayContentProperty;

    /// <summary>
    /// The getter-only command properties can only be assigned here. The attached properties must
    /// be registered before any XAML reads these fields.
    /// </summary>
    static WindowExtensions()
    {
        // The slots are typed UIElement, so plain strings or data objects cannot be assigned
        // without a wrapping element. The default is null, meaning the slot is empty.
        TitleLeftContentProperty = DependencyProperty.RegisterAttached(
            "TitleLeftContent",
            typeof(UIElement),
            typeof(WindowExtensions),
            new FrameworkPropertyMetadata(null));

        TitleRightContentProperty = DependencyProperty.RegisterAttached(
            "TitleRightContent",
            typeof(UIElement),
            typeof(WindowExtensions),
            new FrameworkPropertyMetadata(null));

        TopContentProperty = DependencyProperty.RegisterAttached(
            "TopContent",
            typeof(UIElement),
            typeof(WindowExtensions),
            new FrameworkPropertyMetadata(null));

        BottomContentProperty = DependencyProperty.RegisterAttached(
            "BottomContent",
            typeof(UIElement),
            typeof(WindowExtensions),
            new FrameworkPropertyMetadata(null));

        OverlayContentProperty = DependencyProperty.RegisterAttached(
            "OverlayContent",
            typeof(UIElement),
            typeof(WindowExtensions),
            new FrameworkPropertyMetadata(null));

        // Window commands take the window as their parameter. A null or unresolved parameter is
        // ignored instead of throwing.
        MinimizeWindowCommand = new RelayCommand<Window>(w =>
        {
            if (w is null) return;
            SystemCommands.MinimizeWindow(w);
        });
        MaximizeWindowCommand = new RelayCommand<Window>(w =>
        {
            if (w is null) return;
            SystemCommands.MaximizeWindow(w);
        });
        RestoreWindowCommand = new RelayCommand<Window>(w =>
        {
            if (w is null) return;
            SystemCommands.RestoreWindow(w);
        });
        CloseWindowCommand = new RelayCommand<Window>(w =>
        {
            if (w is null) return;
            SystemCommands.CloseWindow(w);
        });
    }


    /// <summary>
    /// These are shared by every window, so they hold no per-window state; the target arrives only
    /// as the parameter.
    /// </summary>
    public static ICommand MinimizeWindowCommand { get; }
    public static ICommand MaximizeWindowCommand { get; }
    public static ICommand RestoreWindowCommand { get; }
    public static ICommand CloseWindowCommand { get; }
    

    /// <summary>
    /// Sets the title bar left content on the element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="value">The left content.</param>
    public static void SetTitleLeftContent(DependencyObject element, UIElement value)
    {
        element.SetValue(TitleLeftContentProperty, value);
    }

    /// <summary>
    /// Gets the title bar left content on the element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>left content.</returns>
    public static UIElement GetTitleLeftContent(DependencyObject element)
    {
        // This returns null when no content was set, so callers must handle an empty slot.
        return (UIElement)element.GetValue(TitleLeftContentProperty);
    }

    /// <summary>
    /// Sets the title bar right content on the element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="value">The right content.</param>
    public static void SetTitleRightContent(DependencyObject element, UIElement value)
    {
        element.SetValue(TitleRightContentProperty, value);
    }

    /// <summary>
    /// Gets the title bar right content on the element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>right content.</returns>
    public static UIElement GetTitleRightContent(DependencyObject element)
    {
        return (UIElement)element.GetValue(TitleRightContentProperty);
    }

    /// <summary>
    /// Sets the top content on the element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="value">The top content.</param>
    public static void SetTopContent(this DependencyObject element, UIElement value)
    {
        element.SetValue(TopContentProperty, value);
    }

    /// <summary>
    /// Gets the top content on the element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>top content.</returns>
    public static UIElement GetTopContent(this DependencyObject element)
    {
        return (UIElement)element.GetValue(TopContentProperty);
    }

    /// <summary>
    /// Sets the bottom content on the element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="value">The bottom content.</param>
    public static void SetBottomContent(this DependencyObject element, UIElement value)
    {
        element.SetValue(BottomContentProperty, value);
    }

    /// <summary>
    /// Gets the bottom content on the element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <returns>bottom content.</returns>
    public static UIElement GetBottomContent(DependencyObject element)
    {
        return (UIElement)element.GetValue(BottomContentProperty);
    }

    /// <summary>
    /// The overlay content uses the same UIElement slot rules as the title bar, top and bottom
    /// content.
    /// </summary>
    public static void SetOverlayContent(DependencyObject element, UIElement value)
    {
        element.SetValue(OverlayContentProperty, value);
    }

    public static UIElement GetOverlayContent(DependencyObject element)
    {
        // This returns null unless overlay content has been set on this element.
        return (UIElement)element.GetValue(OverlayContentProperty);
    }
}
