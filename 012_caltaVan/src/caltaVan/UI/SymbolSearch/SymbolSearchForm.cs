/*
 * Searches symbols by free text and lists the matches in a grid. Pressing Enter awaits the search
 * client with the trimmed text, then refills a DataTable bound to the grid with each match that
 * has a ticker. Double-clicking a data row sends its ticker to the main form for this form's link
 * group. A user close only hides the form, and the search text is saved to and restored from
 * preferences. Symbol hover popups are bound to the grid on load and disposed when the form really
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BaseUtils;
using BaseUtils.Algorithms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using RalvoLio.DataClient.RESTApis.Symbology;
using RalvoLio.Models.Enums;
using RalvoLio.Models.MarketData;
// using RalvoLioApp.Utilities;
// using Min.RalvoLio.Models.JsonConverters.Hystrix;
using caltaVan.DataManager;
using caltaVan.Extensions;
using caltaVan.Forms;
using caltaVan.Core.SymbolHoverPopup;
using BaseUtils.Collections;
// using RalvoLio.DataClient.RESTApis.Admin;
using caltaVan.UI.Enums;

namespace caltaVan.UI.SymbolSearch
{
    public class SymbolSearchForm : PreCreatedLayoutForm
    {
        /// <summary>
        /// Running count of rows kept in the current search; reset before each refill so IDs start
        /// at 1.
        /// </summary>
        private long index;
        private readonly SearchHttpClient _searchClient = new SearchHttpClient();
        private DataTable dtSearchResult = new DataTable();
        private readonly ISymbolHoverPopupService _symbolHoverPopup =
            ServicesUtils.ServiceForView<ISymbolHoverPopupService>();
        private UltraGridSymbolHoverBinder _symbolHoverBinder;
        private readonly EssorConcurrentQueue<object> MessageQueue = new EssorConcurrentQueue<object>(nameof(SymbolSearchForm), 500);

        public SymbolSearchForm()
            : base(SettingsUtilityTools.FormTypeEnum.SymbolSearchForm)
        {
            Singleton = true;

            Visible = false;

            InitializeComponent();
            SetZPFormSize(new System.Drawing.Size(478, 528));
            SetVisibleToolbarButtons(ToolbarButtons.LinkToGroup);

            // Hooked here rather than in InitializeComponent, together with the grid events that
            // are wired in code.
            ultgSearchResult.DoubleClickRow += DoubleClickResult;
        }

        private void SymbolSearchForm_Load(object sender, EventArgs e)
        {
            // Load fires once per form instance, so these columns are added only once; adding a
            // name again would throw. The names must match the grid's column keys and the "Symbol"
            // key read by the hover binder and DoubleClickResult.
            dtSearchResult.Columns.Add("ID", typeof(int));
            dtSearchResult.Columns.Add("Symbol", typeof(string));
            dtSearchResult.Columns.Add("Company", typeof(string));
            dtSearchResult.Columns.Add("Exchange", typeof(string));
            // Replaces the UltraDataSource assigned in InitializeComponent as the grid's source.
            ultgSearchResult.DataSource = dtSearchResult;
            
            // The binder reads the "Symbol" cell as a string; a non-string value gives null.
            _symbolHoverBinder = new UltraGridSymbolHoverBinder(
                ultgSearchResult,
                _symbolHoverPopup,
                SymbolHoverSourceWindow.SymbolSearch,
                "Symbol",cell => cell.Value as string);

            // FormClosed isn't raised for the cancelled user close, so the binder lives until a
            // non-user close.
            FormClosed += (_, _) =>
            {
                _symbolHoverBinder?.Dispose();
            };
        }

        private void uBtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private async void utedSymbol_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter with non-empty text searches; text of spaces only passes this check and
            // is sent trimmed to empty.
            if (e.KeyCode == Keys.Enter && !string.IsNullOrEmpty(txtDescription.Text))
            {
                List<Symbol> symbol = await _searchClient.Search(txtDescription.Text.Trim(), 1, 20);

                // Cleared only after the reply arrives, so earlier results stay visible while the
                // request runs.
                dtSearchResult.Clear();

                index = 0;
                for (int i = 0; i < symbol.Count; i++)
                {
                    // Matches without a ticker are skipped without using an ID. Tickers "A", "",
                    // "B" give rows with IDs 1 and 2.
                    if (!string.IsNullOrEmpty(symbol[i].Ticker))
                    {
                        uldsSearchResult.Rows.Add();
                        index = index + 1;
                        DataRow row = dtSearchResult.NewRow();
                        row["ID"] = index;
                        row["Symbol"] = symbol[i].Ticker;
                        row["Company"] = symbol[i].Name;
                        row["Exchange"] = symbol[i].Exchange;
                        dtSearchResult.Rows.Add(row);
                    }
                }
            }
        }

        private void SymbolSearchForm_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void ugboxEnterSymbol_Click(object sender, EventArgs e)
        {

        }

        private void DoubleClickResult(object sender, DoubleClickRowEventArgs e)
        {
            // Rows that aren't data rows are ignored.
            if (e.Row.IsDataRow)
            {
                // Only rows with a non-empty ticker are ever added, so this cell always holds a
                // string.
                var symbolString = (string)e.Row.Cells["Symbol"].Value;
                DataManager.DataManager.MainForm.OnSymbol(symbolString, GroupName, this, GroupSymbolChangeStatus.NoChartsRequested);
            }
        }

        private void SymbolSearchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The user's close is cancelled so the instance survives, hidden. Any other close (the
            // main window's, whose own close a child's cancel would cancel too) goes through.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        protected override bool DoApplyPreferencesSettings(SettingsUtilityTools.Implementation.Settings settings)
        {
            try
            {
                // A stored value that isn't a string makes the cast throw; the exception is logged
                // and false is returned. A null value passes the cast.
                object searchString = settings.PreferencesSettings.Get(SettingsUtilityTools.SymbolSearchPreferencesEnum.SearchString.ToString());
                txtDescription.Text = (string)searchString;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }

            return true;
        }

        protected override bool DoSavePreferencesSettings(SettingsUtilityTools.Implementation.Settings settings)
        {
            try
            {
                // Saves whatever text is in the box, whether or not it was searched.
                settings.PreferencesSettings.AddOrUpdate(SettingsUtilityTools.SymbolSearchPreferencesEnum.SearchString.ToString(), txtDescription.Text);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }

            return true;
        }

        #region Components

        private IContainer components;
        private UltraGroupBox ugboxEnterSymbol;
        private UltraTextEditor txtDescription;
        private UltraGrid ultgSearchResult;
        private UltraLabel lblSearch;
        private UltraDataSource uldsSearchResult;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The data-source and grid columns use the same keys as the DataTable built in
        /// SymbolSearchForm_Load.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            UltraGridBand ultraGridBand1 = new UltraGridBand("Band 0",  -1);
            UltraGridColumn ultraGridColumn50 = new UltraGridColumn("ID");
            UltraGridColumn ultraGridColumn51 = new UltraGridColumn("Symbol");
            UltraGridColumn ultraGridColumn52 = new UltraGridColumn("Company");
            UltraGridColumn ultraGridColumn53 = new UltraGridColumn("Exchange");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            UltraDataColumn ultraDataColumn1 = new UltraDataColumn("ID");
            UltraDataColumn ultraDataColumn2 = new UltraDataColumn("Symbol");
            UltraDataColumn ultraDataColumn3 = new UltraDataColumn("Company");
            UltraDataColumn ultraDataColumn4 = new UltraDataColumn("Exchange");
            ugboxEnterSymbol = new UltraGroupBox();
            lblSearch = new UltraLabel();
            txtDescription = new UltraTextEditor();
            ultgSearchResult = new UltraGrid();
            uldsSearchResult = new UltraDataSource(components);
            BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            BaseForm_Fill_Panel.SuspendLayout();
            ((ISupportInitialize)ultraToolbarsManager).BeginInit();
            ((ISupportInitialize)ugboxEnterSymbol).BeginInit();
            ugboxEnterSymbol.SuspendLayout();
            ((ISupportInitialize)txtDescription).BeginInit();
            ((ISupportInitialize)ultgSearchResult).BeginInit();
            ((ISupportInitialize)uldsSearchResult).BeginInit();
            SuspendLayout();
            // 
            // BaseForm_Fill_Panel
            // 
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            BaseForm_Fill_Panel.ClientArea.Controls.Add(ugboxEnterSymbol);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(ultgSearchResult);
            BaseForm_Fill_Panel.Margin = new Padding(7, 3, 7, 3);
            BaseForm_Fill_Panel.Size = new System.Drawing.Size(900, 1347);
            // 
            // ultraToolbarsManager
            // 
            ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            ultraToolbarsManager.ToolbarSettings.AllowCustomize = DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockBottom = DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockLeft = DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockRight = DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockTop = DefaultableBoolean.True;
            ultraToolbarsManager.ToolbarSettings.AllowFloating = DefaultableBoolean.False;
            // 
            // ugboxEnterSymbol
            // 
            ugboxEnterSymbol.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ugboxEnterSymbol.Controls.Add(lblSearch);
            ugboxEnterSymbol.Controls.Add(txtDescription);
            ugboxEnterSymbol.Location = new System.Drawing.Point(15, 10);
            ugboxEnterSymbol.Margin = new Padding(5, 3, 5, 3);
            ugboxEnterSymbol.Name = "ugboxEnterSymbol";
            ugboxEnterSymbol.Size = new System.Drawing.Size(869, 55);
            ugboxEnterSymbol.TabIndex = 0;
            ugboxEnterSymbol.UseAppStyling = false;
            ugboxEnterSymbol.Click += ugboxEnterSymbol_Click;
            // 
            // lblSearch
            // 
            appearance1.TextVAlignAsString = "Middle";
            lblSearch.Appearance = appearance1;
            lblSearch.Location = new System.Drawing.Point(8, 16);
            lblSearch.Margin = new Padding(5, 3, 5, 3);
            lblSearch.Name = "lblSearch";
            lblSearch.Size = new System.Drawing.Size(72, 23);
            lblSearch.TabIndex = 0;
            lblSearch.Text = "Search:";
            // 
            // txtDescription
            // 
            txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtDescription.Location = new System.Drawing.Point(89, 15);
            txtDescription.Margin = new Padding(5, 3, 5, 3);
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new System.Drawing.Size(758, 25);
            txtDescription.TabIndex = 2;
            txtDescription.UseAppStyling = false;
            txtDescription.KeyUp += utedSymbol_KeyUp;
            // 
            // ultgSearchResult
            // 
            ultgSearchResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ultgSearchResult.DataSource = uldsSearchResult;
            ultgSearchResult.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            ultraGridColumn50.Header.VisiblePosition = 0;
            ultraGridColumn50.LockedWidth = true;
            ultraGridColumn50.Width = 171;
            ultraGridColumn51.Header.VisiblePosition = 1;
            ultraGridColumn51.MaxWidth = 250;
            ultraGridColumn51.Width = 176;
            ultraGridColumn52.AutoSizeMode = ColumnAutoSizeMode.VisibleRows;
            ultraGridColumn52.Header.VisiblePosition = 2;
            ultraGridColumn52.Width = 255;
            ultraGridColumn53.Header.VisiblePosition = 3;
            ultraGridColumn53.LockedWidth = true;
            ultraGridColumn53.MaxWidth = 120;
            ultraGridColumn53.Width = 120;
            ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn50, ultraGridColumn51, ultraGridColumn52, ultraGridColumn53 });
            ultgSearchResult.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            ultgSearchResult.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            appearance2.FontData.BoldAsString = "False";
            appearance2.FontData.Name = "Segoe UI";
            appearance2.FontData.SizeInPoints = 9F;
            ultgSearchResult.DisplayLayout.Override.HeaderAppearance = appearance2;
            ultgSearchResult.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.RowIndex;
            ultgSearchResult.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            ultgSearchResult.Location = new System.Drawing.Point(0, 75);
            ultgSearchResult.Margin = new Padding(5, 3, 5, 3);
            ultgSearchResult.Name = "ultgSearchResult";
            ultgSearchResult.Size = new System.Drawing.Size(900, 1272);
            ultgSearchResult.TabIndex = 7;
            // 
            // uldsSearchResult
            // 
            ultraDataColumn1.AllowDBNull = DefaultableBoolean.True;
            ultraDataColumn1.DataType = typeof(long);
            uldsSearchResult.Band.Columns.AddRange(new object[] { ultraDataColumn1, ultraDataColumn2, ultraDataColumn3, ultraDataColumn4 });
            // 
            // SymbolSearchForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(916, 1387);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Margin = new Padding(8, 3, 8, 3);
            MinimizeBox = false;
            Name = "SymbolSearchForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Symbol Search";
            FormClosing += SymbolSearchForm_FormClosing;
            Load += SymbolSearchForm_Load;
            VisibleChanged += SymbolSearchForm_VisibleChanged;
            BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            BaseForm_Fill_Panel.ResumeLayout(false);
            ((ISupportInitialize)ultraToolbarsManager).EndInit();
            ((ISupportInitialize)ugboxEnterSymbol).EndInit();
            ugboxEnterSymbol.ResumeLayout(false);
            ugboxEnterSymbol.PerformLayout();
            ((ISupportInitialize)txtDescription).EndInit();
            ((ISupportInitialize)ultgSearchResult).EndInit();
            ((ISupportInitialize)uldsSearchResult).EndInit();
            ResumeLayout(false);

        }

        public void LoadResourceData()
        {
        }

        #endregion
    }
}
