/*
 * Hosts the order history grid in a portfolio window, with a disclaimer label docked below that a
 * feature flag shows or hides. Construction builds the controls, applies default colors, sets a
 * caption from the current account's masked number and subscribes to account changes. Those
 * changes rebuild the caption and recheck the flag on the UI thread once the window handle exists.
 * Loading and saving preferences, the settings dialog and disposal of the grid are delegated to
 * the hosted control.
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
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.UI.OrdersPositions;

public class OrderHistoryForm : PortfolioExtensionForm
{
    private IContainer components;

    private NewOrderHistoryUserControl orderHistoryControl;

    private UltraLabel ulDisclaimer;

    private readonly PortfolioManager _portfolioManager = ServicesUtils.ServiceForView<PortfolioManager>();

    private readonly IFeatureFlagProvider _featureFlagProvider = ServicesUtils.ServiceForView<IFeatureFlagProvider>();

    private List<SetupColor> _colorListPortfolio = new List<SetupColor>();

    protected override Size DefaultSize => new Size(700, 250);

    public OrderHistoryForm()
        : base(FormTypeEnum.OrderHistoryForm)
    {
        base.Visible = false;
        InitializeComponent();
        SetVisibleToolbarButtons(ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.Settings);
        initColors();
        ColorAllControls();
        Text = GetWindowsCaption();
        GetDisclaimer();
        _portfolioManager.PropertyChanged += _portfolioManager_PropertyChanged;
    }

    private string GetWindowsCaption()
    {
        // For masked account X the caption is "Order History: X". A missing or blank masked value
        // leaves just "Order History".
        return "Order History" + (string.IsNullOrWhiteSpace(_portfolioManager.CurrentAccount?.AccountMasked) ? string.Empty : (": " + _portfolioManager.CurrentAccount?.AccountMasked));
    }
    private async void GetDisclaimer()
    {
        // The label is created visible with fixed text, so this flag check is what hides it when
        // the flag is off.
        ulDisclaimer.Visible = _featureFlagProvider.IsEnabled(FeatureFlagOption.BreezeLandingPage);
    }

    private void _portfolioManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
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

    private void OrderHistoryForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        // The grid is disposed when the window closes, rather than only through the form's
        // Dispose.
        orderHistoryControl.Dispose();
    }


    private void ColorAllControls()
    {
        orderHistoryControl.SetDefaultColors();
    }

    private void initColors()
    {
        _colorListPortfolio = PortfolioUtil.GetDefaultColors(typeof(OrdersPositionColorsEnum));
    }

    protected override bool DoApplyPreferencesSettings(Settings settings)
    {
        // The grid's result is passed back to the base form unchanged.
        return orderHistoryControl.InternalApplyPreferencesSettings(settings);
    }

    protected override bool DoSavePreferencesSettings(Settings settings)
    {
        return orderHistoryControl.InternalSavePreferencesSettings(ref settings);
    }
    public override void OnShowWindowSettings()
    {
        if (!base.DesignMode)
        {
            // In the designer the preferences dialog is not opened.
            orderHistoryControl.OpenPreferences();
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
            // Without this removal, the portfolio manager's event would keep referencing and
            // calling into the disposed form.
            _portfolioManager.PropertyChanged -= _portfolioManager_PropertyChanged;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The SetChildIndex calls end with the grid at index 0, the fill panel at 1 and the disclaimer
    /// at 2. Docking runs from the highest index down, so the label docks to the bottom first and
    /// the grid fills the space that is left.
    /// </summary>
    private void InitializeComponent()
    {
        Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
        this.ulDisclaimer = new UltraLabel();
        this.orderHistoryControl = new NewOrderHistoryUserControl();
        this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
        this.BaseForm_Fill_Panel.SuspendLayout();
        this.SuspendLayout();
        // 
        // BaseForm_Fill_Panel
        // 
        this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.orderHistoryControl);
        // 
        // orderHistoryControl
        // 
        this.orderHistoryControl.CurrentControl = null;
        this.orderHistoryControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.orderHistoryControl.Font = new System.Drawing.Font("Segoe UI", 8F);
        this.orderHistoryControl.Location = new System.Drawing.Point(0, 0);
        this.orderHistoryControl.Name = "orderHistoryControl";
        this.orderHistoryControl.Size = new System.Drawing.Size(784, 410);
        this.orderHistoryControl.TabIndex = 304;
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
        // OrderHistoryForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(800, 450);
        this.Controls.Add(this.orderHistoryControl);
        this.Controls.Add(this.ulDisclaimer);
        this.Controls.SetChildIndex(this.ulDisclaimer, 0);
        this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
        this.Controls.SetChildIndex(this.orderHistoryControl, 0);
        this.Name = "OrderHistoryForm";
        this.Text = "Order History";
        this.WindowLocation = new System.Drawing.Point(15, 15);
        this.WindowSize = new System.Drawing.Size(800, 450);
        this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
        this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
        this.BaseForm_Fill_Panel.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
