namespace HelpBubbleEngineHelpers
{
    partial class HelpBubbleSteps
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpBubbleSteps));
            this.tabpageHelp = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.TabControlHelpPages = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.panelHelpBubbleHelp = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.helpBubblePanel1 = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.tabpageHelp.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TabControlHelpPages)).BeginInit();
            this.TabControlHelpPages.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabpageHelp
            // 
            this.tabpageHelp.Controls.Add(this.panelHelpBubbleHelp);
            this.tabpageHelp.Location = new System.Drawing.Point(0, 0);
            this.tabpageHelp.Name = "tabpageHelp";
            this.tabpageHelp.Size = new System.Drawing.Size(592, 392);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.helpBubblePanel1);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(592, 392);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(592, 392);
            // 
            // TabControlHelpPages
            // 
            this.TabControlHelpPages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TabControlHelpPages.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControlHelpPages.Controls.Add(this.tabpageHelp);
            this.TabControlHelpPages.Controls.Add(this.ultraTabPageControl1);
            this.TabControlHelpPages.Controls.Add(this.ultraTabPageControl2);
            this.TabControlHelpPages.Location = new System.Drawing.Point(21, 18);
            this.TabControlHelpPages.Name = "TabControlHelpPages";
            this.TabControlHelpPages.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.TabControlHelpPages.Size = new System.Drawing.Size(592, 392);
            this.TabControlHelpPages.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            this.TabControlHelpPages.TabIndex = 318;
            ultraTab1.Key = "panelHelpBubbleHelp";
            ultraTab1.TabPage = this.tabpageHelp;
            ultraTab1.Text = "HelpGeneral";
            ultraTab2.Key = "helpBubblePanel1";
            ultraTab2.TabPage = this.ultraTabPageControl1;
            ultraTab2.Text = "tab1";
            ultraTab3.TabPage = this.ultraTabPageControl2;
            ultraTab3.Text = "tab2";
            this.TabControlHelpPages.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(592, 392);
            // 
            // panelHelpBubbleHelp
            // 
            this.panelHelpBubbleHelp.Body = resources.GetString("panelHelpBubbleHelp.Body");
            this.panelHelpBubbleHelp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHelpBubbleHelp.Footer = "";
            this.panelHelpBubbleHelp.Header = "";
            this.panelHelpBubbleHelp.Location = new System.Drawing.Point(0, 0);
            this.panelHelpBubbleHelp.Name = "panelHelpBubbleHelp";
            this.panelHelpBubbleHelp.Size = new System.Drawing.Size(459, 379);
            this.panelHelpBubbleHelp.TabIndex = 2;
            this.panelHelpBubbleHelp.Visible = false;
            // 
            // helpBubblePanel1
            // 
            this.helpBubblePanel1.Body = resources.GetString("helpBubblePanel1.Body");
            this.helpBubblePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpBubblePanel1.Footer = "";
            this.helpBubblePanel1.Header = "";
            this.helpBubblePanel1.Location = new System.Drawing.Point(0, 0);
            this.helpBubblePanel1.Name = "helpBubblePanel1";
            this.helpBubblePanel1.Size = new System.Drawing.Size(470, 363);
            this.helpBubblePanel1.TabIndex = 3;
            this.helpBubblePanel1.Visible = false;
            // 
            // HelpBubbleSteps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TabControlHelpPages);
            this.Name = "HelpBubbleSteps";
            this.Size = new System.Drawing.Size(626, 425);
            this.tabpageHelp.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TabControlHelpPages)).EndInit();
            this.TabControlHelpPages.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabpageHelp;
        private HelpBubblePanel panelHelpBubbleHelp;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private HelpBubblePanel helpBubblePanel1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    }
}
