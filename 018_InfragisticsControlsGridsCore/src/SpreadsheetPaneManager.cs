/*
 * Implements keyboard and mouse-wheel navigation for the pane manager, turns workbook change
 * notifications into deferred invalidation work, and runs a few worksheet commands: reapplying
 * sort and filter, removing filters, removing hyperlinks and removing splits. Most navigation
 * methods find a target cell with the GetFirstVisibleCell, GetLastVisibleCell or GetNext/Previous
 * helpers. They then either reset the selection through SetActiveCellAndSelection or, in selection
 * mode, merge the cell into the active selection range and scroll it into view. NotifySheetChange
 * does not clear caches itself. It ORs ChangeActions flags into the shared _pendingChangeActions
 * field and queues an invalidation, so several notifications arriving before processing are
 * combined into one pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Infragistics.Documents.Excel;
using Infragistics.Portable;
using Infragistics.Shared;

namespace Infragistics.Controls.Grids.Core
{
    internal partial class SpreadsheetPaneManager : PropertyChangeNotifierExtended, ISpreadsheetPaneOwner
    {
        #region Methods

        #region Internal Methods

        /// <summary>
        /// Starts from the full available range. When scrollableOnly is set and panes are frozen,
        /// the start row and column are pushed past the frozen rows and columns, so the first cell
        /// chosen is the first one in the scrollable area.
        /// </summary>
        internal void MoveToFirstCellInWorksheet(bool isSelection, bool scrollableOnly)
        {
            SpreadsheetCellRange range = GetAvailableRange();
            if (scrollableOnly && this.HasFrozenPanes)
            {
                int firstColumn = 0;
                int firstRow = 0;

                // Only the first column and row regions are examined, and each is used only when
                // it reports IsFrozen. When nothing is frozen, the offsets stay 0 and the range is
                // unchanged.
                SpreadsheetColumnScrollRegion frozenCols = this.Columns.FirstOrDefault();
                SpreadsheetRowScrollRegion frozenRows = this.Rows.FirstOrDefault();

                if (frozenCols != null && frozenCols.IsFrozen)
                    firstColumn = frozenCols.EndIndex + 1;
                if (frozenRows != null && frozenRows.IsFrozen)
                    firstRow = frozenRows.EndIndex + 1;

                // The new start is clamped into the original range. For example, with rows 0–2
                // frozen, EndIndex is 2 and firstRow is 3. On a range with rows 0..10 that gives
                // 3; on a range with rows 0..1, Math.Min(3, 1) is 1, so the start never passes
                // LastRow or drops below FirstRow.
                range = new SpreadsheetCellRange(Math.Max(Math.Min(firstRow, range.LastRow), range.FirstRow), Math.Max(Math.Min(firstColumn, range.LastColumn), range.FirstColumn), range.LastRow, range.LastColumn);
            }

            SpreadsheetCell? firstCell = this.GetFirstVisibleCell(range);
            if (firstCell != null)
            {
                // Plain navigation replaces the selection with the target cell. Selection mode
                // extends the active range instead and scrolls only when
                // MergeWithActiveSelectionRange reports that it changed something.
                if (!isSelection)
                    this.SetActiveCellAndSelection(firstCell.Value, true);
                else if (this.MergeWithActiveSelectionRange(firstCell.Value))
                    this.EnsureIsInView(null, firstCell.Value, true);
            }
        }

        internal void MoveToFirstLastUnlockedCell(bool first)
        {
            // Refreshes _actualUsedRangeAddress before it is read on the next line, so the search
            // is not based on a stale used range.
            this.VerifyUsedRange();
            // The last row and column are each extended by one past the used range, so the cell
            // just outside the used area is also a candidate. For example, used rows 2..5 become
            // 2..6.
            var range = new SpreadsheetCellRange(_actualUsedRangeAddress.FirstRow, _actualUsedRangeAddress.FirstColumn, _actualUsedRangeAddress.LastRow + 1, _actualUsedRangeAddress.LastColumn + 1);

            SpreadsheetCell? cell = first ? this.GetFirstVisibleCell(range) : this.GetLastVisibleCell(range);
            if (cell != null)
            {
                // Steps forward (first) or backward (last) through the range until an unlocked
                // cell is found. If the walk returns null before finding one, nothing is
                // activated.
                while (cell.HasValue && !this.IsUnlocked(cell.Value.Row, cell.Value.Column))
                {
                    cell = first ? this.GetNextCellInRange(range, cell) : this.GetPreviousCellInRange(range, cell);
                }
                if (cell != null)
                    this.SetActiveCellAndSelection(cell.Value, true);
            }

        }

        /// <summary>
        /// Moves the active cell to the first or last visible cell of the active selection range
        /// without changing the selected ranges themselves.
        /// </summary>
        internal void MoveToFirstLastVisibleCellInSelection(bool first)
        {
            SpreadsheetCellRange visibleRange = this.ActivePane.VisibleRange;
            SpreadsheetSelection selection = this.ActivePane.Selection;
            var activeCell = selection.GetActiveCellRange();
            // Limits the search to the part of the active range that is currently on screen. If
            // the active range is scrolled completely out of view, the intersection is empty and
            // nothing happens.
            activeCell = visibleRange.Intersect(activeCell);

            if (!activeCell.IsEmpty)
            {
                SpreadsheetCell? cell = first ? this.GetFirstVisibleCell(activeCell) : this.GetLastVisibleCell(activeCell);
                if (cell != null && this.CanSelect(cell.Value))
                    selection.SetActiveCell(cell.Value, selection.ActiveCellRangeIndex);
            }
        }

        internal void MoveToLastUsedCell(bool isSelection)
        {
            // The target is the last visible cell of the used range, found by searching from its
            // end.
            SpreadsheetCellRange usedRange = this.GetUsedRange(false, 1, 1);
            SpreadsheetCell? lastVisibleCell = this.GetLastVisibleCell(usedRange);

            if (lastVisibleCell != null)
            {
                // Takes the range GetCellRange reports for that cell and lands on its first
                // visible cell. When the last cell belongs to a larger area, the active cell goes
                // to that area's start rather than its interior.
                SpreadsheetCellRange range = this.GetCellRange(lastVisibleCell.Value.Row, lastVisibleCell.Value.Column);
                lastVisibleCell = this.GetFirstVisibleCell(range);
                if (!isSelection)
                    this.SetActiveCellAndSelection(lastVisibleCell.Value, true);
                else if (this.MergeWithActiveSelectionRange(lastVisibleCell.Value))
                    this.EnsureIsInView(null, lastVisibleCell.Value, true);
            }
        }

        /// <summary>
        /// Moves to the last visible used column on the active cell's row, either as a plain jump
        /// or by extending the active selection range rightward.
        /// </summary>
        internal void MoveToLastUsedCellInRow(bool isSelection)
        {
            SpreadsheetCellRange usedRange = this.GetUsedRange(false, 1, 1);
            // Searches only the used columns, so hidden columns at the right edge of the used
            // range are skipped. Null means no used column is visible, and then nothing happens.
            int? lastUnhiddenColumn = GetLastVisibleColumn(usedRange.FirstColumn, usedRange.LastColumn);
            SpreadsheetPane activePane = this.ActivePane;
            if (lastUnhiddenColumn != null && activePane != null)
            {
                SpreadsheetSelection selection = activePane.Selection;
                SpreadsheetCell activeCell = selection.ActiveCell;
                SpreadsheetCell navigateCell;

                SpreadsheetCellRange range = this.GetCellRange(activeCell.Row, lastUnhiddenColumn.Value);
                // When the range at the target column starts at a visible row, that row is used.
                // Otherwise the method falls back to the active cell's row.
                int? firstVisibleRow = GetFirstVisibleRow(range.FirstRow, range.LastRow, _worksheet);
                if (firstVisibleRow != null)
                {
                    //there are visible cells at the same row index but further to the right
                    navigateCell = new SpreadsheetCell(firstVisibleRow.Value, lastUnhiddenColumn.Value);
                }
                else
                {
                    //use current row
                    navigateCell = new SpreadsheetCell(activeCell.Row, lastUnhiddenColumn.Value);
                }

                if (!isSelection)
                {
                    this.SetActiveCellAndSelection(navigateCell, true);
                }
                else
                {
                    // In selection mode the active selection range is rebuilt toward the right,
                    // from the active cell to the target cell, instead of resetting the selection.
                    this.ReplaceActiveSelectionRangeInDirection(Direction.Right, activeCell, selection.GetActiveCellRange(), navigateCell);
                }
            }
        }

        /// <summary>
        /// Decides whether an unfrozen split should snap. The same logic serves rows and columns:
        /// rowSplit selects TopPaneHeight and the row regions, otherwise LeftPaneWidth and the
        /// column regions. Frozen panes always yield false.
        /// </summary>
        internal bool NeedsSnapSplit(bool rowSplit)
        {
            bool needsSnapRowSplit = false;

            if (this.HasFrozenPanes == false)
            {
                UnfrozenPaneSettings paneSettings = _worksheet.DisplayOptions.UnfrozenPaneSettings;
                int preferredScrollableRowPos = rowSplit ? paneSettings.TopPaneHeight : paneSettings.LeftPaneWidth;
                IList<SpreadsheetScrollRegion> rowItems = rowSplit ? this.RowItems : this.ColumnItems;
                // A snap is considered only when a split position is set and more than one scroll
                // region exists, meaning the split is actually showing.
                if (preferredScrollableRowPos > 0 && rowItems.Count > 1)
                {
                    var scrollRgn = rowItems[0];
                    double outOfViewExtent = scrollRgn.EndIndexOutOfViewExtent;
                    // A last item clipped by less than half a pixel counts as fully visible. A
                    // region with no item positions has nothing to snap to.
                    if (outOfViewExtent < 0.5 || scrollRgn.ItemPositions.Count == 0)
                        return false;

                    WorksheetItemPosition lastItemPos = scrollRgn.ItemPositions.Last();

                    // Converts the last item's extent from position units to pixels for the row or
                    // column axis, so it can be compared with the out-of-view extent.
                    double visibleHeight = rowSplit ? this.GetPixelsFromRowItemPosUnits(lastItemPos.Extent) : this.GetPixelsFromColumnItemPosUnits(lastItemPos.Extent);
                    // When the clipped amount equals the item's whole pixel extent (within 0.5),
                    // no snap is needed. For example, with 10 pixels clipped from a 20-pixel item
                    // the result is true, but 10 pixels clipped from a 10-pixel item returns
                    // false.
                    if (Math.Abs(visibleHeight - outOfViewExtent) < 0.5)
                        return false;

                    return true;
                }
            }

            return needsSnapRowSplit;
        }

        /// <summary>
        /// Performs logic to navigate onto the next cell with selection.
        /// </summary>
        /// <param name="direction">The direction to move the cell in.</param>
        /// <param name="unlockedOnly">True if this should navigate to the next unlocked cell; false, otherwise. Null indicates that unlocked state should be pulled off of the global setting.</param>
        internal void NextCellWithinSelection(Direction direction, bool? unlockedOnly = null)
        {
            SpreadsheetSelection selection = this.ActivePane.Selection;
            if (selection != null)
            {
                IList<SpreadsheetCellRange> cellRanges = selection.CellRanges;

                // The selection is verified before ActiveCell and ActiveCellRangeIndex are read,
                // so the values below come from the current state.
                selection.Verify();

                SpreadsheetCell activeCell = selection.ActiveCell;
                // The range covering the active cell. It is compared with the selection to detect
                // when only the active cell or its merged area is selected.
                SpreadsheetCellRange activeCellRange = this.GetCellRange(activeCell.Row, activeCell.Column);

                SpreadsheetCell nextCell = activeCell;
                int nextRangeIndex = selection.ActiveCellRangeIndex;

                // A null unlockedOnly falls back to whether the worksheet is protected. An
                // explicit value overrides that.
                bool isUnlockedCellSelectionMode = unlockedOnly ?? this._worksheet.IsProtected;

                // With a single selected range that fits inside the active cell's range, there is
                // nothing to cycle through. The move leaves the selection and collapses it to the
                // new cell.
                if (cellRanges.Count == 1 && activeCellRange.Contains(cellRanges[0]))
                {
                    //single range selected and it's within the active cell range (implies that they are in the same merged area)
                    SpreadsheetCell? cell;
                    if (isUnlockedCellSelectionMode)
                    {
                        cell = GetAdjacentCell(activeCell, direction, SpreadsheetCellNavigationType.VisibleCells, true, null);
                        nextCell = cell ?? activeCell;
                    }
                    else
                    {
                        // Without unlocked mode, the search starts at the far edge of the active
                        // range in the direction of travel so the move clears the whole area. For
                        // example, if the active area spans columns 2–4 and the move is right, the
                        // search starts at column 4.
                        int row = activeCell.Row;
                        int col = activeCell.Column;

                        switch (direction)
                        {
                            case Direction.Right:
                                col = activeCellRange.LastColumn;
                                break;
                            case Direction.Left:
                                col = activeCellRange.FirstColumn;
                                break;
                            case Direction.Down:
                                row = activeCellRange.LastRow;
                                break;
                            case Direction.Up:
                                row = activeCellRange.FirstRow;
                                break;
                        }

                        cell = GetCellInDirection(row, col, direction, null, false);
                        // If no cell exists in that direction, the active cell stays where it is
                        // but the selection is still collapsed to it.
                        nextCell = cell ?? activeCell;
                    }

                    this.SetActiveCellAndSelection(nextCell, false, new SpreadsheetCellRange(nextCell.Row, nextCell.Column));
                    return;
                }

                // With several ranges, the active cell moves inside the current range and wraps to
                // the next or previous range when it reaches the end. Left and Up walk the ranges
                // backward.
                int numRanges = cellRanges.Count;
                int rangeInc;
                int start;
                switch (direction)
                {
                    case Direction.Left:
                    case Direction.Up:
                        rangeInc = -1;
                        start = nextRangeIndex;
                        break;
                    default:
                        rangeInc = 1;
                        start = nextRangeIndex;
                        break;
                }

                // Iterate over each range looking for the one that contains a cell that is visible 
                // in the given direction.
                for (int i = 0; i <= numRanges; i++)
                {
                    // Adding numRanges keeps the index non-negative before the modulo. For
                    // example, with 3 ranges, start 0 and rangeInc -1, i=1 gives (-1+0+3)%3 = 2.
                    // The loop runs numRanges+1 times, so the starting range is visited again
                    // last, which lets the search wrap inside it.
                    int rangeIndex = (i * rangeInc + start + numRanges) % numRanges;
                    SpreadsheetCellRange range = cellRanges[rangeIndex];
                    // Only the first pass continues from the active cell. Passes over other ranges
                    // start without a reference cell.
                    SpreadsheetCell? referenceCell = i == 0 ? activeCell : (SpreadsheetCell?)null;
                    SpreadsheetCell? cell = null;

                    if (isUnlockedCellSelectionMode)
                    {
                        // Unlocked-cell search needs a concrete starting cell. In later ranges it
                        // starts at the upper-left for forward moves and the lower-right for
                        // backward moves.
                        if (i != 0)
                        {
                            switch (direction)
                            {
                                case Direction.Right:
                                case Direction.Down:
                                    referenceCell = range.UpperLeft;
                                    break;
                                case Direction.Left:
                                case Direction.Up:
                                    referenceCell = range.LowerRight;
                                    break;
                            }
                        }

                        // The last argument is true for every pass except the first, so later
                        // ranges are searched differently from the continuation in the active
                        // cell's own range.
                        cell = GetAdjacentCell(referenceCell.Value, direction, SpreadsheetCellNavigationType.VisibleCells, true, range, i != 0);
                    }
                    else
                    {
                        switch (direction)
                        {
                            case Direction.Right:
                                cell = this.GetNextCellInRange(range, referenceCell);
                                break;
                            case Direction.Left:
                                cell = this.GetPreviousCellInRange(range, referenceCell);
                                break;
                            case Direction.Up:
                                cell = this.GetCellAboveInRange(range, referenceCell);
                                break;
                            case Direction.Down:
                                cell = this.GetCellBelowInRange(range, referenceCell);
                                break;
                        }
                    }

                    // The first range that yields a cell wins. If none does, nextCell and
                    // nextRangeIndex keep their starting values and the active cell does not move.
                    if (cell != null)
                    {
                        nextCell = cell.Value;
                        nextRangeIndex = rangeIndex;
                        break;
                    }
                }

                if (this.CanSelect(nextCell))
                {
                    {
                        // Scrolls only when SetActiveCell reports that the active cell actually
                        // changed.
                        if (selection.SetActiveCell(nextCell, nextRangeIndex))
                            this.EnsureIsInView(null, new SpreadsheetCellRange(nextCell.Row, nextCell.Column), true);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a change notification into ChangeActions flags, based on its change type and,
        /// for many types, its property name. Unlisted types and names add nothing, but an
        /// invalidation is still queued at the end.
        /// </summary>
        internal void NotifySheetChange<TContext, TValue>(TContext context, ChangeInfo<TContext, TValue> change) where TContext : IChangeInfoContext
        {
            // Do not clear caches when updating the ExcelScrollOffset property.
            if (this.GetFlag(InternalFlags.IsUpdatingExcelScrollOffsets) && this.IsExcelOffsetChanged(change))
                return;

            // Flags are collected locally and merged into the shared pending set only after the
            // switch.
            ChangeActions pendingChanges = ChangeActions.None;

            switch (change.ChangeType)
            {
                #region Specific Properties

                case ExcelChangeAction.ConditionalFormatCollection:
                    switch (change.Name)
                    {
                        case "Remove":
                            // Only removing a conditional format triggers work here. Other
                            // conditional format collection changes add no flags.
                            pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos | ChangeActions.DirtyConditionalFormats;
                            break;
                    }
                    break;

                case ExcelChangeAction.Alignment:
                case ExcelChangeAction.FormatOptions:
                case ExcelChangeAction.ClearFormatting:
                case ExcelChangeAction.SetFontFormatting:
                    {
                        switch (change.Name)
                        {
                            // These properties affect how cell content is drawn, so cached cell
                            // infos are cleared along with dirtying the used range.
                            case "Alignment":
                            case "FontBold":
                            case "FontColorInfo":
                            case "FontHeight":
                            case "FontItalic":
                            case "FontName":
                            case "FontStrikeout":
                            case "FontSuperscriptSubscriptStyle":
                            case "FontUnderlineStyle":
                            case "FormatString":
                            case "Indent":
                            case "Rotation":
                            case "ShrinkToFit":
                            case "Style":
                            case "VerticalAlignment":
                            case "WrapText":
                            case "FormatOptions":
                            case "SetFormatting":
                            case "SetFontFormatting":
                                pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos;
                                break;

                            // Locked, and the border and fill properties below, only dirty the
                            // used range. Cell infos are kept.
                            case "Locked":
                                pendingChanges |= ChangeActions.DirtyUsedRange;
                                break;

                            case "BottomBorderColorInfo":
                            case "BottomBorderStyle":
                            case "DiagonalBorderColorInfo":
                            case "DiagonalBorders":
                            case "DiagonalBorderStyle":
                            case "Fill":
                            case "LeftBorderColorInfo":
                            case "LeftBorderStyle":
                            case "RightBorderColorInfo":
                            case "RightBorderStyle":
                            case "TopBorderColorInfo":
                            case "TopBorderStyle":
                                pendingChanges |= ChangeActions.DirtyUsedRange;
                                break;
                        }
                        break;
                    }
                case ExcelChangeAction.Hyperlink:
                    {
                        switch (change.Name)
                        {
                            case "OnVisited":
                            case "DisplayText":
                                pendingChanges |= ChangeActions.ClearCellInfos;
                                break;
                        }
                        break;
                    }
                case ExcelChangeAction.Indent:
                case ExcelChangeAction.StyleToBeDeleted:
                case ExcelChangeAction.FontToBeDeleted:
                    {
                        pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos;
                        break;
                    }
                case ExcelChangeAction.ClearCommented:
                    pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos;
                    break;

                case ExcelChangeAction.ColumnWidthHidden:
                    switch (change.Name)
                    {
                        // A size or visibility change in a column or row clears cell infos and
                        // dirties the cached range sizes.
                        case "Width":
                        case "Hidden":
                            pendingChanges |= ChangeActions.ClearCellInfos | ChangeActions.DirtyRangeSizes;
                            break;
                    }
                    break;

                case ExcelChangeAction.RowHeightHidden:
                    switch (change.Name)
                    {
                        case "Height":
                        case "Hidden":
                            pendingChanges |= ChangeActions.ClearCellInfos | ChangeActions.DirtyRangeSizes;
                            break;
                    }
                    break;

                case ExcelChangeAction.ChangeDefaultSetting:
                    switch (change.Name)
                    {
                        case "DefaultColumnWidth":
                        case "DefaultRowHeight":
                        case "DefaultRowHidden":
                            pendingChanges |= ChangeActions.ClearCellInfos | ChangeActions.DirtyRangeSizes;
                            break;

                        case "ImageBackground":
                            pendingChanges |= ChangeActions.DirtyLayout;
                            break;

                        // A change in protection can change which cells are selectable, so the
                        // unlocked-selection action is added along with header settings.
                        case "IsProtected":
                            pendingChanges |= this.GetUnlockedCellSelectionModePendingAction() | ChangeActions.HeaderSettings;
                            break;

                        case "ValidationInputMessagePosition":
                            pendingChanges |= ChangeActions.UpdateCachedProperties;
                            break;

                        case "ResizeColumns":
                        case "ResizeRows":
                            pendingChanges |= ChangeActions.ClearCellInfos | ChangeActions.DirtyRangeSizes;
                            break;
                    }
                    break;

                case ExcelChangeAction.ChangeDisplaySettings:
                    switch (change.Name)
                    {
                        case "Reset":
                            pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos | ChangeActions.DirtyPaneSettings | ChangeActions.HeaderSettings | ChangeActions.UpdateCachedProperties;
                            break;

                        case "ShowGridlines":
                        case "GridlineColor":
                            // The gridline pen is dirtied right away, while the layout refresh is
                            // deferred with the other flags.
                            _inViewPaneInfo.DirtyGridLinePen();
                            pendingChanges |= ChangeActions.DirtyLayout;
                            break;

                        case "ShowRowAndColumnHeaders":
                        case "MagnificationInNormalView":
                            pendingChanges |= ChangeActions.DirtyLayout | ChangeActions.HeaderSettings;
                            break;

                        case "ShowZeroValues":
                        case "ShowFormulasInCells":
                            pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos | ChangeActions.UpdateCachedProperties;
                            break;

                        // Every split and freeze setting takes the same path: the pane settings
                        // are dirtied and rebuilt later.
                        case "FirstColumnInRightPane":
                        case "FirstRowInBottomPane":
                        case "FirstColumnInLeftPane":
                        case "FirstRowInTopPane":
                        case "FrozenColumns":
                        case "FrozenRows":
                        case "LeftPaneWidth":
                        case "TopPaneHeight":
                        case "PanesAreFrozen":
                            pendingChanges |= ChangeActions.DirtyPaneSettings;
                            break;
                    }
                    break;

                case ExcelChangeAction.CurrentWorksheetFormatProperties:
                    switch (change.Name)
                    {
                        case "ScrollBars":
                        case "ObjectDisplayStyle":
                            pendingChanges |= ChangeActions.DirtyLayout;
                            break;
                        case "Reset":
                            pendingChanges |= ChangeActions.DirtyLayout;
                            break;
                    }
                    break;

                case ExcelChangeAction.CurrentSheetZoom:
                    pendingChanges |= ChangeActions.ZoomChanged;
                    break;

                case ExcelChangeAction.CurrentSheetStyle:
                    pendingChanges |= ChangeActions.StyleChanged;
                    break;

                case ExcelChangeAction.Workbook:
                    switch (change.Name)
                    {
                        case "CellReferenceMode":
                            // The cell reference mode dirties pane settings. The culture, date
                            // system, precision and volatile formula changes below only clear cell
                            // infos.
                            pendingChanges |= ChangeActions.DirtyPaneSettings;
                            break;
                        case "Culture":
                        case "EditingCulture":
                        case "DateSystem":
                        case "Precision":
                        case "VolatileFormulaDirtied":
                            pendingChanges |= ChangeActions.ClearCellInfos;
                            break;
                    }
                    break;
                // Sorting or filtering can change cell contents, row visibility and the active
                // table, so all related caches are dirtied.
                case ExcelChangeAction.SortFilterArea:
                case ExcelChangeAction.ApplyFilter:
                case ExcelChangeAction.FilterRemoved:
                case ExcelChangeAction.SortFilterAreaSizeChanged:
                case ExcelChangeAction.SortFilterAreaCurrentRegionChanged:
                case ExcelChangeAction.SortFilterAreaRemoved:
                    pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos |
                        ChangeActions.DirtyActiveTable | ChangeActions.DirtyConditionalFormats;
                    break;
                case ExcelChangeAction.Range:
                    // A range change also dirties pane settings and the active cell.
                    pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos |
                        ChangeActions.DirtyPaneSettings | ChangeActions.DirtyActiveCell;
                    break;
                case ExcelChangeAction.ActiveCell:
                case ExcelChangeAction.ActiveCellPosition:
                    pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos | ChangeActions.DirtyActiveCell;
                    break;

                case ExcelChangeAction.ConditionalFormattingRegions:
                    pendingChanges |= ChangeActions.RedrawShapes;
                    break;

                case ExcelChangeAction.ColumnWidth:
                case ExcelChangeAction.ChangeDefaultColumnWidth:
                case ExcelChangeAction.ChangeDefaultRowHeight:
                    pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos;
                    break;
                case ExcelChangeAction.CellValue:
                case ExcelChangeAction.ClearCells:
                case ExcelChangeAction.DataCleared:
                case ExcelChangeAction.InternalWorkbookFormula:
                case ExcelChangeAction.WorksheetRangeFormula:
                case ExcelChangeAction.WorksheetRangeValue:
                case ExcelChangeAction.WorksheetRangeValues:
                case ExcelChangeAction.SetRange:
                    pendingChanges |= ChangeActions.DirtyUsedRange | ChangeActions.ClearCellInfos
                        | ChangeActions.DirtyActiveTable;
                    break;

                case ExcelChangeAction.ClearFilter:
                    pendingChanges |= ChangeActions.ClearCellInfos | ChangeActions.DirtyActiveTable;
                    break;

                case ExcelChangeAction.CurrentSheetFormatProperties:
                    switch (change.Name)
                    {
                        case "SelectionMode":
                            pendingChanges |= this.GetUnlockedCellSelectionModePendingAction() | ChangeActions.HeaderSettings;
                            break;
                    }
                    break;

                case ExcelChangeAction.WorksheetTableRegion:
                    switch (change.Name)
                    {
                        case "Filter":
                            pendingChanges |= ChangeActions.DirtyDropDownButtons;
                            break;
                    }
                    break;

                case ExcelChangeAction.CellValidation:
                case ExcelChangeAction.ValidationData:
                case ExcelChangeAction.ValidationList:
                case ExcelChangeAction.ValidationMessage:
                    pendingChanges |= ChangeActions.ValidationRulesChanged | ChangeActions.DirtyDropDownButtons;
                    break;
                case ExcelChangeAction.SetAddress:
                case ExcelChangeAction.SheetSetAutoFilter:
                case ExcelChangeAction.SetCriteria:
                case ExcelChangeAction.SetSortState:
                    pendingChanges |= ChangeActions.DirtyDropDownButtons;
                    break;

                    #endregion //Specific Properties
            }

            // OR-ing into the shared field keeps flags from earlier notifications that have not
            // been processed yet.
            this._pendingChangeActions |= pendingChanges;

            // Processing is deferred through the invalidation queue instead of being done for each
            // notification.
            this.QueueInvalidation(InternalFlags.HasPendingChangeNotifications);
        }

        internal void OnCellValueChanged(int row, int column)
        {
            // Ignored while InternalFlags.IsVerifyPaneInfo is set. Otherwise every value change
            // marks the used range and layout as needing an update.
            if (!this.GetFlag(InternalFlags.IsVerifyPaneInfo))
            {
                // Negative indices skip the update for a single cell but still mark the used range
                // and layout as changed.
                if (row >= 0 && column >= 0)
                {
                    _inViewPaneInfo.OnCellValueChanged(row, column);
                }

                SetFlag(InternalFlags.HadCellValueChanged, true);

                QueueInvalidation(InternalFlags.HasUsedRangeChanged);
                this.IsLayoutDirty = true;

            }
        }

        internal void OnConditionalFormatChanged(WorksheetRegion region)
        {
            {
                // The view cache and cell infos are cleared on every call. The region argument is
                // not used to limit the clear.
                _inViewPaneInfo.ViewCache.ClearCache(true);

                _inViewPaneInfo.ClearCellInfos();

                // Invalidate 
                //
                if (!this.GetFlag(InternalFlags.IsVerifyPaneInfo))
                    this.IsLayoutDirty = true;
            }
        }

        internal void OnCurrentFormatChanged()
        {
            // The maximum range address is reinitialized first, because the invalidations queued
            // next and the Measure call depend on it.
            this.InitializeMaxRangeAddress();
            this.QueueInvalidation(InternalFlags.HasPaneSettingsChanged | InternalFlags.HasUsedRangeChanged | InternalFlags.HasRangeSizesChanged | InternalFlags.HasActiveCellChanged | InternalFlags.HadCellValueChanged);
            this.IsLayoutDirty = true;
            // Measures again right away with the last known available size, instead of waiting for
            // the next layout pass.
            this.Measure(this.PreviousAvailableSize);
        }

        /// <summary>
        /// This method determines how to handle a mousewheel (zoom when ctrl is down, scroll otherwise).
        /// </summary>
        /// <param name="delta">The amount of the mouse wheel that was clicked.</param>
        /// <param name="zoom">If true, the mouse wheel was combined with a Ctrl click.  Zoom action should be taken.</param>
        internal bool OnMouseWheel(double delta, bool zoom)
        {
            if (zoom)
            {
                int oldZoom = this._worksheet.DisplayOptions.MagnificationInNormalView;
                // Each wheel unit changes magnification by 5 percent, and the result is clamped to
                // 10–400. A positive delta lowers it. For example, old 100 with delta 2 gives 90,
                // and old 100 with delta -3 gives 115.
                int newZoom = Math.Max(10, Math.Min(400, (int)MathUtilities.MidpointRoundingAwayFromZero(oldZoom - delta * 5)));

                // The new magnification is applied to every selected tab, not just the active
                // worksheet.
                foreach (var tab in _tabManager.SelectedTabs)
                    tab.Worksheet.DisplayOptions.MagnificationInNormalView = newZoom;
            }
            else
            {
                SpreadsheetScrollRegion rowRegion = this.ActivePane != null ? GetScrollableRegion(this.ActivePane.RowScrollRegion) : null;
                if (rowRegion != null)
                {
                    bool scrollDown = delta < 0;
                    // The delta is rounded to whole rows with a minimum of one, and its sign is
                    // kept. For example, delta -2.4 gives -2, and delta 0.3 rounds to 0 and is
                    // raised to +1.
                    int deltaInRows = (int)Math.Max(1, MathUtilities.MidpointRoundingAwayFromZero(Math.Abs(delta))) * (scrollDown ? -1 : 1);
                    int rowIndex = rowRegion.StartIndex + deltaInRows;

                    // The target row is clamped to 0..MaxCount-1. Only a target inside that range
                    // is checked for being hidden.
                    if (rowIndex < 0)
                    {
                        rowIndex = 0;
                    }
                    else if (rowIndex >= this._worksheet.Rows.MaxCount)
                    {
                        rowIndex = _worksheet.Rows.MaxCount - 1;
                    }
                    else if (_worksheet.IsRowHidden(rowIndex))
                    {
                        // A hidden target row is replaced by the nearest visible row in the
                        // opposite sense of scrollDown. If none is found, the hidden row index is
                        // used as is.
                        int? newRow = this.GetAdjacentVisibleRow(rowIndex, !scrollDown);
                        if (newRow != null)
                            rowIndex = newRow.Value;
                    }

                    // The return value reports whether ScrollItemsImpl scrolled. The zoom path and
                    // a missing scroll region return false.
                    return ScrollItemsImpl(rowRegion, rowIndex, _firstUnfrozenRowIndex, _worksheet.Workbook.MaxRowCount, _maxRangeSize.Height, _worksheet.GetRowPositionFromOffset, _worksheet.GetRowPosition);
                }
            }

            return false;
        }

        /// <summary>
        /// Performs navigation of the activeselected cell based on press of ENTER key.
        /// </summary>
        /// <param name="direction">The direction the user is navigating.</param>
        internal void PerformEnterKeyNavigation(Direction direction)
        {
            // Only protected sheets that restrict selection to unlocked cells move to the adjacent
            // cell. All other cases cycle within the selection.
            if (this._worksheet.IsProtected && this._worksheet.Protection.SelectionMode == WorksheetProtectedSelectionMode.UnlockedCells)
            {
                this.MoveToAdjacentCell(direction, SpreadsheetCellNavigationType.VisibleCells, false);
            }
            else
            {
                // Passing false makes the within-selection walk ignore worksheet protection,
                // instead of falling back to IsProtected.
                this.NextCellWithinSelection(direction, false);
            }
        }

        internal void ProcessPendingZoomToSelection()
        {
            // Runs a zoom-to-selection only when one was requested earlier and is still pending.
            if (this.HasPendingZoomToSelection)
                this.ZoomToSelection(true);
        }

        /// <summary>
        /// Calls SortAndFilterArea.ReapplyFilters to apply the filters.
        /// </summary>
        internal void ReapplySortAndFilters()
        {
            // The active table takes precedence. The worksheet-level filter settings are used only
            // when no table is active and a filter region exists.
            WorksheetTable table = this.ActiveTable;
            if (table != null)
            {
                // Filters are reapplied before sort conditions, in both branches.
                table.ReapplyFilters();
                table.ReapplySortConditions();
            }
            else if (null != this._worksheet.FilterSettings.Region)
            {
                this._worksheet.FilterSettings.ReapplyFilters();
                this._worksheet.FilterSettings.ReapplySortConditions();
            }
        }

        internal SpreadsheetCellRange ReduceRangeForIntersectingMergedCells(SpreadsheetCellRange range)
        {
            WorksheetRegionAddress address = range.ToWorksheetRegionAddress();
            // The worksheet adjusts the address in place. If the adjusted address is not valid,
            // the original range is returned unchanged.
            this._worksheet.ReduceRangeForIntersectingMergedCells(ref address);
            return address.IsValid ? address.ToSheetCellRange() : range;
        }

        internal void ReleaseResources()
        {
            // Drops the cached cell infos and the owner's render cache, so both are rebuilt on
            // next use.
            _inViewPaneInfo.ClearCellInfos();
            this.OwnerState.RenderCache.Clear();
        }

        internal bool RemoveFilterCriteria(bool testOnly, SpreadsheetCell cell)
        {
            // State is verified before the sort/filter area at the cell is looked up.
            this.VerifyState();
            SortFilterAreaBase sortFilterArea = this._worksheet.GetSortFilterArea(cell.Row, cell.Column);

            // In test mode the method only reports whether a filter exists. Otherwise it returns
            // the result of RemoveFilter. With no area at the cell, it returns false.
            if (sortFilterArea != null)
                return testOnly ? sortFilterArea.HasFilter : sortFilterArea.RemoveFilter();

            return false;
        }

        internal void RemoveHyperlinks(bool removeHyperlinkStyle, bool canPromptForPassword = true)
        {
            // Unless the hyperlink style is also being removed, nothing happens when the selection
            // intersects merged cells.
            if (removeHyperlinkStyle == false && this.DoesSelectionIntersectMergedCells(true, true))
                return;

            // A result of null from the protection check is treated the same as true, so only an
            // explicit false skips the protection path.
            if (this.AreSelectedTabsProtected() != false)
            {
                // Editing objects must be explicitly allowed on the selected tabs. Both false and
                // null lead to the prompt.
                if (this.GetSelectedTabProtectionState(WorksheetProtectionType.EditObjects) != true)
                {
                    // The change is not allowed, so raise an event notifying user and return.
                    _onPrompt(new SpreadsheetUserPromptInfo(SpreadsheetUserPromptTrigger.InvalidProtectedWorksheetChange));
                    return;
                }
                else
                {
                    LockedEditRangeInfoForOperation lockedEditRangeInfo = new LockedEditRangeInfoForOperation();
                    // A first pass with the test flags set fills lockedEditRangeInfo and reports
                    // whether the active cell lies in protected cells. CanPerformProtectedAction
                    // then evaluates that result.
                    this.RemoveHyperlinks(removeHyperlinkStyle, true, out bool hasActiveCellInProtectedCells, lockedEditRangeInfo, true);

                    switch (this.CanPerformProtectedAction(lockedEditRangeInfo, hasActiveCellInProtectedCells, canPromptForPassword))
                    {
                        case ProtectedActionResult.SkipOperation:
                            return;
                        case ProtectedActionResult.ReverifyProtection:
                            // When protection must be checked again, the method calls itself with
                            // password prompting turned off. That call does the work itself and
                            // this one returns.
                            this.RemoveHyperlinks(removeHyperlinkStyle, false);
                            return;
                    }
                }
            }

            // Reached when the sheets are not protected, or when the protected-action check allows
            // the change directly. This call performs the actual removal.
            this.RemoveHyperlinks(removeHyperlinkStyle, false, out bool ignoreHasActiveCell, null, false);
        }

        internal void RemoveSplit(bool removeRowSplit, bool removeColumnSplit)
        {
            WorksheetDisplayOptions displayOptions = _worksheet.DisplayOptions;
            // Frozen panes are removed by zeroing the frozen row or column count. Unfrozen splits
            // are removed by zeroing the pane height or width. Each axis is cleared only when its
            // flag is set.
            if (displayOptions.PanesAreFrozen)
            {
                if (removeRowSplit)
                    displayOptions.FrozenPaneSettings.FrozenRows = 0;

                if (removeColumnSplit)
                    displayOptions.FrozenPaneSettings.FrozenColumns = 0;
            }
            else
            {
                if (removeRowSplit)
                    displayOptions.UnfrozenPaneSettings.TopPaneHeight = 0;

                if (removeColumnSplit)
                    displayOptions.UnfrozenPaneSettings.LeftPaneWidth = 0;
            }
        }
        #endregion //Internal Methods

        #endregion //Methods
    }
}
