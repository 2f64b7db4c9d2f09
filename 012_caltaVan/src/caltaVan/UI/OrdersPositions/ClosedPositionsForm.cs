/*
 * Shows a closed-positions window: a docked closed-positions control with a disclaimer label along
 * the bottom. The constructor builds the controls, sets their colours, builds the caption from the
 * current account and sets the disclaimer's visibility from a feature flag. It then subscribes to
 * the portfolio manager, so an account change refreshes both the caption and the disclaimer.
 * Loading preferences, saving them and opening the settings window are all handed to the hosted
 * control. Dispose removes the subscription.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using caltaVan.Entities;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.OrdersPositions.NewUserControls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RalvoLio.DataClient.FeatureFlags;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.Models;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.FeatureFlags;
using caltaVan.UI.Portfolio;

namespace caltaVan.UI.OrdersPositions;

public partial class ClosedPositionsForm : PortfolioExtensionForm
{
    private readonly PortfolioManager _portfolioManager = ServicesUtils.ServiceForView<PortfolioManager>();
    private readonly IFeatureFlagProvider _featureFlagProvider = ServicesUtils.ServiceForView<IFeatureFlagProvider>();
    //Colors
    private List<SetupColor> _colorListPortfolio = new List<SetupColor>();

    public ClosedPositionsForm()
        : base(FormTypeEnum.ClosedPositionsForm)
     {
        // Kept hidden while the controls are built, coloured and captioned.
        Visible = false;
        InitializeComponent();
        SetVisibleToolbarButtons(ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.Settings);
        initColors();

        ColorAllControls();
        Text = GetWindowsCaption();
        GetDisclaimer();

        // Subscribed last, so the handler cannot fire before the label and caption it updates have
        // been set up; the matching unsubscribe is in Dispose.
        _portfolioManager.PropertyChanged += _portfolioManager_PropertyChanged;
    }
    public ClosedPositionsForm(bool isPaired)
        : this()
    {
        // Runs after the parameterless constructor, so the hosted control already exists; the flag
        // is stored on both the form and that control.
        IsPaired = isPaired;
        closedPositionsControl.IsPaired = isPaired;
    }
    private void _portfolioManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(_portfolioManager.CurrentAccount))
        {
            // PropertyChanged may be raised off the UI thread, so the caption and disclaimer are
            // updated through BeginInvoke rather than directly, once the window handle exists;
            // before that BeginInvoke would throw, so they are updated directly.
            Action update = () =>
            {
                this.Text = GetWindowsCaption();
                ulDisclaimer.Visible = _featureFlagProvider.IsEnabled(FeatureFlagOption.EnableZeroHash);
            };
            if (IsHandleCreated)
                BeginInvoke(update);
            else
                update();
        }
    }
    private void OpenOrdersForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        closedPositionsControl.Dispose();
    }

    private string GetWindowsCaption()
    {
        // Example: a masked account "***1234" gives "Closed Positions: ***1234"; with no current
        // account, or a null or blank mask, the caption is just "Closed Positions".
        return "Closed Positions" + (string.IsNullOrWhiteSpace(_portfolioManager.CurrentAccount?.AccountMasked) ? string.Empty : ": " + _portfolioManager.CurrentAccount?.AccountMasked);
    }

    private void GetDisclaimer()
    {
        // Uses the same flag check as the account-change handler, so both paths show the label
        // under the same rule.
        ulDisclaimer.Visible = _featureFlagProvider.IsEnabled(FeatureFlagOption.EnableZeroHash);
    }
    #region Colors

    private void ColorAllControls()
    {
        closedPositionsControl.SetDefaultColors();
    }

    private void initColors()
    {
        _colorListPortfolio = PortfolioUtil.GetDefaultColors(typeof(OrdersPositionColorsEnum));
    }
    #endregion
    #region Preferences

    protected override bool DoApplyPreferencesSettings(Settings settings)
    {
        return closedPositionsControl.InternalApplyPreferencesSettings(settings);
    }

    protected override bool DoSavePreferencesSettings(Settings settings)
    {
        // Only the success flag is returned; settings is passed by reference to the control, but
        // this method's caller sees no reassignment of it.
        return closedPositionsControl.InternalSavePreferencesSettings(ref settings);
    }

   
    public override void OnShowWindowSettings()
    {
        // Does nothing at design time.
        if (this.DesignMode) return;

        closedPositionsControl.OpenPreferences();
    }
    
    protected override void OnGlobalOptionsUpdated()
    {
        // Only the caption is rebuilt here; the disclaimer's visibility is left unchanged.
        Text = GetWindowsCaption();
    }
    #endregion
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
            // Unsubscribing stops the portfolio manager from keeping a handler that points at this
            // disposed form.
            _portfolioManager.PropertyChanged -= _portfolioManager_PropertyChanged;
        }
        base.Dispose(disposing);
    }
}
