using caltaVan.UserControls;

namespace caltaVan.UI.OptionMontage
{
    partial class ConfirmationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._commandsPanel = new Infragistics.Win.Misc.UltraPanel();
            this._sendOrderButton = new Infragistics.Win.Misc.UltraButton();
            this._orderParametersView = new System.Windows.Forms.DataGridView();
            this.Label = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Content = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.doubleBufferPanel1 = new DoubleBufferPanel();
            this._costBreakdownOptions = new System.Windows.Forms.LinkLabel();
            this._overrideRiskChecksCheckBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this._disableConfirmationCheckBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this._cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.contentTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this._commandsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._orderParametersView)).BeginInit();
            this.doubleBufferPanel1.ClientArea.SuspendLayout();
            this.doubleBufferPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._overrideRiskChecksCheckBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._disableConfirmationCheckBox)).BeginInit();
            this.contentTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.AutoSize = true;
            this.BaseForm_Fill_Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.contentTableLayoutPanel);
            this.BaseForm_Fill_Panel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(1098, 940);
            // 
            // ultraToolbarsManager
            // 
            this.ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            // 
            // ultraToolbarsManager.ToolbarSettings
            // 
            this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _commandsPanel
            // 
            this._commandsPanel.Location = new System.Drawing.Point(0, 0);
            this._commandsPanel.Name = "_commandsPanel";
            this._commandsPanel.Size = new System.Drawing.Size(200, 100);
            this._commandsPanel.TabIndex = 0;
            // 
            // _sendOrderButton
            // 
            this._sendOrderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._sendOrderButton.BackColorInternal = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._sendOrderButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._sendOrderButton.ForeColor = System.Drawing.Color.White;
            this._sendOrderButton.Location = new System.Drawing.Point(717, 17);
            this._sendOrderButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._sendOrderButton.Name = "_sendOrderButton";
            this._sendOrderButton.Size = new System.Drawing.Size(103, 31);
            this._sendOrderButton.TabIndex = 339;
            this._sendOrderButton.Text = "Send Order";
            // 
            // _orderParametersView
            // 
            this._orderParametersView.AllowUserToAddRows = false;
            this._orderParametersView.AllowUserToDeleteRows = false;
            this._orderParametersView.AllowUserToResizeColumns = false;
            this._orderParametersView.AllowUserToResizeRows = false;
            this._orderParametersView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._orderParametersView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._orderParametersView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._orderParametersView.ColumnHeadersVisible = false;
            this._orderParametersView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Label,
            this.Content});
            this._orderParametersView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._orderParametersView.Enabled = false;
            this._orderParametersView.Location = new System.Drawing.Point(4, 3);
            this._orderParametersView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._orderParametersView.MinimumSize = new System.Drawing.Size(499, 0);
            this._orderParametersView.MultiSelect = false;
            this._orderParametersView.Name = "_orderParametersView";
            this._orderParametersView.ReadOnly = true;
            this._orderParametersView.RowHeadersVisible = false;
            this._orderParametersView.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this._orderParametersView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._orderParametersView.ShowCellErrors = false;
            this._orderParametersView.ShowCellToolTips = false;
            this._orderParametersView.ShowEditingIcon = false;
            this._orderParametersView.ShowRowErrors = false;
            this._orderParametersView.Size = new System.Drawing.Size(1090, 26);
            this._orderParametersView.TabIndex = 304;
            this._orderParametersView.VisibleChanged += _orderParametersView_VisibleChanged;
            // 
            // Label
            // 
            this.Label.DataPropertyName = "Text";
            this.Label.FillWeight = 75F;
            this.Label.HeaderText = "Label";
            this.Label.Name = "Label";
            this.Label.ReadOnly = true;
            // 
            // Content
            // 
            this.Content.DataPropertyName = "Content";
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Content.DefaultCellStyle = dataGridViewCellStyle1;
            this.Content.HeaderText = "Content";
            this.Content.Name = "Content";
            this.Content.ReadOnly = true;
            // 
            // doubleBufferPanel1
            // 
            this.doubleBufferPanel1.AutoSize = true;
            // 
            // doubleBufferPanel1.ClientArea
            // 
            this.doubleBufferPanel1.ClientArea.Controls.Add(this._costBreakdownOptions);
            this.doubleBufferPanel1.ClientArea.Controls.Add(this._overrideRiskChecksCheckBox);
            this.doubleBufferPanel1.ClientArea.Controls.Add(this._disableConfirmationCheckBox);
            this.doubleBufferPanel1.ClientArea.Controls.Add(this._cancelButton);
            this.doubleBufferPanel1.ClientArea.Controls.Add(this._sendOrderButton);
            this.doubleBufferPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.doubleBufferPanel1.Location = new System.Drawing.Point(3, 886);
            this.doubleBufferPanel1.Name = "doubleBufferPanel1";
            this.doubleBufferPanel1.Size = new System.Drawing.Size(1092, 51);
            this.doubleBufferPanel1.TabIndex = 305;
            // 
            // _costBreakdownOptions
            // 
            this._costBreakdownOptions.AutoSize = true;
            this._costBreakdownOptions.LinkColor = System.Drawing.Color.ForestGreen;
            this._costBreakdownOptions.Location = new System.Drawing.Point(4, 0);
            this._costBreakdownOptions.Name = "_costBreakdownOptions";
            this._costBreakdownOptions.Size = new System.Drawing.Size(93, 15);
            this._costBreakdownOptions.TabIndex = 345;
            this._costBreakdownOptions.TabStop = true;
            this._costBreakdownOptions.Text = "Cost Breakdown";
            // 
            // _overrideRiskChecksCheckBox
            // 
            this._overrideRiskChecksCheckBox.Location = new System.Drawing.Point(4, 28);
            this._overrideRiskChecksCheckBox.Name = "_overrideRiskChecksCheckBox";
            this._overrideRiskChecksCheckBox.Size = new System.Drawing.Size(292, 20);
            this._overrideRiskChecksCheckBox.TabIndex = 343;
            this._overrideRiskChecksCheckBox.Text = "Override with Manual Risk Checks";
            // 
            // _disableConfirmationCheckBox
            // 
            this._disableConfirmationCheckBox.Location = new System.Drawing.Point(4, 28);
            this._disableConfirmationCheckBox.Name = "_disableConfirmationCheckBox";
            this._disableConfirmationCheckBox.Size = new System.Drawing.Size(229, 20);
            this._disableConfirmationCheckBox.TabIndex = 342;
            this._disableConfirmationCheckBox.Text = "Disable Order Confirmation";
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.BackColorInternal = System.Drawing.Color.Maroon;
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.ForeColor = System.Drawing.Color.White;
            this._cancelButton.Location = new System.Drawing.Point(830, 17);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(103, 31);
            this._cancelButton.TabIndex = 340;
            this._cancelButton.Text = "Cancel";
            // 
            // contentTableLayoutPanel
            // 
            this.contentTableLayoutPanel.AutoSize = true;
            this.contentTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.contentTableLayoutPanel.ColumnCount = 1;
            this.contentTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.contentTableLayoutPanel.Controls.Add(this.doubleBufferPanel1, 0, 1);
            this.contentTableLayoutPanel.Controls.Add(this._orderParametersView, 0, 0);
            this.contentTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentTableLayoutPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contentTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.contentTableLayoutPanel.Name = "contentTableLayoutPanel";
            this.contentTableLayoutPanel.RowCount = 2;
            this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.contentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.contentTableLayoutPanel.Size = new System.Drawing.Size(1098, 940);
            this.contentTableLayoutPanel.TabIndex = 306;
            // 
            // ConfirmationForm
            // 
            this.AcceptButton = this._sendOrderButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(1114, 980);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimizeBox = false;
            this.Name = "ConfirmationForm";
            this.Text = "ConfirmationForm";
            this.Load += new System.EventHandler(this.ConfirmationForm_Load);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.BaseForm_Fill_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this._commandsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._orderParametersView)).EndInit();
            this.doubleBufferPanel1.ClientArea.ResumeLayout(false);
            this.doubleBufferPanel1.ClientArea.PerformLayout();
            this.doubleBufferPanel1.ResumeLayout(false);
            this.doubleBufferPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._overrideRiskChecksCheckBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._disableConfirmationCheckBox)).EndInit();
            this.contentTableLayoutPanel.ResumeLayout(false);
            this.contentTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.Misc.UltraPanel _commandsPanel;
        private System.Windows.Forms.DataGridView _orderParametersView;
        private System.Windows.Forms.DataGridViewTextBoxColumn Label;
        private System.Windows.Forms.DataGridViewTextBoxColumn Content;
        private caltaVan.UserControls.DoubleBufferPanel doubleBufferPanel1;
        private Infragistics.Win.Misc.UltraButton _cancelButton;
        private Infragistics.Win.Misc.UltraButton _sendOrderButton;
        private System.Windows.Forms.TableLayoutPanel contentTableLayoutPanel;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor _disableConfirmationCheckBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor _overrideRiskChecksCheckBox;
        private System.Windows.Forms.LinkLabel _costBreakdownOptions;
    }
}
