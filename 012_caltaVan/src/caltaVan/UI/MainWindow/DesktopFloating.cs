/*
 * Two attached boolean properties, IsEnabled and IsRehosting, that can be stored on a DevExpress
 * DockLayoutManager. Both default to false.
 */
using System.Windows;
using DevExpress.Xpf.Docking;

namespace caltaVan.UI.MainWindow
{
    public static class DesktopFloating
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(DesktopFloating), new PropertyMetadata(false));

        public static readonly DependencyProperty IsRehostingProperty = DependencyProperty.RegisterAttached("IsRehosting", typeof(bool), typeof(DesktopFloating), new PropertyMetadata(false));

        public static void SetIsEnabled(DockLayoutManager manager, bool value) => manager.SetValue(IsEnabledProperty, value);

        /// <summary>
        /// A null manager reads as false instead of failing, so callers can test a possibly missing
        /// manager directly.
        /// </summary>
        public static bool GetIsEnabled(DockLayoutManager manager) => manager != null && (bool)manager.GetValue(IsEnabledProperty);

        public static void SetIsRehosting(DockLayoutManager manager, bool value) => manager.SetValue(IsRehostingProperty, value);

        public static bool GetIsRehosting(DockLayoutManager manager) => manager != null && (bool)manager.GetValue(IsRehostingProperty);
    }
}
