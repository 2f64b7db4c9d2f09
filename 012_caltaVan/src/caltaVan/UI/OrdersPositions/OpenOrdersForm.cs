/*
 * Hosts the open orders grid in a portfolio window, with a disclaimer label docked beneath it that
 * a feature flag shows or hides. The constructor builds the controls, colors the grid, sets the
 * caption from the current account's masked number and then subscribes to the portfolio manager.
 * After that, an account change rebuilds the caption and rechecks the flag. Loading and saving
 * preferences, the settings dialog and disposal of the grid are handed to the hosted control.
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

public class OpenOrdersForm : PortfolioExtensionForm
{
    private IContainer components;

    private NewOpenOrdersUserControl openOrdersControl;

    private UltraLabel ulDisclaimer;

    private readonly PortfolioManager _portfolioManager = ServicesUtils.ServiceForView<PortfolioManager>();

    private readonly IFeatureFlagProvider _featureFlagProvider = ServicesUtils.ServiceForView<IFeatureFlagProvider>();

    private List<SetupColor> _colorListPortfolio = new List<SetupColor>();

    protected override Size DefaultSize => new Size(700, 150);

    public OpenOrdersForm()
        : base(FormTypeEnum.OpenOrdersForm)
    {
        // The form stays hidden while it is built. InitializeComponent has to run before the calls
        // after it, because coloring, the caption and the disclaimer all use the controls it
        // creates.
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
        // For masked account X the caption reads "Open Orders: X". With no current account, or a
        // null, empty or blank masked value, it is just "Open Orders".
        return "Open Orders" + (string.IsNullOrWhiteSpace(_portfolioManager.CurrentAccount?.AccountMasked) ? string.Empty : (": " + _portfolioManager.CurrentAccount?.AccountMasked));
    }
    private async void GetDisclaimer()
    {
        ulDisclaimer.Visible = _featureFlagProvider.IsEnabled(FeatureFlagOption.BreezeLandingPage);
    }

    private void _portfolioManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Other property changes are ignored, so only an account switch rebuilds the caption and
        // rereads the flag.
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
        openOrdersControl.Dispose();
    }

    private void ColorAllControls()
    {
        openOrdersControl.SetDefaultColors();
    }

    private void initColors()
    {
        _colorListPortfolio = PortfolioUtil.GetDefaultColors(typeof(OrdersPositionColorsEnum));
    }

    protected override bool DoApplyPreferencesSettings(Settings settings)
    {
        return openOrdersControl.InternalApplyPreferencesSettings(settings);
    }

    protected override bool DoSavePreferencesSettings(Settings settings)
    {
        return openOrdersControl.InternalSavePreferencesSettings(ref settings);
    }

    public override void OnShowWindowSettings()
    {
        if (!base.DesignMode)
        {
            openOrdersControl.OpenPreferences();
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
            // Removing the handler stops the portfolio manager from calling into this form after
            // it has been disposed.
            _portfolioManager.PropertyChanged -= _portfolioManager_PropertyChanged;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The three SetChildIndex calls leave the grid at index 0, the fill panel at 1 and the
    /// disclaimer at 2. Docking runs from the highest index down, so the label takes the bottom
    /// strip first and the grid fills what remains.
    /// </summary>
    private void InitializeComponent()
    {
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            this.openOrdersControl = new NewOpenOrdersUserControl();
            this.ulDisclaimer = new UltraLabel();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            SuspendLayout();
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(912, 302);
            // 
            // openOrdersControl
            // 
            this.openOrdersControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.openOrdersControl.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.openOrdersControl.Location = new System.Drawing.Point(8, 32);
            this.openOrdersControl.Name = "openOrdersControl";
            this.openOrdersControl.Size = new System.Drawing.Size(912, 254);
            this.openOrdersControl.TabIndex = 0;
            // 
            // ulDisclaimer
            // 
            appearance.TextHAlignAsString = "Left";
            this.ulDisclaimer.Appearance = appearance;
            this.ulDisclaimer.AutoSize = true;
            this.ulDisclaimer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ulDisclaimer.Font = new System.Drawing.Font("Segoe UI", 7F);
            this.ulDisclaimer.Location = new System.Drawing.Point(8, 286);
            this.ulDisclaimer.Name = "ulDisclaimer";
            this.ulDisclaimer.Padding = new System.Drawing.Size(5, 1);
            this.ulDisclaimer.Size = new System.Drawing.Size(912, 16);
            this.ulDisclaimer.TabIndex = 316;
            this.ulDisclaimer.Tag = "1";
            this.ulDisclaimer.Text = "Cryptocurrency services powered by Zero Hash. Orders may not be canceled or revers" +
    "ed once submitted by you.";
            // 
            // OpenOrdersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.openOrdersControl);
            this.Controls.Add(this.ulDisclaimer);
            this.Name = "OpenOrdersForm";
            this.Text = "Open Orders";
            this.WindowLocation = new System.Drawing.Point(15, 15);
            this.WindowSize = new System.Drawing.Size(800, 450);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OpenOrdersForm_FormClosed);
            this.Controls.SetChildIndex(this.ulDisclaimer, 0);
            this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
            this.Controls.SetChildIndex(this.openOrdersControl, 0);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ResumeLayout(false);

    }
    }
