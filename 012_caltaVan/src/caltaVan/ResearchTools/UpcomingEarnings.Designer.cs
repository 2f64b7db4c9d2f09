namespace caltaVan.ResearchTools
{
    partial class UpcomingEarnings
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
            this.components = new System.ComponentModel.Container();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._UpcomingEarnings_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UpcomingEarnings_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UpcomingEarnings_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UpcomingEarnings_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(492, 234);
            this.webBrowser1.TabIndex = 0;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            // 
            // _UpcomingEarnings_Toolbars_Dock_Area_Left
            // 
            this._UpcomingEarnings_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UpcomingEarnings_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UpcomingEarnings_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._UpcomingEarnings_Toolbars_Dock_Area_Left.Name = "_UpcomingEarnings_Toolbars_Dock_Area_Left";
            this._UpcomingEarnings_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 234);
            this._UpcomingEarnings_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _UpcomingEarnings_Toolbars_Dock_Area_Right
            // 
            this._UpcomingEarnings_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UpcomingEarnings_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UpcomingEarnings_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(492, 0);
            this._UpcomingEarnings_Toolbars_Dock_Area_Right.Name = "_UpcomingEarnings_Toolbars_Dock_Area_Right";
            this._UpcomingEarnings_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 234);
            this._UpcomingEarnings_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _UpcomingEarnings_Toolbars_Dock_Area_Top
            // 
            this._UpcomingEarnings_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UpcomingEarnings_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UpcomingEarnings_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._UpcomingEarnings_Toolbars_Dock_Area_Top.Name = "_UpcomingEarnings_Toolbars_Dock_Area_Top";
            this._UpcomingEarnings_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(492, 0);
            this._UpcomingEarnings_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _UpcomingEarnings_Toolbars_Dock_Area_Bottom
            // 
            this._UpcomingEarnings_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UpcomingEarnings_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UpcomingEarnings_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 234);
            this._UpcomingEarnings_Toolbars_Dock_Area_Bottom.Name = "_UpcomingEarnings_Toolbars_Dock_Area_Bottom";
            this._UpcomingEarnings_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(492, 0);
            this._UpcomingEarnings_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // UpcomingEarnings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 234);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this._UpcomingEarnings_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._UpcomingEarnings_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._UpcomingEarnings_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._UpcomingEarnings_Toolbars_Dock_Area_Bottom);
            this.Name = "UpcomingEarnings";
            this.Text = "UpcomingEarnings";
            this.Load += new System.EventHandler(this.UpcomingEarnings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser webBrowser1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpcomingEarnings_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpcomingEarnings_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpcomingEarnings_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UpcomingEarnings_Toolbars_Dock_Area_Bottom;


    }
}
