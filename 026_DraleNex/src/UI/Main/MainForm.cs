using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using caltaVan.UI.Connection;
using caltaVan.UI.Main;
using caltaVan.UI.SplashScreen;

namespace DraleNex.UI.Main
{
    /// <summary>
    /// The program's main window. The splash screen it is given stays up until the window is first
    /// shown; then the login window comes up.
    /// </summary>
    public class MainForm : BaseMain
    {
        public const string ApplicationTitle = "DalmeTix";

        public MainForm(SplashScreenForm splashScreen) : base(splashScreen)
        {
            Title = ApplicationTitle;
            Name = nameof(MainForm);
            StartPosition = FormStartPosition.CenterScreen;
            IsMdiContainer = !caltaVan.DataManager.DataManager.IsFloatingWindows;
        }

        protected override Size DefaultSize => new(1280, 800);

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ServicesProvider.Services?.GetService<ConnectionWindowHost>()?.Show(null);
        }
    }
}
