/*
 * Sets up the short-locate form's grids and its start-up sequence. A static constructor fills two
 * value lists from the LocateStatus enum so that status cells show descriptions. CreateHistoryGrid
 * and CreateETBGrid each bind a BindingList to an UltraGrid and define its columns through
 * UltraGridHelper.UpdateGridColumn. Each call hands back the column's index through an out
 * parameter stored on LocateManager, and the grid methods then apply layout overrides. The
 * constructor registers the form with LocateManager. The Load handler builds every grid from
 * LocateManager's UISafeList collections, wires the edit controls and starts the update timer, and
 * clears _Loading as its last step.
 */
using caltaVan.Commands;
using caltaVan.Entities;
using caltaVan.Forms;
using caltaVan.HelpBubbleEngine;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.ShortLocate.UserControls;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CybeVio;
using BaseUtils;
using BaseClasses.ShortList;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;
using System.Configuration;
using RalvoLio.Controls;
using RalvoLio.Logging;
using zInfrag = RalvoLio.RalreTor;
using System.Linq.Expressions;
using caltaVan.UI;

namespace caltaVan.ShortLocate
{
    using BaseClasses;
    using BaseUtils;
    using Forms;
    using RalvoLio.DataClient.Models;
    using RalvoLio.DataClient.Types;
    public partial class ShortLocateForm : OnDemandLayoutForm, IShortLocateSync, IHelpBubbles
    {
        #region Member Variables
        /// <summary>
        /// Defaults to 1000. LastSort starts at DateTime.MinValue, so any elapsed-time check
        /// against it passes on the first try.
        /// </summary>
        private int SortRefreshTime { get; set; } = 1000;
        private DateTime LastSort { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Starts true and is set to false only as the final statement of ShortLocateForm_Load, so
        /// during construction and loading it always reads true.
        /// </summary>
        private bool _Loading { get; set; } = true;

        /// <summary>
        /// DateTime.MinValue means no quotes update time has been set yet; any comparison with the
        /// current time treats it as already due.
        /// </summary>
        private DateTime NextQuotesUpdated { get; set; } = DateTime.MinValue;
        private List<LocateType> LocateTypes = new List<LocateType>();
        /// <summary>
        /// The tracker is labelled with the update timer's tick handler name and given a 15-second
        /// TimeSpan.
        /// </summary>
        PerfLogStatsTracker StatsTracker { get; } = new PerfLogStatsTracker("ShortLocateForm.updateTimer_Tick", new TimeSpan(0, 0, 15));
        private Size _defaultInflate = new Size(5, 5);
        #endregion
        /// <summary>
        /// Defaults to false until code in this class sets it.
        /// </summary>
        private bool FirstActivateDone { get; set; }
        /// <summary>
        /// Get-only, so it can be assigned only in the constructor, which takes it from
        /// ApplicationUtils.GetHelpGuidance for this form's FormType.
        /// </summary>
        private caltaVan.Entities.HelpGuidance HelpGuidance { get; }

        #region ValueLists
        /// <summary>
        /// Runs once per application domain, before the first ShortLocateForm is created, so the
        /// draw filter and both value lists are shared by every instance of the form.
        /// </summary>
        static ShortLocateForm()
        {
            NoFocusRectDrawFilter = new RalvoLio.RalreTor.NoFocusRect();
            PendingLocateStatusValueList = new ValueList();
            HistoryLocateStatusValueList = new ValueList();
            // Enum.GetValues yields every declared LocateStatus. Each item is added to both lists
            // with the enum value as the data value and its description as the display text. The
            // two lists hold the same items but are separate objects, so the pending and history
            // grids do not share a list instance.
            foreach (LocateStatus item in Enum.GetValues(typeof(LocateStatus)))
            {
                string description = item.GetDescription();
                PendingLocateStatusValueList.ValueListItems.Add(item, description);
                HistoryLocateStatusValueList.ValueListItems.Add(item, description);
            }
        }
        #endregion

        #region Grids content:

        /// <summary>
        /// Create grid for "History" data.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="grid"></param>
        public void CreateHistoryGrid(BindingList<LocateHistory> data, UltraGrid grid)
        {
            // The data source is assigned before the column calls below, which refer to the grid's
            // columns by LocateHistory property names such as "Time" and "Status".
            grid.DataSource = data;
            Appearance appearanceRight = new Appearance { TextHAlign = HAlign.Right };

            // Passed as the flag argument for Type, Extras, ShortListId and AccountId, where every
            // other column passes true, so only these four depend on developer mode.
            bool shwAdminData = ApplicationUtils.IsDeveloper;

            #region Column Creation
            // Each call passes the column key, a caption, the value type, an out index kept on
            // LocateManager, a flag and two width values, plus an optional format and appearance.
            // The two width values are equal in every call here. The indices written here are used
            // later in this method to address band.Columns, so these calls must come first.
            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Time",
                string.Empty,
                typeof(DateTime),
                out LocateManager.IdxHistoryTime,
                true,
                TimeWidth,
                TimeWidth,
                GlobalOptions.FormatStringTime);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Type",
                string.Empty,
                typeof(LocateType),
                out LocateManager.IdxHistoryType,
                shwAdminData,
                110,
                110);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Symbol",
                string.Empty,
                typeof(string),
                out LocateManager.IdxHistorySymbol,
                true,
                SymbolWidth,
                SymbolWidth);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Status",
                string.Empty,
                typeof(LocateStatus),
                out LocateManager.IdxHistoryStatus,
                true,
                90,
                90);

            // Shares and Filled share the emptyDigits0 format and the right-aligned appearance
            // created above. One Appearance instance is reused across all numeric columns.
            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Shares",
                string.Empty,
                typeof(long),
                out LocateManager.IdxHistoryShares,
                true,
                AvailableWidth,
                AvailableWidth,
                emptyDigits0,
                appearanceRight);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Filled",
                string.Empty,
                typeof(long),
                out LocateManager.IdxHistoryFilled,
                true,
                AvailableWidth,
                AvailableWidth,
                emptyDigits0,
                appearanceRight);

            // Price uses emptyDigits4 while Total uses emptyDigits2, so the two money columns are
            // formatted differently.
            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Price",
                string.Empty,
                typeof(double),
                out LocateManager.IdxHistoryPrice,
                true,
                PriceWidth,
                PriceWidth,
                emptyDigits4,
                appearanceRight);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Total",
                string.Empty,
                typeof(double),
                out LocateManager.IdxHistoryTotal,
                true,
                70,
                70,
                emptyDigits2,
                appearanceRight);

            // The only column here given an explicit caption. The bound property DisplayAccount is
            // shown under the header "Account".
            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "DisplayAccount",
                "Account",
                typeof(string),
                out LocateManager.IdxHistoryAccount,
                true,
                AccountWidth,
                AccountWidth);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Text",
                string.Empty,
                typeof(string),
                out LocateManager.IdxHistoryText,
                true,
                150,
                150);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Extras",
                string.Empty,
                typeof(string),
                out LocateManager.IdxHistoryExtras,
                shwAdminData,
                250,
                250);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "ShortListId",
                string.Empty,
                typeof(long),
                out LocateManager.IdxHistoryShortListId,
                shwAdminData,
                80,
                80,
                emptyDigits0,
                appearanceRight);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "AccountId",
                string.Empty,
                typeof(long),
                out LocateManager.IdxHistoryAccountId,
                shwAdminData,
                50,
                50,
                emptyDigits0,
                appearanceRight);
            #endregion

            // Left-aligns header text. It is assigned to the layout-wide Override below, so it
            // applies to every band's headers.
            Appearance droidAppearance = new Appearance();
            droidAppearance.TextHAlignAsString = "Left";

            grid.DisplayLayout.Override.HeaderAppearance = droidAppearance;
            // These settings go on the layout-level Override. The band-level settings after band 0
            // is fetched apply only to that band.
            grid.DisplayLayout.Override.AllowColMoving = AllowColMoving.WithinBand;
            grid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.WithinBand;
            grid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            grid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            grid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            grid.DisplayLayout.Override.GroupBySummaryDisplayStyle = GroupBySummaryDisplayStyle.SummaryCellAlignedWithColumn;
            grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            grid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            // Only band 0 is configured. LocateHistory rows are shown as a single flat band.
            UltraGridBand band = grid.DisplayLayout.Bands[0];
            band.RowLayoutLabelPosition = LabelPosition.LabelIncludedWithCell;
            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;
            band.Override.RowSpacingAfter = 0;
            band.Override.RowSpacingBefore = 0;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Horizontal;
            band.Override.AllowRowLayoutCellSizing = RowLayoutSizing.Width;
            band.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.AllowMovingDeep;
            band.Override.AllowRowLayoutLabelSizing = RowLayoutSizing.Width;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Horizontal;
            band.Override.AllowColSizing = AllowColSizing.SyncedAndFree;
            band.Override.RowSizing = RowSizing.AutoFree;

            // Shows a descending indicator on the Time column through the index returned by the
            // first UpdateGridColumn call, so the newest entries are listed first.
            band.Columns[LocateManager.IdxHistoryTime].SortIndicator = SortIndicator.Descending;
          

            // One comparer instance, built with a reference to this form, is shared by every
            // column in the band, so all header-click sorts go through the same comparison logic.
            var customHistoryComparer = new CustomHistoryComparer(this);

            //Assign the columns to the customcomparer instance
            foreach (UltraGridColumn column in band.Columns)
            {
                column.SortComparer = customHistoryComparer;
            }

            // If the Status column cannot be found by its index, the exception is swallowed and
            // the column simply stays without the description value list.
            try
            {
                grid.DisplayLayout.Bands[0].Columns[LocateManager.IdxHistoryStatus].ValueList = HistoryLocateStatusValueList;
            }
            catch
            {
                // Not available.
            }

            // Footer summaries are added only in developer mode: a count of Symbol, sums of Shares
            // and Total, and the maximum Price. All of them use the right-aligned appearance.
            if (ApplicationUtils.IsDeveloper)
            {
                CreateSummary(grid.DisplayLayout.Bands[0],
                    "Symbol",
                    Infragistics.Win.UltraWinGrid.SummaryType.Count,
                    appearanceRight);

                CreateSummary(grid.DisplayLayout.Bands[0],
                    "Shares",
                    Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                    appearanceRight);

                CreateSummary(grid.DisplayLayout.Bands[0],
                    "Price",
                    Infragistics.Win.UltraWinGrid.SummaryType.Maximum,
                    appearanceRight);

                CreateSummary(grid.DisplayLayout.Bands[0],
                    "Total",
                    Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                    appearanceRight);
            }
        }
        /// <summary>
        /// Create grid for "Shortlist" (ETB) data.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="grid"></param>
        public void CreateETBGrid(BindingList<LocateETB> data, UltraGrid grid)
        {
            // Same pattern as the history grid: bind the LocateETB list first, then configure its
            // columns by property name.
            grid.DataSource = data;

            Appearance appearanceRight = new Appearance();
            appearanceRight.TextHAlign = HAlign.Right;

            #region Column Creation
            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Symbol",
                string.Empty,
                typeof(string),
                out LocateManager.IdxETBSymbol,
                true,
                96,
                96);

            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "Branch",
                string.Empty,
                typeof(string),
                out LocateManager.IdxETBBranch,
                true,
                120,
                120);

            // BranchId passes null for the format but still takes the right-aligned appearance.
            // The previous two columns pass neither.
            zInfrag.UltraGridHelper.UpdateGridColumn(grid,
                "BranchId",
                string.Empty,
                typeof(long),
                out LocateManager.IdxETBBranchId,
                true,
                QtyWidth,
                QtyWidth,
                null,
                appearanceRight);

            #endregion

            // This block matches the history grid's layout settings, except that the ETB band uses
            // row spacing of 1 instead of 0 and also gets the focus-rectangle draw filter.
            Appearance droidAppearance = new Appearance();
            droidAppearance.TextHAlignAsString = "Left";

            grid.DisplayLayout.Override.HeaderAppearance = droidAppearance;
            grid.DisplayLayout.Override.AllowColMoving = AllowColMoving.WithinBand;
            grid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.WithinBand;
            grid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            grid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            grid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            grid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            grid.DisplayLayout.Override.GroupBySummaryDisplayStyle = GroupBySummaryDisplayStyle.SummaryCellAlignedWithColumn;
            grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            grid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            UltraGridBand band = grid.DisplayLayout.Bands[0];
            band.RowLayoutLabelPosition = LabelPosition.LabelIncludedWithCell;
            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;
            band.Override.RowSpacingAfter = 1;
            band.Override.RowSpacingBefore = 1;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Horizontal;
            band.Override.AllowRowLayoutCellSizing = RowLayoutSizing.Width;
            band.Override.AllowRowLayoutColMoving = Infragistics.Win.Layout.GridBagLayoutAllowMoving.AllowMovingDeep;
            band.Override.AllowRowLayoutLabelSizing = RowLayoutSizing.Width;
            band.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Horizontal;
            band.Override.AllowColSizing = AllowColSizing.SyncedAndFree;
            band.Override.RowSizing = RowSizing.AutoFree;
            // Uses the shared static draw filter so that no focus rectangle is drawn on the active
            // cell. The history grid does not get this filter.
            grid.DrawFilter = NoFocusRectDrawFilter; // http://stackoverflow.com/questions/7169623/removing-focus-rectangle-on-cell-ultragrid
            // The ETB grid opens showing an ascending indicator on Symbol, unlike the history
            // grid, which shows a descending indicator on Time.
            band.Columns[LocateManager.IdxETBSymbol].SortIndicator = SortIndicator.Ascending;

            // In developer mode only, adds a count of Symbol rows to the footer.
            if (ApplicationUtils.IsDeveloper)
            {
                CreateSummary(grid.DisplayLayout.Bands[0],
                    "Symbol",
                    Infragistics.Win.UltraWinGrid.SummaryType.Count,
                    appearanceRight);
            }
        }

        #endregion

        #region ShortLocateForm methods and properties
        /// <summary>
        /// Static, so it applies to every ShortLocateForm. Its setter is internal, so only code in
        /// the same assembly can change it; it starts as true.
        /// </summary>
        public static bool FlashUpdates { get; internal set; } = true;

        /// <summary>
        /// InitializeComponent runs first so that the controls exist before the help bubble engine
        /// is given this form and its callbacks. Registration with LocateManager comes last, once
        /// the form is fully built.
        /// </summary>
        public ShortLocateForm()
            : base(FormTypeEnum.ShortListForm)
        {
            InitializeComponent();
            HelpGuidance = ApplicationUtils.GetHelpGuidance(FormType);
            var heOptions = new HelpBubbleEngine.HelpBubbleEngineOptions
            {
                AnimateMarquee = true,
                DashedMarqueeDarkColor = Color.Yellow,
                DashedMarqueeLightColor = Color.Yellow,
                MarqueeThickness = 2,
                AnimationDelayMilliseconds = 150,
                AddFirstTimeHelpBubblePanel = true,
                CloseHelpWhenApplicationLosesFocus = true,
            };
            _helpBubbleEngine = new HelpBubbleEngine(this, HelpPanelMarqueesCallback, SetVisibleToolbarButtons, heOptions);
            LocateManager.RegisterShortLocateSync(this);
        } // ctor

        public bool IsAdmin { get; private set; }

        /// <summary>
        /// Shows or hides the ByAccount, BySymbol and ByBranch tabs, looking each one up by the
        /// string name of its LocateTabType value. The tab keys in the designer must match those
        /// names.
        /// </summary>
        private void SetAdminParams(bool value)
        {
            this.IsAdmin = value;
            tabControlBottomLeft.Tabs[LocateTabType.ByAccount.ToString()].Visible = value;
            tabControlBottomLeft.Tabs[LocateTabType.BySymbol.ToString()].Visible = value;
            tabControlBottomLeft.Tabs[LocateTabType.ByBranch.ToString()].Visible = value;
        }

        /// <summary>
        /// The order matters here. The grids are bound before the admin tabs are toggled and before
        /// events are wired. The lists are refreshed before the timer starts, and _Loading is
        /// cleared only at the end.
        /// </summary>
        private void ShortLocateForm_Load(object sender, EventArgs e)
        {
            // The four breakdown grids are built from LocateManager's UISafeList collections with
            // different key columns and flags, and each is followed by its footer summaries.
            CreateDataByGrid(LocateManager.DataByBranch.UISafeList, this.gridByBranch, "BranchId", "Branch", false, false);
            CreateSummariesForGrid(gridByBranch, "Id");
            CreateDataByGrid(LocateManager.DataBySymbol.UISafeList, this.gridBySymbol, "BranchId", "Branch", true, true);
            CreateSummariesForGrid(gridBySymbol, "Symbol");
            CreateDataByGrid(LocateManager.DataByAccount.UISafeList, this.gridByAccount, "AccountId", "Account", false, false);
            CreateSummariesForGrid(gridByAccount, "Id");
            CreateDataByGrid(LocateManager.DataBySource.UISafeList, this.gridBySource, "Source", "Source", true, false);
            CreateSummariesForGrid(gridBySource, "Id");
            // Renames two BySource column headers after the grid is built. The columns
            // "CreditShares" and "Credits" must exist in that data, or the key lookup fails.
            this.gridBySource.DisplayLayout.Bands[0].Columns["CreditShares"].Header.Caption = "Margin";
            this.gridBySource.DisplayLayout.Bands[0].Columns["Credits"].Header.Caption = "Costs";

            CreatePendingGrid(LocateManager.DataPending.UISafeList, this.gridPending);
            CreateInventoryGrid(LocateManager.DataInventory.UISafeList, this.gridInventory);
            CreateWatchlistGrid(LocateManager.DataWatchlist.UISafeList, this.gridWatchlist);
            CreateHistoryGrid(LocateManager.DataHistory.UISafeList, this.gridHistory);
            CreateETBGrid(LocateManager.DataETB.UISafeList, this.gridETB);

            // Called after all grids exist, with the same developer flag that controls the admin
            // columns and summaries.
            SetAdminParams(ApplicationUtils.IsDeveloper);

            // The accept/cancel edit control reports both clicks, and the cancel-only control
            // shares the same cancel handler. The buy and sell controls route to their own
            // handlers.
            this.editLocateControlAcceptCancel.AcceptMouseClicked += new MouseEventHandler(editLocateControl_AcceptMouseClick);
            this.editLocateControlAcceptCancel.CancelMouseClicked += new MouseEventHandler(editLocateControl_CancelMouseClick);
            this.editLocateControlCancel.CancelMouseClicked += new MouseEventHandler(editLocateControl_CancelMouseClick);
            editLocateControlBuy.BuyMouseClicked += editLocateControl_BuyMouseClick;
            editLocateControlSell.SellMouseClicked += editLocateControl_CreditMouseClick;

            editSymbolTextEditor.AcceptsReturn = true;

            // The config value is read with a fallback of 0, so a missing or unparsable setting
            // leaves auto tests off. Because of the short-circuit, the confirmation box appears
            // only when the value is exactly 1, and AutoTestActive is set only on a Yes answer.
            if (ConvertUtils.ToInt(ConfigurationManager.AppSettings["AutoTestActive"], 0) == 1 && DialogResult.Yes == MessageBox.Show("Are you sure you want to run AutoTests for locates on this account?", "Please confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                this.AutoTestActive = true;
            }

            // Refreshes every LocateManager list before the update timer starts, so the first tick
            // works on current data.
            LocateManager.UpdateAllListsAfterAccountChange();

            // The timer is set to an interval of 100 and started only after all grids are bound.
            updateTimer.Interval = 100;
            updateTimer.Start();

            if (ApplicationUtils.IsDeveloper)
            {
                // In developer mode the form is widened by 65 to make room for the extra admin
                // columns.
                this.Width += 65;
            }

            // Cleared last, so any handler that checks _Loading during the steps above still sees
            // the form as loading.
            this._Loading = false;
        }

        /// <summary>
        /// Skipped in the designer. For the pending and watchlist grids, SetGridDefaults runs first
        /// and the specific appearance values are set afterwards, so the defaults cannot overwrite
        /// them.
        /// </summary>
        public override void OnAfterSetColorsOnControls()
        {
            if (DesignMode)
            {
                return;
            }

            this.SetGridDefaults(this.gridPending);
            this.SetGridDefaults(this.gridWatchlist);
            // The pending grid's foreground is set to Color.Empty, while the watchlist grid below
            // gets GlobalOptions.NeutralColor.
            this.gridPending.DisplayLayout.Appearance.ForeColor = Color.Empty;
            this.gridPending.DisplayLayout.Override.ActiveRowAppearance.BackColor = GlobalOptions.ActiveRowBackColor;
            this.gridPending.DisplayLayout.Override.ActiveRowAppearance.BackColorDisabled = Color.Empty;
            this.gridPending.DisplayLayout.Override.ActiveRowAppearance.BorderColor = Color.Empty;
            this.gridWatchlist.DisplayLayout.Appearance.ForeColor = GlobalOptions.NeutralColor;
            this.gridWatchlist.DisplayLayout.Override.ActiveRowAppearance.BackColor = GlobalOptions.ActiveRowBackColor;
            this.gridWatchlist.DisplayLayout.Override.ActiveRowAppearance.BackColorDisabled = Color.Empty;
            this.gridWatchlist.DisplayLayout.Override.ActiveRowAppearance.BorderColor = Color.Empty;
            this.gridWatchlist.DisplayLayout.Override.ActiveRowAppearance.ForeColor = GlobalOptions.ActiveRowForeColor;
            this.gridWatchlist.DisplayLayout.Override.ActiveRowAppearance.ForeColorDisabled = GlobalOptions.ActiveRowBackColor;

            // Passes the color refresh on to each pair of edit and render locate controls, so they
            // restyle together with the grids.
            this.editLocateControlAcceptCancel.OnAfterSetColorsOnControls();
            this.renderLocateControlAcceptCancel.OnAfterSetColorsOnControls();
            this.editLocateControlCancel.OnAfterSetColorsOnControls();
            this.renderLocateControlCancel.OnAfterSetColorsOnControls();
            this.editLocateControlBuy.OnAfterSetColorsOnControls();
            this.renderLocateControlBuy.OnAfterSetColorsOnControls();
            this.editLocateControlSell.OnAfterSetColorsOnControls();
            this.renderLocateControlSell.OnAfterSetColorsOnControls();
        }

        /// <summary>
        /// Adds one footer summary keyed by the column's own key. Any exception is caught and
        /// ignored, for example a column name that is not in the band, and in that case no summary
        /// is added.
        /// </summary>
        private void CreateSummary(UltraGridBand band, string fieldName, Infragistics.Win.UltraWinGrid.SummaryType summaryType, Appearance appearanceSummary)
        {
            try
            {
                UltraGridColumn column = band.Columns[fieldName];
                SummarySettings summarySettings = band.Summaries.Add(
                    column.Key,
                    summaryType,
                    column,
                    SummaryPosition.UseSummaryPositionColumn
                    );
                summarySettings.Appearance = appearanceSummary;
                // Builds a composite format from the column's Format; a column whose Format is
                // "N2" gives a DisplayFormat of "{0:N2}".
                summarySettings.DisplayFormat = "{0:" + column.Format + "}";
                // BottomFixed keeps the summary row pinned at the bottom of the grid instead of
                // scrolling with the rows.
                summarySettings.SummaryDisplayArea = SummaryDisplayAreas.BottomFixed;
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
