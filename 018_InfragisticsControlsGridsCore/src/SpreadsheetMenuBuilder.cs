/*
 * Builds spreadsheet context menus and the column filter menu over an abstract menu item type T,
 * and keeps their state up to date; subclasses create items and read or write their properties.
 * CreateMenuItems and CreateFilterMenuItems build item trees. InitializeItems or
 * InitializeFilterItems then walk a tree and set enabled state, visibility and some captions from
 * the spreadsheet's current state. VerifyMenuSeparatorVisibility reads the visibility those calls
 * set, so it belongs after them. Each filter menu item carries an action string of
 * underscore-joined parts, such as "Op_EqualTo" or "DatePeriod_Month_3". InitializeItemsImpl reads
 * that string to set enabled state, and InvokeFilterAction parses it to apply a filter, open a
 * filter dialog or run a command.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Filtering;

namespace Infragistics.Controls.Grids.Core
{
    /// <summary>
    /// Generic over the menu item type T, which must be a reference type so that item variables can
    /// be null, as the separator tracking relies on. Subclasses supply the abstract members that
    /// create items and get or set their properties. This base class decides menu layout, captions,
    /// enabled and visible state, and filter dispatch.
    /// </summary>
    internal abstract class SpreadsheetMenuBuilder<T> where T : class
    {
        /// <summary>
        /// Source of resource strings, command state, the active cell and worksheet, and the
        /// commands and dialogs the menus trigger; it is set once in the constructor.
        /// </summary>
        protected readonly Spreadsheet Spreadsheet;

        /// <summary>
        /// Joins the parts of a filter item's action string. Every id below is part 0, so
        /// IsFilterAction and InvokeFilterAction split on this separator and compare the first
        /// part. The ids themselves must not contain it.
        /// </summary>
        private const string CustomActionSeparator = "_";

        /// <summary>
        /// Id for items that open the filter dialog preset to a comparison operator, as in
        /// "Op_GreaterThan".
        /// </summary>
        private const string FilterOperatorId = "Op";

        /// <summary>
        /// Id for relative date filters, followed by duration and offset, as in
        /// "RelDate_Week_Previous".
        /// </summary>
        private const string FilterRelativeDateId = "RelDate";

        /// <summary>
        /// Id for all-dates-in-period filters, followed by the period type and its number, as in
        /// "DatePeriod_Quarter_2".
        /// </summary>
        private const string FilterDatePeriodId = "DatePeriod";

        /// <summary>
        /// Id for the special filter items such as Between, AboveAverage or Custom, as in
        /// "Custom_AboveAverage".
        /// </summary>
        private const string FilterCustomItemId = "Custom";

        /// <summary>
        /// Id for filter-menu entries that run an ordinary spreadsheet command, as in
        /// "Action_SortAscending". InitializeItemsImpl parses the command back out to set the
        /// entry's state and caption.
        /// </summary>
        private const string CustomActionId = "Action";

        /// <summary>
        /// Returns an item's children. InitializeItemsImpl and VerifyMenuSeparatorVisibility treat
        /// null as having no children and recurse into anything else.
        /// </summary>
        protected abstract IEnumerable<T> GetSubItems(T item);

        /// <summary>
        /// Returns the command an item was created for, or null. When it is null,
        /// InitializeItemsImpl falls back to the sub-menu type and then to the custom action
        /// string.
        /// </summary>
        protected abstract SpreadsheetCommandType? GetAction(T item);

        /// <summary>
        /// Returns the action string given to CreateFilterItem(string, string). It must come back
        /// unchanged, because state setup and filter dispatch both parse it.
        /// </summary>
        protected abstract string GetCustomAction(T item);

        /// <summary>
        /// Returns the sub-menu kind for items made by CreateSubItem, otherwise null. Only the
        /// three filter sub-menu kinds get their visibility changed from it.
        /// </summary>
        protected abstract SpreadsheetContextMenuSubItem? GetSubItemType(T item);

        protected abstract T CreateItem(SpreadsheetCommandType action);

        protected abstract T CreateSeparator();

        /// <summary>
        /// Builds a sub-menu item holding the given children, which GetSubItems must later return
        /// so that initialization and separator checks reach them.
        /// </summary>
        protected abstract T CreateSubItem(SpreadsheetContextMenuSubItem subItemType, T[] childItems);

        protected abstract bool GetIsEnabled(T item);

        protected abstract void SetIsEnabled(T item, bool isEnabled);

        protected abstract bool GetIsVisible(T item);

        protected abstract void SetIsVisible(T item, bool isVisible);

        /// <summary>
        /// Must recognise items made by CreateSeparator, since VerifyMenuSeparatorVisibility hides
        /// and restores only those.
        /// </summary>
        protected abstract bool IsSeparator(T item);

        protected abstract void SetItemCaption(T item, string newCaption);

        /// <summary>
        /// Creates a filter-menu item with a finished caption and an action string built by the
        /// overloads below.
        /// </summary>
        protected abstract T CreateFilterItem(string caption, string action);

        /// <summary>
        /// Stores the spreadsheet; every caption lookup, state check and command goes through it.
        /// </summary>
        internal SpreadsheetMenuBuilder(Spreadsheet spreadsheet)
        {
            this.Spreadsheet = spreadsheet;
        }

        /// <summary>
        /// Hook applied to captions taken from resources; the base returns the text unchanged.
        /// Month names in the all-dates-in-period sub-menu do not pass through it.
        /// </summary>
        protected virtual string AdjustMnemonics(string textWithMnemonics)
        {
            return textWithMnemonics;
        }

        /// <summary>
        /// The base ignores parent and builds the same item as CreateItem. An override can pass
        /// parent to GetDefaultCaption(command, parent) to get sub-menu captions.
        /// </summary>
        protected virtual T CreateChildItem(SpreadsheetCommandType action, SpreadsheetContextMenuSubItem parent)
        {
            return this.CreateItem(action);
        }

        /// <summary>
        /// Caption for a command inside a sub-menu. Only InsertCells, DeleteCells and Select
        /// children get keys of the form "MenuItem_&lt;parent&gt;_&lt;command part&gt;". Every
        /// other parent falls back to the cell-based overload with the active cell.
        /// </summary>
        protected virtual string GetDefaultCaption(SpreadsheetCommandType command, SpreadsheetContextMenuSubItem parent)
        {
            string resourceKeyPrefix = null;
            switch (parent)
            {
                case SpreadsheetContextMenuSubItem.InsertCells:
                case SpreadsheetContextMenuSubItem.DeleteCells:
                case SpreadsheetContextMenuSubItem.Select:
                    // Example: parent InsertCells with InsertCellsShiftDown gives the key
                    // "MenuItem_InsertCells_ShiftDown", and DeleteCells with DeleteRows gives
                    // "MenuItem_DeleteCells_Row".
                    resourceKeyPrefix = parent.ToString();
                    break;
                case SpreadsheetContextMenuSubItem.Table:
                default:
                    // Table, Sort and Filter children reach this branch. Their captions therefore
                    // match the top-level command captions, including the sort and clear-filter
                    // texts that depend on the cell.
                    return this.GetDefaultCaption(command, this.Spreadsheet.ActiveCell);
            }

            string commandType = null;
            switch (command)
            {
                case SpreadsheetCommandType.InsertCellsShiftDown:
                    commandType = "ShiftDown";
                    break;

                case SpreadsheetCommandType.InsertCellsShiftRight:
                    commandType = "ShiftRight";
                    break;

                // Insert and delete can share this part because the prefix already tells them
                // apart, giving "MenuItem_InsertCells_Column" versus
                // "MenuItem_DeleteCells_Column".
                case SpreadsheetCommandType.DeleteColumns:
                case SpreadsheetCommandType.InsertColumns:
                    commandType = "Column";
                    break;

                case SpreadsheetCommandType.DeleteRows:
                case SpreadsheetCommandType.InsertRows:
                    commandType = "Row";
                    break;

                case SpreadsheetCommandType.DeleteCellsShiftUp:
                    commandType = "ShiftUp";
                    break;

                case SpreadsheetCommandType.DeleteCellsShiftLeft:
                    commandType = "ShiftLeft";
                    break;

                default:
                    // Any other command uses its enum name; SelectTableRow under Select gives
                    // "MenuItem_Select_SelectTableRow".
                    commandType = command.ToString();
                    break;
            }

            return this.AdjustMnemonics(this.GetResourceString("MenuItem_" + resourceKeyPrefix + "_" + commandType));
        }

        /// <summary>
        /// Caption for a top-level command. ClearFilter and the two sorts ask SpreadsheetUtilities
        /// for text that depends on the spreadsheet and the given cell. The other commands map to
        /// fixed resource keys.
        /// </summary>
        protected virtual string GetDefaultCaption(SpreadsheetCommandType command, SpreadsheetCell cell)
        {
            string resourceKey;

            switch (command)
            {
                case SpreadsheetCommandType.ClearFilter:
                    return this.AdjustMnemonics(SpreadsheetUtilities.GetClearFilterMenuItemCaption(this.Spreadsheet, cell));

                case SpreadsheetCommandType.SortAscending:
                    return this.AdjustMnemonics(SpreadsheetUtilities.GetSortMenuItemCaption(true, this.Spreadsheet, cell));

                case SpreadsheetCommandType.SortDescending:
                    return this.AdjustMnemonics(SpreadsheetUtilities.GetSortMenuItemCaption(false, this.Spreadsheet, cell));

                case SpreadsheetCommandType.ReapplyFilterAndSort:
                    resourceKey = "MenuItem_ReapplyFilter";
                    break;

                case SpreadsheetCommandType.InsertNewWorksheets:
                    resourceKey = "MenuItem_InsertWorksheets";
                    break;

                // Column and row variants share one caption; CreateMenuItems places them in the
                // separate Column and Row menus.
                case SpreadsheetCommandType.HideColumns:
                case SpreadsheetCommandType.HideRows:
                    resourceKey = "MenuItem_Hide";
                    break;

                case SpreadsheetCommandType.UnhideColumns:
                case SpreadsheetCommandType.UnhideRows:
                    resourceKey = "MenuItem_Unhide";
                    break;

                case SpreadsheetCommandType.AutoFitColumnWidth:
                    resourceKey = "MenuItem_AutoFit_Columns";
                    break;

                case SpreadsheetCommandType.AutoFitRowHeight:
                    resourceKey = "MenuItem_AutoFit_Rows";
                    break;

                case SpreadsheetCommandType.InsertRows:
                case SpreadsheetCommandType.InsertColumns:
                    resourceKey = "MenuItem_Insert";
                    break;

                case SpreadsheetCommandType.DeleteRows:
                case SpreadsheetCommandType.DeleteColumns:
                    resourceKey = "MenuItem_Delete";
                    break;

                default:
                    // Example: Cut gives "MenuItem_Cut".
                    resourceKey = "MenuItem_" + command.ToString();
                    break;
            }

            return this.AdjustMnemonics(this.GetResourceString(resourceKey));
        }

        /// <summary>
        /// Caption for a sub-menu item. InsertCells and DeleteCells reuse the keys of the plain
        /// Insert and Delete commands. The listed kinds use "MenuItem_" plus their name, so Sort
        /// gives "MenuItem_Sort".
        /// </summary>
        protected virtual string GetDefaultCaption(SpreadsheetContextMenuSubItem subItemType)
        {
            string resourceKey;

            switch (subItemType)
            {
                case SpreadsheetContextMenuSubItem.InsertCells:
                    resourceKey = "MenuItem_Insert";
                    break;

                case SpreadsheetContextMenuSubItem.DeleteCells:
                    resourceKey = "MenuItem_Delete";
                    break;

                case SpreadsheetContextMenuSubItem.Sort:
                case SpreadsheetContextMenuSubItem.Filter:
                case SpreadsheetContextMenuSubItem.Select:
                case SpreadsheetContextMenuSubItem.Table:
                case SpreadsheetContextMenuSubItem.NumberFilters:
                case SpreadsheetContextMenuSubItem.TextFilters:
                case SpreadsheetContextMenuSubItem.DateFilters:
                case SpreadsheetContextMenuSubItem.AllDatesInPeriod:
                    resourceKey = "MenuItem_" + subItemType.ToString();
                    break;

                default:
                    resourceKey = "";
                    break;
            }

            return this.AdjustMnemonics(this.GetResourceString(resourceKey));
        }

        /// <summary>
        /// Resource lookup used by the GetDefaultCaption overloads; the CreateFilterItem overloads
        /// call the spreadsheet directly instead.
        /// </summary>
        private string GetResourceString(string resourceKey)
        {
            string resourceValue = this.Spreadsheet.GetResourceString(resourceKey);
            return resourceValue;
        }

        /// <summary>
        /// Item that opens the filter dialog preset to an operator. EqualTo gets the caption key
        /// "MenuItem_Filter_EqualTo" and the action "Op_EqualTo".
        /// </summary>
        protected virtual T CreateFilterItem(ExcelComparisonOperator comparisonOperator,
           SpreadsheetContextMenuSubItem parent)
        {
            return this.CreateFilterItem(this.AdjustMnemonics(this.Spreadsheet.GetResourceString("MenuItem_Filter_" + comparisonOperator.ToString())),
                                    FilterOperatorId + CustomActionSeparator + comparisonOperator.ToString());
        }

        /// <summary>
        /// Relative date filter item. Day with Next gets the caption key "MenuItem_Filter_Day_Next"
        /// and the action "RelDate_Day_Next". Duration comes before offset in both strings, and
        /// InvokeFilterAction reads them in that order.
        /// </summary>
        protected virtual T CreateFilterItem(RelativeDateRangeDuration duration,
            RelativeDateRangeOffset offset, SpreadsheetContextMenuSubItem parent)
        {
            return this.CreateFilterItem(this.AdjustMnemonics(this.Spreadsheet.GetResourceString("MenuItem_Filter_" + duration.ToString() + "_" + offset.ToString())),
                                    FilterRelativeDateId + CustomActionSeparator + duration.ToString() + CustomActionSeparator + offset.ToString());
        }

        /// <summary>
        /// Item for one quarter or month in the all-dates-in-period sub-menu. Month 3 takes its
        /// name from the workbook's resolved culture and gets the action "DatePeriod_Month_3".
        /// Quarter 2 passes 2 to the "MenuItem_Filter_QuarterNumber" resource and gets
        /// "DatePeriod_Quarter_2". Any type other than Month takes the quarter branch.
        /// </summary>
        protected virtual T CreateFilterItem(DatePeriodFilterType type, int value,
            SpreadsheetContextMenuSubItem parent)
        {
            string filterItemText;
            if (type == DatePeriodFilterType.Month)
                filterItemText = SpreadsheetUtilities.GetMonthName(value, this.Spreadsheet.Workbook.CultureResolved);
            else
                filterItemText = this.AdjustMnemonics(this.Spreadsheet.GetResourceString("MenuItem_Filter_QuarterNumber", value));

            return this.CreateFilterItem(filterItemText, FilterDatePeriodId + CustomActionSeparator + type.ToString() + CustomActionSeparator + value.ToString());
        }

        /// <summary>
        /// Special filter item. Between gets the action "Custom_Between", which InvokeFilterAction
        /// maps to the Between dialog option.
        /// </summary>
        protected virtual T CreateFilterItem(SpreadsheetSpecialFilterMenuItems item,
            SpreadsheetContextMenuSubItem parent)
        {
            return this.CreateFilterItem(this.AdjustMnemonics(this.Spreadsheet.GetResourceString("MenuItem_Filter_" + item.ToString())),
                                    FilterCustomItemId + CustomActionSeparator + item.ToString());
        }

        /// <summary>
        /// Wraps an ordinary command as a filter-menu item, such as "Action_ClearFilter". The
        /// caption is first built from the active cell. InitializeFilterItems later replaces it
        /// with a caption for the target cell.
        /// </summary>
        protected virtual T CreateFilterItem(SpreadsheetCommandType action)
        {
            return this.CreateFilterItem(this.GetDefaultCaption(action, this.Spreadsheet.ActiveCell),
                                    CustomActionId + CustomActionSeparator + action.ToString());
        }

        /// <summary>
        /// Builds the column filter drop-down: two sorts, clear filter, and text, number and date
        /// filter sub-menus. All three sub-menus are always built; InitializeFilterItems hides the
        /// ones that don't match the column's content type.
        /// </summary>
        public T[] CreateFilterMenuItems()
        {
            // Text filters cover the equality, prefix, suffix and containment operators, each
            // opening the preset dialog, and end with the custom dialog.
            T[] textFilters = new T[]
            {
                this.CreateFilterItem(ExcelComparisonOperator.EqualTo, SpreadsheetContextMenuSubItem.TextFilters),
                this.CreateFilterItem(ExcelComparisonOperator.NotEqualTo, SpreadsheetContextMenuSubItem.TextFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(ExcelComparisonOperator.BeginsWith, SpreadsheetContextMenuSubItem.TextFilters),
                this.CreateFilterItem(ExcelComparisonOperator.EndsWith, SpreadsheetContextMenuSubItem.TextFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(ExcelComparisonOperator.Contains, SpreadsheetContextMenuSubItem.TextFilters),
                this.CreateFilterItem(ExcelComparisonOperator.DoesNotContain, SpreadsheetContextMenuSubItem.TextFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.Custom, SpreadsheetContextMenuSubItem.TextFilters)
            };
            // Number filters add the ordering operators and Between. Above and below average are
            // applied at once rather than through a dialog.
            T[] numberFilters = new T[]
            {
                this.CreateFilterItem(ExcelComparisonOperator.EqualTo, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateFilterItem(ExcelComparisonOperator.NotEqualTo, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(ExcelComparisonOperator.GreaterThan, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateFilterItem(ExcelComparisonOperator.GreaterThanOrEqualTo, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateFilterItem(ExcelComparisonOperator.LessThan, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateFilterItem(ExcelComparisonOperator.LessThanOrEqualTo, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.Between, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.AboveAverage, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.BelowAverage, SpreadsheetContextMenuSubItem.NumberFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.Custom, SpreadsheetContextMenuSubItem.NumberFilters)
            };
            // Date filters: equals; the Before, After and Between dialogs; relative ranges from
            // day to year, each in Next, Current, Previous order; year to date; a nested sub-menu
            // of the four quarters and twelve months; and finally custom.
            T[] dateFilters = new T[]
            {
                this.CreateFilterItem(ExcelComparisonOperator.EqualTo, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.Before, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.After, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.Between, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(RelativeDateRangeDuration.Day, RelativeDateRangeOffset.Next, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Day, RelativeDateRangeOffset.Current, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Day, RelativeDateRangeOffset.Previous, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(RelativeDateRangeDuration.Week, RelativeDateRangeOffset.Next, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Week, RelativeDateRangeOffset.Current, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Week, RelativeDateRangeOffset.Previous, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(RelativeDateRangeDuration.Month, RelativeDateRangeOffset.Next, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Month, RelativeDateRangeOffset.Current, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Month, RelativeDateRangeOffset.Previous, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(RelativeDateRangeDuration.Quarter, RelativeDateRangeOffset.Next, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Quarter, RelativeDateRangeOffset.Current, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Quarter, RelativeDateRangeOffset.Previous, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(RelativeDateRangeDuration.Year, RelativeDateRangeOffset.Next, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Year, RelativeDateRangeOffset.Current, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateFilterItem(RelativeDateRangeDuration.Year, RelativeDateRangeOffset.Previous, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateSeparator(),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.YearToDate, SpreadsheetContextMenuSubItem.DateFilters),
                this.CreateSeparator(),
                this.CreateSubItem(SpreadsheetContextMenuSubItem.AllDatesInPeriod,
                                        new T[]
                                            {
                                                this.CreateFilterItem(DatePeriodFilterType.Quarter, 1, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Quarter, 2, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Quarter, 3, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Quarter, 4, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateSeparator(),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 1, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 2, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 3, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 4, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 5, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 6, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 7, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 8, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 9, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 10, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 11, SpreadsheetContextMenuSubItem.AllDatesInPeriod),
                                                this.CreateFilterItem(DatePeriodFilterType.Month, 12, SpreadsheetContextMenuSubItem.AllDatesInPeriod)
                                            }),
                this.CreateSeparator(),
                this.CreateFilterItem(SpreadsheetSpecialFilterMenuItems.Custom, SpreadsheetContextMenuSubItem.DateFilters)
            };
            // The top-level entries are Action_ filter items. When GetAction returns null for
            // them, InitializeItemsImpl handles them through its custom-action branch.
            // InvokeFilterAction runs them with the target cell as the command parameter.
            return new T[]
            {
                this.CreateFilterItem(SpreadsheetCommandType.SortAscending),
                this.CreateFilterItem(SpreadsheetCommandType.SortDescending),
                this.CreateSeparator(),
                this.CreateFilterItem(SpreadsheetCommandType.ClearFilter),
                this.CreateSubItem(SpreadsheetContextMenuSubItem.TextFilters, textFilters),
                this.CreateSubItem(SpreadsheetContextMenuSubItem.NumberFilters, numberFilters),
                this.CreateSubItem(SpreadsheetContextMenuSubItem.DateFilters, dateFilters)
            };
        }

        /// <summary>
        /// Builds the context menu for one area of the control. Commands inside sub-menus go
        /// through CreateChildItem, and top-level commands through CreateItem. Areas not listed
        /// return null, so callers must check the result before initializing it.
        /// </summary>
        public T[] CreateMenuItems(SpreadsheetContextMenuArea area)
        {
            switch (area)
            {
                // Inside a table, insert and delete work on table rows and columns, and extra
                // Select and Table sub-menus appear.
                case SpreadsheetContextMenuArea.TableCell:
                    T[] insertItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.InsertTableColumns, SpreadsheetContextMenuSubItem.InsertCells),
                        this.CreateChildItem(SpreadsheetCommandType.AddTableColumn, SpreadsheetContextMenuSubItem.InsertCells),
                        this.CreateChildItem(SpreadsheetCommandType.InsertTableRows, SpreadsheetContextMenuSubItem.InsertCells),
                        this.CreateChildItem(SpreadsheetCommandType.AddTableRow, SpreadsheetContextMenuSubItem.InsertCells)
                    };
                    T[] deleteItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.DeleteTableColumns, SpreadsheetContextMenuSubItem.DeleteCells),
                        this.CreateChildItem(SpreadsheetCommandType.DeleteTableRows, SpreadsheetContextMenuSubItem.DeleteCells)
                    };
                    T[] selectItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.SelectTableColumnData, SpreadsheetContextMenuSubItem.Select),
                        this.CreateChildItem(SpreadsheetCommandType.SelectEntireTableColumn, SpreadsheetContextMenuSubItem.Select),
                        this.CreateChildItem(SpreadsheetCommandType.SelectTableRow, SpreadsheetContextMenuSubItem.Select)
                    };
                    T[] filterItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.ClearFilter, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateChildItem(SpreadsheetCommandType.ReapplyFilterAndSort, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateSeparator(),
                        this.CreateChildItem(SpreadsheetCommandType.FilterByCellValue, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateChildItem(SpreadsheetCommandType.FilterByCellColor, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateChildItem(SpreadsheetCommandType.FilterByCellFontColor, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateChildItem(SpreadsheetCommandType.FilterByCellIcon, SpreadsheetContextMenuSubItem.Filter)
                    };
                    T[] sortItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.SortAscending, SpreadsheetContextMenuSubItem.Sort),
                        this.CreateChildItem(SpreadsheetCommandType.SortDescending, SpreadsheetContextMenuSubItem.Sort),
                        this.CreateChildItem(SpreadsheetCommandType.SortByCellColor, SpreadsheetContextMenuSubItem.Sort),
                        this.CreateChildItem(SpreadsheetCommandType.SortByCellFontColor, SpreadsheetContextMenuSubItem.Sort),
                        this.CreateChildItem(SpreadsheetCommandType.SortByCellIcon, SpreadsheetContextMenuSubItem.Sort)
                    };
                    T[] tableItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.ToggleTableTotalRow, SpreadsheetContextMenuSubItem.Table),
                        this.CreateChildItem(SpreadsheetCommandType.ConvertTableToRange, SpreadsheetContextMenuSubItem.Table)
                    };
                    // Order: clipboard items, then structure edits, then sort, filter and table,
                    // then the drop-down and hyperlink entries. InitializeItemForAction hides the
                    // two hyperlink entries when they are disabled.
                    return new T[]
                        {
                            this.CreateItem(SpreadsheetCommandType.Cut),
                            this.CreateItem(SpreadsheetCommandType.Copy),
                            this.CreateItem(SpreadsheetCommandType.Paste),
                            this.CreateSeparator(),
                            this.CreateSubItem(SpreadsheetContextMenuSubItem.InsertCells, insertItems),
                            this.CreateSubItem(SpreadsheetContextMenuSubItem.DeleteCells, deleteItems),
                            this.CreateSubItem(SpreadsheetContextMenuSubItem.Select, selectItems),
                            this.CreateItem(SpreadsheetCommandType.ClearContents),
                            this.CreateSeparator(),
                            this.CreateSubItem(SpreadsheetContextMenuSubItem.Sort, sortItems),
                            this.CreateSubItem(SpreadsheetContextMenuSubItem.Filter, filterItems),
                            this.CreateSubItem(SpreadsheetContextMenuSubItem.Table, tableItems),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.PickFromDropDownList),
                            this.CreateItem(SpreadsheetCommandType.OpenHyperlink),
                            this.CreateItem(SpreadsheetCommandType.RemoveHyperlinks)
                        };

                // An ordinary cell offers shifting insert and delete plus whole rows or columns,
                // and lists Filter before Sort, unlike the table-cell menu.
                case SpreadsheetContextMenuArea.Cell:
                    T[] cellInsertItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.InsertCellsShiftRight, SpreadsheetContextMenuSubItem.InsertCells),
                        this.CreateChildItem(SpreadsheetCommandType.InsertCellsShiftDown, SpreadsheetContextMenuSubItem.InsertCells),
                        this.CreateChildItem(SpreadsheetCommandType.InsertRows, SpreadsheetContextMenuSubItem.InsertCells),
                        this.CreateChildItem(SpreadsheetCommandType.InsertColumns, SpreadsheetContextMenuSubItem.InsertCells)
                    };
                    T[] cellDeleteItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.DeleteCellsShiftLeft, SpreadsheetContextMenuSubItem.DeleteCells),
                        this.CreateChildItem(SpreadsheetCommandType.DeleteCellsShiftUp, SpreadsheetContextMenuSubItem.DeleteCells),
                        this.CreateChildItem(SpreadsheetCommandType.DeleteRows, SpreadsheetContextMenuSubItem.DeleteCells),
                        this.CreateChildItem(SpreadsheetCommandType.DeleteColumns, SpreadsheetContextMenuSubItem.DeleteCells)
                    };
                    T[] cellFilterItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.ClearFilter, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateChildItem(SpreadsheetCommandType.ReapplyFilterAndSort, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateSeparator(),
                        this.CreateChildItem(SpreadsheetCommandType.FilterByCellValue, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateChildItem(SpreadsheetCommandType.FilterByCellColor, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateChildItem(SpreadsheetCommandType.FilterByCellFontColor, SpreadsheetContextMenuSubItem.Filter),
                        this.CreateChildItem(SpreadsheetCommandType.FilterByCellIcon, SpreadsheetContextMenuSubItem.Filter)
                    };
                    T[] cellSortItems = new T[]
                    {
                        this.CreateChildItem(SpreadsheetCommandType.SortAscending, SpreadsheetContextMenuSubItem.Sort),
                        this.CreateChildItem(SpreadsheetCommandType.SortDescending, SpreadsheetContextMenuSubItem.Sort),
                        this.CreateChildItem(SpreadsheetCommandType.SortByCellColor, SpreadsheetContextMenuSubItem.Sort),
                        this.CreateChildItem(SpreadsheetCommandType.SortByCellFontColor, SpreadsheetContextMenuSubItem.Sort),
                        this.CreateChildItem(SpreadsheetCommandType.SortByCellIcon, SpreadsheetContextMenuSubItem.Sort)
                    };

                    return new T[]
                    {
                        this.CreateItem(SpreadsheetCommandType.Cut),
                        this.CreateItem(SpreadsheetCommandType.Copy),
                        this.CreateItem(SpreadsheetCommandType.Paste),
                        this.CreateSeparator(),
                        this.CreateSubItem(SpreadsheetContextMenuSubItem.InsertCells, cellInsertItems),
                        this.CreateSubItem(SpreadsheetContextMenuSubItem.DeleteCells, cellDeleteItems),                        
                        this.CreateItem(SpreadsheetCommandType.ClearContents),
                        this.CreateSeparator(),
                        this.CreateSubItem(SpreadsheetContextMenuSubItem.Filter, cellFilterItems),
                        this.CreateSubItem(SpreadsheetContextMenuSubItem.Sort, cellSortItems),                        
                        this.CreateSeparator(),
                        this.CreateItem(SpreadsheetCommandType.PickFromDropDownList),
                        this.CreateItem(SpreadsheetCommandType.OpenHyperlink),
                        this.CreateItem(SpreadsheetCommandType.RemoveHyperlinks)
                    };

                // Column and Row headers get flat menus with no sub-menus. Their Hide, Unhide,
                // Insert and Delete captions use the shared keys of the cell-based
                // GetDefaultCaption.
                case SpreadsheetContextMenuArea.Column:
                    return new T[]
                        {
                            this.CreateItem(SpreadsheetCommandType.Cut),
                            this.CreateItem(SpreadsheetCommandType.Copy),
                            this.CreateItem(SpreadsheetCommandType.Paste),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.InsertColumns),
                            this.CreateItem(SpreadsheetCommandType.DeleteColumns),
                            this.CreateItem(SpreadsheetCommandType.ClearContents),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.HideColumns),
                            this.CreateItem(SpreadsheetCommandType.UnhideColumns),
                            this.CreateItem(SpreadsheetCommandType.AutoFitColumnWidth),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.RemoveHyperlinks)
                        };
                // The editor areas offer only clipboard commands, and both editor areas build
                // identical menus.
                case SpreadsheetContextMenuArea.FormulaBarEditor:
                    return new T[]
                        {
                            this.CreateItem(SpreadsheetCommandType.Cut),
                            this.CreateItem(SpreadsheetCommandType.Copy),
                            this.CreateItem(SpreadsheetCommandType.Paste)
                        };
                case SpreadsheetContextMenuArea.InPlaceEditor:
                    return new T[]
                        {
                            this.CreateItem(SpreadsheetCommandType.Cut),
                            this.CreateItem(SpreadsheetCommandType.Copy),
                            this.CreateItem(SpreadsheetCommandType.Paste)
                        };
                case SpreadsheetContextMenuArea.Row:
                    return new T[]
                        {
                            this.CreateItem(SpreadsheetCommandType.Cut),
                            this.CreateItem(SpreadsheetCommandType.Copy),
                            this.CreateItem(SpreadsheetCommandType.Paste),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.InsertRows),
                            this.CreateItem(SpreadsheetCommandType.DeleteRows),
                            this.CreateItem(SpreadsheetCommandType.ClearContents),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.HideRows),
                            this.CreateItem(SpreadsheetCommandType.UnhideRows),
                            this.CreateItem(SpreadsheetCommandType.AutoFitRowHeight),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.RemoveHyperlinks)
                        };
                // The select-all button uses the InsertCells and DeleteCells commands directly
                // instead of sub-menus.
                case SpreadsheetContextMenuArea.SelectAllButton:
                    return new T[]
                        {
                            this.CreateItem(SpreadsheetCommandType.Cut),
                            this.CreateItem(SpreadsheetCommandType.Copy),
                            this.CreateItem(SpreadsheetCommandType.Paste),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.InsertCells),
                            this.CreateItem(SpreadsheetCommandType.DeleteCells),
                            this.CreateItem(SpreadsheetCommandType.ClearContents),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.RemoveHyperlinks)
                        };
                // Sheet tab menu. InsertNewWorksheets and DeleteWorksheets follow the
                // AllowAddWorksheet and AllowDeleteWorksheet settings for visibility.
                // UnselectWorksheets is hidden when disabled, which can leave the last separator
                // trailing; VerifyMenuSeparatorVisibility then hides it.
                case SpreadsheetContextMenuArea.Tab:
                    return new T[]
                        {
                            this.CreateItem(SpreadsheetCommandType.InsertNewWorksheets),
                            this.CreateItem(SpreadsheetCommandType.DeleteWorksheets),
                            this.CreateItem(SpreadsheetCommandType.RenameWorksheet),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.SelectAllWorksheets),
                            this.CreateSeparator(),
                            this.CreateItem(SpreadsheetCommandType.UnselectWorksheets)
                        };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Initializes a context menu. State for all commands is read once and shared by the whole
        /// recursive walk. The active cell is the target, and the Default content type keeps every
        /// filter sub-menu visible. The command parameter is null.
        /// </summary>
        public void InitializeItems(IEnumerable<T> items)
        {
            Infragistics.Core.LongValue currentState = this.Spreadsheet.GetCurrentState(Infragistics.Core.LongValue.All(), null);
            this.InitializeItemsImpl(items, currentState, this.Spreadsheet.ActiveCell, CellContentType.Default, null);
        }

        /// <summary>
        /// Initializes the filter drop-down for the column of targetCell, which must not be null.
        /// The cell's string form becomes the command parameter for CanExecuteCommand.
        /// </summary>
        public void InitializeFilterItems(IEnumerable<T> items, SpreadsheetCell targetCell)
        {
            Infragistics.Core.LongValue currentState = this.Spreadsheet.GetCurrentState(Infragistics.Core.LongValue.All(), targetCell);

            // The content type comes from the table or worksheet sort/filter area that contains
            // the cell.
            SortFilterAreaBase sortArea = SpreadsheetUtilities.GetSortFilterArea(this.Spreadsheet.ActiveWorksheet, targetCell.Row, targetCell.Column);
            CellContentType contentType = sortArea.ContentType;

            // Default becomes Text here, so a column of undetermined type shows only text filters.
            // InitializeItems keeps Default and shows all three sub-menus.
            if (contentType == CellContentType.Default)
                contentType = CellContentType.Text;

            this.InitializeItemsImpl(items, currentState, targetCell, contentType, targetCell.ToString());
        }

        /// <summary>
        /// Sets enabled state, visibility and, for some commands, the caption of one command item.
        /// Enabled state always comes from CanExecuteCommand with the shared state. Visibility
        /// starts as true and is changed per command below.
        /// </summary>
        private void InitializeItemForAction(T item,
            SpreadsheetCommandType action,
            Infragistics.Core.LongValue currentState,
            SpreadsheetCell targetCell,
            CellContentType cellContentType,
            Object commandParameter)
        {
            bool isEnabled = this.Spreadsheet.CanExecuteCommand(action, commandParameter, currentState, true);
            bool isVisible = true;

            switch (action)
            {
                // These entries disappear instead of greying out when they can't run.
                case SpreadsheetCommandType.UnselectWorksheets:
                case SpreadsheetCommandType.OpenHyperlink:
                case SpreadsheetCommandType.RemoveHyperlinks:
                    isVisible = isEnabled;
                    break;

                // Worksheet add and delete visibility depends only on the permission setting.
                // Their enabled state still comes from CanExecuteCommand.
                case SpreadsheetCommandType.AddNewWorksheet:
                case SpreadsheetCommandType.InsertNewWorksheets:
                    isVisible = this.Spreadsheet.AllowAddWorksheet;
                    break;

                case SpreadsheetCommandType.DeleteWorksheets:
                    isVisible = this.Spreadsheet.AllowDeleteWorksheet;
                    break;

                case SpreadsheetCommandType.SortAscending:
                case SpreadsheetCommandType.SortDescending:
                    // With Default content the caption depends on the target cell. With a known
                    // content type, as in the filter drop-down, it is chosen from the content type
                    // instead.
                    string customSortCaption = cellContentType == CellContentType.Default ?
                        this.GetDefaultCaption(action, targetCell) :
                        this.AdjustMnemonics(SpreadsheetUtilities.GetSortMenuItemCaption(action == SpreadsheetCommandType.SortAscending, this.Spreadsheet, cellContentType));

                    this.SetItemCaption(item, customSortCaption);
                    break;

                case SpreadsheetCommandType.ClearFilter:
                    // Recomputed because the clear-filter text depends on the target cell, which
                    // may differ from the cell used when the item was created.
                    this.SetItemCaption(item, this.GetDefaultCaption(action, targetCell));
                    break;
            }

            // Applied after the switch, so every branch, including those that only set a caption,
            // ends with enabled and visible state set.
            this.SetIsEnabled(item, isEnabled);
            this.SetIsVisible(item, isVisible);            
        }

        /// <summary>
        /// Recursively initializes items and their children with the same state, cell, content type
        /// and parameter. Each item takes the first case that applies: a command from GetAction, a
        /// filter sub-menu type, or a recognised custom action string. Anything else is left as it
        /// is.
        /// </summary>
        private void InitializeItemsImpl(IEnumerable<T> items,
            Infragistics.Core.LongValue currentState,
            SpreadsheetCell targetCell,
            CellContentType cellContentType,
            Object commandParameter)
        {
            foreach (T item in items)
            {
                SpreadsheetCommandType? action = this.GetAction(item);

                if (action != null)
                {
                    this.InitializeItemForAction(item, action.Value, currentState, targetCell, cellContentType, commandParameter);
                }
                else
                {
                    SpreadsheetContextMenuSubItem? subItemType = GetSubItemType(item);

                    if (subItemType != null)
                    {
                        switch (subItemType.Value)
                        {
                            case SpreadsheetContextMenuSubItem.NumberFilters:
                                // With Default, every filter sub-menu stays visible; otherwise
                                // only the one matching the content type does. Number, for
                                // example, shows Number Filters and hides Text and Date Filters.
                                // Other sub-menu kinds keep their visibility.
                                this.SetIsVisible(item, cellContentType == CellContentType.Default || cellContentType == CellContentType.Number);
                                break;

                            case SpreadsheetContextMenuSubItem.TextFilters:
                                this.SetIsVisible(item, cellContentType == CellContentType.Default || cellContentType == CellContentType.Text);
                                break;

                            case SpreadsheetContextMenuSubItem.DateFilters:
                                this.SetIsVisible(item, cellContentType == CellContentType.Default || cellContentType == CellContentType.Date);
                                break;
                        }
                    }
                    else
                    {
                        string customAction = this.GetCustomAction(item);

                        // The separator must occur after position 0, so null strings, strings
                        // without an underscore and strings starting with one are ignored.
                        if (customAction != null && customAction.IndexOf(CustomActionSeparator) > 0)
                        {
                            // The length check requires at least one character after "Action_",
                            // which is seven characters long.
                            if (customAction.StartsWith(CustomActionId) && customAction.Length > CustomActionId.Length + 1)
                            {
                                // Example: "Action_SortAscending" yields "SortAscending". Parsing
                                // ignores case, and a name that isn't a command leaves the item
                                // untouched.
                                string sortActionStr = customAction.Substring(CustomActionId.Length + 1);

                                SpreadsheetCommandType parsedAction;

                                if (Enum.TryParse<SpreadsheetCommandType>(sortActionStr, true, out parsedAction))
                                {
                                    // Handled like a command item, so the Action_ sort and
                                    // clear-filter entries get captions for the target cell.
                                    this.InitializeItemForAction(item, parsedAction, currentState, targetCell, cellContentType, commandParameter);
                                }
                            }
                            else if (customAction.StartsWith(FilterCustomItemId) || customAction.StartsWith(FilterDatePeriodId) || customAction.StartsWith(FilterOperatorId) || customAction.StartsWith(FilterRelativeDateId))
                            {
                                // Dialog and filter items are enabled only while bit 64 of the
                                // High part of the current state is clear; their visibility is not
                                // changed.
                                this.SetIsEnabled(item, (currentState.High & 64) == 0);
                            }
                        }
                    }
                }

                // Runs for every item, whatever its kind, so nested sub-menus such as
                // all-dates-in-period are reached.
                IEnumerable<T> subItems = this.GetSubItems(item);

                if (subItems != null)
                {
                   this.InitializeItemsImpl(subItems, currentState, targetCell, cellContentType, commandParameter);
                }
            }
        }

        /// <summary>
        /// Runs a parsed command; an override changes how Action_ filter items execute. The base
        /// passes null as ExecuteCommand's third argument.
        /// </summary>
        protected virtual void InvokeCustomAction(SpreadsheetCommandType action, Object commandParameter)
        {
            this.Spreadsheet.ExecuteCommand(action, commandParameter, null);
        }

        private void InvokeCustomAction(string actionStr, Object commandParameter)
        {
            // Enum.Parse ignores case and throws for a name that isn't a SpreadsheetCommandType
            // member.
            SpreadsheetCommandType action = (SpreadsheetCommandType)Enum.Parse(typeof(SpreadsheetCommandType), actionStr, true);

            this.InvokeCustomAction(action, commandParameter);
        }

        /// <summary>
        /// Returns true when the first underscore-separated part is one of the five ids, as for
        /// "RelDate_Day_Next" or "Action_ClearFilter". Null or empty input gives false. A string
        /// without a separator is compared whole, so "Paste" gives false.
        /// </summary>
        internal bool IsFilterAction(string action)
        {
            if (!string.IsNullOrEmpty(action))
            {
                string[] actionParts = action.Split(new string[] { CustomActionSeparator }, StringSplitOptions.None);
                string idValue = actionParts[0];

                if (idValue == CustomActionId || idValue == FilterOperatorId ||
                    idValue == FilterRelativeDateId || idValue == FilterDatePeriodId ||
                    idValue == FilterCustomItemId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Parses the action string of a filter item and carries it out for targetCell, which must
        /// not be null. The sort/filter area is looked up before dispatch and used by every branch
        /// except Action_. Each branch expects the parts CreateFilterItem wrote. Unknown ids, and
        /// special items without a case below, do nothing.
        /// </summary>
        protected internal virtual void InvokeFilterAction(string action, SpreadsheetCell targetCell)
        {
            string[] actionParts;

            if (!string.IsNullOrEmpty(action))
            { 
                actionParts = action.Split(new string[] { CustomActionSeparator }, StringSplitOptions.None);

                SortFilterAreaBase sortArea = SpreadsheetUtilities.GetSortFilterArea(this.Spreadsheet.ActiveWorksheet, targetCell.Row, targetCell.Column);

                if (actionParts.Length > 0)
                {
                    string idValue = actionParts[0];

                    if (idValue == CustomActionId)
                    {
                        // Here the target cell itself, not its string form, is the command
                        // parameter.
                        this.InvokeCustomAction(actionParts[1], targetCell);
                    }
                    else if (idValue == FilterOperatorId)
                    {
                        // The operator is cast to the dialog option by underlying value, so both
                        // enums must agree for every operator the menu uses.
                        ExcelComparisonOperator compOperator = (ExcelComparisonOperator)Enum.Parse(typeof(ExcelComparisonOperator), actionParts[1], true);
                        this.ShowFilterDialog(sortArea, (Dialogs.SpreadsheetFilterDialogOption)compOperator);
                    }
                    else if (idValue == FilterRelativeDateId)
                    {
                        // The parts arrive as duration then offset, but the area method takes
                        // offset first.
                        RelativeDateRangeDuration duration = (RelativeDateRangeDuration)Enum.Parse(typeof(RelativeDateRangeDuration), actionParts[1], true);
                        RelativeDateRangeOffset offset = (RelativeDateRangeOffset)Enum.Parse(typeof(RelativeDateRangeOffset), actionParts[2], true);
                        sortArea.ApplyRelativeDateRangeFilter(offset, duration);
                    }
                    else if (idValue == FilterDatePeriodId)
                    {
                        DatePeriodFilterType datePeriodType = (DatePeriodFilterType)Enum.Parse(typeof(DatePeriodFilterType), actionParts[1], true);

                        // Part 2 is the quarter or month number; "DatePeriod_Month_3" applies the
                        // Month period filter with 3.
                        int dateValue = int.Parse(actionParts[2]);
                        sortArea.ApplyDatePeriodFilter(datePeriodType, dateValue);
                    }
                    else if (idValue == FilterCustomItemId)
                    {
                        SpreadsheetSpecialFilterMenuItems item = (SpreadsheetSpecialFilterMenuItems)Enum.Parse(typeof(SpreadsheetSpecialFilterMenuItems), actionParts[1], true);

                        switch (item)
                        {
                            // The date items Before and After open the less-than and greater-than
                            // dialogs; Between opens its own dialog option.
                            case SpreadsheetSpecialFilterMenuItems.Custom:
                                this.ShowFilterDialog(sortArea, Dialogs.SpreadsheetFilterDialogOption.Custom);
                                break;

                            case SpreadsheetSpecialFilterMenuItems.Before:
                                this.ShowFilterDialog(sortArea, Dialogs.SpreadsheetFilterDialogOption.LessThan);
                                break;

                            case SpreadsheetSpecialFilterMenuItems.After:
                                this.ShowFilterDialog(sortArea, Dialogs.SpreadsheetFilterDialogOption.GreaterThan);
                                break;

                            case SpreadsheetSpecialFilterMenuItems.Between:
                                this.ShowFilterDialog(sortArea, Dialogs.SpreadsheetFilterDialogOption.Between);
                                break;

                            // Average, top-ten and year-to-date filters apply at once without a
                            // dialog; Top10 keeps the top 10 values.
                            case SpreadsheetSpecialFilterMenuItems.AboveAverage:
                                sortArea.ApplyAverageFilter(AverageFilterType.AboveAverage);
                                break;

                            case SpreadsheetSpecialFilterMenuItems.BelowAverage:
                                sortArea.ApplyAverageFilter(AverageFilterType.BelowAverage);
                                break;

                            case SpreadsheetSpecialFilterMenuItems.Top10:
                                sortArea.ApplyTopOrBottomFilter(TopOrBottomFilterType.TopValues, 10);
                                break;

                            case SpreadsheetSpecialFilterMenuItems.YearToDate:
                                sortArea.ApplyYearToDateFilter();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the filter dialog for the area's column. Table areas pass the table column, and
        /// worksheet areas pass the column relative to the area. Any other area type opens nothing.
        /// </summary>
        private void ShowFilterDialog(SortFilterAreaBase sortArea,
            Dialogs.SpreadsheetFilterDialogOption option)
        {
            TableSortFilterArea tableArea = sortArea as TableSortFilterArea;

            if (tableArea != null)
            {
                this.Spreadsheet.ShowFilterDialogForTable(tableArea.Column, option);
            }
            else
            {
                WorksheetSortFilterArea wsArea = sortArea as WorksheetSortFilterArea;

                if (wsArea != null)
                {
                    this.Spreadsheet.ShowFilterDialogForWorksheet(wsArea.RelativeColumn, option);
                }
            }
        }

        /// <summary>
        /// Sets separator visibility from item visibility at this level, and recursively in the
        /// sub-menus of visible items. A separator is held as pending after visible content. A
        /// following visible item shows it, a following visible separator hides it, and a separator
        /// still pending at the end is hidden. Hidden separators are shown again when needed, so
        /// the method can be rerun after visibility changes.
        /// </summary>
        public void VerifyMenuSeparatorVisibility(IEnumerable<T> items)
        {
            // Last visible non-separator since the most recent visible separator; null means there
            // is none yet.
            T lastVisibleItem = null;
            // Pending separator, which stays shown only if a visible item follows it.
            T lastVisibleSeparator = null;

            foreach (T item in items)
            {
                bool isSeparator = this.IsSeparator(item);
                bool isVisible = this.GetIsVisible(item);

                if (!isVisible)
                {
                    if (isSeparator)
                    {
                        // A separator hidden earlier becomes pending after visible content, so a
                        // later visible item can bring it back. For example, Cut, a hidden
                        // separator, then Paste shows that separator again.
                        if (lastVisibleItem != null && lastVisibleSeparator == null)
                            lastVisibleSeparator = item;
                    }
                }
                else
                {
                    if (isSeparator)
                    {
                        // Two visible separators with nothing visible between them collapse to the
                        // later one. For example, Cut, Sep1, hidden Open, Sep2, Paste hides Sep1
                        // and keeps Sep2.
                        if (lastVisibleSeparator != null && this.GetIsVisible(lastVisibleSeparator))
                            this.SetIsVisible(lastVisibleSeparator, false);

                        // A visible separator becomes pending even when no visible item comes
                        // before it.
                        lastVisibleSeparator = item;
                        lastVisibleItem = null;
                    }
                    else
                    {
                        // A visible item confirms the pending separator and shows it if it was
                        // hidden.
                        if (lastVisibleSeparator != null && !this.GetIsVisible(lastVisibleSeparator))
                            this.SetIsVisible(lastVisibleSeparator, true);

                        lastVisibleSeparator = null;
                        lastVisibleItem = item;

                        // Only visible non-separator items have their sub-menus checked.
                        IEnumerable<T> subItems = this.GetSubItems(item);

                        if (subItems != null)
                            this.VerifyMenuSeparatorVisibility(subItems);
                    }
                }
            }

            // A separator with no visible item after it is trailing and is hidden.
            if (lastVisibleSeparator != null)
            {
                this.SetIsVisible(lastVisibleSeparator, false);
            }
        }
    }
}
