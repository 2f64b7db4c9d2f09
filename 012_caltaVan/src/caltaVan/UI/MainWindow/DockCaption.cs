/*
 * An attached property that links any dependency object to a ContextHost. For a null item, the
 * setter does nothing and the getter returns null.
 */
using System.Windows;
using caltaVan.Context;

namespace caltaVan.UI.MainWindow
{
    public static class DockCaption
    {
        public static readonly DependencyProperty HostProperty = DependencyProperty.RegisterAttached("Host", typeof(ContextHost), typeof(DockCaption), new PropertyMetadata((PropertyChangedCallback)null));
        public static void SetHost(DependencyObject item, ContextHost value) => item?.SetValue(HostProperty, value);
        public static ContextHost GetHost(DependencyObject item) => (ContextHost)item?.GetValue(HostProperty);
    }
}
