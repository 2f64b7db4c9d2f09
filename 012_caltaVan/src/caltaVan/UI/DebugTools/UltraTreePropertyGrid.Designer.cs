namespace caltaVan.UI.DebugTools;

partial class UltraTreePropertyGrid
{
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UltraTreePropertyGrid));
        Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
        Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
        Infragistics.Win.UltraWinToolbars.OptionSet optionSet1 = new Infragistics.Win.UltraWinToolbars.OptionSet("Main");
        Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar1");
        Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Categorized", "Main");
        Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Alphabetic", "Main");
        Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Categorized", "Main");
        Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
        Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Alphabetic", "Main");
        Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.pnlDescription = new System.Windows.Forms.Panel();
        this.panel1 = new System.Windows.Forms.Panel();
        this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
        this.splitter2 = new System.Windows.Forms.Splitter();
        this.lblPropertyName = new Infragistics.Win.Misc.UltraLabel();
        this.splitter1 = new System.Windows.Forms.Splitter();
        this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
        this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this.pnlDescription.SuspendLayout();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
        this.SuspendLayout();
        // 
        // imageList1
        // 
        this.imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream"));
        this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList1.Images.SetKeyName(0, "");
        this.imageList1.Images.SetKeyName(1, "");
        // 
        // pnlDescription
        // 
        this.pnlDescription.Controls.Add(this.panel1);
        this.pnlDescription.Controls.Add(this.splitter2);
        this.pnlDescription.Controls.Add(this.lblPropertyName);
        resources.ApplyResources(this.pnlDescription, "pnlDescription");
        this.pnlDescription.Name = "pnlDescription";
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.lblDescription);
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.Name = "panel1";
        // 
        // lblDescription
        // 
        appearance2.BorderColor = System.Drawing.SystemColors.ControlDark;
        this.lblDescription.Appearance = appearance2;
        resources.ApplyResources(this.lblDescription, "lblDescription");
        this.lblDescription.Name = "lblDescription";
        // 
        // splitter2
        // 
        resources.ApplyResources(this.splitter2, "splitter2");
        this.splitter2.Name = "splitter2";
        this.splitter2.TabStop = false;
        // 
        // lblPropertyName
        // 
        appearance1.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
        this.lblPropertyName.Appearance = appearance1;
        resources.ApplyResources(this.lblPropertyName, "lblPropertyName");
        this.lblPropertyName.Name = "lblPropertyName";
        // 
        // splitter1
        // 
        this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
        resources.ApplyResources(this.splitter1, "splitter1");
        this.splitter1.Name = "splitter1";
        this.splitter1.TabStop = false;
        // 
        // ultraTree1
        // 
        this.ultraTree1.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
        resources.ApplyResources(this.ultraTree1, "ultraTree1");
        this.ultraTree1.Name = "ultraTree1";
        this.ultraTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree1_AfterSelect);
        // 
        // ultraToolbarsManager1
        // 
        this.ultraToolbarsManager1.DesignerFlags = 1;
        this.ultraToolbarsManager1.DockWithinContainer = this;
        this.ultraToolbarsManager1.ImageSizeSmall = new System.Drawing.Size(20, 20);
        this.ultraToolbarsManager1.ImageTransparentColor = System.Drawing.Color.Magenta;
        optionSet1.AllowAllUp = false;
        this.ultraToolbarsManager1.OptionSets.Add(optionSet1);
        this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
        ultraToolbar1.DockedColumn = 0;
        ultraToolbar1.DockedRow = 0;
        stateButtonTool2.Checked = true;
        ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool1,
            stateButtonTool2});
        resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
        this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
        this.ultraToolbarsManager1.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
        stateButtonTool3.OptionSetKey = "Main";
        appearance3.Image = resources.GetObject("appearance3.Image");
        stateButtonTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance3;
        resources.ApplyResources(stateButtonTool3.SharedPropsInternal, "stateButtonTool3.SharedPropsInternal");
        stateButtonTool3.ForceApplyResources = "SharedPropsInternal";
        stateButtonTool4.Checked = true;
        stateButtonTool4.OptionSetKey = "Main";
        appearance4.Image = resources.GetObject("appearance4.Image");
        stateButtonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
        resources.ApplyResources(stateButtonTool4.SharedPropsInternal, "stateButtonTool4.SharedPropsInternal");
        stateButtonTool4.ForceApplyResources = "SharedPropsInternal";
        this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool3,
            stateButtonTool4});
        this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
        // 
        // _UltraTreePropertyGrid_Toolbars_Dock_Area_Left
        // 
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
        resources.ApplyResources(this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left, "_UltraTreePropertyGrid_Toolbars_Dock_Area_Left");
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left.Name = "_UltraTreePropertyGrid_Toolbars_Dock_Area_Left";
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
        // 
        // _UltraTreePropertyGrid_Toolbars_Dock_Area_Right
        // 
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
        resources.ApplyResources(this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right, "_UltraTreePropertyGrid_Toolbars_Dock_Area_Right");
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right.Name = "_UltraTreePropertyGrid_Toolbars_Dock_Area_Right";
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
        // 
        // _UltraTreePropertyGrid_Toolbars_Dock_Area_Top
        // 
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
        resources.ApplyResources(this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top, "_UltraTreePropertyGrid_Toolbars_Dock_Area_Top");
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top.Name = "_UltraTreePropertyGrid_Toolbars_Dock_Area_Top";
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
        // 
        // _UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom
        // 
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
        resources.ApplyResources(this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom, "_UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom");
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom.Name = "_UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom";
        this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
        // 
        // UltraTreePropertyGrid
        // 
        this.Controls.Add(this.ultraTree1);
        this.Controls.Add(this.splitter1);
        this.Controls.Add(this.pnlDescription);
        this.Controls.Add(this._UltraTreePropertyGrid_Toolbars_Dock_Area_Left);
        this.Controls.Add(this._UltraTreePropertyGrid_Toolbars_Dock_Area_Right);
        this.Controls.Add(this._UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom);
        this.Controls.Add(this._UltraTreePropertyGrid_Toolbars_Dock_Area_Top);
        this.Name = "UltraTreePropertyGrid";
        resources.ApplyResources(this, "$this");
        this.pnlDescription.ResumeLayout(false);
        this.panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
        this.ResumeLayout(false);

    }
}
