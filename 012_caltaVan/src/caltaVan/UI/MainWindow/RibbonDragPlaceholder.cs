/*
 * Tags a LayoutPanel with the key of the ribbon component it previews during a drag. A panel
 * counts as a placeholder only while that attached key is non-blank.
 */
using System.Windows;
using DevExpress.Xpf.Docking;

namespace caltaVan.UI.MainWindow
{
    /// <summary>Marks a <see cref="LayoutPanel"/> as a drag preview created from the ribbon shelf.</summary>
    public static class RibbonDragPlaceholder
    {
        public static readonly DependencyProperty ComponentKeyProperty = DependencyProperty.RegisterAttached(
            "ComponentKey",
            typeof(string),
            typeof(RibbonDragPlaceholder),
            new PropertyMetadata(null));

        public static string? GetComponentKey(DependencyObject element) =>
            (string?)element.GetValue(ComponentKeyProperty);

        public static void SetComponentKey(DependencyObject element, string? value) =>
            element.SetValue(ComponentKeyProperty, value);

        /// <summary>
        /// Returns false for a null panel or for a key that is null, empty or whitespace.
        /// </summary>
        public static bool IsPlaceholder(LayoutPanel? panel) =>
            panel is not null && !string.IsNullOrWhiteSpace(GetComponentKey(panel));

        /// <summary>
        /// Removes the local value, so the key reverts to its null default and IsPlaceholder
        /// becomes false.
        /// </summary>
        public static void Clear(LayoutPanel panel) =>
            panel.ClearValue(ComponentKeyProperty);
    }
}
