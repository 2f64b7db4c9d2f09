namespace caltaVan.Forms
{
    partial class SymbolLookupForm
    {
        private System.ComponentModel.IContainer components = null;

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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint1 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint2 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint3 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint4 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint5 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint6 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint7 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint8 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint9 = new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            this.ugboxEnterSymbol = new Infragistics.Win.Misc.UltraGroupBox();
            this.ugvBagLayoutPanel1 = new Infragistics.Win.Misc.UltraGridBagLayoutPanel();
            this.ucExchange = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.utedSymbol = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.uLbl2 = new Infragistics.Win.Misc.UltraLabel();
            this.uLbl1 = new Infragistics.Win.Misc.UltraLabel();
            this.uBtnOk = new Infragistics.Win.Misc.UltraButton();
            this.uBtnCancel = new Infragistics.Win.Misc.UltraButton();
            this.uBtnSearch1 = new Infragistics.Win.Misc.UltraButton();
            this.uBtnDefault = new Infragistics.Win.Misc.UltraButton();
            this.uBtnSpreadSearch = new Infragistics.Win.Misc.UltraButton();
            this.ugboxSymbolLookup = new Infragistics.Win.Misc.UltraGroupBox();
            this.uLblNote = new Infragistics.Win.Misc.UltraLabel();
            this.ugvBagLayoutPanel2 = new Infragistics.Win.Misc.UltraGridBagLayoutPanel();
            this.ultraTextEditor1 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ulvSelect = new Infragistics.Win.UltraWinListView.UltraListView();
            this.uLblSelect = new Infragistics.Win.Misc.UltraLabel();
            this.uBtnSearch2 = new Infragistics.Win.Misc.UltraButton();
            this.uLblEnterCriteria = new Infragistics.Win.Misc.UltraLabel();
            this.uOptionSet = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            ((System.ComponentModel.ISupportInitialize)(this.ugboxEnterSymbol)).BeginInit();
            this.ugboxEnterSymbol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvBagLayoutPanel1)).BeginInit();
            this.ugvBagLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucExchange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utedSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugboxSymbolLookup)).BeginInit();
            this.ugboxSymbolLookup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvBagLayoutPanel2)).BeginInit();
            this.ugvBagLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ulvSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uOptionSet)).BeginInit();
            this.SuspendLayout();
            // 
            // ugboxEnterSymbol
            // 
            this.ugboxEnterSymbol.Controls.Add(this.ugvBagLayoutPanel1);
            this.ugboxEnterSymbol.Location = new System.Drawing.Point(18, 12);
            this.ugboxEnterSymbol.Name = "ugboxEnterSymbol";
            this.ugboxEnterSymbol.Size = new System.Drawing.Size(448, 104);
            this.ugboxEnterSymbol.TabIndex = 0;
            this.ugboxEnterSymbol.Text = "Enter Symbol";
            this.ugboxEnterSymbol.UseAppStyling = false;
            // 
            // ugvBagLayoutPanel1
            // 
            this.ugvBagLayoutPanel1.Controls.Add(this.ucExchange);
            this.ugvBagLayoutPanel1.Controls.Add(this.utedSymbol);
            this.ugvBagLayoutPanel1.Controls.Add(this.uLbl2);
            this.ugvBagLayoutPanel1.Controls.Add(this.uLbl1);
            this.ugvBagLayoutPanel1.ExpandToFitWidth = true;
            this.ugvBagLayoutPanel1.Location = new System.Drawing.Point(6, 23);
            this.ugvBagLayoutPanel1.Name = "ugvBagLayoutPanel1";
            this.ugvBagLayoutPanel1.Size = new System.Drawing.Size(418, 61);
            this.ugvBagLayoutPanel1.TabIndex = 0;
            // 
            // ucExchange
            // 
            this.ucExchange.CheckedListSettings.CheckStateMember = "";
            this.ucExchange.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ucExchange.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ucExchange.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ucExchange.DisplayLayout.MaxColScrollRegions = 1;
            this.ucExchange.DisplayLayout.MaxRowScrollRegions = 1;
            this.ucExchange.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ucExchange.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ucExchange.DisplayLayout.Override.CellAppearance = appearance1;
            this.ucExchange.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ucExchange.DisplayLayout.Override.CellPadding = 0;
            appearance2.TextHAlignAsString = "Left";
            this.ucExchange.DisplayLayout.Override.HeaderAppearance = appearance2;
            this.ucExchange.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ucExchange.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ucExchange.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ucExchange.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ucExchange.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            gridBagConstraint1.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint1.OriginX = 1;
            gridBagConstraint1.OriginY = 1;
            this.ugvBagLayoutPanel1.SetGridBagConstraint(this.ucExchange, gridBagConstraint1);
            this.ucExchange.Location = new System.Drawing.Point(209, 31);
            this.ucExchange.Name = "ucExchange";
            this.ugvBagLayoutPanel1.SetPreferredSize(this.ucExchange, new System.Drawing.Size(100, 22));
            this.ucExchange.Size = new System.Drawing.Size(209, 22);
            this.ucExchange.TabIndex = 3;
            this.ucExchange.UseAppStyling = false;
            // 
            // utedSymbol
            // 
            gridBagConstraint2.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint2.OriginX = 0;
            gridBagConstraint2.OriginY = 1;
            this.ugvBagLayoutPanel1.SetGridBagConstraint(this.utedSymbol, gridBagConstraint2);
            this.utedSymbol.Location = new System.Drawing.Point(0, 31);
            this.utedSymbol.Name = "utedSymbol";
            this.ugvBagLayoutPanel1.SetPreferredSize(this.utedSymbol, new System.Drawing.Size(70, 21));
            this.utedSymbol.Size = new System.Drawing.Size(209, 21);
            this.utedSymbol.TabIndex = 2;
            this.utedSymbol.UseAppStyling = false;
            this.utedSymbol.KeyUp += new System.Windows.Forms.KeyEventHandler(this.utedSymbol_KeyUp);
            // 
            // uLbl2
            // 
            gridBagConstraint3.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint3.OriginX = 0;
            gridBagConstraint3.OriginY = 0;
            this.ugvBagLayoutPanel1.SetGridBagConstraint(this.uLbl2, gridBagConstraint3);
            this.uLbl2.Location = new System.Drawing.Point(0, 8);
            this.uLbl2.Name = "uLbl2";
            this.ugvBagLayoutPanel1.SetPreferredSize(this.uLbl2, new System.Drawing.Size(100, 23));
            this.uLbl2.Size = new System.Drawing.Size(209, 23);
            this.uLbl2.TabIndex = 1;
            this.uLbl2.Text = "Symbol";
            this.uLbl2.UseAppStyling = false;
            // 
            // uLbl1
            // 
            gridBagConstraint4.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint4.OriginX = 1;
            gridBagConstraint4.OriginY = 0;
            this.ugvBagLayoutPanel1.SetGridBagConstraint(this.uLbl1, gridBagConstraint4);
            this.uLbl1.Location = new System.Drawing.Point(209, 8);
            this.uLbl1.Name = "uLbl1";
            this.ugvBagLayoutPanel1.SetPreferredSize(this.uLbl1, new System.Drawing.Size(100, 23));
            this.uLbl1.Size = new System.Drawing.Size(209, 23);
            this.uLbl1.TabIndex = 0;
            this.uLbl1.Text = "Exchange";
            this.uLbl1.UseAppStyling = false;
            // 
            // uBtnOk
            // 
            this.uBtnOk.Location = new System.Drawing.Point(18, 140);
            this.uBtnOk.Name = "uBtnOk";
            this.uBtnOk.Size = new System.Drawing.Size(75, 23);
            this.uBtnOk.TabIndex = 1;
            this.uBtnOk.Text = "OK";
            this.uBtnOk.UseAppStyling = false;
            this.uBtnOk.Click += new System.EventHandler(this.uBtnOk_Click);
            // 
            // uBtnCancel
            // 
            this.uBtnCancel.Location = new System.Drawing.Point(99, 140);
            this.uBtnCancel.Name = "uBtnCancel";
            this.uBtnCancel.Size = new System.Drawing.Size(75, 23);
            this.uBtnCancel.TabIndex = 2;
            this.uBtnCancel.Text = "Cancel";
            this.uBtnCancel.UseAppStyling = false;
            this.uBtnCancel.Click += new System.EventHandler(this.uBtnCancel_Click);
            // 
            // uBtnSearch1
            // 
            this.uBtnSearch1.Location = new System.Drawing.Point(180, 140);
            this.uBtnSearch1.Name = "uBtnSearch1";
            this.uBtnSearch1.Size = new System.Drawing.Size(75, 23);
            this.uBtnSearch1.TabIndex = 3;
            this.uBtnSearch1.Text = "Search >>";
            this.uBtnSearch1.UseAppStyling = false;
            this.uBtnSearch1.Click += new System.EventHandler(this.uBtnSearch1_Click);
            // 
            // uBtnDefault
            // 
            this.uBtnDefault.Location = new System.Drawing.Point(261, 140);
            this.uBtnDefault.Name = "uBtnDefault";
            this.uBtnDefault.Size = new System.Drawing.Size(75, 23);
            this.uBtnDefault.TabIndex = 4;
            this.uBtnDefault.Text = "DefaultExc.";
            this.uBtnDefault.UseAppStyling = false;
            // 
            // uBtnSpreadSearch
            // 
            this.uBtnSpreadSearch.Enabled = false;
            this.uBtnSpreadSearch.Location = new System.Drawing.Point(342, 140);
            this.uBtnSpreadSearch.Name = "uBtnSpreadSearch";
            this.uBtnSpreadSearch.Size = new System.Drawing.Size(94, 23);
            this.uBtnSpreadSearch.TabIndex = 5;
            this.uBtnSpreadSearch.Text = "Spread Search";
            this.uBtnSpreadSearch.UseAppStyling = false;
            // 
            // ugboxSymbolLookup
            // 
            this.ugboxSymbolLookup.Controls.Add(this.uLblNote);
            this.ugboxSymbolLookup.Controls.Add(this.ugvBagLayoutPanel2);
            this.ugboxSymbolLookup.Controls.Add(this.uOptionSet);
            this.ugboxSymbolLookup.Location = new System.Drawing.Point(12, 184);
            this.ugboxSymbolLookup.Name = "ugboxSymbolLookup";
            this.ugboxSymbolLookup.Size = new System.Drawing.Size(448, 251);
            this.ugboxSymbolLookup.TabIndex = 6;
            this.ugboxSymbolLookup.Text = "Symbol Lookup";
            this.ugboxSymbolLookup.UseAppStyling = false;
            // 
            // uLblNote
            // 
            this.uLblNote.Location = new System.Drawing.Point(159, 19);
            this.uLblNote.Name = "uLblNote";
            this.uLblNote.Size = new System.Drawing.Size(265, 23);
            this.uLblNote.TabIndex = 2;
            this.uLblNote.Text = "Search Exchange: ";
            // 
            // ugvBagLayoutPanel2
            // 
            this.ugvBagLayoutPanel2.Controls.Add(this.ultraTextEditor1);
            this.ugvBagLayoutPanel2.Controls.Add(this.ulvSelect);
            this.ugvBagLayoutPanel2.Controls.Add(this.uLblSelect);
            this.ugvBagLayoutPanel2.Controls.Add(this.uBtnSearch2);
            this.ugvBagLayoutPanel2.Controls.Add(this.uLblEnterCriteria);
            this.ugvBagLayoutPanel2.ExpandToFitWidth = true;
            this.ugvBagLayoutPanel2.Location = new System.Drawing.Point(6, 57);
            this.ugvBagLayoutPanel2.Name = "ugvBagLayoutPanel2";
            this.ugvBagLayoutPanel2.Size = new System.Drawing.Size(418, 184);
            this.ugvBagLayoutPanel2.TabIndex = 1;
            // 
            // ultraTextEditor1
            // 
            gridBagConstraint5.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint5.OriginX = 0;
            gridBagConstraint5.OriginY = 1;
            this.ugvBagLayoutPanel2.SetGridBagConstraint(this.ultraTextEditor1, gridBagConstraint5);
            this.ultraTextEditor1.Location = new System.Drawing.Point(0, 23);
            this.ultraTextEditor1.Name = "ultraTextEditor1";
            this.ugvBagLayoutPanel2.SetPreferredSize(this.ultraTextEditor1, new System.Drawing.Size(209, 21));
            this.ultraTextEditor1.Size = new System.Drawing.Size(418, 21);
            this.ultraTextEditor1.TabIndex = 4;
            this.ultraTextEditor1.UseAppStyling = false;
            // 
            // ulvSelect
            // 
            gridBagConstraint6.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint6.OriginX = 0;
            gridBagConstraint6.OriginY = 4;
            this.ugvBagLayoutPanel2.SetGridBagConstraint(this.ulvSelect, gridBagConstraint6);
            this.ulvSelect.Location = new System.Drawing.Point(0, 89);
            this.ulvSelect.Name = "ulvSelect";
            this.ugvBagLayoutPanel2.SetPreferredSize(this.ulvSelect, new System.Drawing.Size(121, 97));
            this.ulvSelect.Size = new System.Drawing.Size(418, 95);
            this.ulvSelect.TabIndex = 3;
            this.ulvSelect.UseAppStyling = false;
            // 
            // uLblSelect
            // 
            gridBagConstraint7.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint7.OriginX = 0;
            gridBagConstraint7.OriginY = 3;
            this.ugvBagLayoutPanel2.SetGridBagConstraint(this.uLblSelect, gridBagConstraint7);
            this.uLblSelect.Location = new System.Drawing.Point(0, 66);
            this.uLblSelect.Name = "uLblSelect";
            this.ugvBagLayoutPanel2.SetPreferredSize(this.uLblSelect, new System.Drawing.Size(100, 23));
            this.uLblSelect.Size = new System.Drawing.Size(418, 23);
            this.uLblSelect.TabIndex = 2;
            this.uLblSelect.Text = "Select";
            this.uLblSelect.UseAppStyling = false;
            // 
            // uBtnSearch2
            // 
            gridBagConstraint8.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint8.OriginX = 0;
            gridBagConstraint8.OriginY = 2;
            this.ugvBagLayoutPanel2.SetGridBagConstraint(this.uBtnSearch2, gridBagConstraint8);
            this.uBtnSearch2.Location = new System.Drawing.Point(0, 44);
            this.uBtnSearch2.Name = "uBtnSearch2";
            this.ugvBagLayoutPanel2.SetPreferredSize(this.uBtnSearch2, new System.Drawing.Size(75, 23));
            this.uBtnSearch2.Size = new System.Drawing.Size(418, 22);
            this.uBtnSearch2.TabIndex = 1;
            this.uBtnSearch2.Text = "Search";
            this.uBtnSearch2.UseAppStyling = false;
            // 
            // uLblEnterCriteria
            // 
            gridBagConstraint9.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint9.OriginX = 0;
            gridBagConstraint9.OriginY = 0;
            this.ugvBagLayoutPanel2.SetGridBagConstraint(this.uLblEnterCriteria, gridBagConstraint9);
            this.uLblEnterCriteria.Location = new System.Drawing.Point(0, 0);
            this.uLblEnterCriteria.Name = "uLblEnterCriteria";
            this.ugvBagLayoutPanel2.SetPreferredSize(this.uLblEnterCriteria, new System.Drawing.Size(100, 23));
            this.uLblEnterCriteria.Size = new System.Drawing.Size(418, 23);
            this.uLblEnterCriteria.TabIndex = 0;
            this.uLblEnterCriteria.Text = "Enter Partial Company Name";
            this.uLblEnterCriteria.UseAppStyling = false;
            // 
            // uOptionSet
            // 
            this.uOptionSet.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem1.DataValue = false;
            valueListItem1.DisplayText = "Search Company Name";
            valueListItem2.DataValue = true;
            valueListItem2.DisplayText = "Search by Symbol";
            this.uOptionSet.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.uOptionSet.Location = new System.Drawing.Point(6, 19);
            this.uOptionSet.Name = "uOptionSet";
            this.uOptionSet.Size = new System.Drawing.Size(209, 32);
            this.uOptionSet.TabIndex = 0;
            this.uOptionSet.UseAppStyling = false;
            this.uOptionSet.ValueChanged += new System.EventHandler(this.uOptionSet_ValueChanged);
            // 
            // SymbolLookupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 481);
            this.Controls.Add(this.ugboxSymbolLookup);
            this.Controls.Add(this.uBtnSpreadSearch);
            this.Controls.Add(this.uBtnDefault);
            this.Controls.Add(this.uBtnSearch1);
            this.Controls.Add(this.uBtnCancel);
            this.Controls.Add(this.uBtnOk);
            this.Controls.Add(this.ugboxEnterSymbol);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SymbolLookupForm";
            this.ShowInTaskbar = false;
            this.Text = "Symbol Input";
            ((System.ComponentModel.ISupportInitialize)(this.ugboxEnterSymbol)).EndInit();
            this.ugboxEnterSymbol.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvBagLayoutPanel1)).EndInit();
            this.ugvBagLayoutPanel1.ResumeLayout(false);
            this.ugvBagLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucExchange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utedSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugboxSymbolLookup)).EndInit();
            this.ugboxSymbolLookup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvBagLayoutPanel2)).EndInit();
            this.ugvBagLayoutPanel2.ResumeLayout(false);
            this.ugvBagLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ulvSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uOptionSet)).EndInit();
            this.ResumeLayout(false);
        }

        private Infragistics.Win.Misc.UltraGroupBox ugboxEnterSymbol;
        private Infragistics.Win.Misc.UltraGridBagLayoutPanel ugvBagLayoutPanel1;
        private Infragistics.Win.Misc.UltraLabel uLbl2;
        private Infragistics.Win.Misc.UltraLabel uLbl1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor utedSymbol;
        private Infragistics.Win.UltraWinGrid.UltraCombo ucExchange;
        private Infragistics.Win.Misc.UltraButton uBtnOk;
        private Infragistics.Win.Misc.UltraButton uBtnCancel;
        private Infragistics.Win.Misc.UltraButton uBtnSearch1;
        private Infragistics.Win.Misc.UltraButton uBtnDefault;
        private Infragistics.Win.Misc.UltraButton uBtnSpreadSearch;
        private Infragistics.Win.Misc.UltraGroupBox ugboxSymbolLookup;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet uOptionSet;
        private Infragistics.Win.Misc.UltraGridBagLayoutPanel ugvBagLayoutPanel2;
        private Infragistics.Win.UltraWinListView.UltraListView ulvSelect;
        private Infragistics.Win.Misc.UltraLabel uLblSelect;
        private Infragistics.Win.Misc.UltraButton uBtnSearch2;
        private Infragistics.Win.Misc.UltraLabel uLblEnterCriteria;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor1;
        private Infragistics.Win.Misc.UltraLabel uLblNote;
    }
}
