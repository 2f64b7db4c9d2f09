/*
 * Hosts the open positions grid in a portfolio window that can be paired or unpaired, with a
 * feature-flagged disclaimer docked below. The caption joins the pairing prefix, the title and the
 * current account's masked number. It is rebuilt after an account change, after settings are
 * applied and after global options change. Activating a grid row passes that position's symbol to
 * the window's link group. Saved preferences store the pairing flag next to the grid's own
 * settings, so a restored layout brings back a paired window.
 */
using Infragistics.Win.Misc;
using caltaVan.Entities;
using caltaVan.Forms;
using caltaVan.UI.OrdersPositions.NewUserControls;
using ServicesUtils = caltaVan.ServicesUtils;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using RalvoLio.DataClient.FeatureFlags;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.FeatureFlags;
using caltaVan.UI.Portfolio;
using caltaVan.UI.Enums;
using caltaVan.UI.PortfolioWatch.Models;
using caltaVan.UI.PortfolioWatch.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.UI.OrdersPositions;

public class OpenPositionsForm : PortfolioExtensionForm
{
    private IContainer components;

    private NewOpenPositionsUserControl openPositionsControl;

    private UltraLabel ulDisclaimer;

    private readonly PortfolioManager _portfolioManager = ServicesUtils.ServiceForView<PortfolioManager>();

    private readonly IFeatureFlagProvider _featureFlagProvider = ServicesUtils.ServiceForView<IFeatureFlagProvider>();

    private List<SetupColor> _colorListPortfolio = new List<SetupColor>();

    protected override Size DefaultSize => new Size(700, 250);

    public OpenPositionsForm()
        : base(FormTypeEnum.OpenPositionsForm)
    {
        base.Visible = false;
        InitializeComponent();
        // Unlike the orders and history windows, this one shows the link-to-group button, which
        // goes with the symbol hand-off on row activation.
        SetVisibleToolbarButtons(ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup | ToolbarButtons.Settings);
        initColors();
        ColorAllControls();
        Text = GetWindowsCaption();
        GetDisclaimer();
        _portfolioManager.PropertyChanged += _portfolioManager_PropertyChanged;
        openPositionsControl.RowActivated += OnPositionActivated;
    }

    /// <summary>
    /// Hands the activated position's symbol to the window's link group, as Portfolio Watch does;
    /// a row without a symbol hands nothing on.
    /// </summary>
    private void OnPositionActivated(PortfolioPositionDataRow row)
    {
        var symbol = PortfolioWatchViewModel.ResolveSymbol(row);
        if (!string.IsNullOrEmpty(symbol))
            TriggerOnSymbol(symbol, GroupSymbolChangeStatus.NoChartsRequested);
    }

    public OpenPositionsForm(bool isPaired)
        : this()
    {
        // This constructor first runs the parameterless one, so the caption built there lacks the
        // "Paired " prefix. Both the form and the grid take the flag before the caption is
        // rebuilt.
        IsPaired = isPaired;
        openPositionsControl.IsPaired = isPaired;
        Text = GetWindowsCaption();
    }

    private string GetWindowsCaption()
    {
        // A paired window with masked account X reads "Paired Open Positions: X". An unpaired
        // window with no masked account reads "Open Positions".
        return (IsPaired ? "Paired " : "") + "Open Positions" + (string.IsNullOrWhiteSpace(_portfolioManager.CurrentAccount?.AccountMasked) ? string.Empty : (": " + _portfolioManager.CurrentAccount?.AccountMasked));
    }
    private async void GetDisclaimer()
    {
        ulDisclaimer.Visible = _featureFlagProvider.IsEnabled(FeatureFlagOption.BreezeLandingPage);
    }

    private void _portfolioManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only an account switch matters here. The caption and the disclaimer are both refreshed
        // because each depends on state read at that moment.
        if (e.PropertyName == "CurrentAccount")
        {
            // using BeginInvoke to ensure UI updates happen on the UI thread; it needs the window
            // handle, so before that the update is applied directly
            Action update = new Action(() =>
            {
                Text = GetWindowsCaption();
                ulDisclaimer.Visible = _featureFlagProvider.IsEnabled(FeatureFlagOption.BreezeLandingPage);
            });
            if (IsHandleCreated)
                BeginInvoke(update);
            else
                update();
        }
    }

    private void OpenOrdersForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        openPositionsControl.Dispose();
    }


    private void ColorAllControls()
    {
        openPositionsControl.SetDefaultColors();
    }

    private void initColors()
    {
        _colorListPortfolio = PortfolioUtil.GetDefaultColors(typeof(OrdersPositionColorsEnum));
    }

    /// <summary>
    /// A paired window is saved under the open positions window's kind, so a layout reopens it
    /// through the unpaired entry: it takes its pairing back first, so its saved columns reach the
    /// paired grid.
    /// </summary>
    protected override bool DoApplyPreferencesSettings(Settings settings)
    {
        settings.HandlePreference<bool>(nameof(IsPaired), paired => IsPaired = openPositionsControl.IsPaired = paired);
        return openPositionsControl.InternalApplyPreferencesSettings(settings);
    }

    protected override bool DoSavePreferencesSettings(Settings settings)
    {
        // The key is the property's name, so renaming IsPaired would leave earlier saved layouts
        // without their pairing.
        settings.PreferencesSettings.AddOrUpdate(nameof(IsPaired), IsPaired);
        return openPositionsControl.InternalSavePreferencesSettings(ref settings);
    }

    /// <summary>
    /// Applying settings can change IsPaired through the preference handler, so the caption is
    /// rebuilt afterwards to add or drop the "Paired " prefix.
    /// </summary>
    protected override void OnAfterApplyingSettings() => Text = GetWindowsCaption();

    public override void OnShowWindowSettings()
    {
        if (!base.DesignMode)
        {
            openPositionsControl.OpenPreferences();
        }
    }
    protected override void OnGlobalOptionsUpdated()
    {
        Text = GetWindowsCaption();
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
            // Unsubscribing stops account changes from reaching a disposed form.
            _portfolioManager.PropertyChanged -= _portfolioManager_PropertyChanged;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// After the SetChildIndex calls the grid is at index 0, the fill panel at 1 and the disclaimer
    /// at 2. Docking is processed from the highest index down, so the label claims the bottom strip
    /// before the grid fills the rest.
    /// </summary>
    private void InitializeComponent()
    {
        Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
        this.ulDisclaimer = new UltraLabel();
        this.openPositionsControl = new NewOpenPositionsUserControl();
        this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
        this.BaseForm_Fill_Panel.SuspendLayout();
        this.SuspendLayout();
        // 
        // BaseForm_Fill_Panel
        // 
        this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(912, 426);
        // 
        // openPositionsControl
        // 
        this.openPositionsControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.openPositionsControl.Location = new System.Drawing.Point(0, 0);
        this.openPositionsControl.Name = "openPositionsControl";
        this.openPositionsControl.Size = new System.Drawing.Size(784, 410);
        this.openPositionsControl.TabIndex = 304;
        // 
        // ulDisclaimer
        // 
        appearance2.TextHAlignAsString = "Left";
        this.ulDisclaimer.Appearance = appearance2;
        this.ulDisclaimer.AutoSize = true;
        this.ulDisclaimer.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.ulDisclaimer.Font = new System.Drawing.Font("Segoe UI", 7F);
        this.ulDisclaimer.Location = new System.Drawing.Point(8, 410);
        this.ulDisclaimer.Name = "ulDisclaimer";
        this.ulDisclaimer.Padding = new System.Drawing.Size(5, 1);
        this.ulDisclaimer.Size = new System.Drawing.Size(912, 16);
        this.ulDisclaimer.TabIndex = 316;
        this.ulDisclaimer.Tag = "1";
        this.ulDisclaimer.Text = "Cryptocurrency services powered by Zero Hash. Orders may not be canceled or revers" +
    "ed once submitted by you.";
        // 
        // OpenPositionsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(800, 450);
        this.Controls.Add(this.openPositionsControl);
        this.Controls.Add(this.ulDisclaimer);
        this.Controls.SetChildIndex(this.ulDisclaimer, 0);
        this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
        this.Controls.SetChildIndex(this.openPositionsControl, 0);
        this.Name = "OpenPositionsForm";
        this.Text = "OpenPositionsForm";
        this.WindowLocation = new System.Drawing.Point(15, 15);
        this.WindowSize = new System.Drawing.Size(800, 450);
        this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
        this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
        this.BaseForm_Fill_Panel.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
