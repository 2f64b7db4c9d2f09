/*
 * Window that joins a level 1 quote panel, an algo order entry control and a status label under
 * one symbol. A symbol typed in the quote panel, one pushed by the link group and one restored
 * from a layout each register with the panel, go to the entry and clear the label. The entry
 * reports results through two callbacks. They switch to the UI thread with Invoke and write
 * timestamped text to the label: neutral for updates, inverted negative for rejections.
 */
using System;
using System.Drawing;
using caltaVan.Forms;
using caltaVan.UI.Enums;
using caltaVan.UserControls;
using caltaVan.UI.News;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.AlgoOrders
{
    public class AlgoOrdersForm : OnDemandLayoutForm,
        IRejectionNotification
    {
        private const string FormTitle = "Algo Orders";
        private System.ComponentModel.IContainer components;

        private L1DataUserControl l1DataUserControl1;
        private AlgoOrderEntry algoOrderEntry;
        private Infragistics.Win.Misc.UltraLabel notifyLabel;

        public L1DataUserControl L1DataUserControl { get; }

        public AlgoOrdersForm() : base(SettingsUtilityTools.FormTypeEnum.AlgoOrdersForm)
        {
            InitializeComponent();
            SetZPFormSize(new Size(728, 298));
            SetVisibleToolbarButtons(ToolbarButtons.Minimize | ToolbarButtons.LinkToGroup | ToolbarButtons.Settings | ToolbarButtons.Watchlist);

            // Entry errors go straight to ShowRejectedMessage; OnOrderError is reached only
            // through its cross-thread path.
            algoOrderEntry.OrderError = ShowRejectedMessage;
            algoOrderEntry.OrderUpdate = OnOrderUpdate;
            l1DataUserControl1.SymbolChanged += OnSymbolChangeFromL1Control;
            l1DataUserControl1.SymbolDescriptionChanged += OnSymbolDescriptionChanged;

            L1DataUserControl = l1DataUserControl1;
            SaveDefaultSettings();
        }

        private void OnSymbolDescriptionChanged(object sender, SymbolDescriptionChangedEventArgs e) {
            SetTitle(e.Account, e.Symbol, e.Description, e.Currency);
        }


        private void OnSymbolChangeFromL1Control(object sender, SymbolChangedEventArgs e)
        {
            // The typed symbol is the window's: its layout keeps it and its link group follows it.
            TriggerOnSymbol(e.Symbol, GroupSymbolChangeStatus.NoChartsRequested);
            // Unlike OnSymbolChange, this path sends the symbol onward before the group change
            // returns.
            l1DataUserControl1.RegisterSymbol(e.Symbol);
            algoOrderEntry.OnSymbolChange(e.Symbol);
            // An empty update clears whatever message was left from the previous symbol.
            OnOrderUpdate("");
        }

        public override (bool, GroupSymbolChangeStatus) OnSymbolChange(string newSymbol, bool causedByGroupChange,
            GroupSymbolChangeStatus status)
        {
            base.OnSymbolChange(newSymbol, causedByGroupChange, status);
            // When a group change is already stale, the panel and entry are left alone, but
            // success is still returned.
            if (causedByGroupChange && IsGroupSymbolStale(CaptureGroupSymbolVersion()))
                return (true, status);
            // The panel uses CurrentSymbol as it stands after the base call, while the entry gets
            // newSymbol.
            l1DataUserControl1.RegisterSymbol(CurrentSymbol);
            algoOrderEntry.OnSymbolChange(newSymbol);
            OnOrderUpdate("");
            return (true, status);
        }

        // A symbol restored from a layout reaches the quote panel and the entry as a given one does.
        protected override void OnAfterApplyingSettings()
        {
            // Passing false skips the group staleness check for a restored symbol.
            if (!string.IsNullOrEmpty(CurrentSymbol)) OnSymbolChange(CurrentSymbol, false, GroupSymbolChangeStatus.NoChartsRequested);
        }

        public override void OnAfterSetColorsOnControls()
        {
            // The child controls are not styled at design time.
            if (DesignMode)
                return;
            l1DataUserControl1.SetColorsOnControls();
            algoOrderEntry.SetColorsOnControls();

            // The form background is matched to the fill panel after the children are recolored.
            this.BackColor = BaseForm_Fill_Panel.Appearance.BackColor;
        }


        private void OnOrderError(string errorMessage)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run the call again.
                Invoke(new Action(() =>
                {
                    OnOrderError(errorMessage);
                }));
                return;
            }

            if (!string.IsNullOrEmpty(errorMessage))
                ShowRejectedMessage(errorMessage);
        }

        private void OnOrderUpdate(string update)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    OnOrderUpdate(update);
                }));
                return;
            }

            // Both branches use the neutral appearance, so any update, even an empty one, clears a
            // red rejection look.
            if (!string.IsNullOrEmpty(update))
            {
                notifyLabel.Appearance = Coloring.AppearanceLabelNeutral;
                notifyLabel.Text = $"[{DateTime.Now:HH:mm:ss}] {update}";
            }
            else
            {
                notifyLabel.Appearance = Coloring.AppearanceLabelNeutral;
                notifyLabel.Text = "";
            }
        }

        public void ShowRejectedMessage(string errorMessage)
        {
            if (InvokeRequired)
            {
                // Off the UI thread the call goes through OnOrderError, which marshals again and
                // then comes back here.
                Invoke(new Action(() =>
                {
                    OnOrderError(errorMessage);
                }));
                return;
            }

            // All UI updates happen on the UI thread
            if (!string.IsNullOrEmpty(errorMessage))
            {
                notifyLabel.Appearance = Coloring.AppearanceLabelNegativeInverted;
                notifyLabel.Text = $"[{DateTime.Now:HH:mm:ss}] REJECTED: {errorMessage}";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.l1DataUserControl1 = new caltaVan.UserControls.L1DataUserControl();
            this.algoOrderEntry = new caltaVan.UI.AlgoOrders.AlgoOrderEntry();
            this.notifyLabel = new Infragistics.Win.Misc.UltraLabel();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.notifyLabel);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.algoOrderEntry);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.l1DataUserControl1);
            this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(838, 485);
            // 
            // ultraToolbarsManager
            // 
            this.ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            //          
            // l1DataUserControl1
            // 
            this.l1DataUserControl1.CurrentSymbol = "";
            this.l1DataUserControl1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.l1DataUserControl1.ForeColor = System.Drawing.Color.Black;
            this.l1DataUserControl1.Location = new System.Drawing.Point(6, 10);
            this.l1DataUserControl1.Margin = new System.Windows.Forms.Padding(5);
            this.l1DataUserControl1.Name = "l1DataControl";
            this.l1DataUserControl1.Size = new System.Drawing.Size(790, 78);
            this.l1DataUserControl1.TabIndex = 304;
            this.l1DataUserControl1.TextBeforeSymbolEditing = null;
            // 
            // algoOrderEntry
            // 
            this.algoOrderEntry.Location = new System.Drawing.Point(6, 93);
            this.algoOrderEntry.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.algoOrderEntry.Name = "algoOrderEntry";
            this.algoOrderEntry.OrderError = null;
            this.algoOrderEntry.OrderUpdate = null;
            this.algoOrderEntry.Size = new System.Drawing.Size(941, 156);
            this.algoOrderEntry.TabIndex = 305;
            //
            // notifyLabel
            // 
            this.notifyLabel.Location = new System.Drawing.Point(6, 269);
            this.notifyLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.notifyLabel.Name = "notifyLabel";
            this.notifyLabel.Size = new System.Drawing.Size(930, 20);
            this.notifyLabel.TabIndex = 306;
            // 
            // AlgoOrdersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(854, 525);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.Name = "AlgoOrdersForm";
            this.Text = FormTitle;
            this.WindowLocation = new System.Drawing.Point(15, 5);
            this.WindowSize = new System.Drawing.Size(854, 525);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
     }
}
