/*
 * Builds the column layouts of the short-locate form's grids for pending requests, the watchlist
 * and inventory. Each Create method first binds a BindingList to its grid. It then registers every
 * column through UltraGridHelper.UpdateGridColumn, which hands back the column's index through an
 * out field on LocateManager. Last, it applies grid-wide and band-level layout overrides. Binding
 * must come first, because the band and columns the later steps reach are built by the grid from
 * the bound list. Developer mode, read from ApplicationUtils.IsDeveloper, changes the flag passed
 * for several columns and adds splitter space and inventory summaries.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using caltaVan.HelpBubbleEngine;
using caltaVan.BaseClasses.Message.Enums;
using caltaVan.BaseClasses.ShortList;
using LocateAccount = caltaVan.BaseClasses.ShortList.LocateAccount;
using caltaVan.ShortLocate;
using caltaVan.ShortLocate.UserControls;
using caltaVan.ShortLocate.Models;
using caltaVan.UI.Windows.Dialogs;
using caltaVan.Forms;
using caltaVan.Logging;
using caltaVan.Models;
using caltaVan.StaticUtils;
using caltaVan.Utils;
using caltaVan;
using RalvoLio.Client.Properties;
using RalvoLio.Controls;
using RalvoLio.RalreTor;
using RalvoLio.Models.Extensions;
using RalvoLio.Tools;
using RalvoLio.DataClient.Types.Enums;
using Point = System.Drawing.Point;
using RalvoLio.Models;
using RalvoLio.DataClient.Types;

namespace caltaVan.ShortLocate
{
    public partial class ShortLocateForm : OnDemandLayoutForm, IShortLocateSync, IHelpBubbles
    {
        #region fields
        /// <summary>
        /// Custom .NET numeric format with three sections, positive;negative;zero. The lone # in
        /// the zero section prints nothing, so zero cells stay blank. With this one, 1234.5 shows
        /// as 1,234.5000, -2 as -2.0000 and 0 as an empty cell.
        /// </summary>
        private const string emptyDigits4 = "#,##0.0000;-#,##0.0000;#";
        /// <summary>
        /// Same three-section layout with two decimals: 3.456 shows as 3.46, -1 as -1.00 and 0 as
        /// blank.
        /// </summary>
        private const string emptyDigits2 = "#,##0.00;-#,##0.00;#";
        /// <summary>
        /// Whole-number variant, used for the watchlist Available column: 1500 shows as 1,500 and 0
        /// as blank.
        /// </summary>
        private const string emptyDigits0 = "#,##0;-#,##0;#";
        private bool _firstWatchRowActivation;
        /// <summary>
        /// One static draw filter instance shared by every instance of this form; it is attached
        /// only as the watchlist grid's DrawFilter.
        /// </summary>
        private static NoFocusRect NoFocusRectDrawFilter = new NoFocusRect();
        private uint _timerCalls;
        private readonly caltaVan.HelpBubbleEngine.HelpBubbleEngine _helpBubbleEngine;
        private Rectangle rect1;
        #endregion

        #region controls

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainerMain;
        private SplitContainer splitContainerLeft;
        private UltraGrid gridPending;
        private UltraTabControl tabControlBottomLeft;
        private UltraTabPageControl ultraTabPageControl8;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private UltraTabPageControl ultraTabPageControl10;
        private UltraGrid gridHistory;
        private UltraGrid gridInventory;
        private UltraNumericEditor editLimitPriceSpinEditor;
        private UltraGrid gridWatchlist;
        private UltraTextEditor editSymbolTextEditor;
        private System.Windows.Forms.Timer updateTimer;
        private UltraTabPageControl ultraTabPageControl5;
        private UltraGrid gridByBranch;
        private UltraTabPageControl ultraTabPageControl6;
        private UltraGrid gridBySymbol;
        private UltraTabPageControl ultraTabPageControl7;
        private UltraGrid gridByAccount;
        /// <summary>
        /// The locate controls below come in edit and render pairs, matching the editing control
        /// and rendering control that an UltraControlContainerEditor uses to edit and draw a cell.
        /// </summary>
        private UltraControlContainerEditor ultraControlContainerEditorBuy;
        private UltraControlContainerEditor ultraControlContainerEditorSell;
        private caltaVan.UI.ShortLocate.UserControls.LocateControlSell editLocateControlSell;
        private caltaVan.UI.ShortLocate.UserControls.LocateControlSell renderLocateControlSell;
        private caltaVan.UI.ShortLocate.UserControls.LocateControlBuy editLocateControlBuy;
        private caltaVan.UI.ShortLocate.UserControls.LocateControlBuy renderLocateControlBuy;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraGrid gridETB;
        private caltaVan.ShortLocate.UserControls.LocateControlAcceptCancel renderLocateControlAcceptCancel;
        private caltaVan.ShortLocate.UserControls.LocateControlAcceptCancel editLocateControlAcceptCancel;
        private caltaVan.ShortLocate.UserControls.LocateControlCancel renderLocateControlCancel;
        private caltaVan.ShortLocate.UserControls.LocateControlCancel editLocateControlCancel;
        private UltraControlContainerEditor ultraControlContainerEditorAcceptCancel;
        private UltraControlContainerEditor ultraControlContainerEditorCancel;
        private UltraTabPageControl ultraTabPageControl2;
        private UltraGrid gridBySource;

        #endregion
        
        #region consts

        /// <summary>
        /// Column widths. Each UpdateGridColumn call passes the same constant for both of its width
        /// arguments.
        /// </summary>
        private const int SymbolWidth = 48;
        private const int PriceWidth = 45;
        private const int QtyWidth = 40;
        private const int AvailableWidth = 62;
        private const int ActionWidth = 100;
        private const int ActionWidthOrder = 125;
        private const int AccountWidth = 75;
        private const int TimeWidth = 60;
        /// <summary>
        /// Cell padding applied to all three grids.
        /// </summary>
        private const int DefaultCellPaddding = 2;
        /// <summary>
        /// Default row height for the watchlist and inventory grids, whose Locate and Action
        /// columns hold LocateStatusInfo values; inventory also uses it as the minimum height.
        /// </summary>
        private const int DefaultRowHeightWithControls = 22;

        private const string EasyToBorrow = "Easy To Borrow";
        private const string InvalidSymbol = "Symbol Not Found";

        #endregion

        #region properties and indexers
        
        /// <summary>
        /// Fixed overrides of OnDemandLayoutForm switches; every one returns true.
        /// </summary>
        public override bool ShowColumnsTab { get { return true; } }
        public override bool ShowFormatTab { get { return true; } }
        public override bool ShowTableTab { get { return true; } }
        public override bool ShowSortTab { get { return true; } }
        public override bool ShowExportTab { get { return true; } }
        /// <summary>
        /// The pending grid is what this form hands to the base form as its main grid.
        /// </summary>
        public override UltraGrid MainGrid { get { return gridPending; } }

        private bool IsETBSorted { get; set; }

        private static ValueList PendingLocateStatusValueList{get;}
        private static ValueList HistoryLocateStatusValueList {get; }

        private UltraGridRow PendingActivatedRow { get; set; }
        private UltraGridRow InventoryActivatedRow { get; set; }

        private UltraGridRow WatchListActivatedRow;

        private bool AutoTestActive { get; set; }

        #endregion

        #region private methods
        
        public void CreatePendingGrid(System.ComponentModel.BindingList<LocatePending> data, UltraGrid grid)
        {
            // Bind first: UpdateGridColumn and Bands[0] below work on the columns the grid builds
            // from the LocatePending list.
            grid.DataSource = data;

            // Centered header appearance, passed only to the numeric Price, Shares and Total
            // columns.
            var styleColumnHeader = new Appearance { TextHAlign = HAlign.Center };

            // Three format strings from GlobalOptions for arguments 0, 2 and 4. num4 (argument 0)
            // goes to Shares, num5 (argument 2) to Total and num6 (argument 4) to Price.
            string num4 = RalvoLio.Controls.GlobalOptions.GetNumberFormatString(0);
            string num5 = RalvoLio.Controls.GlobalOptions.GetNumberFormatString(2);
            string num6 = RalvoLio.Controls.GlobalOptions.GetNumberFormatString(4);

            // Each call names a bound property, a caption (given here only for SharesVisual, Total
            // and DisplayAccount), the value type and an out LocateManager field that receives the
            // column's index. The flag after the index is IsDeveloper for Type, Status, AccountId,
            // ShortListId and RequestId, and true for the rest.
            UltraGridHelper.UpdateGridColumn(grid, "Symbol", string.Empty, typeof(string), out LocateManager.IdxPendingSymbol, true, SymbolWidth, SymbolWidth, null, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "Type", string.Empty, typeof(BaseClasses.ShortList.LocateType), out LocateManager.IdxPendingLocateType, ApplicationUtils.IsDeveloper, TimeWidth, TimeWidth, null, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "Price", string.Empty, typeof(double), out LocateManager.IdxPendingPrice, true, PriceWidth, PriceWidth, num6, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "SharesVisual", "Shares", typeof(string), out LocateManager.IdxPendingShares, true, 80, 80, num4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "Status", string.Empty, typeof(LocateStatus), out LocateManager.IdxPendingStatus, ApplicationUtils.IsDeveloper, AccountWidth, AccountWidth, null, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "Total", "Total$", typeof(double), out LocateManager.IdxPendingTotal, true, AccountWidth, AccountWidth, num5, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "Action", string.Empty, typeof(LocateStatusInfo), out LocateManager.IdxPendingAction, true, ActionWidth, ActionWidth, null, null, true);
            UltraGridHelper.UpdateGridColumn(grid, "Time", string.Empty, typeof(DateTime), out LocateManager.IdxPendingTime, true, TimeWidth, TimeWidth, GlobalOptions.FormatStringTime, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "DisplayAccount", "Account", typeof(string), out LocateManager.IdxPendingAccountName, true, AccountWidth, AccountWidth, null, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "AccountId", string.Empty, typeof(long), out LocateManager.IdxPendingAccountId, ApplicationUtils.IsDeveloper, 80, 80, null, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "ShortListId", string.Empty, typeof(long), out LocateManager.IdxPendingShortListId, ApplicationUtils.IsDeveloper, 80, 80, null, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "RequestId", string.Empty, typeof(long), out LocateManager.IdxPendingRequestId, ApplicationUtils.IsDeveloper, 80, 80, null, null, false);

            // Developer mode grows the left panel of the main splitter by 30, raising its minimum
            // and the splitter position together. This acts on the form rather than the grid
            // argument, so each call adds another 30.
            if (ApplicationUtils.IsDeveloper)
            {
                splitContainerMain.Panel1MinSize += 30;
                splitContainerMain.SplitterDistance += 30;
            }

            // The grid-wide header default is left aligned; the numeric columns keep the centered
            // appearance they were given above.
            var styleColumnHeaderLeft = new Appearance { TextHAlignAsString = "Left" };

            grid.DisplayLayout.Override.HeaderAppearance = styleColumnHeaderLeft;
            // Users can't drag or swap columns, and a header click sorts on that single column
            // only.
            grid.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            grid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            grid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.GroupBySummaryDisplayStyle = GroupBySummaryDisplayStyle.SummaryCellsAlwaysBelowDescription;
            grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
            grid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            grid.DisplayLayout.Override.CellPadding = DefaultCellPaddding;

            UltraGridBand band = grid.DisplayLayout.Bands[0];

            band.RowLayoutLabelPosition = LabelPosition.Top;
            // Column layout with labels on top. The settings below allow cells and labels to be
            // resized horizontally only, and allow no span changes or column moves inside the
            // layout.
            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;
            band.Override.RowSpacingAfter = 0;
            band.Override.RowSpacingBefore = 0;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            band.Override.AllowRowLayoutCellSizing = RowLayoutSizing.Horizontal;
            band.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.None;
            band.Override.AllowRowLayoutLabelSizing = RowLayoutSizing.Horizontal;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            band.Override.AllowColSizing = AllowColSizing.Synchronized;
            band.Override.RowSizing = RowSizing.AutoFixed;


            // Only the indicator is set, through the index stored by UpdateGridColumn. Time is a
            // DateTime column, so descending order puts the newest request first.
            band.Columns[LocateManager.IdxPendingTime].SortIndicator = SortIndicator.Descending;
        }

        public void CreateWatchlistGrid(System.ComponentModel.BindingList<LocateWatchlist> data, UltraGrid grid)
        {
            // Same bind-then-configure order as the pending grid, here over LocateWatchlist rows.
            grid.DataSource = data;

            var styleColumnHeader = new Appearance { TextHAlign = HAlign.Center };

            string num4 = RalvoLio.Controls.GlobalOptions.GetNumberFormatString(0);
            string num6 = RalvoLio.Controls.GlobalOptions.GetNumberFormatString(4);

            
            // Open, PrevClose, Change, ChangeFromClose, Intraday and LimitPrice get false as the
            // flag after the index. Symbol, LimitPrice and Locate get true as the last argument.
            UltraGridHelper.UpdateGridColumn(grid, "Symbol", string.Empty, typeof(string), out LocateManager.IdxWatchlistSymbol, true, SymbolWidth, SymbolWidth, null, null, true);
            // Price and rate columns use emptyDigits4, so a value of 0 shows blank while 12.5
            // shows as 12.5000.
            UltraGridHelper.UpdateGridColumn(grid, "LastPrice", string.Empty, typeof(double), out LocateManager.IdxWatchlistLastPrice, true, PriceWidth, PriceWidth, emptyDigits4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "NightlyRate", string.Empty, typeof(double), out LocateManager.IdxWatchlistNightlyRate, true, PriceWidth, PriceWidth, emptyDigits4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "LastTime", string.Empty, typeof(DateTime), out LocateManager.IdxWatchlistLastTime, true, TimeWidth, TimeWidth, GlobalOptions.FormatStringTime, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "Open", string.Empty, typeof(double), out LocateManager.IdxWatchlistOpen, false, PriceWidth, PriceWidth, emptyDigits4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "PrevClose", string.Empty, typeof(double), out LocateManager.IdxWatchlistPrevClose, false, PriceWidth, PriceWidth, emptyDigits4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "Change", string.Empty, typeof(double), out LocateManager.IdxWatchlistChange, false, PriceWidth, PriceWidth, emptyDigits4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "ChangeFromClose", string.Empty, typeof(double), out LocateManager.IdxWatchlistChangeFromClose, false, PriceWidth, PriceWidth, emptyDigits4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "Available", string.Empty, typeof (long), out LocateManager.IdxWatchlistAvailable, true, AvailableWidth, AvailableWidth, emptyDigits0, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "Intraday", string.Empty, typeof(bool), out LocateManager.IdxWatchlistIntraday, false, 55, 55, null, null, false);
            // LimitPrice is the only watchlist column using a GlobalOptions format, num6 from
            // argument 4.
            UltraGridHelper.UpdateGridColumn(grid, "LimitPrice", string.Empty, typeof(double), out LocateManager.IdxWatchlistLimitPrice, false, TimeWidth, TimeWidth, num6, styleColumnHeader, true);
            // The Locate value type is LocateStatusInfo, the same as the pending and inventory
            // Action columns. It gets the wider ActionWidthOrder.
            UltraGridHelper.UpdateGridColumn(grid, "Locate", string.Empty, typeof (LocateStatusInfo), out LocateManager.IdxWatchlistBuy, true, ActionWidthOrder, ActionWidthOrder, null, null, true);

            var styleColumnHeaderLeft = new Appearance { TextHAlignAsString = "Left" };

            grid.DisplayLayout.Override.HeaderAppearance = styleColumnHeaderLeft;
            grid.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            grid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            // Filtering is off here, unlike the inventory grid.
            grid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.False;
            grid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.FilterUIType = FilterUIType.Default;
            grid.DisplayLayout.Override.GroupBySummaryDisplayStyle = GroupBySummaryDisplayStyle.SummaryCellsAlwaysBelowDescription;
            grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
            grid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            grid.DisplayLayout.Override.CellPadding = DefaultCellPaddding;
            // No row or cell of the watchlist can be selected.
            gridWatchlist.DisplayLayout.Override.SelectTypeRow = SelectType.None;
            gridWatchlist.DisplayLayout.Override.SelectTypeCell = SelectType.None;

            UltraGridBand band = grid.DisplayLayout.Bands[0];

            band.RowLayoutLabelPosition = LabelPosition.Top;
            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;
            band.Override.RowSpacingAfter = 0;
            band.Override.RowSpacingBefore = 0;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            band.Override.AllowRowLayoutCellSizing = RowLayoutSizing.Horizontal;
            band.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.None;
            band.Override.AllowRowLayoutLabelSizing = RowLayoutSizing.Horizontal;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            band.Override.AllowColSizing = AllowColSizing.Synchronized;
            // Fixed row sizing, while the other two grids use AutoFixed, paired with the default
            // height of 22 set below.
            band.Override.RowSizing = RowSizing.Fixed;

            // Initial sort indicator on Symbol, ascending.
            band.Columns[LocateManager.IdxWatchlistSymbol].SortIndicator = SortIndicator.Ascending;
            grid.DisplayLayout.Override.DefaultRowHeight = DefaultRowHeightWithControls;
            // Attaches the shared NoFocusRect filter to this grid.
            grid.DrawFilter = NoFocusRectDrawFilter;
        }

        public void CreateInventoryGrid(System.ComponentModel.BindingList<LocateInventory> data, UltraGrid grid)
        {
            // Bound to LocateInventory rows before the columns are set up.
            grid.DataSource = data;

            var styleColumnHeader = new Appearance { TextHAlign = HAlign.Center };

            string num4 = RalvoLio.Controls.GlobalOptions.GetNumberFormatString(0);
            string num5 = RalvoLio.Controls.GlobalOptions.GetNumberFormatString(2);


            UltraGridHelper.UpdateGridColumn(grid, "Symbol", string.Empty, typeof(string), out LocateManager.IdxInventorySymbol, true, SymbolWidth, SymbolWidth, null, null, false);
            // Display properties are bound with short captions: AvailableDisplay shows as
            // Available, UnavailableDisplay as Unavailable, TotalCredited as Credited and
            // TotalCredit as Credit.
            UltraGridHelper.UpdateGridColumn(grid, "AvailableDisplay", "Available", typeof(long), out LocateManager.IdxInventoryAvailable, true, AvailableWidth, AvailableWidth, num4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "UnavailableDisplay", "Unavailable", typeof(long), out LocateManager.IdxInventoryUnavailable, true, AvailableWidth, AvailableWidth, num4, styleColumnHeader, false);
            // Intraday and TotalLocate get false as the flag after the index, AccountId gets
            // IsDeveloper, and the rest get true.
            UltraGridHelper.UpdateGridColumn(grid, "Intraday", string.Empty, typeof(long), out LocateManager.IdxInventoryIntraday, false, 55, 55, num4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "TotalCredited", "Credited", typeof(long), out LocateManager.IdxInventoryTotalCredited, true, 55, 55, num4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "TotalCredit", "Credit", typeof(long), out LocateManager.IdxInventoryTotalCredit, true, 55, 55, num5, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "TotalLocate", string.Empty, typeof(long), out LocateManager.IdxInventoryTotalLocate, false, 80, 80, num4, styleColumnHeader, false);
            UltraGridHelper.UpdateGridColumn(grid, "Action", string.Empty, typeof(LocateStatusInfo), out LocateManager.IdxInventoryAction, true, ActionWidthOrder, ActionWidthOrder, null, null, true);
            UltraGridHelper.UpdateGridColumn(grid, "DisplayAccount", "Account", typeof(string), out LocateManager.IdxInventoryAccountName, true, AccountWidth, AccountWidth, null, null, false);
            UltraGridHelper.UpdateGridColumn(grid, "AccountId", string.Empty, typeof(long), out LocateManager.IdxInventoryAccountId, ApplicationUtils.IsDeveloper, 55, 55, null, null, false);

            var styleColumnHeaderLeft = new Appearance { TextHAlignAsString = "Left" };

            grid.DisplayLayout.Override.HeaderAppearance = styleColumnHeaderLeft;
            grid.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            grid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            // Filtering is on here and is offered through a filter row.
            grid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            grid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            grid.DisplayLayout.Override.GroupBySummaryDisplayStyle = GroupBySummaryDisplayStyle.SummaryCellsAlwaysBelowDescription;
            grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
            grid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            grid.DisplayLayout.Override.CellPadding = DefaultCellPaddding;

            UltraGridBand band = grid.DisplayLayout.Bands[0];

            band.RowLayoutLabelPosition = LabelPosition.Top;
            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;
            band.Override.RowSpacingAfter = 0;
            band.Override.RowSpacingBefore = 0;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            band.Override.AllowRowLayoutCellSizing = RowLayoutSizing.Horizontal;
            band.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.None;
            band.Override.AllowRowLayoutLabelSizing = RowLayoutSizing.Horizontal;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.None;
            band.Override.AllowColSizing = AllowColSizing.Synchronized;
            // AutoFixed sizing, with both the default and minimum heights set to 22 below, so rows
            // stay at least that tall.
            band.Override.RowSizing = RowSizing.AutoFixed;
            
            grid.DisplayLayout.Override.DefaultRowHeight = DefaultRowHeightWithControls;
            grid.DisplayLayout.Override.MinRowHeight = DefaultRowHeightWithControls;

            // Developer-only summaries on band 0: a Count over Symbol and Sums over the available,
            // unavailable and two credit columns. They are keyed by bound property name rather
            // than caption, and use the centered appearance.
            if (ApplicationUtils.IsDeveloper)
            {
                CreateSummary(grid.DisplayLayout.Bands[0], "Symbol", SummaryType.Count, styleColumnHeader);
                CreateSummary(grid.DisplayLayout.Bands[0], "AvailableDisplay", SummaryType.Sum, styleColumnHeader);
                CreateSummary(grid.DisplayLayout.Bands[0], "UnavailableDisplay", SummaryType.Sum, styleColumnHeader);
                CreateSummary(grid.DisplayLayout.Bands[0], "TotalCredit", SummaryType.Sum, styleColumnHeader);
                CreateSummary(grid.DisplayLayout.Bands[0], "TotalCredited", SummaryType.Sum, styleColumnHeader);
            }
        }
        #endregion
    }
}
