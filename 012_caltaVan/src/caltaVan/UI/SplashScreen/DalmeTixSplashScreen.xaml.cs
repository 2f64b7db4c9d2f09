/*
 * Shows the WPF splash window: the constructor fills the version label, then, when the image file
 * exists, loads it and sizes both the image and the window to 70% of the picture's pixel size.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using BaseUtils;
using DevExpress.Xpf.Core;

namespace caltaVan.UI.SplashScreen;

public partial class DalmeTixSplashScreen : SplashScreenWindow
{
    private const double ZoomFactor = 0.7;

    public DalmeTixSplashScreen(string imagePath)
    {
        InitializeComponent();
        VersionLabel.Text = "Version " + BaseUtils.Version.ApplicationVersion.VersionForDisplay;
        LoadImage(imagePath);
    }

    private void LoadImage(string imagePath)
    {
        // A blank path or a missing file leaves the image empty and the window at its layout size.
        if (string.IsNullOrWhiteSpace(imagePath) || !File.Exists(imagePath))
            return;

        BitmapImage original = new();
        original.BeginInit();
        // OnLoad reads the whole file during EndInit so the file is not held open, and Freeze
        // makes the bitmap read-only and usable from any thread.
        original.CacheOption = BitmapCacheOption.OnLoad;
        original.UriSource = new Uri(imagePath, UriKind.Absolute);
        original.EndInit();
        original.Freeze();

        // Sizes are truncated and kept at least one pixel, e.g. 1000x600 gives 700x420.
        int newWidth  = Math.Max(1, (int)(original.PixelWidth  * ZoomFactor));
        int newHeight = Math.Max(1, (int)(original.PixelHeight * ZoomFactor));

        SplashImage.Source = original;
        SplashImage.Width  = newWidth;
        SplashImage.Height = newHeight;

        Width  = newWidth;
        // The window is six units taller than the image.
        Height = newHeight + 6;
    }
}
