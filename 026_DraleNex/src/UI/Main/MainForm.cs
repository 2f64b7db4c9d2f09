using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.Components;
using caltaVan.Core;
using caltaVan.UI.Connection;
using caltaVan.UI.ConnectionInfo;
using caltaVan.UI.Main;
using caltaVan.UI.SplashScreen;

namespace DraleNex.UI.Main
{
    /// <summary>
    /// The program's main window, with the toolbar that opens the windows and the status bar that
    /// holds the connection indicator (its popup shows the line's figures). The splash screen it is
    /// given stays up until the window is first shown; then the WPF shell (when the settings ask for
    /// it) and the login window come up, and each logon is handed to the window.
    /// </summary>
    public class MainForm : BaseMain
    {
        public const string ApplicationTitle = "DalmeTix";

        private readonly UltraToolbarsManager _toolbarsManager = new();
        private readonly UltraStatusBar _statusBar = new() { Dock = DockStyle.Bottom };
        private System.Windows.Window _shell;
        private bool _shellClosed;

        public MainForm(SplashScreenForm splashScreen) : base(splashScreen)
        {
            Title = ApplicationTitle;
            Name = nameof(MainForm);
            StartPosition = FormStartPosition.CenterScreen;
            IsMdiContainer = !caltaVan.DataManager.DataManager.IsFloatingWindows;

            ((ISupportInitialize)_toolbarsManager).BeginInit();
            _toolbarsManager.DockWithinContainer = this;
            Controls.Add(new UltraToolbarsDockArea { Dock = DockStyle.Top, DockedPosition = DockedPosition.Top, ToolbarsManager = _toolbarsManager });
            AddToolbarTools(_toolbarsManager, ServicesProvider.Services.GetRequiredService<IComponentsForToolbarService>());
            ((ISupportInitialize)_toolbarsManager).EndInit();
            Controls.Add(_statusBar);
        }

        public override UltraToolbarsManager ToolbarsManager => _toolbarsManager;

        protected override Size DefaultSize => new(1280, 800);

        /// <summary>
        /// The connection indicator goes into the status bar, as the WPF shell hosts it in its own;
        /// its popup is owned by this window, whose handle exists from here on.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var connectionInfo = ServicesProvider.Services.GetRequiredService<IConnectionInfoService>();
            var connectionInfoHost = ServicesProvider.Services.GetRequiredService<IConnectionInfoHostFactory>().CreateWinFormsHost(_statusBar, this);
            connectionInfoHost.Attach(connectionInfo);
            Disposed += (_, _) =>
            {
                connectionInfoHost.Dispose();
                connectionInfo.Dispose();
            };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var services = ServicesProvider.Services;

            if (services?.GetService<IShellPreferencesProvider>()?.ShowOnStartup == true)
                ShowShell();

            // Made before the logon, so that it holds the system messages from the logon on.
            services?.GetService<caltaVan.SystemMessage.SystemMessagesForm>();
            services?.GetService<ConnectionWindowHost>()?.Show(_shell);

            if (services?.GetService<SubscriptionManager>() is { } subscriptionManager)
            {
                subscriptionManager.ConnectedEvent += (_, _) => BeginInvoke(() => OnLoggedOn(subscriptionManager.IsBackOffice));
            }
        }

        /// <summary>
        /// Shows the WPF shell (at the start when the settings ask for it, and from the developer
        /// entry "WPF Main") and brings it forward. There is one shell for the session: once closed,
        /// it is not shown again.
        /// </summary>
        public override void ShowShell()
        {
            if (_shell == null && !_shellClosed)
            {
                _shell = ServicesProvider.Services?.GetService<caltaVan.UI.MainWindow.MainWindow>();
                if (_shell != null)
                {
                    _shell.Closed += (_, _) => (_shell, _shellClosed) = (null, true);
                    // A modeless WPF window in the WinForms message loop gets its keys only through this.
                    System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(_shell);
                    // The shell is the Application.MainWindow its parts look for, also when the (hidden) login window was made first.
                    System.Windows.Application.Current.MainWindow = _shell;
                }
            }
            _shell?.Show();
            _shell?.Activate();
        }

        /// <summary>
        /// This window asks "Save Current Layout?" once for both; unless that is cancelled, the WPF
        /// shell then closes and saves its layout as answered.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel) _shell?.Close();
        }
    }
}
