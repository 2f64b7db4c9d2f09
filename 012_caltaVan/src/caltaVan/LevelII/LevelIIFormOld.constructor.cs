/*
 * Sets up and drives the Level II window: the constructor builds the ask and bid tables with
 * maxMMakers placeholder rows, binds each grid to a view that hides zero-price rows and sorts best
 * price first, and the update routines of the same class then overwrite those rows in place. A
 * price of zero is how a slot is emptied, whether by ClearFormValues, by an update carrying zero
 * size, or by OnEraseMMakerQuote. A left click sends the clicked row's price to
 * updateBuyPriceValue, while a right mouse-down records which maker to erase. The named row
 * appearances created at layout time are recolored here and applied by RecolorMMMakers.
 */
using Infragistics.Win.Layout;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.LevelII
{
    public partial class LevelIIFormOld : LevelIIForm
    {
        #region Constructors
        public LevelIIFormOld()
        {
            InitializeComponent();

            ugvMMakersAsk.DisplayLayout.Bands[0].Override.CellAppearance.ForeColor = Color.White;
            ugvMMakersBid.DisplayLayout.Bands[0].Override.CellAppearance.ForeColor = Color.White;

            // Column order matters beyond this method: the update routines and OnEraseMMakerQuote
            // write cells by index (0 maker id, 1 price, 2 size, 3 feed), and the grid setup hides
            // column 3.
            dtAsk.Columns.Add(MMID, typeof(string));
            dtAsk.Columns.Add(Ask, typeof(double));
            dtAsk.Columns.Add(SizeText, typeof(Int64));
            dtAsk.Columns.Add(Feed, typeof(Int64));
            dtBid.Columns.Add(MMID, typeof(string));
            dtBid.Columns.Add(Bid, typeof(double));
            dtBid.Columns.Add(SizeText, typeof(Int64));
            dtBid.Columns.Add(Feed, typeof(Int64));

            // Every slot is created up front; the update routines never add rows, they only
            // overwrite these maxMMakers slots, treating a slot whose price is 0 as free for
            // reuse.
            for (int i = 0; i < maxMMakers; i++)
            {
                DataRow drAsk = dtAsk.NewRow();
                drAsk[MMID] = "yyyy";
                drAsk[Ask] = 0;
                drAsk[SizeText] = 0;
                drAsk[Feed] = 0;
                dtAsk.Rows.Add(drAsk);
                DataRow drBid = dtBid.NewRow();
                drBid[MMID] = "yyyy";
                drBid[Bid] = 0;
                drBid[SizeText] = 0;
                drBid[Feed] = 0;
                dtBid.Rows.Add(drBid);
            }

            // Best price goes on top, larger size breaking ties: asks 10.02/500, 10.01/200,
            // 10.01/300 display as 10.01/300, 10.01/200, 10.02/500. RecolorMMMakers walks the grid
            // rows in this order to group equal prices into colour levels.
            dtAsk.DefaultView.Sort = "Ask ASC, Size DESC";
            // Zeroing a price is therefore enough to remove a maker from view; ClearFormValues and
            // OnEraseMMakerQuote rely on this.
            dtAsk.DefaultView.RowFilter = "Ask > 0"; // displaying only valid makers
            dtBid.DefaultView.Sort = "Bid DESC, Size DESC";
            dtBid.DefaultView.RowFilter = "Bid > 0"; // displaying only valid makers

            // Binding has to follow the column setup above, because both Initialize methods index
            // band columns 0 to 3, which exist only once the grid sees the table's schema.
            Initialize_MMakersBid_DefautView();
            Initialize_MMakersAsk_DefautView();

            Text = "Level II";

            ugvMMakersAsk.DisplayLayout.Bands[0].Override.CellAppearance.ForeColor = Color.White;
            ugvMMakersBid.DisplayLayout.Bands[0].Override.CellAppearance.ForeColor = Color.White;

            this.ugvMMakersBid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SuppressKeyDown);
            this.ugvMMakersAsk.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SuppressKeyDown);
        }

        /// <summary>
        /// Adds highlight rectangles to the help overlay for the named help panel; any other name
        /// adds nothing. Exceptions are caught and ignored, leaving whatever rectangles were added
        /// before the failure.
        /// </summary>
        private void HelpPanelMarqueesCallback(string helpPanelName, string symbol = "")
        {
            var advancedForm = _helpBubbleEngine.AdvancedSelectionForm;
            try
            {
                switch (helpPanelName)
                {
                    case "panelHelp2":
                        advancedForm.AddRectangle(GetBtnWindowHelpRectangle());
                        break;
                    case "panelHelp":
                        advancedForm.AddControlRectangle(ucCommand);
                        HelpBubbleEngineHelpers.HelpBubblePanel helpBubble = _helpBubbleEngine.GetHelpBubblePanel(helpPanelName);
                        // A missing bubble only skips the text setup; the window-help rectangle is
                        // still added below.
                        if (helpBubble != null)
                        {
                            helpBubble.Header = helpBubble.Text;
                            helpBubble.Body = "BodyHtml";
                            helpBubble.Footer = "Footer";
                        }
                        advancedForm.AddRectangle(GetBtnWindowHelpRectangle());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        public override void OnAfterSetColorsOnControls()
        {
            base.OnAfterSetColorsOnControls();

            SetGridDefaults(ugvMMakersBid);
            SetGridDefaults(ugvMMakersAsk);

        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Places the chart across both columns of the top row (span 2) and puts the grids side by
        /// side beneath it, bid at column 0 and ask at column 1; layout is suspended so all three
        /// constraint changes are applied in one pass on resume.
        /// </summary>
        private void LevelIIForm_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();

            this.SymbolEditor = ucCommand;

            GridBagConstraint gbcBidChart = ugvBagLayoutPanel2.GetGridBagConstraint(ultraBidMakerChart);
            gbcBidChart.OriginX = 0;
            gbcBidChart.OriginY = 0;
            gbcBidChart.SpanX = 2;
            gbcBidChart.SpanY = 1;
            this.ugvBagLayoutPanel2.SetPreferredSize(this.ultraBidMakerChart, new System.Drawing.Size(0, 0));

            GridBagConstraint gbcBidGrid = ugvBagLayoutPanel2.GetGridBagConstraint(ugvMMakersBid);
            gbcBidGrid.OriginX = 0;
            gbcBidGrid.OriginY = 1;
            gbcBidGrid.SpanX = 1;
            gbcBidGrid.SpanY = 1;
            this.ugvBagLayoutPanel2.SetPreferredSize(this.ugvMMakersBid, new System.Drawing.Size(239, 2515));

            GridBagConstraint gbcAskGrid = ugvBagLayoutPanel2.GetGridBagConstraint(ugvMMakersAsk);
            gbcAskGrid.OriginX = 1;
            gbcAskGrid.OriginY = 1;
            gbcAskGrid.SpanX = 1;
            gbcAskGrid.SpanY = 1;
            this.ugvBagLayoutPanel2.SetPreferredSize(this.ugvMMakersAsk, new System.Drawing.Size(239, 2515));

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Blanks both books by zeroing only the price cells, which hides every row through the
        /// 'Ask &gt; 0' and 'Bid &gt; 0' filters; maker id, size and feed stay in the slots until
        /// an update overwrites them. Row synchronization is suspended around the writes and
        /// resumed in finally even if a write throws.
        /// </summary>
        protected override void ClearFormValues()
        {
            base.ClearFormValues();

            ugvMMakersBid.SuspendRowSynchronization();
            ugvMMakersAsk.SuspendRowSynchronization();
            try
            {
                // Both tables receive maxMMakers rows in the constructor, so once construction has
                // run this check passes and the loop covers every slot of each table.
                if (dtAsk.Rows.Count >= maxMMakers)
                {
                    for (int i = 0; i < maxMMakers; i++)
                    {
                        this.dtAsk.Rows[i][Ask] = 0.0;
                        this.dtBid.Rows[i][Bid] = 0.0;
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

        /// <summary>
        /// Column index 1 is the price column (Ask or Bid) in both tables.
        /// </summary>
        protected override void UpdateNumberFormatString()
        {
            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].Format = FormatStringNumber;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].Format = FormatStringNumber;
        }

        /// <summary>
        /// Column indices follow the table order: 0 maker id (bold), 1 price, 2 size, both
        /// right-aligned, and 3 feed, which is hidden. Cell, column and row selection are all
        /// turned off.
        /// </summary>
        private void Initialize_MMakersAsk_DefautView()
        {
            this.ugvMMakersAsk.DataSource = dtAsk.DefaultView; // set datasource to the ndView DefaultView
            this.ugvMMakersAsk.DisplayLayout.Bands[0].ColHeadersVisible = Preferences.DisplayColHeaders;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].Format = FormatStringNumber;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[0].Width = 90;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].Width = 120;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[2].Width = 100;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[0].CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[1].CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[0].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            this.ugvMMakersAsk.DisplayLayout.Bands[0].Columns[3].Hidden = true;
            this.ugvMMakersAsk.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            // Borders
            this.ugvMMakersAsk.DisplayLayout.Override.CellAppearance.BorderColor = Color.Black;
            this.ugvMMakersAsk.DisplayLayout.Override.RowAppearance.BorderColor = Color.Black;
            // Selections
            this.ugvMMakersAsk.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugvMMakersAsk.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugvMMakersAsk.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
        }

        /// <summary>
        /// Same layout as the ask grid, bound to the bid table's filtered and sorted view.
        /// </summary>
        private void Initialize_MMakersBid_DefautView()
        {
            this.ugvMMakersBid.DataSource = dtBid.DefaultView; // set datasource to the ndView DefaultView
            this.ugvMMakersBid.DisplayLayout.Bands[0].ColHeadersVisible = Preferences.DisplayColHeaders;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].Format = FormatStringNumber;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[0].Width = 90;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].Width = 120;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[2].Width = 100;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[0].CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[1].CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[0].CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            this.ugvMMakersBid.DisplayLayout.Bands[0].Columns[3].Hidden = true;
            this.ugvMMakersBid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            // Borders
            this.ugvMMakersBid.DisplayLayout.Override.CellAppearance.BorderColor = Color.Black;
            this.ugvMMakersBid.DisplayLayout.Override.RowAppearance.BorderColor = Color.Black;
            // Selections
            this.ugvMMakersBid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugvMMakersBid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugvMMakersBid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
        }

        public override string GetWindowName()
        {
            return "Level II - " + CurrentSymbol;
        }

        /// <summary>
        /// Reapplies the header preference and the price format, here addressing the price column
        /// by name rather than by index.
        /// </summary>
        protected override void DoApply()
        {
            ugvMMakersBid.DisplayLayout.Bands[0].ColHeadersVisible = Preferences.DisplayColHeaders;
            ugvMMakersAsk.DisplayLayout.Bands[0].ColHeadersVisible = Preferences.DisplayColHeaders;

            ugvMMakersAsk.DisplayLayout.Bands[0].Columns[Ask].Format = FormatStringNumber;
            ugvMMakersBid.DisplayLayout.Bands[0].Columns[Bid].Format = FormatStringNumber;
        }

        /// <summary>
        /// Runs on the grid's InitializeLayout event and registers eight named appearances, '0'
        /// through '6' with the level colours and 'LULD'; ResetColors and RecolorMMMakers later
        /// look them up by these names.
        /// </summary>
        private void Initialize_ugvMMakersBid_Appearance(object sender, InitializeLayoutEventArgs e)
        {
            for (byte i = 0; i < 7; i++)
            {
                var ta = e.Layout.Appearances.Add(i + "");
                ta.ForeColor = LevelColors.GetNextLevelForeColor( i);
                ta.BackColor = LevelColors.GetNextLevelBackColor(i);
            }
            var taLuld = e.Layout.Appearances.Add("LULD");
            taLuld.ForeColor = LevelColors.MMakerPriceLULD_foreColor;
            taLuld.BackColor = LevelColors.MMakerPriceLULD_backColor;
        }

        private void Initialize_ugvMMakersAsk_Appearance(object sender, InitializeLayoutEventArgs e)
        {
            for (byte i = 0; i < 7; i++)
            {
                var ta = e.Layout.Appearances.Add(i + "");
                ta.ForeColor = LevelColors.GetNextLevelForeColor(i);
                ta.BackColor = LevelColors.GetNextLevelBackColor(i);
            }

            var taLuld = e.Layout.Appearances.Add("LULD");
            taLuld.ForeColor = LevelColors.MMakerPriceLULD_foreColor;
            taLuld.BackColor = LevelColors.MMakerPriceLULD_backColor;
        }

        /// <summary>
        /// Refreshes the eight named appearances with the current level colours. A grid holding
        /// fewer than eight appearances is skipped, since every lookup by name below expects all of
        /// them to exist.
        /// </summary>
        private void ResetColors(Infragistics.Win.UltraWinGrid.UltraGrid grid)
        {
            if (grid.DisplayLayout.Appearances.Count < 8)
            {
                return;
            }

            for (byte i = 0; i < 7; i++)
            {
                var ta = grid.DisplayLayout.Appearances[i + ""];
                ta.ForeColor = LevelColors.GetNextLevelForeColor(i);
                ta.BackColor = LevelColors.GetNextLevelBackColor(i);
            }

            var taLuld = grid.DisplayLayout.Appearances["LULD"];
            taLuld.ForeColor = LevelColors.MMakerPriceLULD_foreColor;
            taLuld.BackColor = LevelColors.MMakerPriceLULD_backColor;
        }

        /// <summary>
        /// The null check on the bid grid covers both, as InitializeComponent creates the two grids
        /// together.
        /// </summary>
        protected override void ColorForm()
        {
            base.ColorForm();
            if (ugvMMakersBid != null)
            {
                this.ResetColors(this.ugvMMakersBid);
                this.ResetColors(this.ugvMMakersAsk);
            }
        }

        /// <summary>
        /// Set by a right mouse-down on a grid cell and consumed by OnEraseMMakerQuote, which
        /// resets it; the pair (null, empty) means no maker is selected for erasing.
        /// </summary>
        private (DataTable AskOrBidTable, string DestinationMakerId) _lastRightClickData = (null, string.Empty);

        /// <summary>
        /// Passes the value in the named price column of the active row, together with that column
        /// name, to updateBuyPriceValue. With no active row, the last displayed row is made active
        /// and used: in the bid grid, sorted highest first, that is the lowest visible bid. With no
        /// rows nothing happens. Exceptions are logged, not rethrown.
        /// </summary>
        private void HandleMouseClick(string columnName, Infragistics.Win.UltraWinGrid.UltraGrid grid)
        {
            try
            {
                if (grid != null && grid.ActiveRow != null)
                {
                    string dest = grid.ActiveRow.Cells[columnName].Value.ToString();
                    updateBuyPriceValue(dest, columnName);
                    return;
                }
                // handle mouse clicks outside of any specific maker
                if (grid.Rows.Count == 0 )
                {
                    return;
                }

                var activeRow = grid.Rows[grid.Rows.Count - 1];
                grid.ActiveRow = activeRow;
                string dest2 = grid.ActiveRow.Cells[columnName].Value.ToString();
                updateBuyPriceValue(dest2, columnName);
            }
            catch (Exception ex)
            {
                BaseUtils.ExceptionLogging.LogException(ex);
            }
        }

        /// <summary>
        /// Only the right button is handled. The mouse position is hit-tested; landing on a cell
        /// remembers that table and the row's maker id, while any other spot clears the remembered
        /// target, so right-clicking empty space cancels a pending erase.
        /// </summary>
        private void HandleMouseDown(Infragistics.Win.UltraWinGrid.UltraGrid grid, DataTable dt, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            try
            {
                var element = grid?.DisplayLayout?.UIElement?.ElementFromPoint(new Point(e.X, e.Y));
                if (element?.GetContext(typeof(UltraGridCell)) is UltraGridCell cell)
                {
                    // The maker id of the row that was hit is stored as the maker id to erase.
                    string destinationMakerId = cell.Row.Cells[MMID].Value.ToString();
                    _lastRightClickData = (dt, destinationMakerId);
                }
                else
                {
                    _lastRightClickData = (null, string.Empty);
                }
            }
            catch (Exception ex)
            {
                BaseUtils.ExceptionLogging.LogException(ex);
            }
        }

        private void ugvMMakersBid_MouseClick(object sender, MouseEventArgs e)
        {
            HandleMouseClick(Bid, ugvMMakersBid);
        }

        private void ugvMMakersAsk_MouseClick(object sender, MouseEventArgs e)
        {
            HandleMouseClick(Ask, ugvMMakersAsk);
        }

        private void ugvMMakersBid_MouseDown(object sender, MouseEventArgs e)
        {
            HandleMouseDown(ugvMMakersBid, dtBid, e);
        }

        private void ugvMMakersAsk_MouseDown(object sender, MouseEventArgs e)
        {
            HandleMouseDown(ugvMMakersAsk, dtAsk, e);
        }

        /// <summary>
        /// Finds rows whose maker id matches the remembered one and zeroes price and size in the
        /// first match only, which hides it through the row filter; the feed cell is left as is.
        /// Single quotes are doubled for the Select expression, so A'B becomes 'A''B'. ISLD and
        /// ARCA quotes are matched by price as well as id, so one maker can occupy several slots,
        /// and only the first of them is cleared. The target is reset afterwards, so a repeated
        /// erase does nothing.
        /// </summary>
        protected override void OnEraseMMakerQuote()
        {
            if (_lastRightClickData.AskOrBidTable != null && !string.IsNullOrEmpty(_lastRightClickData.DestinationMakerId))
            {
                DataRow[] rows = _lastRightClickData.AskOrBidTable.Select($"{MMID} = '{_lastRightClickData.DestinationMakerId.Replace("'", "''")}'");
                if (rows.Length != 0)
                {
                    rows[0][1] = 0;
                    rows[0][2] = 0;
                }
                _lastRightClickData = (null, string.Empty);
            }
        }

        /// <summary>
        /// The help engine is initialized again each time, before the walkthrough is shown from
        /// step 0.
        /// </summary>
        public override void OnShowWindowHelp()
        {
            _helpBubbleEngine.Initialize();
            _helpBubbleEngine.ShowHelpStep(0);
        }

        #endregion Methods
    }
}
