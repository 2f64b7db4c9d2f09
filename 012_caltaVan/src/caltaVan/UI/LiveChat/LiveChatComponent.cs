/*
 * Hosts a WebView2 browser in a singleton WinForms window and points it at the chat address that
 * LiveChatViewModel builds from the session token. The constructor starts the browser engine's
 * set-up and keeps that task. OnLoad docks the browser into the content panel, and InitializeChat
 * awaits the stored task before it navigates. In design mode neither the browser nor the view
 * model is created.
 */
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseUtils;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace caltaVan.UI.LiveChat
{
    public class LiveChatComponent : PreCreatedLayoutForm
    {
        private const string Support = $"https://portal.example/support";

        private readonly WebView2 _webView;

        private readonly Task _coreWebViewInit;

        public LiveChatComponent() : base(FormTypeEnum.LiveChat)
        {
            Singleton = true;
            Visible = false;

            InitializeComponent();

            if (!DesignMode)
            {
                ViewModel = new LiveChatViewModel();

                _webView = new Microsoft.Web.WebView2.WinForms.WebView2()
                {
                    Dock = DockStyle.Fill
                };
                // Started once here and stored, so every later InitializeChat awaits the same
                // set-up; if set-up fails, each of those calls logs the failure and shows the
                // error message.
                _coreWebViewInit = InitializeCoreWebView();
            }
        }

        /// <summary>
        /// Browser profile and cache folder under the user's roaming application data; the path is
        /// recomputed on each read.
        /// </summary>
        private static string CacheFolderPath =>
            Path.Combine
            (
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"ExampleBroker\LiveChatView"
            );

        private async Task InitializeCoreWebView()
        {
            var environment =
                await CoreWebView2Environment.CreateAsync(userDataFolder: CacheFolderPath);

            await _webView.EnsureCoreWebView2Async(environment);

            // Turns off the browser's shortcut keys and its right-click menu inside the chat page.
            _webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            _webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            // Runs on every page's DOM load and injects a style that hides scrollbars; the
            // script's result is not awaited.
            _webView.CoreWebView2.DOMContentLoaded += (sender, args) =>
            {
                _webView.CoreWebView2.ExecuteScriptAsync
                (
                @"
                        var style = document.createElement('style');
                        style.type = 'text/css';
                        style.innerHTML = '::-webkit-scrollbar { display: none; }';
                        document.head.appendChild(style);
                        "
                );
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _contentPanel?.Controls.Add(_webView);
        }

        public LiveChatViewModel ViewModel { get; }

        public async void InitializeChat()
        {
            // The null check comes first, so in design mode, where ViewModel is also unset, Token
            // is never read; an empty token skips navigation.
            if (_webView == null || ViewModel.Token.IsNullOrEmpty()) return;

            try
            {
                await _coreWebViewInit;

                // Leaves the page alone when it already shows the bare support address, which has
                // no query string.
                if (_webView.Source?.AbsoluteUri == Support) return;

                _webView.Source = new Uri(ViewModel.ChatUrl);
            }
            catch (Exception e)
            {
                Logging.Log("Live Chat", "WebView", $"Exception: {e.Message}", true);
                MessageBox.Show("Error initializing live chat.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private Panel _contentPanel;

        private void InitializeComponent()
        {
            _contentPanel = new Panel();
            BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            BaseForm_Fill_Panel.SuspendLayout();
            ultraToolbarsManager.BeginInit();
            SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            BaseForm_Fill_Panel.ClientArea.Controls.Add(_contentPanel);
            // 
            // BaseForm_Fill_Panel
            // 
            BaseForm_Fill_Panel.Size = new System.Drawing.Size(480, 720);
            // 
            // ultraToolbarsManager.MenuSettings
            // 
            ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.True;
            // 
            // _contentPanel
            // 
            _contentPanel.Dock = DockStyle.Fill;
            _contentPanel.Location = new System.Drawing.Point(0, 0);
            _contentPanel.Name = "_contentPanel";
            _contentPanel.TabIndex = 304;
            // 
            // LiveChatComponent
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "LiveChatComponent";
            Text = "Live Chat";
            WindowLocation = new System.Drawing.Point(15, 15);
            MinimumSize = new System.Drawing.Size(480, 690);
            MaximumSize = new System.Drawing.Size(640, 1080);
            BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            BaseForm_Fill_Panel.ClientArea.PerformLayout();
            BaseForm_Fill_Panel.ResumeLayout(false);
            ultraToolbarsManager.EndInit();
            ResumeLayout(false);

        }

    }
}
