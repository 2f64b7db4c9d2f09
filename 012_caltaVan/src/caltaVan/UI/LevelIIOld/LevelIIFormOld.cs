/*
 * Shows market-maker depth in two grids, one for asks and one for bids. Each grid is bound to the
 * sorted, filtered view of a DataTable with a fixed number of rows, and those rows are reused as
 * slots. UpdateLevel2 reads new quotes from L2Data by index, starting at
 * LastL2QuoteIndexProcessed, either one at a time or after conflating them. It passes each quote
 * to UpdateMMakerAskSide and UpdateMMakerBidSide, which update the maker's row, fill an empty row
 * or replace the worst price. A price of 0 marks a slot as empty, and the view filter hides it.
 * After each batch RefreshMMakerList colors each changed side by price level and sends per-level
 * volume to the chart, while clicks pass a price to updateBuyPriceValue and a right-click
 * remembers a row for OnEraseMMakerQuote.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BaseUtils;
using BaseUtils.Interfaces;
using BaseUtils.Prefs;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using caltaVan.Entities;
using caltaVan.HelpBubbleEngine;
using RalvoLio.DataClient;
using RalvoLio.Logging;
using RalvoLio.Models.DataClient.Interfaces;
using Appearance = Infragistics.Win.Appearance;
using TradeTickCls = BaseUtils.TradeTick;

namespace caltaVan.UI.LevelIIOld
{
    public class LevelIIFormOld : LevelII.LevelIIForm
    {
        /// <summary>
        /// Read once when the type is initialized; when true, UpdateLevel2 hands off to
        /// UpdateLevel2Optimized instead of its per-entry loop.
        /// </summary>
        private static readonly bool UseOptimizedL2Processing = ConfigUtils.GetConfigBoolean("LeveII.UseOptimizedProcessing", true);
        /// <summary>
        /// Column names shared by both tables, except the price column, which is Ask in dtAsk and
        /// Bid in dtBid. The column order MMID, price, size, feed is relied on elsewhere through
        /// indexes 1, 2 and 3.
        /// </summary>
        private const string MMID = "MMID";
        private const string Ask = "Ask";
        private const string Bid = "Bid";
        private const string SizeText = "Size";
        private const string Feed = "Feed";
        private caltaVan.HelpBubbleEngine.HelpBubbleEngine _helpBubbleEngine;
        private IContainer components;
        UltraGrid ugvMMakersBid;
        UltraGrid ugvMMakersAsk;
        /// <summary>
        /// Backing tables for the grids. Both get maxMMakers rows in the constructor and no rows
        /// are added later, so every quote update overwrites an existing row.
        /// </summary>
        DataTable dtAsk = new DataTable();
        DataTable dtBid = new DataTable();
        /// <summary>
        /// Set by the side-update methods when the scan finds the row that belongs to the incoming
        /// quote; reset at the start of each call.
        /// </summary>
        private bool _updateMakerRow;
        private bool _isMultiFeed;
        private short _secondRowUpdate;

        HelpGuidance HelpGuidance { get; }

        (DataTable dt, string mmid) _lastRightClickData = (null, string.Empty);

        public LevelIIFormOld()
        {
            // InitializeComponent creates the grids undocked; they are then placed in the base
            // panels and docked to fill them.
            InitializeComponent();
            ultraPanelMMakersAsk.ClientArea.Controls.Add(ugvMMakersAsk);
            ultraPanelMMakersBid.ClientArea.Controls.Add(ugvMMakersBid);
            ugvMMakersAsk.Dock = DockStyle.Fill;
            ugvMMakersBid.Dock = DockStyle.Fill;

            SetZPFormSize(new Size(522, 480));

            ugvMMakersAsk.DisplayLayout.Bands[0].Override.CellAppearance.ForeColor = Color.White;
            ugvMMakersBid.DisplayLayout.Bands[0].Override.CellAppearance.ForeColor = Color.White;

            // The price column comes second and the Feed column fourth, because other methods
            // reach them by index.
            dtAsk.Columns.Add(MMID, typeof(string));
            dtAsk.Columns.Add(Ask, typeof(Double));
            dtAsk.Columns.Add(SizeText, typeof(Int64));
            dtAsk.Columns.Add(Feed, typeof(Int64));
            dtBid.Columns.Add(MMID, typeof(string));
            dtBid.Columns.Add(Bid, typeof(Double));
            dtBid.Columns.Add(SizeText, typeof(Int64));
            dtBid.Columns.Add(Feed, typeof(Int64));
            // Each slot starts with a placeholder MMID and price 0, which the row filter below
            // hides and the side-update methods treat as an empty row.
            for (int i = 0; i < maxMMakers; i++)
            {
                DataRow row = dtAsk.NewRow();
                row[MMID] = "yyyy";
                row[Ask] = 0;
                row[SizeText] = (long)0;
                row[Feed] = 0;
                dtAsk.Rows.Add(row);

                DataRow rb = dtBid.NewRow();
                rb[MMID] = "yyyy";
                rb[Bid] = 0;
                rb[SizeText] = (long)0;
                rb[Feed] = 0;
                dtBid.Rows.Add(rb);
            }
            // Asks are listed lowest price first and bids highest first, with ties broken by
            // larger size. RecolorMMMakers relies on this order to group equal prices into levels.
            dtAsk.DefaultView.Sort = $"{Ask} ASC, {SizeText} DESC";
            dtAsk.DefaultView.RowFilter = $"{Ask} > 0";
            dtBid.DefaultView.Sort = $"{Bid} DESC, {SizeText} DESC";
            dtBid.DefaultView.RowFilter = $"{Bid} > 0";

            // These must run after the tables have their columns, because they bind the grids and
            // then format columns by index.
            Initialize_MMakersBid_DefautView();
            Initialize_MMakersAsk_DefautView();

            Text = "Level II";
            ugvMMakersAsk.DisplayLayout.Bands[0].Override.CellAppearance.ForeColor = Color.White;
            ugvMMakersBid.DisplayLayout.Bands[0].Override.CellAppearance.ForeColor = Color.White;

            ugvMMakersBid.KeyDown += SuppressKeyDown;
            ugvMMakersAsk.KeyDown += SuppressKeyDown;
        }

        /// <summary>
        /// Only "panelHelp2" adds the window-help button rectangle to the help selection form; any
        /// other name does nothing, and exceptions are swallowed.
        /// </summary>
        private void HelpPanelMarqueesCallback(string helpPanelName, string symbol = "")
        {
            AdvancedSelectionForm advancedSelectionForm = _helpBubbleEngine.AdvancedSelectionForm;
            try
            {
                switch (helpPanelName)
                {
                    case "panelHelp":
                        break;
                    case "panelHelp2":
                        advancedSelectionForm.AddRectangle(GetBtnWindowHelpRectangle());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        public override void OnAfterSetColorsOnControls()
        {
            base.OnAfterSetColorsOnControls();

            // Reapplies the shared grid defaults after the base class has colored its controls.
            SetGridDefaults(ugvMMakersBid);
            SetGridDefaults(ugvMMakersAsk);
        }

        private void LevelIIForm_Load(object sender, EventArgs e)
        {
        }

        protected override void ClearFormValues()
        {
            base.ClearFormValues();

            // Row synchronization is suspended while many cells are written, and the finally block
            // resumes it even if a write throws.
            ugvMMakersBid.SuspendRowSynchronization();
            ugvMMakersAsk.SuspendRowSynchronization();

            try
            {
                // Only prices are zeroed; MMID, size and feed stay, but the filter hides every
                // row. Only dtAsk's count is checked because both tables were built with the same
                // number of rows.
                if (dtAsk.Rows.Count >= maxMMakers)
                {
                    for (int i = 0; i < maxMMakers; i++)
                    {
                        dtAsk.Rows[i][Ask] = 0;
                        dtBid.Rows[i][Bid] = 0;
                    }
                }
            }
            finally
            {
                ugvMMakersBid.ResumeRowSynchronization();
                ugvMMakersAsk.ResumeRowSynchronization();
            }
        }


        protected override void DoApplyFonts(Font font)
        {
            base.DoApplyFonts(font);
            ugvMMakersAsk.Font = font;
            ugvMMakersBid.Font = font;
        }

        protected override void UpdateNumberFormatString()
        {
            // Column 1 is the price column in both grids.
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].Format = FormatStringNumber;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].Format = FormatStringNumber;
        }


        /// <summary>
        /// Binds the ask grid to dtAsk's sorted, filtered view and sets column widths, alignment
        /// and a bold MMID. Column 3 (Feed) is hidden, and selection of cells, columns and rows is
        /// turned off.
        /// </summary>
        void Initialize_MMakersAsk_DefautView()
        {
            ugvMMakersAsk.DataSource = dtAsk.DefaultView;

            ugvMMakersAsk.DisplayLayout.Bands[0].ColHeadersVisible = Preferences.DisplayColHeaders;

            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].Format = FormatStringNumber;

            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[0].Width = 90;
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].Width = 120;
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[2].Width = 100;

            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[0].CellAppearance.TextVAlign = VAlign.Middle;
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].CellAppearance.TextVAlign = VAlign.Middle;
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextVAlign = VAlign.Middle;

            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[0].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[3].Hidden = true;

            ugvMMakersAsk.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

            ugvMMakersAsk.DisplayLayout.Override.CellAppearance.BorderColor = System.Drawing.Color.Black;
            ugvMMakersAsk.DisplayLayout.Override.RowAppearance.BorderColor = System.Drawing.Color.Black;

            ugvMMakersAsk.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            ugvMMakersAsk.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            ugvMMakersAsk.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
        }


        /// <summary>
        /// Gives the bid grid the same layout, bound to dtBid's view.
        /// </summary>
        void Initialize_MMakersBid_DefautView()
        {
            ugvMMakersBid.DataSource = dtBid.DefaultView;

            ugvMMakersBid.DisplayLayout.Bands[0].ColHeadersVisible = Preferences.DisplayColHeaders;

            ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].Format = FormatStringNumber;

            ugvMMakersBid.DisplayLayout.Bands[0].Columns[0].Width = 90;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].Width = 120;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[2].Width = 100;

            ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[0].CellAppearance.TextVAlign = VAlign.Middle;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].CellAppearance.TextVAlign = VAlign.Middle;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextVAlign = VAlign.Middle;

            ugvMMakersBid.DisplayLayout.Bands[0].Columns[0].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            ugvMMakersBid.DisplayLayout.Bands[0].Columns[3].Hidden = true;

            ugvMMakersBid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

            ugvMMakersBid.DisplayLayout.Override.CellAppearance.BorderColor = System.Drawing.Color.Black;
            ugvMMakersBid.DisplayLayout.Override.RowAppearance.BorderColor = System.Drawing.Color.Black;

            ugvMMakersBid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            ugvMMakersBid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            ugvMMakersBid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
        }

        public override string GetWindowName()
        {
            return "Level II - " + CurrentSymbol;
        }

        /// <summary>
        /// This is where you apply color, font, preferences or data updated by the user
        /// </summary>
        protected override void DoApply()
        {
            ugvMMakersBid.DisplayLayout.Bands[0].ColHeadersVisible = Preferences.DisplayColHeaders;
            ugvMMakersAsk.DisplayLayout.Bands[0].ColHeadersVisible = Preferences.DisplayColHeaders;
            // Finds the price column by name rather than by index; the result matches
            // UpdateNumberFormatString.
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[ugvMMakersAsk.DisplayLayout.Bands[0].Columns[Ask].Index].Format = FormatStringNumber;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[ugvMMakersBid.DisplayLayout.Bands[0].Columns[Bid].Index].Format = FormatStringNumber;

            // When the maker chart is shown, the bid grid moves down by the chart's height;
            // otherwise it sits at the top.
            ugvMMakersBid.Location =
                  new Point(ugvMMakersBid.Location.X,
                      Preferences.DisplayMMakerChart ? ultraBidMakerChart.Size.Height : 0);
        }

        /// <summary>
        /// Runs on the grid's InitializeLayout and registers appearances keyed "0" to "6" for price
        /// levels plus "LULD", eight in all. RecolorMMMakers and ResetColors look them up by these
        /// keys.
        /// </summary>
        private void Initialize_ugvMMakersBid_Appearance(Object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // colors range from 0 to 6
            for (byte i = 0; i <= 6; i++)
            {
                Appearance app = e.Layout.Appearances.Add(i.ToString());

                app.ForeColor = LevelColors.GetNextLevelForeColor(i);
                app.BackColor = LevelColors.GetNextLevelBackColor(i);
            }

            Appearance appluld = e.Layout.Appearances.Add("LULD");

            appluld.ForeColor = LevelColors.MMakerPriceLULD_foreColor;
            appluld.BackColor = LevelColors.MMakerPriceLULD_backColor;
        }

        private void Initialize_ugvMMakersAsk_Appearance(Object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // colors range from 0 to 6
            for (byte i = 0; i <= 6; i++)
            {
                Appearance app = e.Layout.Appearances.Add(i.ToString());

                app.ForeColor = LevelColors.GetNextLevelForeColor(i);
                app.BackColor = LevelColors.GetNextLevelBackColor(i);
            }

            Appearance appluld = e.Layout.Appearances.Add("LULD");

            appluld.ForeColor = LevelColors.MMakerPriceLULD_foreColor;
            appluld.BackColor = LevelColors.MMakerPriceLULD_backColor;
        }

        /// <summary>
        /// Refreshes the level and LULD colors in place. Fewer than eight appearances means
        /// InitializeLayout has not registered them yet, so nothing is done.
        /// </summary>
        private void ResetColors(UltraGrid grid)
        {
            if (grid.DisplayLayout.Appearances.Count < 8)
            {
                return;
            }

            // colors range from 0 to 6
            for (byte i = 0; i <= 6; i++)
            {
                Appearance a = grid.DisplayLayout.Appearances[i.ToString()];
                a.ForeColor = LevelColors.GetNextLevelForeColor(i);
                a.BackColor = LevelColors.GetNextLevelBackColor(i);
            }

            Appearance appluld = grid.DisplayLayout.Appearances["LULD"];

            appluld.ForeColor = LevelColors.MMakerPriceLULD_foreColor;
            appluld.BackColor = LevelColors.MMakerPriceLULD_backColor;
        }

        protected override void ColorForm()
        {
            base.ColorForm();

            // The null check skips recoloring when the grids have not been created yet.
            if (ugvMMakersBid != null)
            {
                ResetColors(ugvMMakersBid);
                ResetColors(ugvMMakersAsk);
            }
        }

        /// <summary>
        /// Passes the clicked grid's price cell, as text, to updateBuyPriceValue along with the
        /// column name (Bid or Ask). With no active row, the last row in display order is made
        /// active and used, and an empty grid does nothing. Errors are logged, not thrown.
        /// </summary>
        void HandleMouseClick(string columnName, UltraGrid grid)
        {
            try
            {
                if (grid != null &&
                    grid.ActiveRow != null)
                {
                    string price = (grid.ActiveRow.Cells[columnName].Value).ToString();
                    updateBuyPriceValue(price, columnName);
                }
                else
                {
                    if (grid.Rows.Count == 0)
                        return;
                    var row = grid.Rows[grid.Rows.Count - 1];
                    grid.ActiveRow = row;
                    string price = (grid.ActiveRow.Cells[columnName].Value).ToString();
                    updateBuyPriceValue(price, columnName);
                }
            }
            catch (Exception x)
            {
                Logging.LogException(x);
            }
        }

        void HandleMouseDown(UltraGrid grid, DataTable dt, MouseEventArgs e)
        {
            // Reacts to right-clicks only. It remembers the table and the clicked row's MMID for
            // OnEraseMMakerQuote; a click outside any cell clears them.
            if (e.Button != MouseButtons.Right)
                return;

            try
            {
                // Hit-tests the mouse point down to a cell; a hit on any cell of a row counts, and
                // the MMID is read from that row.
                if (grid?.DisplayLayout?.UIElement?.ElementFromPoint(new Point(e.X, e.Y))?.GetContext(typeof(UltraGridCell)) is UltraGridCell cell)
                    _lastRightClickData = (dt, cell.Row.Cells[MMID].Value.ToString());
                else
                    _lastRightClickData = (null, string.Empty);
            }
            catch (Exception x)
            {
                Logging.LogException(x);
            }
        }

        /// <summary>
        /// Each click handler passes the price column that belongs to its grid.
        /// </summary>
        private void ugvMMakersBid_MouseClick(object sender, MouseEventArgs e)
        {
            HandleMouseClick(Bid, ugvMMakersBid);
        }

        private void ugvMMakersAsk_MouseClick(object sender, MouseEventArgs e)
        {
            HandleMouseClick(Ask, ugvMMakersAsk);
        }

        /// <summary>
        /// Each right-click handler passes the table behind its grid, so a later erase acts on the
        /// right side.
        /// </summary>
        private void ugvMMakersBid_MouseDown(object sender, MouseEventArgs e)
        {
            HandleMouseDown(ugvMMakersBid, dtBid, e);
        }

        private void ugvMMakersAsk_MouseDown(object sender, MouseEventArgs e)
        {
            HandleMouseDown(ugvMMakersAsk, dtAsk, e);
        }

        protected override void OnEraseMMakerQuote()
        {
            if (_lastRightClickData.dt != null &&
                !string.IsNullOrEmpty(_lastRightClickData.mmid))
            {
                // Single quotes are doubled so the MMID can sit inside the Select filter string;
                // for example O'B becomes O''B. Only the first matching row is erased.
                var rows = _lastRightClickData.dt.Select($"{MMID} = '{_lastRightClickData.mmid.Replace("'", "''")}'");
                if (rows.Length > 0)
                {
                    // Zeroing price (column 1) and size (column 2) frees the slot, and the view
                    // filter hides it; MMID and feed remain.
                    rows[0][1] = 0;
                    rows[0][2] = 0;
                }

                // The remembered click is cleared after use, so a second call erases nothing until
                // another right-click.
                _lastRightClickData = (null, string.Empty);
            }
        }

        public override void OnShowWindowHelp()
        {
            // Help is initialized again on every call and starts from the first step.
            _helpBubbleEngine.Initialize();
            _helpBubbleEngine.ShowHelpStep(0);
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only when called with disposing set; the base class
            // disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: both grids are created undocked, with black rows, no scroll bars, no
        /// row selectors and a click that selects the whole row. Their InitializeLayout,
        /// MouseClick, MouseDown and Enter events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 =
                new UltraDataColumn("Column 0");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 =
                new UltraDataColumn("Column 1");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 =
                new UltraDataColumn("Column 2");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 =
                new UltraDataColumn("Column 3");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 =
                new UltraDataColumn("Column 4");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 =
                new UltraDataColumn("Column 5");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn7 =
                new UltraDataColumn("Column 6");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn8 =
                new UltraDataColumn("Column 7");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn9 =
                new UltraDataColumn("Column 8");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn10 =
                new UltraDataColumn("Column 9");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint1 =
                new Infragistics.Win.Layout.GridBagConstraint();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 =
                new UltraGridBand("Band 0", -1);
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Layout.GridBagConstraint gridBagConstraint2 =
                new Infragistics.Win.Layout.GridBagConstraint();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(LevelIIFormOld));
            this.ugvMMakersBid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ugvMMakersAsk = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraBidMakerChart)).BeginInit();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvMMakersBid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugvMMakersAsk)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(489, 398);
            // 
            // ugvMMakersBid
            // 
            appearance1.BackColor = System.Drawing.Color.Black;
            appearance1.FontData.BoldAsString = "False";
            this.ugvMMakersBid.DisplayLayout.Appearance = appearance1;
            this.ugvMMakersBid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvMMakersBid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersBid.Dock = System.Windows.Forms.DockStyle.None;
            this.ugvMMakersBid.Anchor = System.Windows.Forms.AnchorStyles.None;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.BorderStyle =
                Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugvMMakersBid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ugvMMakersBid.DisplayLayout.MaxBandDepth = 1;
            this.ugvMMakersBid.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvMMakersBid.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvMMakersBid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.ugvMMakersBid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance5.BackColor = System.Drawing.Color.Transparent;
            this.ugvMMakersBid.DisplayLayout.Override.CardAreaAppearance = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Silver;
            appearance6.TextTrimming = Infragistics.Win.TextTrimming.None;
            this.ugvMMakersBid.DisplayLayout.Override.CellAppearance = appearance6;
            this.ugvMMakersBid.DisplayLayout.Override.CellClickAction =
                Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugvMMakersBid.DisplayLayout.Override.CellDisplayStyle =
                Infragistics.Win.UltraWinGrid.CellDisplayStyle.FormattedText;
            this.ugvMMakersBid.DisplayLayout.Override.CellPadding = 0;
            appearance7.BackColor = System.Drawing.SystemColors.Control;
            appearance7.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance7.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance7.BorderColor = System.Drawing.SystemColors.Window;
            this.ugvMMakersBid.DisplayLayout.Override.GroupByRowAppearance = appearance7;
            appearance8.TextHAlignAsString = "Left";
            this.ugvMMakersBid.DisplayLayout.Override.HeaderAppearance = appearance8;
            this.ugvMMakersBid.DisplayLayout.Override.HeaderClickAction =
                Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            appearance9.BackColor = System.Drawing.Color.Black;
            appearance9.BorderColor = System.Drawing.Color.Silver;
            this.ugvMMakersBid.DisplayLayout.Override.RowAppearance = appearance9;
            this.ugvMMakersBid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersBid.DisplayLayout.Override.RowSizingAutoMaxLines = 0;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugvMMakersBid.DisplayLayout.Override.TemplateAddRowAppearance = appearance10;
            this.ugvMMakersBid.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.None;
            this.ugvMMakersBid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugvMMakersBid.Font = new System.Drawing.Font("Tahoma", 8.25F);
            gridBagConstraint1.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint1.OriginX = 0;
            gridBagConstraint1.OriginY = 1;
            gridBagConstraint1.SpanX = 1;
            gridBagConstraint1.SpanY = 1;
            gridBagConstraint1.WeightY = 100F;
            this.ugvMMakersBid.Location = new System.Drawing.Point(0, 100);
            this.ugvMMakersBid.Name = "ugvMMakersBid";
            this.ugvMMakersBid.Size = new System.Drawing.Size(163, 114);
            this.ugvMMakersBid.SyncWithCurrencyManager = false;
            this.ugvMMakersBid.TabIndex = 14;
            this.ugvMMakersBid.TabStop = false;
            this.ugvMMakersBid.Text = "ugv1";
            this.ugvMMakersBid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.ugvMMakersBid.UseAppStyling = false;
            this.ugvMMakersBid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersBid.Enter += new System.EventHandler(this.grid_Enter);
            this.ugvMMakersBid.InitializeLayout +=
                new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Initialize_ugvMMakersBid_Appearance);
            this.ugvMMakersBid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ugvMMakersBid_MouseClick);
            this.ugvMMakersBid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugvMMakersBid_MouseDown);
            // 
            // ugvMMakersAsk
            // 
            appearance11.BackColor = System.Drawing.Color.Black;
            appearance11.FontData.BoldAsString = "False";
            this.ugvMMakersAsk.DisplayLayout.Appearance = appearance11;
            appearance22.TextTrimming = Infragistics.Win.TextTrimming.None;
            ultraGridBand1.Override.CellAppearance = appearance22;
            ugvMMakersAsk.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ugvMMakersAsk.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;

            this.ugvMMakersAsk.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersAsk.Dock = System.Windows.Forms.DockStyle.None;
            this.ugvMMakersAsk.Anchor = System.Windows.Forms.AnchorStyles.None;
            appearance12.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance12.BorderColor = System.Drawing.SystemColors.Window;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.Appearance = appearance12;
            appearance13.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.BandLabelAppearance = appearance13;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.BorderStyle =
                Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.Hidden = true;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance14.BackColor2 = System.Drawing.SystemColors.Control;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugvMMakersAsk.DisplayLayout.GroupByBox.PromptAppearance = appearance14;
            this.ugvMMakersAsk.DisplayLayout.MaxBandDepth = 1;
            this.ugvMMakersAsk.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvMMakersAsk.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvMMakersAsk.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            this.ugvMMakersAsk.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            appearance15.BackColor = System.Drawing.Color.Transparent;
            this.ugvMMakersAsk.DisplayLayout.Override.CardAreaAppearance = appearance15;
            appearance16.BorderColor = System.Drawing.Color.Silver;
            appearance16.TextTrimming = Infragistics.Win.TextTrimming.None;
            this.ugvMMakersAsk.DisplayLayout.Override.CellAppearance = appearance16;
            this.ugvMMakersAsk.DisplayLayout.Override.CellClickAction =
                Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugvMMakersAsk.DisplayLayout.Override.CellDisplayStyle =
                Infragistics.Win.UltraWinGrid.CellDisplayStyle.FormattedText;
            this.ugvMMakersAsk.DisplayLayout.Override.CellPadding = 0;
            appearance17.BackColor = System.Drawing.SystemColors.Control;
            appearance17.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance17.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance17.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance17.BorderColor = System.Drawing.SystemColors.Window;
            this.ugvMMakersAsk.DisplayLayout.Override.GroupByRowAppearance = appearance17;
            appearance18.TextHAlignAsString = "Left";
            this.ugvMMakersAsk.DisplayLayout.Override.HeaderAppearance = appearance18;
            this.ugvMMakersAsk.DisplayLayout.Override.HeaderClickAction =
                Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            appearance19.BackColor = System.Drawing.Color.Black;
            appearance19.BorderColor = System.Drawing.Color.Silver;
            this.ugvMMakersAsk.DisplayLayout.Override.RowAppearance = appearance19;
            this.ugvMMakersAsk.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersAsk.DisplayLayout.Override.RowSizingAutoMaxLines = 0;
            this.ugvMMakersAsk.DisplayLayout.Override.RowSpacingAfter = 0;
            this.ugvMMakersAsk.DisplayLayout.Override.RowSpacingBefore = 0;
            appearance20.BackColor = System.Drawing.Color.Transparent;
            appearance20.BackColor2 = System.Drawing.Color.Transparent;
            this.ugvMMakersAsk.DisplayLayout.Override.SelectedRowAppearance = appearance20;
            appearance21.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugvMMakersAsk.DisplayLayout.Override.TemplateAddRowAppearance = appearance21;
            this.ugvMMakersAsk.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.None;
            this.ugvMMakersAsk.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugvMMakersAsk.Font = new System.Drawing.Font("Tahoma", 8.25F);
            gridBagConstraint2.Fill = Infragistics.Win.Layout.FillType.Both;
            gridBagConstraint2.OriginX = 1;
            gridBagConstraint2.OriginY = 1;
            gridBagConstraint2.SpanX = 1;
            gridBagConstraint2.SpanY = 1;
            gridBagConstraint2.WeightY = 100F;
            this.ugvMMakersAsk.Location = new System.Drawing.Point(163, 100);
            this.ugvMMakersAsk.Name = "ugvMMakersAsk";
            this.ugvMMakersAsk.Size = new System.Drawing.Size(164, 114);
            this.ugvMMakersAsk.SyncWithCurrencyManager = false;
            this.ugvMMakersAsk.TabIndex = 15;
            this.ugvMMakersAsk.TabStop = false;
            this.ugvMMakersAsk.Text = "ugv2";
            this.ugvMMakersAsk.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnCellChange;
            this.ugvMMakersAsk.UseAppStyling = false;
            this.ugvMMakersAsk.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ugvMMakersAsk.Enter += new System.EventHandler(this.grid_Enter);
            this.ugvMMakersAsk.InitializeLayout +=
                new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.Initialize_ugvMMakersAsk_Appearance);
            this.ugvMMakersAsk.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ugvMMakersAsk_MouseClick);
            this.ugvMMakersAsk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ugvMMakersAsk_MouseDown);
            // 
            // LevelIIFormOld
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 438);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "LevelIIFormOld";
            this.Text = " Level II";
            this.WindowLocation = new System.Drawing.Point(15, 15);
            this.Load += new System.EventHandler(this.LevelIIForm_Load);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvMMakersBid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugvMMakersAsk)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Collapses the entries from startIndex up to LastInsertedDepth to the newest quote per
        /// (MMID, feed) pair, and per price as well for Cboe and SIP; a later index overwrites an
        /// earlier one. Null entries are skipped but
        /// still counted. The returned index is the LastInsertedDepth seen on the final loop check,
        /// so the next call starts right after the last entry read.
        /// </summary>
        private static (IReadOnlyCollection<ILevel2QuoteData> values, long newIndex) Conflate(ILevel2Data level2, long startIndex)
        {
            // Cboe and SIP quotes keep one entry per price, and other feeds keep one per MMID and
            // feed. For example, Cboe quotes from one MMID at ask 10.01 and then 10.02 (same bid)
            // give two entries, while two Nasdaq quotes from one MMID leave only the later one.
            var distinct = new Dictionary<(string MMID, BaseUtils.Markets.SourceFeed Feed, double Ask, double Bid), ILevel2QuoteData>();
            var idx = startIndex;
            for (; idx < level2.LastInsertedDepth; idx++)
            {
                var item = level2.DepthByIndex(idx);
                if (item != null)
                {
                    var byPrice = item.SourceFeed == BaseUtils.Markets.SourceFeed.Cboe || item.SourceFeed == BaseUtils.Markets.SourceFeed.Sip;
                    distinct[(item.MMID, item.SourceFeed, byPrice ? item.Ask : 0, byPrice ? item.Bid : 0)] = item;
                }
            }

            // idx equals LastInsertedDepth as read on the last loop check, or startIndex when
            // there was nothing new.
            return (distinct.Values, idx);
        }

        /// <summary>
        /// Batch form of the update: it conflates all pending entries first so each key is applied
        /// once, then writes both tables under suspended row synchronization and recolors.
        /// </summary>
        private void UpdateLevel2Optimized()
        {
            // Nothing is done when every inserted entry has been read or GoForIt is false.
            if (LastL2QuoteIndexProcessed >= L2Data.LastInsertedDepth || !GoForIt)
                return;

            // An index of 0 means a fresh start, so the chart and both tables are cleared before
            // the first batch.
            if (LastL2QuoteIndexProcessed == 0)
                ClearLevel2();

            // clamp pending updates 
            if (L2Data.LastInsertedDepth - LastL2QuoteIndexProcessed > 50000)
            {
                // At most about 50,000 pending entries are kept. With LastInsertedDepth 120000 and
                // 10000 processed, the index jumps to 69999, leaving 50001 entries; older ones are
                // skipped and the jump is logged.
                var prevIndex = LastL2QuoteIndexProcessed;
                LastL2QuoteIndexProcessed = L2Data.LastInsertedDepth - 50000 - 1;
                Logging.Log("", "LevelIIFormOld.UpdateLevel2", $"LastL2QuoteIndexProcessed: {LastL2QuoteIndexProcessed} Prev: {prevIndex}");
            }

            IReadOnlyCollection<ILevel2QuoteData> latest = null;
            try
            {
                // get distinct latest updates between last processed index and last available index
                var (values, newIndex) = Conflate(L2Data, LastL2QuoteIndexProcessed);
                latest = values;
                LastL2QuoteIndexProcessed = newIndex;
            }
            catch (Exception x)
            {
                // The index was not advanced, so the same range is read again on the next call.
                Logging.LogException(x);
                return;
            }

            ugvMMakersBid.SuspendRowSynchronization();
            ugvMMakersAsk.SuspendRowSynchronization();

            try
            {
                foreach (ILevel2QuoteData data in latest)
                {
                    // An LULD entry is remembered in LimitUpLimitDown and is also applied below
                    // like any other quote.
                    if (data.MMID == "LULD")
                        LimitUpLimitDown = data;

                    // Once LimitUpLimitDownChanged has been set, the remembered LULD quote is
                    // applied again to both sides before the current item, and the flag is
                    // cleared.
                    if (LimitUpLimitDownChanged && LimitUpLimitDown != null)
                    {
                        LimitUpLimitDownChanged = false;
                        UpdateMMakerAskSide(LimitUpLimitDown);
                        UpdateMMakerBidSide(LimitUpLimitDown);
                    }

                    UpdateMMakerAskSide(data);
                    UpdateMMakerBidSide(data);

                    // Only a nonzero price marks a side for recoloring in RefreshMMakerList.
                    if (data.Ask != 0)
                        MMakerAskModified = true;
                    if (data.Bid != 0)
                        MMakerBidModified = true;
                }
            }
            finally
            {
                ugvMMakersBid.ResumeRowSynchronization();
                ugvMMakersAsk.ResumeRowSynchronization();
            }

            // Recoloring and chart updates happen after row synchronization has resumed.
            RefreshMMakerList();
        }

        /// <summary>
        /// Resets the maker chart and zeroes every price in both tables. Rows keep MMID, size and
        /// feed, but they count as empty slots and are hidden.
        /// </summary>
        private void ClearLevel2()
        {
            // Clear the Level II Maker Chart
            for (int idx = 0; idx < _chartSource.Count; idx++)
                _chartSource[idx].SetValue(idx, 0);

            for (int i = 0; i < dtAsk.Rows.Count; i++)
            {
                dtAsk.Rows[i][Ask] = 0;
                dtBid.Rows[i][Bid] = 0;
            }
        }

        /// <summary>
        /// Entry point for new depth data. It delegates to UpdateLevel2Optimized when configured;
        /// otherwise it applies every pending entry in order, including ones a later entry
        /// supersedes.
        /// </summary>
        protected override void UpdateLevel2()
        {
            if (UseOptimizedL2Processing)
            {
                UpdateLevel2Optimized();
                return;
            }

            if (LastL2QuoteIndexProcessed < L2Data.LastInsertedDepth && GoForIt)
            {
                DateTime t1 = DateTime.MinValue;
                var t1req = string.Empty;
                var count = L2Data.LastInsertedDepth - LastL2QuoteIndexProcessed;
                if (count > 50000) // clamp pending updates
                {
                    var prevIndex = LastL2QuoteIndexProcessed;
                    // This is the same clamp as the optimized path; count is recomputed so it
                    // reflects the 50001 entries actually processed.
                    LastL2QuoteIndexProcessed = L2Data.LastInsertedDepth - 50000 - 1;
                    count = L2Data.LastInsertedDepth - LastL2QuoteIndexProcessed;
                    Logging.Log("", "LevelIIFormOld.UpdateLevel2", $"LastL2QuoteIndexProcessed: {LastL2QuoteIndexProcessed} Prev: {prevIndex}");
                }

                // Batches of more than 10,000 entries are timed with PerfLogHelper, and the exit
                // is logged after recoloring.
                if (count > 10000)
                {
                    t1req = $"Processing {count} PendingUpdates";
                    t1 = PerfLogHelper.PerfLogEntry("L2OldProcessing", t1req);
                }

                ugvMMakersBid.SuspendRowSynchronization();
                ugvMMakersAsk.SuspendRowSynchronization();

                try
                {
                    // If last processed is 0, run only once.
                    if (LastL2QuoteIndexProcessed == 0)
                    {
                        // Clear the Level II Maker Chart
                        for (int idx = 0; idx < _chartSource.Count; idx++)
                            _chartSource[idx].SetValue(idx, 0);
                        for (int i = 0; i < dtAsk.Rows.Count; i++)
                        {
                            dtAsk.Rows[i][Ask] = 0;
                            dtBid.Rows[i][Bid] = 0;
                        }
                    }

                    // The loop advances the shared LastL2QuoteIndexProcessed itself, so if an
                    // update throws, the entries already applied are not applied again.
                    // LastInsertedDepth is read again on each pass.
                    for (; LastL2QuoteIndexProcessed < L2Data.LastInsertedDepth; LastL2QuoteIndexProcessed++)
                    {
                        ILevel2QuoteData data = L2Data.DepthByIndex(LastL2QuoteIndexProcessed);
                        // Null entries are skipped but still advance the index.
                        if (data != null)
                        {
                            // Save the LULD from the first time.
                            if (data.MMID == "LULD")
                                LimitUpLimitDown = data;

                            if (LimitUpLimitDownChanged && LimitUpLimitDown != null)
                            {
                                LimitUpLimitDownChanged = false;
                                UpdateMMakerAskSide(LimitUpLimitDown);
                                UpdateMMakerBidSide(LimitUpLimitDown);
                            }

                            UpdateMMakerAskSide(data);
                            UpdateMMakerBidSide(data);

                            if (data.Ask != 0) MMakerAskModified = true;
                            if (data.Bid != 0) MMakerBidModified = true;
                        }
                    }
                }
                finally
                {
                    ugvMMakersBid.ResumeRowSynchronization();
                    ugvMMakersAsk.ResumeRowSynchronization();
                }

                RefreshMMakerList();

                if (count > 10000)
                {
                    PerfLogHelper.PerfLogExit("L2OldProcessing", t1, t1req);
                }
            }
        }

        /// <summary>
        /// Applies one quote to dtAsk. A matching row is updated, or emptied when AskSize is 0;
        /// otherwise the quote fills the first empty row or replaces the highest ask if it is
        /// lower. Cboe and SIP quotes with a zero ask are ignored, because those feeds are matched
        /// by price.
        /// </summary>
        private void UpdateMMakerAskSide(ILevel2QuoteData data)
        {
            if (data == null || ((data.SourceFeed == BaseUtils.Markets.SourceFeed.Cboe || data.SourceFeed == BaseUtils.Markets.SourceFeed.Sip) && Math.Abs(data.Ask) < TradeTickCls.EPSILON))
                return;

            #region Calculate ASK update

            double dtAskSmallestPrice = -1;
            double dtAskBiggestPrice = -1;
            int dtAskBiggestPriceRowIndex = -1;
            int emptyRowIndex = -1;
            _updateMakerRow = false;

            // Loop through ask data table to see if we have already records from this maker
            // and see if we can find an empty row.
            for (int i = 0; i < dtAsk.Rows.Count; i++)
            {
                // Nasdaq and TotalView rows match on feed and MMID. Cboe and SIP rows also need an
                // exact price match, so one MMID can hold several rows at different prices. Any
                // other feed matches on MMID alone, whatever feed the row holds. A row whose price
                // was zeroed still matches if its stored fields fit, so the maker takes that row
                // again.
                if ((data.SourceFeed == BaseUtils.Markets.SourceFeed.Nasdaq && (long)dtAsk.Rows[i][Feed] == (int)data.SourceFeed && (string)dtAsk.Rows[i][MMID] == data.MMID) /* Nasdaq MMID appear multiple times, use specific info*/||
                    (data.SourceFeed == BaseUtils.Markets.SourceFeed.NasdaqTotalView && (long)dtAsk.Rows[i][Feed] == (int)data.SourceFeed && (string)dtAsk.Rows[i][MMID] == data.MMID) /* NQTV MMID appear multiple times, use specific info*/ ||
                    (data.SourceFeed == BaseUtils.Markets.SourceFeed.Cboe && (long)dtAsk.Rows[i][Feed] == (int)data.SourceFeed && (string)dtAsk.Rows[i][MMID] == data.MMID && (double)dtAsk.Rows[i][Ask] == data.Ask) ||
                    (data.SourceFeed == BaseUtils.Markets.SourceFeed.Sip && (long)dtAsk.Rows[i][Feed] == (int)data.SourceFeed && (string)dtAsk.Rows[i][MMID] == data.MMID && (double)dtAsk.Rows[i][Ask] == data.Ask) ||
                    (data.SourceFeed != BaseUtils.Markets.SourceFeed.Cboe && data.SourceFeed != BaseUtils.Markets.SourceFeed.Nasdaq && data.SourceFeed != BaseUtils.Markets.SourceFeed.NasdaqTotalView && data.SourceFeed != BaseUtils.Markets.SourceFeed.Sip && (string)dtAsk.Rows[i][MMID] == data.MMID)// nasdaq is special case
                    )
                {
                    _updateMakerRow = true;
                }

                // If we found the row corresponding to the data received, update it
                if (_updateMakerRow)
                {
                    // On a match only price and size are written, and MMID and feed are left as
                    // they are. A size of 0 withdraws the quote: price, size and feed become 0,
                    // which hides the row and frees it.
                    if (data.AskSize != 0)
                    {
                        dtAsk.Rows[i][Ask] = data.Ask;
                        dtAsk.Rows[i][SizeText] = agd(data, L1Data, DisplayMMakerVolumeInBlocks);
                    }
                    else
                    {
                        dtAsk.Rows[i][Ask] = 0;
                        dtAsk.Rows[i][SizeText] = 0;
                        dtAsk.Rows[i][Feed] = 0;
                    }

                    return; // Done, we updated the record
                }
                double dtAskTemporaryPrice;
                // Let's record minimum/maximum values in the process
                dtAskTemporaryPrice = (double)dtAsk.Rows[i][Ask];
                if (dtAskSmallestPrice == -1 || (dtAskTemporaryPrice < dtAskSmallestPrice))
                    dtAskSmallestPrice = dtAskTemporaryPrice;

                // The row with the highest ask is the one a better incoming quote will replace
                // when no row is empty.
                if (dtAskBiggestPrice == -1 || (dtAskTemporaryPrice > dtAskBiggestPrice))
                {
                    dtAskBiggestPrice = dtAskTemporaryPrice;
                    dtAskBiggestPriceRowIndex = i;
                }

                // And let's see if we find an empty row
                if (emptyRowIndex == -1 && (dtAskTemporaryPrice == 0))
                    emptyRowIndex = i;
            }

            // Ensure we should insert the row
            if (emptyRowIndex != -1)
            {
                // A quote with zero size is not inserted into an empty row.
                if (data.AskSize != 0)
                {
                    dtAsk.Rows[emptyRowIndex][Feed] = data.SourceFeed;
                    dtAsk.Rows[emptyRowIndex][MMID] = data.MMID;
                    dtAsk.Rows[emptyRowIndex][Ask] = data.Ask;
                    dtAsk.Rows[emptyRowIndex][SizeText] = agd(data, L1Data, DisplayMMakerVolumeInBlocks);
                }
            }
            else if (dtAskBiggestPriceRowIndex != -1 && (data.AskSize != 0))
            {
                // With every row in use, only a strictly lower ask replaces the highest one. For
                // example, with a highest ask of 10.10, a new 10.05 overwrites that row, while
                // 10.20 or an equal 10.10 is dropped.
                if (data.Ask < (double)dtAsk.Rows[dtAskBiggestPriceRowIndex][Ask])
                {
                    dtAsk.Rows[dtAskBiggestPriceRowIndex][Feed] = data.SourceFeed;
                    dtAsk.Rows[dtAskBiggestPriceRowIndex][MMID] = data.MMID;
                    dtAsk.Rows[dtAskBiggestPriceRowIndex][Ask] = data.Ask;
                    dtAsk.Rows[dtAskBiggestPriceRowIndex][SizeText] = agd(data, L1Data, DisplayMMakerVolumeInBlocks);
                }
            }

            #endregion
        }

        /// <summary>
        /// Returns the size shown for an ask: AskSize as it is, or in lots when displayInLots is
        /// set, using LotSize or 100 when LotSize is not positive. The lot result is at least 1:
        /// 250 shares in lots of 100 give 2, and 50 give 1 rather than 0.
        /// </summary>
        internal static uint agd(ILevel2QuoteData level2, ILevel1DataEx level1, bool displayInLots)
        {
            var s = level2.AskSize;
            if (!displayInLots)
            {
                return s;
            }

            // in lots ...
            var l = (ulong)(level1.LotSize <= 0 ? 100 : level1.LotSize);
            var t = (ulong)s / l;

            return (uint)Math.Max(1, t);
        }

        /// <summary>
        /// Bid counterpart of agd, using BidSize with the same lot rule.
        /// </summary>
        internal static uint age(ILevel2QuoteData level2, ILevel1DataEx level1, bool displayInLots)
        {
            var s = level2.BidSize;
            if (!displayInLots)
            {
                return s;
            }

            // in lots ...
            var l = (ulong)(level1.LotSize <= 0 ? 100 : level1.LotSize);
            var t = (ulong)s / l;

            return (uint)Math.Max(1, t);
        }

        /// <summary>
        /// Mirror of UpdateMMakerAskSide for dtBid. When no row matches and none is empty, a
        /// strictly higher bid replaces the lowest bid row.
        /// </summary>
        private void UpdateMMakerBidSide(ILevel2QuoteData data)
        {
            if (data == null || ((data.SourceFeed == BaseUtils.Markets.SourceFeed.Cboe || data.SourceFeed == BaseUtils.Markets.SourceFeed.Sip) && Math.Abs(data.Bid) < TradeTickCls.EPSILON))
                return;

            #region Calculate Bid update

            double dtBidSmallestPrice = -1;
            double dtBidBiggestPrice = -1;
            int dtBidSmallestPriceRowIndex = -1;
            int emptyRowIndex = -1;

            _updateMakerRow = false;
            _secondRowUpdate = 0;

            // Loop through bid data table to see if we have already records from this maker
            // and see if we can find an empty row.
            for (int i = 0; i < dtBid.Rows.Count; i++)
            {
                // Uses the same matching rules as the ask side, comparing the Bid column for Cboe
                // and SIP.
                if ((data.SourceFeed == BaseUtils.Markets.SourceFeed.Nasdaq && (long)dtBid.Rows[i][Feed] == (int)data.SourceFeed && (string)dtBid.Rows[i][MMID] == data.MMID) /* Nasdaq MMID appear multiple times */||
                    (data.SourceFeed == BaseUtils.Markets.SourceFeed.NasdaqTotalView && (long)dtBid.Rows[i][Feed] == (int)data.SourceFeed && (string)dtBid.Rows[i][MMID] == data.MMID) /* NQTV MMID appear multiple times */ ||
                    (data.SourceFeed == BaseUtils.Markets.SourceFeed.Cboe && (long)dtBid.Rows[i][Feed] == (int)data.SourceFeed && (string)dtBid.Rows[i][MMID] == data.MMID && (double)dtBid.Rows[i][Bid] == data.Bid) ||
                    (data.SourceFeed == BaseUtils.Markets.SourceFeed.Sip && (long)dtBid.Rows[i][Feed] == (int)data.SourceFeed && (string)dtBid.Rows[i][MMID] == data.MMID && (double)dtBid.Rows[i][Bid] == data.Bid) ||
                    (data.SourceFeed != BaseUtils.Markets.SourceFeed.Cboe && data.SourceFeed != BaseUtils.Markets.SourceFeed.Nasdaq && data.SourceFeed != BaseUtils.Markets.SourceFeed.NasdaqTotalView && data.SourceFeed != BaseUtils.Markets.SourceFeed.Sip && (string)dtBid.Rows[i][MMID] == data.MMID)// nasdaq is special case
                    )
                {
                    _updateMakerRow = true;
                }

                // If we found the row corresponding to the data received, update it
                if (_updateMakerRow)
                {
                    if (data.BidSize != 0)
                    {
                        dtBid.Rows[i][Bid] = data.Bid;
                        dtBid.Rows[i][SizeText] = age(data, L1Data, DisplayMMakerVolumeInBlocks);
                    }
                    else
                    {
                        dtBid.Rows[i][Bid] = 0;
                        dtBid.Rows[i][SizeText] = 0;
                        dtBid.Rows[i][Feed] = 0;
                    }

                    return; // Done, we updated the record
                }

                double dtBidTemporaryPrice;

                // Let's record minimum/maximum values in the process
                dtBidTemporaryPrice = (double)dtBid.Rows[i][Bid];
                // The row with the lowest bid is the replacement target for a better incoming bid.
                if (dtBidSmallestPrice == -1 || (dtBidTemporaryPrice < dtBidSmallestPrice))
                {
                    dtBidSmallestPrice = dtBidTemporaryPrice;
                    dtBidSmallestPriceRowIndex = i;
                }
                if (dtBidBiggestPrice == -1 || (dtBidTemporaryPrice > dtBidBiggestPrice))
                    dtBidBiggestPrice = dtBidTemporaryPrice;

                // And let's see if we find an empty row
                if (emptyRowIndex == -1 && (dtBidTemporaryPrice == 0))
                    emptyRowIndex = i;
            }

            // Check whether we have to insert a row, or let's see if we should replace the lowest bid.
            if (emptyRowIndex != -1)
            {
                if (data.BidSize != 0)
                {
                    dtBid.Rows[emptyRowIndex][MMID] = data.MMID;
                    dtBid.Rows[emptyRowIndex][Bid] = data.Bid;
                    dtBid.Rows[emptyRowIndex][SizeText] = age(data, L1Data, DisplayMMakerVolumeInBlocks);
                    dtBid.Rows[emptyRowIndex][Feed] = data.SourceFeed;
                }
            }
            else if (dtBidSmallestPriceRowIndex != -1 && (data.BidSize != 0))
            {
                // For example, a lowest bid of 9.90 is replaced by 9.95 but not by 9.90 or 9.85.
                if (data.Bid > (double)dtBid.Rows[dtBidSmallestPriceRowIndex][Bid])
                {
                    dtBid.Rows[dtBidSmallestPriceRowIndex][MMID] = data.MMID;
                    dtBid.Rows[dtBidSmallestPriceRowIndex][Bid] = data.Bid;
                    dtBid.Rows[dtBidSmallestPriceRowIndex][SizeText] = age(data, L1Data, DisplayMMakerVolumeInBlocks);
                    dtBid.Rows[dtBidSmallestPriceRowIndex][Feed] = data.SourceFeed;
                }
            }
            #endregion
        }

        /// <summary>
        /// Recolors only the sides flagged since the last refresh, and clears each flag after
        /// recoloring.
        /// </summary>
        private void RefreshMMakerList()
        {
            if (MMakerAskModified)
            {
                RecolorMMMakers(ugvMMakersAsk, dtAsk.Rows.Count, false);
                MMakerAskModified = false;
            }
            if (MMakerBidModified)
            {
                RecolorMMMakers(ugvMMakersBid, dtBid.Rows.Count, true);
                MMakerBidModified = false;
            }
        }

        /// <summary>
        /// Adds the row's size (column 2) to the running level volume, and assigns the level
        /// appearance only when it differs from the current one.
        /// </summary>
        private void UpdateRow(UltraGridRow row, Appearance coloredAppearance, int colorIndex, bool isBid, ref long volumeSummary)
        {
            volumeSummary += (long)row.Cells[2].Value;
            if (row.Appearance != coloredAppearance)
            {
                row.Appearance = coloredAppearance;
            }
        }

        /// <summary>
        /// Walks the grid rows in view order, best price first, and groups consecutive rows of
        /// equal price into levels 0 to 5, each with its own appearance. LULD rows are hidden or
        /// given the LULD appearance and take no part in levels. When the chart is shown, each
        /// finished level's total size goes to setChartValue. For example, bids 10.05×200,
        /// 10.05×100 and 10.04×300 give level 0 with 300 and level 1 with 300.
        /// </summary>
        private void RecolorMMMakers(UltraGrid sender, int countRows, bool isBid)
        {
            if (sender.Rows.Count <= 0)
                return;


            long VolumeSummary = 0;

            byte current_colorIndex = 0;
            Appearance currentAppearance = sender.DisplayLayout.Appearances["LULD"];
            // The reference row for the current level starts at the first grid row, even when that
            // row is LULD; in that case the next non-LULD row is compared with the LULD price.
            UltraGridRow row = sender.Rows[0];
            Appearance coloredAppearance =
                // Color the first column
                 sender.DisplayLayout.Appearances[current_colorIndex.ToString()];

            for (int j = 0; j < sender.Rows.Count; j++)
            {
                UltraGridRow row2 = sender.Rows[j];

                if ("LULD".Equals(row2.Cells[0].Value))
                {
                    if (Preferences.HideLULD)
                    {
                        row2.Hidden = true;
                    }
                    else
                    {
                        row2.Appearance = currentAppearance;
                        row2.Hidden = false;
                    }
                    continue;
                }

                // A price equal to the reference row's adds the row to the current level.
                if ((double)row2.Cells[1].Value == (double)row.Cells[1].Value)
                {
                    UpdateRow(row2, coloredAppearance, current_colorIndex, isBid, ref VolumeSummary);
                }
                else
                {
                    // From level 5 on, new prices no longer start levels or chart points; those
                    // rows just take appearance 5.
                    if (current_colorIndex >= 5)
                    {
                        if (row2.Appearance != coloredAppearance)
                        {
                            row2.Appearance = coloredAppearance;
                        }
                        continue;
                    }
                    // The finished level's volume is sent before the index moves to the next
                    // level.
                    if (Preferences.DisplayMMakerChart)
                    {
                        // Set the chart data, but don't refresh yet
                        setChartValue(current_colorIndex, isBid, VolumeSummary);
                    }

                    // New Price
                    VolumeSummary = 0;

                    current_colorIndex++;

                    // Color the first column
                    coloredAppearance = sender.DisplayLayout.Appearances[current_colorIndex.ToString()];
                    UpdateRow(row2, coloredAppearance, current_colorIndex, isBid, ref VolumeSummary);
                }

                // The reference row stops moving once level 5 is reached.
                if (current_colorIndex < 5)
                    row = row2;
            }

            // The level still open after the loop is sent here; setChartValue ignores it if it is
            // level 5.
            if (Preferences.DisplayMMakerChart)
            {
                setChartValue(current_colorIndex, isBid, VolumeSummary);
            }
        }
        /// <summary>
        /// Maps a level to a point of the first chart source. Bid levels 0 to 4 go to points 4 down
        /// to 0 and ask levels 0 to 4 to points 5 to 9, so the best bid and best ask sit at 4 and
        /// 5. The stored value is volume plus 1, so 300 is shown as 301, and levels 5 and above are
        /// ignored.
        /// </summary>
        private void setChartValue(int colorIndex, bool bidside, long volumeSummary)
        {
            if (colorIndex < 5)
            {
                if (bidside)
                    _chartSource[0].SetValue(4 - colorIndex, volumeSummary + 1);
                else
                    _chartSource[0].SetValue(5 + colorIndex, volumeSummary + 1);
            }
        }

        private void grid_Enter(object sender, EventArgs e)
        {
        }
    }
}
