/*
 * Asks the user whether to go on when another instance of the application is already running.
 * Continue returns DialogResult.Yes and Cancel returns DialogResult.Cancel. Enter and Escape
 * trigger the same buttons. The window stays on top, centred, and out of the taskbar.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using caltaVan.Forms;

namespace caltaVan.UI.Main {
    public class AlreadyRunningForm : BaseForm {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraPanel Client_Fill_Panel;
        private Infragistics.Win.Misc.UltraLabel ulbl;
        private Infragistics.Win.Misc.UltraButton uBtnYes;
        private Infragistics.Win.Misc.UltraButton uBtnCancel;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;

        protected override bool StyleActiveWindowTitle { get { return false; } }
        public AlreadyRunningForm() {
            this.InitializeComponent();
            this.SetZPFormSize(new Size(376, 142));
        }

        protected override void Dispose(bool disposing) {
            // The container owns contextMenuStrip1, so disposing it also releases the menu.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.Client_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.uBtnCancel = new Infragistics.Win.Misc.UltraButton();
            this.uBtnYes = new Infragistics.Win.Misc.UltraButton();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ulbl = new Infragistics.Win.Misc.UltraLabel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.Client_Fill_Panel.ClientArea.SuspendLayout();
            this.Client_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(7, 9, 7, 9);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(403, 107);
            //
            //ultraToolbarsManager
            //
            this.ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            // 
            // Client_Fill_Panel
            // 
            // 
            // Client_Fill_Panel.ClientArea
            // 
            this.Client_Fill_Panel.ClientArea.Controls.Add(this.uBtnCancel);
            this.Client_Fill_Panel.ClientArea.Controls.Add(this.uBtnYes);
            this.Client_Fill_Panel.ClientArea.Controls.Add(this.ultraLabel1);
            this.Client_Fill_Panel.ClientArea.Controls.Add(this.ulbl);
            this.Client_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Client_Fill_Panel.Location = new System.Drawing.Point(8, 32);
            this.Client_Fill_Panel.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.Client_Fill_Panel.Name = "Client_Fill_Panel";
            this.Client_Fill_Panel.Size = new System.Drawing.Size(403, 107);
            this.Client_Fill_Panel.TabIndex = 5;
            // 
            // uBtnCancel
            // 
            this.uBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.uBtnCancel.Location = new System.Drawing.Point(288, 69);
            this.uBtnCancel.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.uBtnCancel.Name = "uBtnCancel";
            this.uBtnCancel.Size = new System.Drawing.Size(100, 26);
            this.uBtnCancel.TabIndex = 3;
            this.uBtnCancel.Text = "&Cancel";
            // 
            // uBtnYes
            // 
            this.uBtnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.uBtnYes.Location = new System.Drawing.Point(178, 69);
            this.uBtnYes.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.uBtnYes.Name = "uBtnYes";
            this.uBtnYes.Size = new System.Drawing.Size(100, 26);
            this.uBtnYes.TabIndex = 1;
            this.uBtnYes.Text = "Continue";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel1.Location = new System.Drawing.Point(11, 39);
            this.ultraLabel1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(377, 18);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Would you like to continue and close the other instance?";
            // 
            // ulbl
            // 
            this.ulbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ulbl.Location = new System.Drawing.Point(11, 9);
            this.ulbl.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.ulbl.Name = "ulbl";
            this.ulbl.Size = new System.Drawing.Size(377, 18);
            this.ulbl.TabIndex = 0;
            this.ulbl.Text = "An instance of this application is already running. ";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // AlreadyRunningForm
            // 
            this.AcceptButton = this.uBtnYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.uBtnCancel;
            this.ClientSize = new System.Drawing.Size(419, 147);
            this.Controls.Add(this.Client_Fill_Panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(10, 14, 10, 14);
            this.MinimizeBox = false;
            this.Name = "AlreadyRunningForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Application Is Already Running";
            this.TopMost = true;
            this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
            this.Controls.SetChildIndex(this.Client_Fill_Panel, 0);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.Client_Fill_Panel.ClientArea.ResumeLayout(false);
            this.Client_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
