using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.PortfolioWatch.Views;
using RalvoLio.Controls;

namespace caltaVan.UI.OrdersPositions.NewUserControls
{
    /// <summary>
    /// Base of the Portfolio windows' grids: shows its <see cref="PortfolioPane{TPane}"/> in
    /// Portfolio Watch's grid (<see cref="WatchGridView"/>), which is made once the control's handle
    /// exists.
    /// </summary>
    public abstract class PortfolioPaneUserControl<TPane> : UserControl where TPane : IDisposable
    {
        private PortfolioPane<TPane> _pane;
        // The grid's host (typed as a Control so that the control loads no WPF type before it has a
        // handle).
        private Control _host;

        protected PortfolioPaneUserControl(PortfolioPane<TPane> pane) => _pane = pane;

        /// <summary>The pane shown.</summary>
        public TPane Pane => _pane.Pane;

        /// <summary>Shows <paramref name="pane"/> in place of the one shown, which is disposed.</summary>
        protected void ShowPane(PortfolioPane<TPane> pane)
        {
            _pane.Dispose();
            _pane = pane;
            if (_host != null) ShowInGrid();
        }

        public void SetDefaultColors()
        {
            BackColor = GlobalOptions.GridRowColor;
            ForeColor = GlobalOptions.ControlForeColor;
        }

        public bool InternalApplyPreferencesSettings(Settings settings)
        {
            _pane.ApplySettings(settings);
            return true;
        }

        public bool InternalSavePreferencesSettings(ref Settings settings)
        {
            _pane.SaveSettings(settings);
            return true;
        }

        /// <summary>The window's Settings button: the pane's column editing.</summary>
        public void OpenPreferences() => _pane.EditColumns();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (_host != null) return;
            _host = new ElementHost { Dock = DockStyle.Fill };
            Controls.Add(_host);
            ShowInGrid();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowInGrid() => ((ElementHost)_host).Child = new WatchGridView { DataContext = Pane };

        protected override void Dispose(bool disposing)
        {
            if (disposing) _pane.Dispose();
            base.Dispose(disposing);
        }
    }
}
