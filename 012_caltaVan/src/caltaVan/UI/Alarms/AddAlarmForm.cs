/*
 * Modal dialog that collects a symbol and high and low limits for a new alarm. Apply asks the
 * alarm manager whether the typed symbol already has an alarm. If it does, the dialog shows an
 * inline error and stays open. Otherwise it fetches level 1 data for the symbol into
 * SelectedSymbol, which the caller reads with the public limit editors after an OK result.
 */
using System;
using System.Windows.Forms;
using RalvoLio.Controls;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using caltaVan.AlarmManager;
using caltaVan.Forms;

namespace caltaVan.UI.Alarms
{
    public class AddAlarmForm : BaseForm
    {
        /// <summary>
        /// Set only when Apply passes the duplicate check; it stays null if the dialog is
        /// cancelled.
        /// </summary>
        public ILevel1DataEx SelectedSymbol;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label lblError;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor utedSymbol;
        public Infragistics.Win.UltraWinEditors.UltraNumericEditor cbxLowLimit;
        public Infragistics.Win.UltraWinEditors.UltraNumericEditor cbxHighLimit;
        private Label label3;
        private Label label2;
        private Label label1;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnApply;
        /// <summary>
        /// Both services are resolved when the form is constructed, before InitializeComponent
        /// runs.
        /// </summary>
        private readonly IMarketDataProvider _marketDataProvider = ServicesUtils.ServiceForView<IMarketDataProvider>();
        private readonly AlarmManager.AlarmManager _alarmManager = ServicesUtils.ServiceForView<AlarmManager.AlarmManager>();

        /// <summary>
        ///  Initializes a new instance of the AddAlarmForm class.
        /// </summary>
        public AddAlarmForm()
        {
            InitializeComponent();
            // These colors replace the red set in the designer code.
            lblError.ForeColor = GlobalOptions.ErrorForeColor;
            lblError.BackColor = GlobalOptions.ErrorBackColor;
        }


        private void btnApply_Click(object sender, EventArgs e)
        {
            if (_alarmManager.HasAlarm(utedSymbol.Text))
            {
                // Apply's DialogResult is OK, so putting None back keeps the dialog open to show
                // the error.
                DialogResult = DialogResult.None;
                lblError.Text = "Symbol " + utedSymbol.Text + " is already set up.";
                lblError.Visible = true;
                return;
            }
            // The symbol text is upper-cased as it is typed, so this lookup and the duplicate
            // check both see the upper-case form.
            SelectedSymbol = _marketDataProvider.GetLevel1Data(utedSymbol.Text, true);
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblError = new System.Windows.Forms.Label();
            this.utedSymbol = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cbxLowLimit = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.cbxHighLimit = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnApply = new Infragistics.Win.Misc.UltraButton();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utedSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxLowLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxHighLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.lblError);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.utedSymbol);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.cbxLowLimit);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.cbxHighLimit);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.label3);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.label2);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.label1);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.btnCancel);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.btnApply);
            this.BaseForm_Fill_Panel.Location = new System.Drawing.Point(8, 31);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(200, 150);
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(7, 92);
            this.lblError.MinimumSize = new System.Drawing.Size(40, 0);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(130, 13);
            this.lblError.TabIndex = 311;
            this.lblError.Text = "Error message will go here";
            this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblError.Visible = false;
            // 
            // utedSymbol
            // 
            this.utedSymbol.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.utedSymbol.Location = new System.Drawing.Point(85, 8);
            this.utedSymbol.Name = "utedSymbol";
            this.utedSymbol.Size = new System.Drawing.Size(100, 21);
            this.utedSymbol.TabIndex = 303;
            // 
            // cbxLowLimit
            // 
            this.cbxLowLimit.Location = new System.Drawing.Point(85, 61);
            this.cbxLowLimit.MinValue = 0D;
            this.cbxLowLimit.Name = "cbxLowLimit";
            this.cbxLowLimit.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.cbxLowLimit.PromptChar = ' ';
            this.cbxLowLimit.Size = new System.Drawing.Size(105, 21);
            this.cbxLowLimit.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.cbxLowLimit.SpinIncrement = 10D;
            this.cbxLowLimit.TabIndex = 305;
            // 
            // cbxHighLimit
            // 
            this.cbxHighLimit.Location = new System.Drawing.Point(85, 34);
            this.cbxHighLimit.MinValue = 0D;
            this.cbxHighLimit.Name = "cbxHighLimit";
            this.cbxHighLimit.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.cbxHighLimit.PromptChar = ' ';
            this.cbxHighLimit.Size = new System.Drawing.Size(100, 21);
            this.cbxHighLimit.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.cbxHighLimit.SpinIncrement = 10D;
            this.cbxHighLimit.TabIndex = 304;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 309;
            this.label3.Text = "Symbol";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 310;
            this.label2.Text = "Low Limit";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 308;
            this.label1.Text = "Hi Limit";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(115, 118);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 307;
            this.btnCancel.Text = "Cancel";
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnApply.Location = new System.Drawing.Point(34, 118);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 306;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // AddAlarmForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(216, 189);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.Name = "AddAlarmForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add New Alarm";
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utedSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxLowLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxHighLimit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
