/*
 * Partial of the short locate form that handles the watchlist grid. It colours the grid's active
 * row by the locate status of its symbol, using LocateManager's checks. On a right-click it offers
 * a menu to clear a symbol that LocateManager marks invalid. It also supplies help-bubble tab
 * pages and disposes the form's components.
 */
using System.Drawing;
using System.Windows.Forms;
using caltaVan.UI.ShortLocate;
using Infragistics.Win.UltraWinGrid;
using caltaVan.Threading;
using caltaVan.Services;
using caltaVan.Forms;
using Infragistics.Win.UltraWinTabControl;
using RalvoLio.Controls;
using RalvoLio.DataClient;
using RalvoLio.Models;
using caltaVan.ClosingReport;
using System.Timers;

namespace caltaVan.ShortLocate
{
    /// <summary>
    /// This is the short locate screen
    /// </summary>
    public partial class ShortLocateForm : OnDemandLayoutForm, IShortLocateSync, HelpBubbleEngine.IHelpBubbles
    {
        /// <summary>
        /// Colours the active row of the WatchList by the locate status of its symbol.
        /// </summary>
        private void SetWatchlistActiveRowHighlight()
        {
            if (this.WatchListActivatedRow != null)
            {
                // New-entry (add) rows keep black, and other rows default to dim gray unless a
                // status colour applies below.
                Color color = this.WatchListActivatedRow.IsAddRow ? Color.Black : Color.DimGray;
                // The same global fore colour is applied whatever back colour is chosen.
                Color cachedActiveRowForeColor = GlobalOptions.ActiveRowForeColor;

                if (!this.WatchListActivatedRow.IsAddRow)
                {
                    bool bInvalid = false;
                    bool bETB = false;

                    // If the row is not bound to a LocateWatchlist, both flags stay false and the
                    // dim gray default is kept.
                    LocateWatchlist watchlist = this.WatchListActivatedRow.ListObject as LocateWatchlist;
                    if (watchlist != null)
                    {
                        bETB = LocateManager.IsETB(watchlist.Symbol);
                        bInvalid = LocateManager.IsInvalid(watchlist.Symbol);
                    }

                    // ETB is tested first, so a symbol that is both ETB and invalid gets the
                    // positive colour.
                    if (bETB)
                    {
                        color = GlobalOptions.PositiveColor;
                    }
                    else if (bInvalid)
                    {
                        color = GlobalOptions.NegativeColor;
                    }
                }

                // Setting the Override appearance colours whichever row is active, so this must
                // run again when the active row changes.
                this.gridWatchlist.DisplayLayout.Override.ActiveRowAppearance.BackColor = color;
                this.gridWatchlist.DisplayLayout.Override.ActiveRowAppearance.ForeColor = cachedActiveRowForeColor;
            }
        }

        private void gridWatchlist_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                UltraGrid grid = sender as UltraGrid;
                if (grid != null)
                {
                    this.BeforeRightClick(grid, e, 0, null);

                    // Read only after BeforeRightClick has run for this grid.
                    string symbol = this.SymbolMenuClicked;
                    if (LocateManager.IsInvalid(symbol))
                    {
                        // remove watchlist symbols that are invalid
                        ContextMenuStrip menu = new ContextMenuStrip();
                        ToolStripMenuItem item = new ToolStripMenuItem("Clear Invalid Symbol");
                        // The handler captures the symbol read at right-click time, so the menu
                        // acts on that symbol even if SymbolMenuClicked changes later.
                        item.Click += (o, args) => {
                            LocateManager.ClearFromInvalid(symbol);
                            LocateManager.DeleteWatchlistSymbol(symbol);
                            // Clearing the active row drops the deleted symbol's row from
                            // selection.
                            this.gridWatchlist.ActiveRow = null;
                        };
                        menu.Items.Add(item);
                        this.ContextMenuStrip = menu;
                    }
                    else
                    {
                        // Removing the form's menu means symbols that are not invalid show no
                        // context menu.
                        this.ContextMenuStrip = null;
                    }
                }
            }
        }

        public UltraTabControl TabControlHelpPages
        {
            get
            {
                // A new HelpBubbleSteps is created on every get.
                return new HelpBubbleSteps().TabControlHelpPages;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
