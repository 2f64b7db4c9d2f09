/*
 * Portfolio window that hosts the trade aggregator user control, with a disclaimer label docked at
 * the bottom that a feature flag shows or hides. The constructor builds the controls, limits the
 * toolbar, applies default colors, sets the caption and disclaimer, and then subscribes to the
 * portfolio manager's PropertyChanged. A change of current account refreshes the caption and the
 * disclaimer, and Dispose removes the subscription. Preference loading, saving and the settings
 * dialog are all passed to the hosted control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;

using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.OrdersPositions.NewUserControls;
using caltaVan.Entities;
using caltaVan.Forms;
using caltaVan.DataManager.Components;
using RalvoLio.DataClient;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.FeatureFlags;
using caltaVan.UI.Portfolio;
using RalvoLio.DataClient.FeatureFlags;
using RalvoLio.DataClient.Portfolio;

namespace caltaVan.UI.OrdersPositions
{
    public partial class TradeAggregatorForm : PortfolioExtensionForm
    {
        #region Interface
        /// <summary>
        /// Resolved by field initializers, which run before the constructor body, so
        /// GetWindowsCaption can use them during construction.
        /// </summary>
        private readonly PortfolioManager _portfolioManager = ServicesUtils.ServiceForView<PortfolioManager>();
        private readonly IFeatureFlagProvider _featureFlagProvider = ServicesUtils.ServiceForView<IFeatureFlagProvider>();

        /// <summary>
        /// Overwritten by initColors with the default colors for OrdersPositionColorsEnum.
        /// </summary>
        private List<SetupColor> _colorListPortfolio = new List<SetupColor>();

        /// <summary>
        /// Sets the default Window size
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(700, 250); }
        }

        public TradeAggregatorForm()
            : base(FormTypeEnum.TradeAggregatorForm)
        {
            Visible = false;

            InitializeComponent();

            // Only minimize, maximize and settings are shown on this window's toolbar.
            SetVisibleToolbarButtons(ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.Settings);

            initColors();
            ColorAllControls();

            Text = GetWindowsCaption();
            GetDisclaimer();
            // Subscribed last, once the caption and disclaimer are set. The handler is removed in
            // Dispose so the manager's event no longer refers to a disposed form.
            _portfolioManager.PropertyChanged += _portfolioManager_PropertyChanged;
        }

        private string GetWindowsCaption()
        {
            // With AccountMasked "XX12" the caption becomes "Trade Aggregator: XX12". A null
            // current account or a blank mask gives just "Trade Aggregator".
            return "Trade Aggregator" + (string.IsNullOrWhiteSpace(_portfolioManager.CurrentAccount?.AccountMasked) ? string.Empty : ": " + _portfolioManager.CurrentAccount?.AccountMasked);
        }

        /// <summary>
        /// It contains no await, so despite async it runs synchronously inside the constructor.
        /// </summary>
        private async void GetDisclaimer()
        {
            ulDisclaimer.Visible = _featureFlagProvider.IsEnabled(FeatureFlagOption.CryptocurrencyDisclaimer);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                _portfolioManager.PropertyChanged -= _portfolioManager_PropertyChanged;
            }

            base.Dispose(disposing);
        }
        #endregion Interface


        #region private methods

        private void _portfolioManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored; only a switch of current account changes the
            // caption and the disclaimer.
            if (e.PropertyName == nameof(PortfolioManager.CurrentAccount))
            {
                // PropertyChanged may be raised off the UI thread. BeginInvoke queues the caption
                // and disclaimer update for the UI thread without blocking the caller, and it
                // needs the window handle to exist; before that the update is applied directly.
                Action update = new Action(() =>
                {
                    Text = GetWindowsCaption();
                    ulDisclaimer.Visible = _featureFlagProvider.IsEnabled(FeatureFlagOption.CryptocurrencyDisclaimer);
                });
                if (IsHandleCreated)
                    BeginInvoke(update);
                else
                    update();
            }
        }
        private void OrderHistoryForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            tradeAggregator.Dispose();
        }

        private void ColorAllControls()
        {
            tradeAggregator.SetDefaultColors();
        }

        private void initColors()
        {
            this._colorListPortfolio = PortfolioUtil.GetDefaultColors(typeof(OrdersPositionColorsEnum));
        }

        protected override bool DoApplyPreferencesSettings(Settings settings)
        {
            return tradeAggregator.InternalApplyPreferencesSettings(settings);
        }

        protected override bool DoSavePreferencesSettings(Settings settings)
        {
            // Settings is passed by ref because the hosted control's method takes it that way.
            return tradeAggregator.InternalSavePreferencesSettings(ref settings);
        }

        public override void OnShowWindowSettings()
        {
            // Stops the preferences dialog from opening inside the Visual Studio designer.
            if (this.DesignMode)
            {
                return;
            }

            tradeAggregator.OpenPreferences();
        }

        protected override void OnGlobalOptionsUpdated()
        {
            // Only the caption is refreshed here; disclaimer visibility is rechecked only on
            // account changes.
            this.Text = GetWindowsCaption();
        }
        #endregion
    }
}
