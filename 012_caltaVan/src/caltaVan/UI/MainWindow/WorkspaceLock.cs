/*
 * Attached bool that marks a floating workspace group as locked; it defaults to false, and nothing
 * in this class enforces it.
 */
using System.Windows;
using DevExpress.Xpf.Docking;

namespace caltaVan.UI.MainWindow
{
    /// <summary>Per-workspace Locked flag — stored on the DX <see cref="FloatGroup"/> host.</summary>
    public static class WorkspaceLock
    {
        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.RegisterAttached(
                "IsLocked",
                typeof(bool),
                typeof(WorkspaceLock),
                new PropertyMetadata(false));

        public static void SetIsLocked(FloatGroup group, bool value) =>
            group.SetValue(IsLockedProperty, value);

        /// <summary>
        /// A null group reads as unlocked, while SetIsLocked needs a non-null group.
        /// </summary>
        public static bool GetIsLocked(FloatGroup group) =>
            group is not null && (bool)group.GetValue(IsLockedProperty);
    }
}
