using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using BaseUtils;
using DevExpress.Xpf.Core;
using caltaVan.UI.Util;

namespace caltaVan.UI.SplashScreen;

/// <summary>
/// Static helpers to show / close the WPF splash screen.
/// </summary>
public static class WpfSplash
{
    private static SplashScreenManager? _manager;

    /// <summary>
    /// Build and show a splash screen using the splash image from the application folder.
    /// Does nothing for developers (IsDeveloper true) or when one is already shown.
    /// </summary>
    public static void Show()
    {
        // The hotkey watch starts before every early return, developers included.
        SkipLayoutHotkey.StartWatching();

        if (ApplicationUtils.IsDeveloper) return;

        // Only one splash at a time; Close resets this so it can be shown again.
        if (_manager != null)
            return;

        string imagePath = Path.Combine(Global.ApplicationPath, "Images", "Logo", "SplashScreen.jpg");

        if (!File.Exists(imagePath))
        {
            Logging.Log(nameof(WpfSplash), $"A splash screen was not displayed because the file {imagePath} could not be found on target system.", string.Empty);
            return;
        }

        try
        {
            // The lambda runs later, on the splash screen's own thread.
            string capturedPath = imagePath;
            _manager = SplashScreenManager.Create(() => new DalmeTixSplashScreen(capturedPath));
            _manager.ShowOnStartup();
        }
        catch (Exception exc)
        {
            Logging.LogException(exc);
            // Cleared so a later Show can try again.
            _manager = null;
        }
    }

    /// <summary>Close any open splash screen.</summary>
    public static void Close()
    {
        try { SplashScreenManager.CloseAll(); }
        catch (Exception exc) { Logging.LogException(exc); }
        finally { _manager = null; }
    }
}
