/*
 * A window fills its client area with a web browser and, on load, points it at a local HTML page.
 * A toolbars manager with four empty dock areas frames the browser.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace caltaVan.UI.ResearchTools
{
    public class UpcomingEarnings : Form
    {
        private System.ComponentModel.IContainer components;
        private WebBrowser webBrowser1;
        private UltraToolbarsManager ultraToolbarsManager1;
        private UltraToolbarsDockArea _UpcomingEarnings_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _UpcomingEarnings_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _UpcomingEarnings_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _UpcomingEarnings_Toolbars_Dock_Area_Bottom;

        public UpcomingEarnings()
        {
            InitializeComponent();
        }

        private void UpcomingEarnings_Load(object sender, EventArgs e)
        {
            // The page path is the application base directory joined directly to a relative path.
            webBrowser1.Navigate(AppDomain.CurrentDomain.BaseDirectory + @"UI\ResearchTools\UpcomingEarnings.html");
        }

        /// <summary>
        /// Disposing the container also releases the toolbars manager, which was created inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit and SuspendLayout defer the toolbar and layout work until EndInit and
        /// ResumeLayout at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            webBrowser1 = new WebBrowser();
            ultraToolbarsManager1 = new UltraToolbarsManager(components);
            _UpcomingEarnings_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            _UpcomingEarnings_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            _UpcomingEarnings_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            _UpcomingEarnings_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)ultraToolbarsManager1).BeginInit();
            SuspendLayout();
            //
            // webBrowser1
            //
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.Location = new System.Drawing.Point(0, 0);
            webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser1.Name = "webBrowser1";
            webBrowser1.Size = new System.Drawing.Size(492, 234);
            webBrowser1.TabIndex = 0;
            //
            // ultraToolbarsManager1
            //
            ultraToolbarsManager1.DesignerFlags = 1;
            ultraToolbarsManager1.DockWithinContainer = this;
            ultraToolbarsManager1.DockWithinContainerBaseType = typeof(Form);
            //
            // _UpcomingEarnings_Toolbars_Dock_Area_Left
            //
            _UpcomingEarnings_Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            _UpcomingEarnings_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            _UpcomingEarnings_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            _UpcomingEarnings_Toolbars_Dock_Area_Left.Name = "_UpcomingEarnings_Toolbars_Dock_Area_Left";
            _UpcomingEarnings_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 234);
            _UpcomingEarnings_Toolbars_Dock_Area_Left.ToolbarsManager = ultraToolbarsManager1;
            //
            // _UpcomingEarnings_Toolbars_Dock_Area_Right
            //
            _UpcomingEarnings_Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            _UpcomingEarnings_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            _UpcomingEarnings_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(492, 0);
            _UpcomingEarnings_Toolbars_Dock_Area_Right.Name = "_UpcomingEarnings_Toolbars_Dock_Area_Right";
            _UpcomingEarnings_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 234);
            _UpcomingEarnings_Toolbars_Dock_Area_Right.ToolbarsManager = ultraToolbarsManager1;
            //
            // _UpcomingEarnings_Toolbars_Dock_Area_Top
            //
            _UpcomingEarnings_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            _UpcomingEarnings_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            _UpcomingEarnings_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            _UpcomingEarnings_Toolbars_Dock_Area_Top.Name = "_UpcomingEarnings_Toolbars_Dock_Area_Top";
            _UpcomingEarnings_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(492, 0);
            _UpcomingEarnings_Toolbars_Dock_Area_Top.ToolbarsManager = ultraToolbarsManager1;
            //
            // _UpcomingEarnings_Toolbars_Dock_Area_Bottom
            //
            _UpcomingEarnings_Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            _UpcomingEarnings_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            _UpcomingEarnings_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 234);
            _UpcomingEarnings_Toolbars_Dock_Area_Bottom.Name = "_UpcomingEarnings_Toolbars_Dock_Area_Bottom";
            _UpcomingEarnings_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(492, 0);
            _UpcomingEarnings_Toolbars_Dock_Area_Bottom.ToolbarsManager = ultraToolbarsManager1;
            //
            // UpcomingEarnings
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(492, 234);
            Controls.Add(webBrowser1);
            Controls.Add(_UpcomingEarnings_Toolbars_Dock_Area_Left);
            Controls.Add(_UpcomingEarnings_Toolbars_Dock_Area_Right);
            Controls.Add(_UpcomingEarnings_Toolbars_Dock_Area_Top);
            Controls.Add(_UpcomingEarnings_Toolbars_Dock_Area_Bottom);
            Name = "UpcomingEarnings";
            Text = "UpcomingEarnings";
            Load += UpcomingEarnings_Load;
            ((System.ComponentModel.ISupportInitialize)ultraToolbarsManager1).EndInit();
            ResumeLayout(false);
        }
    }
}
