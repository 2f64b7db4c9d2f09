using System.Windows;
using DevExpress.Xpf.Core;

namespace caltaVan.Core;

/// <summary>
/// Base class for WPF application objects. Forces the Win11Dark lightweight theme,
/// requires explicit shutdown and installs the shared resource lookup cache on the
/// application resources after construction and again on startup.
/// </summary>
public partial class WpfApp : Application
{
    /// <summary>
    /// Runs before the instance constructor assigns the theme name, so the lightweight setting is
    /// already in effect.
    /// </summary>
    static WpfApp()
    {
        // Opt in before any theme resources are resolved.
        CompatibilitySettings.UseLightweightThemes = true;
    }

    public WpfApp()
    {
        // Closing the last WPF window does not end the application; only an explicit Shutdown
        // does.
        ShutdownMode = ShutdownMode.OnExplicitShutdown;

        Resources.InvalidatesImplicitDataTemplateResources = false;

        // We always force our own theme.
        ApplicationThemeHelper.ApplicationThemeName = LightweightTheme.Win11Dark.Name;

        InitializeComponent();

        SharedResourceDictionary.InstallLookupCache(Resources);
    }

    protected override void OnStartup(StartupEventArgs e)
    {
        ApplicationThemeHelper.ApplicationThemeName = LightweightTheme.Win11Dark.Name;
        base.OnStartup(e);

        // Re-apply the cache in case dictionaries were merged after construction.
        SharedResourceDictionary.InstallLookupCache(Resources);
    }
}
