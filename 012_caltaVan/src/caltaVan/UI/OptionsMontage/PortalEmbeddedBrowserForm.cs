/*
 * Keeps one shared embedded browser window for portal pages and points it at whichever absolute
 * URL is requested next. ShowForUrl checks the URL, creates or reuses the static instance under a
 * lock, shows it, and then calls ApplyReuseNavigation. ApplyReuseNavigation updates the title and
 * view model and passes the URI to LoadUrl. The WebView2 core is set up asynchronously from
 * OnLoad. Until that finishes, LoadUrl only records the latest URI in _pendingUri, and
 * InitializeCoreWebView loads it once the core is ready. Disposing the window clears the shared
 * reference, so the next request builds a fresh window.
 */
#nullable enable
using System;
using System.ComponentModel;
using System.IO;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Forms.Integration;
using Microsoft.Web.WebView2.Core;
using caltaVan.Core;
using caltaVan.DataManager;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Main;
namespace caltaVan.UI.OptionsMontage {
    public sealed class PortalEmbeddedBrowserForm : OnDemandLayoutForm {
        /// <summary>
        /// Guards every read and write of _sharedInstance, both in ShowForUrl and in the Disposed
        /// handler.
        /// </summary>
        private static readonly object PortalInstanceLock = new object();

        private static PortalEmbeddedBrowserForm? _sharedInstance;
        private string _navigateUrl;
        private ElementHost? _elementHost;
        private Microsoft.Web.WebView2.WinForms.WebView2? _webView;
        private PortalWebNavigateViewModel? _navModel;
        /// <summary>
        /// Becomes true only after InitializeCoreWebView finishes; until then LoadUrl buffers
        /// rather than navigates.
        /// </summary>
        private bool _coreWebViewReady;
        /// <summary>
        /// Holds a single URI, so if several requests arrive before the core is ready, only the
        /// last one is loaded.
        /// </summary>
        private Uri? _pendingUri;
        private System.ComponentModel.IContainer? components;
        private System.Windows.Forms.Panel _contentPanel;

        public PortalEmbeddedBrowserForm(string navigateUrl, string windowTitle) : base(FormTypeEnum.PortalEmbeddedBrowser) {
            _navigateUrl = navigateUrl ?? throw new ArgumentNullException(nameof(navigateUrl));

            Singleton = true;
            InitializeComponent();
            Text = string.IsNullOrWhiteSpace(windowTitle) ? "Options education" : windowTitle;
            _navModel = new PortalWebNavigateViewModel(_navigateUrl);
            // The browser control is created only at runtime; when _webView stays null, LoadUrl
            // returns without doing anything.
            if (!DesignMode) {
                _webView = new Microsoft.Web.WebView2.WinForms.WebView2 {
                    Dock = System.Windows.Forms.DockStyle.Fill
                };
            }
            MarkLayoutOpenVisible();
            Disposed += OnSharedInstanceDisposed;
        }
        private void OnSharedInstanceDisposed(object? sender, EventArgs e) {
            Disposed -= OnSharedInstanceDisposed;
            lock (PortalInstanceLock) {
                // The identity check stops an older, disposed window from clearing a newer
                // instance that has already replaced it.
                if (ReferenceEquals(_sharedInstance, this)) {
                    _sharedInstance = null;
                }
            }
        }
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if (this.IsRunningInDesigner()) {
                return;
            }

            // Started without awaiting it: the control is added to the panel straight away, and
            // navigation waits in _pendingUri until the environment and core are ready.
            InitializeCoreWebView();

            _contentPanel.Controls.Add(_webView);
        }
        private static string CacheFolderPath {
            get {
                // The WebView2 user data folder sits under roaming application data, so cache and
                // profile data persist between runs.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"RalvoLio\LiveChatView");
            }
        }
        private async Task InitializeCoreWebView() {
            // A null browser executable folder selects the installed WebView2 runtime, and the
            // cache path becomes the user data folder.
            CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(null, CacheFolderPath);
            await _webView!.EnsureCoreWebView2Async(environment);
            _webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            _webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            _coreWebViewReady = true;
            // Clears _pendingUri before calling LoadUrl, which now navigates directly because
            // _coreWebViewReady is already true.
            if (_pendingUri is not null) {
                Uri pending = _pendingUri;
                _pendingUri = null;
                LoadUrl(pending);
            }
        }

        /// <summary>
        /// Shows a single portal browser window and reuses it for subsequent opens.
        /// </summary>
        /// <param name="navigateUrl">Absolute URL to load.</param>
        /// <param name="windowTitle">Window title while reusing the same embedded browser instance.</param>
        /// <param name="owner">Owner window used the first time the embedded window is shown.</param>
        public static void ShowForUrl(string navigateUrl, string windowTitle, System.Windows.Forms.IWin32Window? owner) {
            PortalEmbeddedBrowserForm form;
            // Relative or malformed URLs are logged and return early, so no window is created or
            // shown.
            if (!Uri.TryCreate(navigateUrl, UriKind.Absolute, out Uri? uri)) {
                BaseUtils.Logging.Log("Portal", "ShowForUrl", "Invalid URL, not opening: " + navigateUrl, true);
                return;
            }

            lock (PortalInstanceLock) {
                // A window is created only when none exists or the previous one was disposed;
                // otherwise the existing window is reused and navigated to the new URL.
                if (_sharedInstance is null || _sharedInstance.IsDisposed) {
                    _sharedInstance = new PortalEmbeddedBrowserForm(navigateUrl, windowTitle);
                }

                form = _sharedInstance;
            }

            ShowExisting(form, owner);
            // Once the form has a handle, BeginInvoke posts the navigation to the form's UI
            // thread. Before a handle exists, the call runs inline, and LoadUrl stores the URI as
            // pending because the core cannot be ready yet.
            if (form.IsHandleCreated) {
                form.BeginInvoke(new Action(() => {
                    form.ApplyReuseNavigation(navigateUrl, windowTitle);
                }));
                return;
            }

            form.ApplyReuseNavigation(navigateUrl, windowTitle);
        }
        private static void ShowExisting(PortalEmbeddedBrowserForm form, System.Windows.Forms.IWin32Window? owner) {
            // When the main form is a BaseMain, the window is registered in its
            // OnDemandLayoutForms list once, not twice, and shown through ForceBringToFront;
            // otherwise it is shown normally with the given owner.
            if (DataManager.DataManager.MainForm is BaseMain bm) {
                if (!bm.OnDemandLayoutForms.Contains(form)) {
                    bm.OnDemandLayoutForms.Add(form);
                }

                form.Visible = false;
                form.ForceBringToFront();
            }
            else {
                form.Show(owner);
                form.BringToFront();
            }
        }

        private void ApplyReuseNavigation(string navigateUrl, string windowTitle) {
            if (!Uri.TryCreate(navigateUrl, UriKind.Absolute, out var uri)) {
                return;
            }

            _navigateUrl = navigateUrl;
            // A blank title leaves the current window title as it is.
            if (!string.IsNullOrWhiteSpace(windowTitle)) {
                Text = windowTitle;
            }

            if (_navModel is not null) {
                _navModel.ChatUrl = navigateUrl;
            }

            LoadUrl(uri);
        }

        public void LoadUrl(Uri uri) {
            if (_webView is null) {
                return;
            }

            // Navigation waits until CoreWebView2 is ready with the custom environment.
            if (!_coreWebViewReady) {
                _pendingUri = uri;
                return;
            }

            try {
                // Only LocalPath is compared, so a URL whose path matches the current Source is
                // not reloaded, even if its host or query differs.
                if (_webView.Source?.LocalPath == uri.LocalPath) {
                    return;
                }
                _webView.Source = uri;
            } catch (System.Exception Ex) {
                BaseUtils.Logging.Log("Option Education", "WebView", "Exception: " + Ex.Message, true);
                System.Windows.Forms.MessageBox.Show("Invalid Url/Session.");
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private sealed class PortalWebNavigateViewModel : INotifyPropertyChanged {
            private string _chatUrl;
            public PortalWebNavigateViewModel(string initialUrl) {
                _chatUrl = initialUrl;
            }
            public string ChatUrl {
                get => _chatUrl;
                set {
                    // PropertyChanged fires only when the URL string actually changes.
                    if (_chatUrl == value)
                        return;
                    _chatUrl = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ChatUrl)));
                }
            }

            public event PropertyChangedEventHandler? PropertyChanged;
        }
        /// <summary>
        /// Builds the fill-docked panel that receives the WebView in OnLoad, restricts the toolbar
        /// to top docking, and limits the window to between 480x690 and 640x1080.
        /// </summary>
        private void InitializeComponent()
        {
            _contentPanel = new System.Windows.Forms.Panel();
            BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            BaseForm_Fill_Panel.ClientArea.Controls.Add(this._contentPanel);
            BaseForm_Fill_Panel.Size = new System.Drawing.Size(480, 720);
            // 
            // ultraToolbarsManager
            // 
            ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _contentPanel
            // 
            this._contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._contentPanel.Location = new System.Drawing.Point(0, 0);
            this._contentPanel.Name = "_contentPanel";
            this._contentPanel.TabIndex = 304;
            // 
            // PortalEmbeddedBrowserForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "PortalEmbeddedBrowserForm";
            Text = "Live Chat";
            WindowLocation = new System.Drawing.Point(15, 15);
            MinimumSize = new System.Drawing.Size(480, 690);
            MaximumSize = new System.Drawing.Size(640, 1080);
            BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            BaseForm_Fill_Panel.ClientArea.PerformLayout();
            BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            ResumeLayout(false);

        }
    }
}
#nullable restore
