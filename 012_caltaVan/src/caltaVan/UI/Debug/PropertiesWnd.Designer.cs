using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using caltaVan.UI.DebugTools;
using Infragistics.Win.AppStyling.Runtime;

namespace caltaVan.UI.Debug
{
    partial class PropertiesWnd
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private Infragistics.Win.Misc.UltraPanel PropertiesWnd_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PropertiesWnd_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PropertiesWnd_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PropertiesWnd_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PropertiesWnd_Toolbars_Dock_Area_Top;
        private UltraButton ultraButton1;
        private AppStylistRuntime appStylistRuntime1;
        private UltraTreePropertyGrid ultraTreePropertyGrid1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ButtonTool");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ButtonTool");
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.PropertiesWnd_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this._PropertiesWnd_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PropertiesWnd_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PropertiesWnd_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PropertiesWnd_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.appStylistRuntime1 = new Infragistics.Win.AppStyling.Runtime.AppStylistRuntime(this.components);
            this.ultraTreePropertyGrid1 = new UltraTreePropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.PropertiesWnd_Fill_Panel.ClientArea.SuspendLayout();
            this.PropertiesWnd_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool2});
            ultraToolbar1.Text = "UltraToolbar1";
            this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            buttonTool1.SharedPropsInternal.Caption = "ButtonTool";
            this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1});
            // 
            // PropertiesWnd_Fill_Panel
            // 
            this.PropertiesWnd_Fill_Panel.ClientArea.Controls.Add(this.ultraTreePropertyGrid1);
            this.PropertiesWnd_Fill_Panel.ClientArea.Controls.Add(this.ultraButton1);
            this.PropertiesWnd_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.PropertiesWnd_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PropertiesWnd_Fill_Panel.Location = new System.Drawing.Point(0, 27);
            this.PropertiesWnd_Fill_Panel.Name = "PropertiesWnd_Fill_Panel";
            this.PropertiesWnd_Fill_Panel.Size = new System.Drawing.Size(800, 423);
            this.PropertiesWnd_Fill_Panel.TabIndex = 0;
            // 
            // ultraButton1
            // 
            this.ultraButton1.Location = new System.Drawing.Point(22, 18);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Size = new System.Drawing.Size(75, 23);
            this.ultraButton1.TabIndex = 0;
            this.ultraButton1.Text = "ultraButton1";
            this.ultraButton1.Click += new System.EventHandler(this.ultraButton1_Click);
            // 
            // _PropertiesWnd_Toolbars_Dock_Area_Left
            // 
            this._PropertiesWnd_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PropertiesWnd_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PropertiesWnd_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._PropertiesWnd_Toolbars_Dock_Area_Left.Name = "_PropertiesWnd_Toolbars_Dock_Area_Left";
            this._PropertiesWnd_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 423);
            this._PropertiesWnd_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _PropertiesWnd_Toolbars_Dock_Area_Right
            // 
            this._PropertiesWnd_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PropertiesWnd_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PropertiesWnd_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(800, 27);
            this._PropertiesWnd_Toolbars_Dock_Area_Right.Name = "_PropertiesWnd_Toolbars_Dock_Area_Right";
            this._PropertiesWnd_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 423);
            this._PropertiesWnd_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _PropertiesWnd_Toolbars_Dock_Area_Top
            // 
            this._PropertiesWnd_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PropertiesWnd_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PropertiesWnd_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PropertiesWnd_Toolbars_Dock_Area_Top.Name = "_PropertiesWnd_Toolbars_Dock_Area_Top";
            this._PropertiesWnd_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(800, 27);
            this._PropertiesWnd_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _PropertiesWnd_Toolbars_Dock_Area_Bottom
            // 
            this._PropertiesWnd_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PropertiesWnd_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PropertiesWnd_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 450);
            this._PropertiesWnd_Toolbars_Dock_Area_Bottom.Name = "_PropertiesWnd_Toolbars_Dock_Area_Bottom";
            this._PropertiesWnd_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(800, 0);
            this._PropertiesWnd_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraTreePropertyGrid1
            // 
            this.ultraTreePropertyGrid1.Location = new System.Drawing.Point(394, 18);
            this.ultraTreePropertyGrid1.Name = "ultraTreePropertyGrid1";
            this.ultraTreePropertyGrid1.SelectedObject = null;
            this.ultraTreePropertyGrid1.Size = new System.Drawing.Size(234, 380);
            this.ultraTreePropertyGrid1.TabIndex = 1;
            // 
            // PropertiesWnd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.PropertiesWnd_Fill_Panel);
            this.Controls.Add(this._PropertiesWnd_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PropertiesWnd_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PropertiesWnd_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._PropertiesWnd_Toolbars_Dock_Area_Top);
            this.Name = "PropertiesWnd";
            this.Text = "PropertiesWnd";
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.PropertiesWnd_Fill_Panel.ClientArea.ResumeLayout(false);
            this.PropertiesWnd_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
