/*
 * Exposes placeholder, clear-button and has-password attached values for PasswordBox templates to
 * read. PasswordBox.Password raises no property change, so the first non-default set of
 * ShowClearButton or PlaceHolder subscribes to PasswordChanged once per box. From then on
 * HasPassword is kept equal to whether the password is non-empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.Behaviors;

/// <summary>
/// Shared attached properties for WPF <see cref="PasswordBox"/> controls.
/// </summary>
internal static class PasswordBoxBehaviors
{
    /// <summary>
    /// Private per-box flag marking that PasswordChanged is already subscribed, so later changes to
    /// either tracked property don't add a second handler.
    /// </summary>
    private static readonly DependencyProperty IsTrackingPasswordProperty =
        DependencyProperty.RegisterAttached(
            "IsTrackingPassword",
            typeof(bool),
            typeof(PasswordBoxBehaviors),
            new PropertyMetadata(false));

    /// <summary>
    /// The change callback fires only when the value differs from the old one, so a box that never
    /// moves ShowClearButton or PlaceHolder away from false or empty never gets HasPassword
    /// updates.
    /// </summary>
    public static readonly DependencyProperty ShowClearButtonProperty =
        DependencyProperty.RegisterAttached(
            "ShowClearButton",
            typeof(bool),
            typeof(PasswordBoxBehaviors),
            new FrameworkPropertyMetadata(false, OnTrackingRelatedPropertyChanged));

    public static readonly DependencyProperty PlaceHolderProperty =
        DependencyProperty.RegisterAttached(
            "PlaceHolder",
            typeof(string),
            typeof(PasswordBoxBehaviors),
            new FrameworkPropertyMetadata(string.Empty, OnTrackingRelatedPropertyChanged));

    /// <summary>
    /// Output value written by UpdateHasPassword; nothing in this class reads it back.
    /// </summary>
    public static readonly DependencyProperty HasPasswordProperty =
        DependencyProperty.RegisterAttached(
            "HasPassword",
            typeof(bool),
            typeof(PasswordBoxBehaviors),
            new FrameworkPropertyMetadata(false));

    public static void SetShowClearButton(PasswordBox element, bool value) => element.SetValue(ShowClearButtonProperty, value);

    public static bool GetShowClearButton(PasswordBox element) => (bool)element.GetValue(ShowClearButtonProperty);

    public static void SetPlaceHolder(PasswordBox element, string value) => element.SetValue(PlaceHolderProperty, value);

    public static string GetPlaceHolder(PasswordBox element) => (string)element.GetValue(PlaceHolderProperty);

    public static void SetHasPassword(PasswordBox element, bool value) => element.SetValue(HasPasswordProperty, value);

    public static bool GetHasPassword(PasswordBox element) => (bool)element.GetValue(HasPasswordProperty);

    private static void OnTrackingRelatedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is PasswordBox passwordBox)
        {
            EnsurePasswordTracking(passwordBox);
        }
    }

    private static void EnsurePasswordTracking(PasswordBox passwordBox)
    {
        if ((bool)passwordBox.GetValue(IsTrackingPasswordProperty))
        {
            return;
        }

        passwordBox.SetValue(IsTrackingPasswordProperty, true);
        passwordBox.PasswordChanged += OnPasswordChanged;
        // Syncs at once so a password already present before tracking began is reflected without
        // waiting for the next edit.
        UpdateHasPassword(passwordBox);
    }

    private static void OnPasswordChanged(object sender, RoutedEventArgs e)
    {
        if (sender is PasswordBox passwordBox)
        {
            UpdateHasPassword(passwordBox);
        }
    }

    private static void UpdateHasPassword(PasswordBox passwordBox)
    {
        // Typing one character gives length 1 and true; deleting it again gives 0 and false.
        SetHasPassword(passwordBox, passwordBox.Password.Length > 0);
    }
}
