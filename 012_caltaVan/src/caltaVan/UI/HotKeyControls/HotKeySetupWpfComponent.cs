using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core;
using caltaVan.DataManager;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using System.Drawing;
using System.Windows;

namespace caltaVan.UI.HotKeyControls
{
    /// <summary>
    /// Hosts the hot key setup view; global hot keys are unregistered while the view is shown so
    /// key presses are captured by the editor, and registered again when it is hidden or closed.
    /// </summary>
    public class HotKeySetupWpfComponent : WpfComponent
    {
        protected sealed override System.Drawing.Size DefaultSize => new System.Drawing.Size(1000, 900);

        public HotKeySetupWpfComponent() : base("Hot Keys", FormTypeEnum.HotKeysForm, ToolbarButtons.MinimizeMaximize)
        {
            this.DisableUpdateSymbolTitle = true;
            this.Singleton = true;
        }

        public HotKeySetupViewModel HotKeySetupViewModel => ViewModel as HotKeySetupViewModel;

        public override CommunityToolkit.Mvvm.ComponentModel.ObservableObject CreateViewModel(IServiceProvider services)
        {
            return services.GetRequiredService<HotKeySetupViewModel>();
        }

        public override FrameworkElement CreateView(IServiceProvider services)
        {
            return new HotKeySetupView
            {
                Focusable = true
            };
        }

        protected override void OnWpfViewHostInitialized()
        {
            base.OnWpfViewHostInitialized();

            // MainForm can be null, so unregistering is skipped when there is no main form.
            if (DataManager.DataManager.MainForm != null)
            {
                DataManager.DataManager.MainForm.UnRegisterHotkeys();
            }

            if (this.HotKeySetupViewModel is not null)
            {
                this.HotKeySetupViewModel.RequestClose += this.OnRequestClose;
                this.HotKeySetupViewModel.Persisted += this.OnPersisted;
            }

            // Refresh on show matters because Singleton keeps one instance that is hidden on close
            // and reused.
            this.VisibleChanged += this.OnVisibleChanged;
        }

        /// <summary>
        /// Unhooks the same handlers attached at initialization so the view model does not keep
        /// this host alive, and turns the global hot keys back on.
        /// </summary>
        protected override void OnDisposed()
        {
            if (this.HotKeySetupViewModel is not null)
            {
                this.HotKeySetupViewModel.RequestClose -= this.OnRequestClose;
                this.HotKeySetupViewModel.Persisted -= this.OnPersisted;
            }

            this.VisibleChanged -= this.OnVisibleChanged;
            RegisterGlobalHotKeysAgain();
            base.OnDisposed();
        }

        /// <summary>
        /// Turns the global hot keys back on, only while the main form still has its window, which
        /// they are registered to.
        /// </summary>
        private static void RegisterGlobalHotKeysAgain()
        {
            if (DataManager.DataManager.MainForm is { IsHandleCreated: true } mainForm)
                mainForm.RegisterGlobalHotKeys();
        }

        public void FreshLoad()
        {
            this.HotKeySetupViewModel?.FreshLoad();
        }

        /// <summary>
        /// Hides instead of closing, so the singleton instance and its view model survive for the
        /// next show.
        /// </summary>
        private void OnRequestClose()
        {
            this.Visible = false;
        }

        /// <summary>
        /// A save registers the global hot keys again from the saved file; while the window stays
        /// shown (Apply) they are switched off again, so the editor keeps capturing their keys.
        /// </summary>
        private void OnPersisted()
        {
            if (this.Visible)
                DataManager.DataManager.MainForm?.UnRegisterHotkeys();
        }

        private void OnVisibleChanged(object? sender, EventArgs e)
        {
            if (!this.Visible)
            {
                RegisterGlobalHotKeysAgain();
                return;
            }

            DataManager.DataManager.MainForm?.UnRegisterHotkeys();

            // Deferred so the reload runs after the visibility change has finished; the window may
            // be hidden or disposed by then, hence the recheck.
            this.BeginInvoke(() =>
            {
                if (this.Visible && !this.IsDisposed)
                {
                    this.FreshLoad();
                }
            });
        }
    }
}
