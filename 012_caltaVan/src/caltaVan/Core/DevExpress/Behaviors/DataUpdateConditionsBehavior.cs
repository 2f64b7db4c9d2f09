using System.Windows;

namespace caltaVan.Core.DevExpress.Behaviors;

/// <summary>
/// Marks a grid column whose cells flash when their value rises or falls (the column model's
/// IsFlashEnabled).
/// </summary>
public static class DataUpdateConditionsBehavior
{
    public static readonly DependencyProperty EnableFlashProperty = DependencyProperty.RegisterAttached(
        "EnableFlash", typeof(bool), typeof(DataUpdateConditionsBehavior), new PropertyMetadata(false));

    public static bool GetEnableFlash(DependencyObject element) => (bool)element.GetValue(EnableFlashProperty);

    public static void SetEnableFlash(DependencyObject element, bool value) => element.SetValue(EnableFlashProperty, value);
}
