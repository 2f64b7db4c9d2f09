/*
 * Declares ShowClearButton and PlaceHolder attached values for TextBox, with typed getters and
 * setters. Neither registers a change callback, so setting them only stores the value for styles
 * or templates to read; unlike PasswordBoxBehaviors, nothing is tracked or computed.
 */
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.Behaviors;

internal class TextBoxBehaviors
{
    public static readonly DependencyProperty ShowClearButtonProperty =
        DependencyProperty.RegisterAttached(
            "ShowClearButton",
            typeof(bool),
            typeof(TextBoxBehaviors),
            new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty PlaceHolderProperty =
        DependencyProperty.RegisterAttached(
            "PlaceHolder",
            typeof(string),
            typeof(TextBoxBehaviors),
            new FrameworkPropertyMetadata(string.Empty));

    public static void SetShowClearButton(TextBox element, bool value) => element.SetValue(ShowClearButtonProperty, value);

    public static bool GetShowClearButton(TextBox element) => (bool)element.GetValue(ShowClearButtonProperty);

    public static void SetPlaceHolder(TextBox element, string value) => element.SetValue(PlaceHolderProperty, value);

    public static string GetPlaceHolder(TextBox element) => (string)element.GetValue(PlaceHolderProperty);
}
