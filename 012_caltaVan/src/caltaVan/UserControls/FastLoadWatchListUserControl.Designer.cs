using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.UserControls
{
    partial class FastLoadWatchListUserControl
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
            components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FileName");
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("FileName");
            ugvWatchListFiles = new Infragistics.Win.UltraWinGrid.UltraGrid();
            udsGridViewFiles = new Infragistics.Win.UltraWinDataSource.UltraDataSource(components);
            ((System.ComponentModel.ISupportInitialize)ugvWatchListFiles).BeginInit();
            ((System.ComponentModel.ISupportInitialize)udsGridViewFiles).BeginInit();
            SuspendLayout();
            ugvWatchListFiles.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand1.ColHeadersVisible = false;
            ultraGridColumn1.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            ultraGridColumn1.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            ultraGridColumn1.Header.Enabled = false;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
            ultraGridColumn1.Width = 114;
            ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn1 });
            ultraGridBand1.GroupHeadersVisible = false;
            ultraGridBand1.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            ultraGridBand1.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            ultraGridBand1.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            ultraGridBand1.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            ultraGridBand1.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            ultraGridBand1.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
            ultraGridBand1.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.None;
            ultraGridBand1.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.AllowRowLayoutCellSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.None;
            ultraGridBand1.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            ultraGridBand1.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.None;
            ultraGridBand1.Override.AllowRowLayoutLabelSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.None;
            ultraGridBand1.Override.AllowRowLayoutLabelSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            ultraGridBand1.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            ultraGridBand1.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            ugvWatchListFiles.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            ugvWatchListFiles.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            ugvWatchListFiles.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance37.BackColor = SystemColors.ActiveBorder;
            appearance37.BackColor2 = SystemColors.ControlDark;
            appearance37.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance37.BorderColor = SystemColors.Window;
            ugvWatchListFiles.DisplayLayout.GroupByBox.Appearance = appearance37;
            appearance34.ForeColor = SystemColors.GrayText;
            ugvWatchListFiles.DisplayLayout.GroupByBox.BandLabelAppearance = appearance34;
            ugvWatchListFiles.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            ugvWatchListFiles.DisplayLayout.GroupByBox.Hidden = true;
            appearance38.BackColor = SystemColors.ControlLightLight;
            appearance38.BackColor2 = SystemColors.Control;
            appearance38.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance38.ForeColor = SystemColors.GrayText;
            ugvWatchListFiles.DisplayLayout.GroupByBox.PromptAppearance = appearance38;
            ugvWatchListFiles.DisplayLayout.MaxColScrollRegions = 1;
            ugvWatchListFiles.DisplayLayout.MaxRowScrollRegions = 1;
            appearance39.ForeColor = SystemColors.ControlText;
            ugvWatchListFiles.DisplayLayout.Override.ActiveCellAppearance = appearance39;
            appearance40.ForeColor = Color.Black;
            ugvWatchListFiles.DisplayLayout.Override.ActiveRowAppearance = appearance40;
            ugvWatchListFiles.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            ugvWatchListFiles.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance31.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            ugvWatchListFiles.DisplayLayout.Override.CellAppearance = appearance31;
            ugvWatchListFiles.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ugvWatchListFiles.DisplayLayout.Override.CellPadding = 0;
            appearance41.TextHAlignAsString = "Left";
            ugvWatchListFiles.DisplayLayout.Override.HeaderAppearance = appearance41;
            ugvWatchListFiles.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            ugvWatchListFiles.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            ugvWatchListFiles.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            ugvWatchListFiles.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            ugvWatchListFiles.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            ugvWatchListFiles.Dock = DockStyle.Fill;
            ugvWatchListFiles.Location = new Point(0, 0);
            ugvWatchListFiles.Name = "ugvWatchListFiles";
            ugvWatchListFiles.Size = new Size(116, 179);
            ugvWatchListFiles.TabIndex = 0;
            ugvWatchListFiles.UseAppStyling = false;
            ugvWatchListFiles.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            ugvWatchListFiles.ClickCellButton += ugvWatchListFiles_ClickCellButton;
            udsGridViewFiles.Band.Columns.AddRange(new object[] { ultraDataColumn1 });
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ugvWatchListFiles);
            Name = "FastLoadWatchListUserControl";
            Size = new Size(116, 179);
            ((System.ComponentModel.ISupportInitialize)ugvWatchListFiles).EndInit();
            ((System.ComponentModel.ISupportInitialize)udsGridViewFiles).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinDataSource.UltraDataSource udsGridViewFiles;
        public Infragistics.Win.UltraWinGrid.UltraGrid ugvWatchListFiles;
    }
}
