/*
 * Applies user commands to the worksheets behind the selected tabs: cell formatting, zoom,
 * gridline and header visibility, pane split and freeze, sorting, and checks that protected sheets
 * allow an edit, paste, cut or clear. Most commands loop over `_tabManager.SelectedTabs` so that
 * every selected sheet gets the same change. Split, snap and sort logic instead reads the active
 * `_worksheet` and the measured `Rows` and `Columns` pane bands, so those bands must reflect the
 * current layout. Blocked or invalid requests are reported through the `_onPrompt` callback, and
 * some verifiers turn the prompt's boolean answer into their own result.
 */
using System;
using Infragistics.Documents.Excel;
using System.Collections.Generic;
using Infragistics.Documents.Excel.Sorting;
using System.Diagnostics;
using Infragistics.Documents.Excel.ConditionalFormatting;

namespace Infragistics.Controls.Grids.Core
{
	internal partial class SpreadsheetPaneManager : Infragistics.PropertyChangeNotifierExtended, ISpreadsheetPaneOwner
	{
		#region Methods
		#region Public

		#region SetCellFormatting
		/// <summary>
		/// Runs `setter` on the format proxies that the ranges cover, on every selected tab. Ranges
		/// spanning all available rows set whole-column formats, ranges spanning all available
		/// columns set whole-row formats, and any other range is formatted cell by cell. Changes to
		/// the Locked flag are checked first, then the FormatCells protection state. `ranges` is
		/// enumerated once for each selected tab, so it must be re-enumerable.
		/// </summary>
		internal void SetCellFormatting<T>(T newValue, Action<WorksheetCellFormatProxy, T> setter, IEnumerable<SpreadsheetCellRange> ranges, CellFormatValue property, bool ensureProcessCellsOnlyOnce = false)
		{
			// The available range is the bound used to decide whether a range counts as whole rows
			// or whole columns.
			SpreadsheetCellRange availableRange = this.GetAvailableRange();
			SpreadsheetUserPromptTrigger? trigger;

			// `property` is tested as a flag, so a combined value that includes Locked also goes
			// through the locked-state check.
			if ((property & CellFormatValue.Locked) == CellFormatValue.Locked)
			{
				trigger = this.GetChangeSelectionLockedStateTrigger(ranges);
				if (trigger != null)
				{
					_onPrompt(new SpreadsheetUserPromptInfo(trigger.Value));
					return;
				}
			}

			// Formatting goes ahead only when this returns exactly true; false and null both
			// prompt and stop before any tab is changed.
			bool? areProtected = this.GetSelectedTabProtectionState(WorksheetProtectionType.FormatCells);
			if (areProtected != true)
			{
				_onPrompt(new SpreadsheetUserPromptInfo(SpreadsheetUserPromptTrigger.InvalidProtectedWorksheetChange));
				return;
			}

			foreach (SpreadsheetTabInfo tabInfo in _tabManager.SelectedTabs)
			{
				Worksheet worksheet = tabInfo.Worksheet;

				// The set is shared by all ranges on one tab, so a cell covered by overlapping
				// ranges is formatted only once. The key packs the row into the high 32 bits and
				// the column into the low bits; row 3, column 5 gives 3 × 4294967296 + 5 =
				// 12884901893.
				HashSet<long> processedRowColumns = ensureProcessCellsOnlyOnce ? new HashSet<long>() : null;
				foreach (SpreadsheetCellRange range in ranges)
				{
					WorksheetRegionAddress workSheetRangeAddress = range.ToWorksheetRegionAddress();
					// The range covers every available row, so its columns are formatted as whole
					// columns.
					if (range.FirstRow <= availableRange.FirstRow && range.LastRow >= availableRange.LastRow)
					{
						WorksheetColumnCollection columns = worksheet.Columns;
						for (int c = range.FirstColumn; c <= range.LastColumn; c++)
						{
							WorksheetColumn column = columns[c];
							WorksheetCellFormatProxy cellFormat = column.CellFormatInternal;
							setter(cellFormat, newValue);
						}
						// Merged regions wider than one column that lie wholly inside the range
						// are formatted as well.
						foreach (WorksheetMergedCellsRegion mergedCellRegion in worksheet.MergedCellsRegions)
						{
							if (mergedCellRegion.Width > 1 && workSheetRangeAddress.Contains(mergedCellRegion.Address))
							{
								WorksheetCellFormatProxy mergedCellFormat = mergedCellRegion.CellFormatInternal;
								setter(mergedCellFormat, newValue);
							}
						}
					}
					else if (range.FirstColumn <= availableRange.FirstColumn && range.LastColumn >= availableRange.LastColumn)
					{
						// The range covers every available column, so each row is formatted as a
						// whole row, along with merged regions taller than one row that lie inside
						// the range.
						WorksheetRowCollection rows = worksheet.Rows;
						for (int r = range.FirstRow; r <= range.LastRow; r++)
						{
							WorksheetRow row = rows[r];
							WorksheetCellFormatProxy rowFormat = row.CellFormatInternal;
							setter(rowFormat, newValue);
						}
						foreach (WorksheetMergedCellsRegion mergedCellRegion in worksheet.MergedCellsRegions)
						{
							if (mergedCellRegion.Height > 1 && workSheetRangeAddress.Contains(mergedCellRegion.Address))
							{
								WorksheetCellFormatProxy mergedCellFormat = mergedCellRegion.CellFormatInternal;
								setter(mergedCellFormat, newValue);
							}
						}
					}
					else
					{
						// A partial range: each cell is formatted on its own.
						WorksheetRowCollection rows = worksheet.Rows;
						for (int r = range.FirstRow; r <= range.LastRow; r++)
						{
							WorksheetRow row = rows[r];
							for (int c = range.FirstColumn; c <= range.LastColumn; c++)
							{
								// A null set means duplicates are allowed; otherwise `Add` returns
								// false for a cell already handled, and that cell is skipped.
								if (processedRowColumns == null || processedRowColumns.Add(((long)row.Index << 32) + c))
								{
									WorksheetMergedCellsRegion mergedCellRegion = row.GetCellAssociatedMergedCellsRegion(c);
									// A merged cell is formatted only when its whole merged region
									// lies inside the range. A null region means the cell isn't
									// merged.
									if (null == mergedCellRegion || workSheetRangeAddress.Contains(mergedCellRegion.Address))
									{
										WorksheetCellFormatProxy cellFormat = row.GetCellFormatInternal((short)c);
										setter(cellFormat, newValue);
									}
								}
							}
						}
					}
				}

			}
		}
		#endregion //SetCellFormatting

		#region SetZoom
		/// <summary>
		/// Writes the level unchanged to every selected tab. Unlike `Zoom`, no rounding or clamping
		/// happens here.
		/// </summary>
		internal void SetZoom(int zoomLevel)
		{
			foreach (var tabInfo in _tabManager.SelectedTabs)
			{
				tabInfo.Worksheet.DisplayOptions.MagnificationInNormalView = zoomLevel;
			}
		}
		#endregion //SetZoom

		#region SetShowGridlines
		internal void SetShowGridlines(bool showGridlines)
		{
			foreach (var tabInfo in _tabManager.SelectedTabs)
			{
				tabInfo.Worksheet.DisplayOptions.ShowGridlines = showGridlines;
			}
		}
		#endregion //SetShowGridlines

		#region SetShowHeaders
		internal void SetShowHeaders(bool showHeaders)
		{
			foreach (var tabInfo in _tabManager.SelectedTabs)
			{
				tabInfo.Worksheet.DisplayOptions.ShowRowAndColumnHeaders = showHeaders;
			}
		}
		#endregion //SetShowHeaders

		#region SnapSplit
		/// <summary>
		/// Moves an unfrozen split so it falls on the nearest row or column boundary, rather than
		/// partway through a cell. When panes are frozen it does nothing, and it also does nothing
		/// if `PrepareForSplitChange` fails.
		/// </summary>
		internal void SnapSplit(bool snapRowSplit, bool snapColumnSplit)
		{
			if (!this.HasFrozenPanes)
			{
				UnfrozenPaneSettings paneSettings = _worksheet.DisplayOptions.UnfrozenPaneSettings;
				if (this.PrepareForSplitChange())
				{
					// Measuring first makes the first row and column bands, and their out-of-view
					// extents, reflect the current pane settings.
					this.Measure(_availableSize);

					// A top pane height of zero means there is no horizontal split to snap.
					if (snapRowSplit && paneSettings.TopPaneHeight > 0)
					{
						var row = this.Rows[0];
						var endIndexOutOfViewExtent = row.EndIndexOutOfViewExtent;
						// We don't need to adjust if there is no adjustment.
						if (!CoreUtilities.AreClose(endIndexOutOfViewExtent, 0))
						{
							var lastPosition = System.Linq.Enumerable.Last(row.ItemPositions);
							double lastItemExtentInPixels = GetPixelsFromRowItemPosUnits(lastPosition.Extent);

							double pixelAdjustment;
							// If less than half of the last partly visible row is hidden, the pane
							// grows by the hidden amount; otherwise it shrinks by the visible
							// part. For a 20 px row with 6 px hidden the adjustment is +6; with 14
							// px hidden it is 14 − 20 = −6.
							if (endIndexOutOfViewExtent < lastItemExtentInPixels / 2)
								pixelAdjustment = endIndexOutOfViewExtent;
							else
								pixelAdjustment = endIndexOutOfViewExtent - lastItemExtentInPixels;

							// The pixel adjustment is converted to twips, the unit of the pane
							// height.
							paneSettings.TopPaneHeight += ConvertPixelsToTwips(pixelAdjustment);
						}
					}

					// This is the same snapping rule as for rows, applied to the left pane width.
					if (snapColumnSplit && paneSettings.LeftPaneWidth > 0)
					{
						var column = this.Columns[0];
						var endIndexOutOfViewExtent = column.EndIndexOutOfViewExtent;
						// We don't need to adjust if there is no adjustment.
						if (!CoreUtilities.AreClose(endIndexOutOfViewExtent, 0))
						{
							var lastPosition = System.Linq.Enumerable.Last(column.ItemPositions);
							double lastItemExtentInPixels = GetPixelsFromColumnItemPosUnits(lastPosition.Extent);

							double pixelAdjustment;
							if (endIndexOutOfViewExtent < lastItemExtentInPixels / 2)
								pixelAdjustment = endIndexOutOfViewExtent;
							else
								pixelAdjustment = endIndexOutOfViewExtent - lastItemExtentInPixels;

							paneSettings.LeftPaneWidth += ConvertPixelsToTwips(pixelAdjustment);
						}
					}
				}
			}
		}
		#endregion //SnapSplit

		#region Sort
		/// <summary>
		/// Builds a single sort condition from the chosen cell and applies it to the containing
		/// table, the autofilter region, or a worksheet sort region. With no target cell, the
		/// active pane's selection and active cell are used. A multi-range selection is rejected
		/// with a prompt.
		/// </summary>
		internal void Sort(SpreadsheetFilterByCell type, bool ascending, SpreadsheetCell? targetCell)
		{
			SortDirection direction = ascending ? SortDirection.Ascending : SortDirection.Descending;

			SpreadsheetCell cell;
			SpreadsheetCellRange cellRange;

			if (targetCell == null)
			{
				if (this.ActivePane == null)
					return;

				SpreadsheetSelection selection = this.ActivePane.Selection;
				if (selection.CellRanges.Count > 1)
				{
					_onPrompt(new SpreadsheetUserPromptInfo(SpreadsheetUserPromptTrigger.InvalidCommandForMultipleSelections));
					return;
				}

				cell = selection.ActiveCell;
				cellRange = selection.CellRanges[0];
			}
			else
			{
				cell = targetCell.Value;
				// An explicit target cell stands in for a one-cell selection.
				cellRange = new SpreadsheetCellRange(cell.Row, cell.Column);
			}

			SortCondition sortCondition = null;

			switch (type)
			{
				case SpreadsheetFilterByCell.Value:
					sortCondition = new OrderedSortCondition(direction);
					break;

				case SpreadsheetFilterByCell.Icon:
					{
						CellConditionalFormat cf = _worksheet.GetCellConditionalFormat(cell.Row, cell.Column);

						// If the cell's conditional format shows an icon, the sort targets that
						// icon set type and icon index. Otherwise a default icon condition is
						// used.
						sortCondition = cf != null && cf.IconInfo != null && cf.IconInfo.Icon != IconSetIcon.None
							? new IconSortCondition(true, Infragistics.Documents.Excel.Utilities.GetIconSetType(cf.IconInfo.IconSet), (uint)cf.IconInfo.IconIndex)
							: new IconSortCondition();
						break;
					}

				case SpreadsheetFilterByCell.FontColor:
				case SpreadsheetFilterByCell.Fill:
					{
						// The row is fetched only if it already exists. The resolved format data
						// still gives the cell's effective font color and fill.
						WorksheetRow row = _worksheet.Rows.GetIfCreated(cell.Row);
						WorksheetCellFormatData formatData = _worksheet.GetCellFormatElementReadOnly(row, (short)cell.Column);
						CellConditionalFormat conditionalFormat = _worksheet.GetCellConditionalFormat(cell.Row, cell.Column);

						// A conditional-format font color or fill takes precedence over the cell's
						// own resolved value.
						sortCondition = type == SpreadsheetFilterByCell.FontColor
							? (SortCondition)new FontColorSortCondition(conditionalFormat != null && conditionalFormat.CellFormat != null && conditionalFormat.CellFormat.Font.ColorInfo != null
								? conditionalFormat.CellFormat.Font.ColorInfo
								: formatData.FontColorInfoResolved)
							: new FillSortCondition(conditionalFormat != null && conditionalFormat.CellFormat != null && conditionalFormat.CellFormat.Fill != null
								? conditionalFormat.CellFormat.Fill
								: formatData.FillResolved);
						break;
					}

				// Any other filter type leaves all sort settings untouched.
				default:
					return;
			}
			WorksheetTable containingTable = this.GetContainingTable(cell.Row, cell.Column);
			if (containingTable != null)
			{
				// The table column index is relative to the table's first column. A table starting
				// at column 2 with the cell in column 5 uses table column 3.
				WorksheetTableColumn sortColumn = containingTable.Columns[cell.Column - containingTable.WholeTableAddress.FirstColumnIndex];

				// Existing table conditions are cleared, so the new one becomes the only sort key.
				containingTable.ClearSortConditions();
				containingTable.SortSettings.SortConditions.Add(sortColumn, sortCondition);
			}
			else
			{
				// A sort request on an explicit cell inside the autofilter region sorts that
				// filter directly. A sort on the active selection skips this shortcut and goes
				// through the range lookup below.
				if (_worksheet.FilterSettings.Region != null &&
				   _worksheet.FilterSettings.Region.Contains(cell.Row, (short)cell.Column)
					&& targetCell != null)
				{
					SortConditionCollection<RelativeIndex> conditions = _worksheet.FilterSettings.SortSettings.SortConditions;
					conditions.Clear();
					conditions.Add(new RelativeIndex(cell.Column - _worksheet.FilterSettings.Region.FirstColumn), sortCondition);
					return;
				}

				// An empty range means there is nothing to sort, so the user is prompted and
				// nothing changes.
				SpreadsheetCellRange sortFilterCellRange = this.GetRangeForWorksheetSortOrFilter(true);
				if (sortFilterCellRange.IsEmpty)
				{
					_onPrompt(new SpreadsheetUserPromptInfo(SpreadsheetUserPromptTrigger.InvalidSortOrFilterRange));
					return;
				}

				// The computed range is exactly the autofilter region.
				if (_worksheet.FilterSettings.Region != null && sortFilterCellRange.ToWorksheetRegionAddress() == _worksheet.FilterSettings.Region.Address)
				{
					// if we are sorting on the SingleColumnSort autofilter then we only need the active cells column and not the entire column collection
					if (sortFilterCellRange.Contains(cellRange))
					{
						SortConditionCollection<RelativeIndex> conditions = _worksheet.FilterSettings.SortSettings.SortConditions;
						conditions.Clear();
						conditions.Add(new RelativeIndex(cell.Column - _worksheet.FilterSettings.Region.FirstColumn), sortCondition);
						return;
					}

					// The selection lies partly outside the filter, so the range is widened to
					// include it and then trimmed to the used range before a plain worksheet sort.
					sortFilterCellRange = sortFilterCellRange.Union(cellRange).Intersect(this.GetUsedRange(false));
				}

				// if we do not have an autofilter then lets just sort the sortFilterCellRange and the activecels column
				WorksheetSortSettings sortSettings = _worksheet.SortSettings;
				// The previous region is cleared before the new one is set. The range is passed as
				// an R1C1 string.
				sortSettings.ClearRegion();
				sortSettings.SetRegion(sortFilterCellRange.ToString(CellReferenceMode.R1C1), CellReferenceMode.R1C1);
				sortSettings.SortType = WorksheetSortType.Rows;
				// The condition's index is the active cell's column relative to the first column
				// of the sort range.
				sortSettings.SortConditions.Add(new RelativeIndex(cell.Column - sortFilterCellRange.FirstColumn), sortCondition);
			}
		}
		#endregion //Sort

		#region ToggleShowFormulaInCells
		/// <summary>
		/// The new value is the inverse of the active worksheet's setting and is written to every
		/// selected tab, so tabs that differed end up the same.
		/// </summary>
		internal void ToggleShowFormulaInCells()
		{
			bool showFormulasInCells = !_worksheet.DisplayOptions.ShowFormulasInCells;
			foreach (var tabInfo in _tabManager.SelectedTabs)
			{
				tabInfo.Worksheet.DisplayOptions.ShowFormulasInCells = showFormulasInCells;
			}
		}
		#endregion //ToggleShowFormulaInCells

		#region ToggleSplit
		/// <summary>
		/// With `freeze` true, this toggles freezing: it unfreezes frozen panes, freezes an
		/// existing split at its nearest boundaries, or freezes at the active cell. With `freeze`
		/// false, it toggles a split: frozen panes become a split, an existing split is removed, or
		/// a new split is made at the active cell.
		/// </summary>
		internal void ToggleSplit(bool freeze)
		{
			if (!this.PrepareForSplitChange())
				return;

			WorksheetDisplayOptions displayOptions = _worksheet.DisplayOptions;
			FrozenPaneSettings frozenSettings = displayOptions.FrozenPaneSettings;
			UnfrozenPaneSettings unfrozenSettings = displayOptions.UnfrozenPaneSettings;

			// More than one row or column band means the view is visibly divided. Frozen settings
			// without a visible division count as neither frozen nor split.
			bool hasMultipleRows = this.Rows.Count > 1;
			bool hasMultipleColumns = this.Columns.Count > 1;
			bool hasVisibleSplit = hasMultipleColumns || hasMultipleRows;
			bool currentlyFrozen = displayOptions.PanesAreFrozen && hasVisibleSplit;
			bool currentlySplit = !currentlyFrozen && hasVisibleSplit;

			bool shouldClearSelection = false;

			if (freeze)
			{
				// The top-left pane keeps its current scroll position whichever way the toggle
				// goes.
				unfrozenSettings.FirstColumnInLeftPane = this.Columns[0].StartIndex;
				unfrozenSettings.FirstRowInTopPane = this.Rows[0].StartIndex;

				if (currentlyFrozen)
				{
					// The freeze came from a split, so the split is rebuilt at the frozen
					// boundary. Each pane size is the header extent plus the first band's extent,
					// converted to twips.
					if (frozenSettings.KeepSplitIfRemoveFreeze)
					{
						frozenSettings.KeepSplitIfRemoveFreeze = false;

						if (hasMultipleRows)
						{
							unfrozenSettings.TopPaneHeight = ConvertPixelsToTwips(this.ColumnHeaderAreaExtent + this.Rows[0].ActualExtent);
							unfrozenSettings.FirstRowInBottomPane = this.Rows[1].StartIndex;
						}
						else
						{
							unfrozenSettings.TopPaneHeight = 0;
						}

						if (hasMultipleColumns)
						{
							unfrozenSettings.LeftPaneWidth = ConvertPixelsToTwips(this.RowHeaderAreaExtent + this.Columns[0].ActualExtent);
							unfrozenSettings.FirstColumnInRightPane = this.Columns[1].StartIndex;
						}
						else
						{
							unfrozenSettings.LeftPaneWidth = 0;
						}
					}
					else
					{
						// The freeze had no split behind it, so all panes are removed. The active
						// pane's selection is moved to the top-left pane below.
						unfrozenSettings.LeftPaneWidth = 0;
						unfrozenSettings.TopPaneHeight = 0;
						shouldClearSelection = true;
					}

					displayOptions.PanesAreFrozen = false;
				}
				else if (currentlySplit)
				{
					if (hasMultipleColumns)
					{
						// The count of columns in the left band is raised by one when it is zero,
						// or when less than half of its last column is hidden, matching the
						// rounding used in `SnapSplit`. With a difference of 4 and 5 of 20 px
						// hidden, 5 columns freeze; with 15 px hidden, 4 columns freeze.
						int frozenColumns = this.Columns[0].EndIndex - this.Columns[0].StartIndex;

						if (frozenColumns == 0 || this.Columns[0].EndIndexOutOfViewExtent < GetPixelsFromColumnItemPosUnits(System.Linq.Enumerable.Last<WorksheetItemPosition>(this.Columns[0].ItemPositions).Extent) / 2)
						{
							frozenColumns += 1;
						}

						frozenSettings.FrozenColumns = frozenColumns;
						frozenSettings.FirstColumnInRightPane = this.Columns[1].StartIndex;
					}
					else
					{
						frozenSettings.FrozenColumns = 0;
					}


					if (hasMultipleRows)
					{
						// Rows follow the same rounding rule as columns.
						int frozenRows = this.Rows[0].EndIndex - this.Rows[0].StartIndex;

						if (frozenRows == 0 || this.Rows[0].EndIndexOutOfViewExtent < GetPixelsFromRowItemPosUnits(System.Linq.Enumerable.Last<WorksheetItemPosition>(this.Rows[0].ItemPositions).Extent) / 2)
						{
							frozenRows += 1;
						}

						frozenSettings.FrozenRows = frozenRows;
						frozenSettings.FirstRowInBottomPane = this.Rows[1].StartIndex;
					}
					else
					{
						frozenSettings.FrozenRows = 0;
					}

					// This flag makes a later unfreeze restore a split instead of removing the
					// panes.
					frozenSettings.KeepSplitIfRemoveFreeze = true;
					displayOptions.PanesAreFrozen = true;
				}
				else
				{
					SpreadsheetCell activeCell = this.GetCellForActiveCellSplit();
					// Rows and columns between the first visible cell and the active cell are
					// frozen. With the first visible row at 10 and the active row at 15, 5 rows
					// freeze. A negative difference is clamped to 0, and if both counts are 0
					// nothing is frozen.
					int frozenColumns = Math.Max(activeCell.Column - this.Columns[0].StartIndex, 0);
					int frozenRows = Math.Max(activeCell.Row - this.Rows[0].StartIndex, 0);

					if (frozenColumns > 0 || frozenRows > 0)
					{
						frozenSettings.FrozenRows = frozenRows;
						frozenSettings.FrozenColumns = frozenColumns;
						frozenSettings.FirstRowInBottomPane = activeCell.Row;
						frozenSettings.FirstColumnInRightPane = activeCell.Column;

						displayOptions.PanesAreFrozen = true;
					}
				}
			}
			else if (currentlyFrozen)
			{
				// The flag is set first so the recursive call takes the keep-split path above and
				// turns the freeze into a split.
				frozenSettings.KeepSplitIfRemoveFreeze = true;
				this.ToggleSplit(true);
			}
			else if (currentlySplit)
			{
				unfrozenSettings.FirstColumnInLeftPane = this.Columns[0].StartIndex;
				unfrozenSettings.FirstRowInTopPane = this.Rows[0].StartIndex;
				unfrozenSettings.LeftPaneWidth = 0;
				unfrozenSettings.TopPaneHeight = 0;
				shouldClearSelection = true;
			}
			else
			{
				SpreadsheetCell activeCell = this.GetCellForActiveCellSplit();
				// These are the distances from the first visible row and column to the active
				// cell, taken from the worksheet's position offsets.
				long splitRowTwips = _worksheet.GetRowPosition(activeCell.Row).Offset - _worksheet.GetRowPosition(this.Rows[0].StartIndex).Offset;
				long splitColumnTwips = _worksheet.GetColumnPosition(activeCell.Column).Offset - _worksheet.GetColumnPosition(this.Columns[0].StartIndex).Offset;

				unfrozenSettings.FirstColumnInLeftPane = this.Columns[0].StartIndex;
				unfrozenSettings.FirstRowInTopPane = this.Rows[0].StartIndex;

				if (splitRowTwips > 0)
				{
					unfrozenSettings.FirstRowInBottomPane = activeCell.Row;
				}

				if (splitColumnTwips > 0)
				{
					unfrozenSettings.FirstColumnInRightPane = activeCell.Column;
				}

				double zoomLevel = this.ZoomLevel;
				// The column offset goes through the worksheet's horizontal unit conversion before
				// zoom scaling, while the row offset is scaled directly. The header area extent is
				// then added to each pane size, and zero means no split on that axis.
				unfrozenSettings.LeftPaneWidth = splitColumnTwips > 0
					? (int)Infragistics.Documents.Excel.MathUtilities.MidpointRoundingAwayFromZero(_worksheet.ConvertFromCharacter256thsIntHorizontal((int)splitColumnTwips, WorksheetColumnWidthUnit.Twip, true) * zoomLevel)
						+ ConvertPixelsToTwips(this.RowHeaderAreaExtent)
					: 0;
				unfrozenSettings.TopPaneHeight = splitRowTwips > 0
					? (int)Infragistics.Documents.Excel.MathUtilities.MidpointRoundingAwayFromZero(splitRowTwips * zoomLevel) + ConvertPixelsToTwips(this.ColumnHeaderAreaExtent)
					: 0;
			}

			// Once the panes are removed, only the top-left pane remains. Any existing top-left
			// selection is dropped first, so the active pane's selection can move there without
			// creating a duplicate location.
			if (shouldClearSelection && displayOptions.ActivePane != PaneLocation.TopLeft)
			{
				WorksheetPaneSelection paneSelection = displayOptions.Selection.GetSelection(displayOptions.ActivePane);

				if (paneSelection != null)
				{
					WorksheetPaneSelection upperLeftPaneSelection = displayOptions.Selection.GetSelection(PaneLocation.TopLeft);

					if (upperLeftPaneSelection != null)
						displayOptions.Selection.PaneSelections.Remove(upperLeftPaneSelection);

					paneSelection.Location = PaneLocation.TopLeft;
				}
			}
		}
		#endregion //ToggleSplit

		#region VerifyActivePane
		/// <summary>
		/// Chooses the pane to activate, or null when there are no panes. Unless told otherwise, it
		/// then has the active pane's selection verify itself.
		/// </summary>
		internal void VerifyActivePane(bool verifySelection = true)
		{
			bool hasPanes = this.Panes.Count > 0;

			if (!hasPanes)
			{
				this.ActivePane = null;
			}
			else
			{
				this.ActivePane = this.GetPaneToActivate();
				System.Diagnostics.Debug.Assert(!hasPanes || this.ActivePane != null);
			}

			if (verifySelection)
			{
				if (this.ActivePane != null)
					this.ActivePane.Selection.Verify();
			}
		}
		#endregion //VerifyActivePane

		#region VerifyBeforeMeasure
		internal void VerifyBeforeMeasure()
		{
			this.VerifyState();
		}
		#endregion //VerifyBeforeMeasure

		#region VerifyCanEditInactiveSelectedTabs
		/// <summary>
		/// Used when an operation edits several selected tabs. Each protected tab other than the
		/// active one is checked range by range, and the first locked range raises a prompt. The
		/// prompt's answer maps to Cancelled when true and Error when false, and the method returns
		/// false. A null `lockedOperationInfo`, or a single selected tab, passes straight through
		/// with Success.
		/// </summary>
		internal bool VerifyCanEditInactiveSelectedTabs(LockedEditRangeInfoForOperation lockedOperationInfo, IList<SpreadsheetCellRange> ranges, bool canCancel, out SpreadsheetOperationResult result)
		{
			/* 
			 * If the operation will make changes to more than one tab, we need to verify that the 
			 * inactive tabs are not protected. If they are protected, we need to make sure that the 
			 * operation is allowed for the cells in the selection.
			 */
			if (lockedOperationInfo != null && _tabManager.SelectedTabs.Count > 1)
			{
				foreach (var tabInfo in _tabManager.SelectedTabs)
				{
					if (tabInfo.Worksheet != _worksheet && tabInfo.Worksheet.IsProtected)
					{
						var worksheetInfo = lockedOperationInfo.GetWorksheetInfo(tabInfo.Worksheet);

						foreach (var range in ranges)
						{
							if (IsUnlocked(tabInfo.Worksheet, range.FirstRow, range.FirstColumn, range.LastRow, range.LastColumn, worksheetInfo) == false)
							{
								if (_onPrompt(new SpreadsheetUserPromptInfo(SpreadsheetUserPromptTrigger.InvalidProtectedWorksheetChange, canCancel: canCancel)))
									result = SpreadsheetOperationResult.Cancelled;
								else
									result = SpreadsheetOperationResult.Error;

								return false;
							}
						}
					}
				}
			}

			result = SpreadsheetOperationResult.Success;
			return true;
		}
		#endregion //VerifyCanEditInactiveSelectedTabs

		#region VerifyCanPaste
		/// <summary>
		/// Every target range must lie inside the sheet's row and column limits. Otherwise the
		/// prompt's result is returned and no protection check runs.
		/// </summary>
		internal bool VerifyCanPaste(IList<Worksheet> targetWorksheets, IList<WorksheetRegionAddress> targetRanges, bool canPromptForPassword)
		{
			foreach (WorksheetRegionAddress range in targetRanges)
			{
				if (range.FirstRowIndex < 0 ||
					range.FirstColumnIndex < 0 ||
					range.LastRowIndex >= _worksheet.Rows.MaxCount ||
					range.LastColumnIndex >= _worksheet.Columns.MaxCount)
				{
					return _onPrompt(new SpreadsheetUserPromptInfo(SpreadsheetUserPromptTrigger.PasteCellRangeSize));
				}
			}

			bool? protectionState = this.AreSelectedTabsProtected();
			// Protection is checked unless the selected tabs are known to be unprotected, so a
			// null state is treated as possibly protected.
			if (protectionState != false)
			{
				var actionResult = this.CanPerformProtectedAction(targetWorksheets, targetRanges, false, true, canPromptForPassword);
				// A ReverifyProtection result gets one retry with `canPromptForPassword` set to
				// false. Only ContinueWithoutValidation allows the paste.
				if (actionResult == ProtectedActionResult.ReverifyProtection)
					actionResult = this.CanPerformProtectedAction(targetWorksheets, targetRanges, false, true, false);

				return actionResult == ProtectedActionResult.ContinueWithoutValidation;
			}

			return true;
		}
		#endregion //VerifyCanPaste

		#region VerifyClearContentsOfSelectionIsAllowed
		/// <summary>
		/// Unprotected tabs always allow clearing. With protection and no active pane, the clear is
		/// refused. Otherwise the active selection is checked, with the same single retry on
		/// ReverifyProtection.
		/// </summary>
		internal bool VerifyClearContentsOfSelectionIsAllowed()
		{
			bool? selectedTabsAreProtected = this.AreSelectedTabsProtected();
			if (selectedTabsAreProtected == false)
				return true;

			SpreadsheetPane activePane = this.ActivePane;
			if (null == activePane)
				return false;

			SpreadsheetSelection selection = activePane.ActiveSelection;

			ProtectedActionResult actionResult = this.CanPerformProtectedAction(selection, false);
			if (actionResult == ProtectedActionResult.ReverifyProtection)
				actionResult = this.CanPerformProtectedAction(selection, false, canPromptForPassword: false);

			return actionResult == ProtectedActionResult.ContinueWithoutValidation;
		}
		#endregion //VerifyClearContentsOfSelectionIsAllowed

		#region VerifyCutIsAllowed
		/// <summary>
		/// Cut checks only for unlocked cells, so a locked selection prompts inside
		/// `CanPerformProtectedAction` and returns SkipOperation.
		/// </summary>
		internal bool VerifyCutIsAllowed()
		{
			bool? selectedTabsAreProtected = this.AreSelectedTabsProtected();
			if (selectedTabsAreProtected == false)
				return true;

			SpreadsheetPane activePane = this.ActivePane;
			if (null == activePane)
				return false;

			SpreadsheetSelection selection = activePane.ActiveSelection;

			// Now only user's select unlocked cells as just selecting a locked cell range pops up a prompt.
			return CanPerformProtectedAction(selection, true) != ProtectedActionResult.SkipOperation;
		}
		#endregion //VerifyCutIsAllowed

		#region Zoom
		/// <summary>
		/// Zoom steps are based on the active worksheet's level and then written to all selected
		/// tabs.
		/// </summary>
		internal void Zoom(SpreadsheetZoomOperation zoom)
		{
			switch (zoom)
			{
				case SpreadsheetZoomOperation.ZoomIn:
					{
						// Add 10, round down to a multiple of 10, and cap at 400. So 95 becomes
						// 100, and 100 becomes 110.
						int newLevel = _worksheet.DisplayOptions.MagnificationInNormalView + 10;
						newLevel = Math.Min(newLevel - (newLevel % 10), 400);
						foreach (var tabInfo in _tabManager.SelectedTabs)
						{
							tabInfo.Worksheet.DisplayOptions.MagnificationInNormalView = newLevel;
						}
					}
					break;

				case SpreadsheetZoomOperation.ZoomOut:
					{
						// Subtract 1, round down to a multiple of 10, and floor at 10. So 100
						// becomes 90, 95 becomes 90, and 10 gives 9 − 9 = 0, which clamps back to
						// 10.
						int newLevel = _worksheet.DisplayOptions.MagnificationInNormalView - 1;
						newLevel = Math.Max(newLevel - (newLevel % 10), 10);
						foreach (var tabInfo in _tabManager.SelectedTabs)
						{
							tabInfo.Worksheet.DisplayOptions.MagnificationInNormalView = newLevel;
						}
					}
					break;

				case SpreadsheetZoomOperation.ZoomTo100:
					this.SetFlag(InternalFlags.IsSelectionZoom, true);

					foreach (var tabInfo in _tabManager.SelectedTabs)
					{
						tabInfo.Worksheet.DisplayOptions.MagnificationInNormalView = 100;
					}
					break;

				case SpreadsheetZoomOperation.ZoomToSelection:
					this.ZoomToSelection(false);
					break;
			}
		}
		#endregion //Zoom
		#endregion //Public

		#region Private
		/// <summary>
		/// Passes the direction to `GetPaneToActivate` and makes the chosen pane active.
		/// </summary>
		private void ActivateNextOrPreviousPane(bool next)
		{
			this.ActivePane = this.GetPaneToActivate(next);
		}

		/// <summary>
		/// Reuses the old button with the same row, column and type, if one exists, or creates a
		/// new one. The button is always appended to `newButtons`. Returns true when the button was
		/// newly created or its state changed, so callers can tell whether anything visible
		/// differs.
		/// </summary>
		private bool AddDropDownButton(IList<SpreadsheetDropDownButton> newButtons, IList<SpreadsheetDropDownButton> oldButtons, int row, int column, SpreadsheetDropDownButtonType type, SpreadsheetDropDownButtonState state)
		{
			SpreadsheetDropDownButton dropDownButton = null;

			if (oldButtons != null)
			{
				for (int i = 0; i < oldButtons.Count; i++)
				{
					SpreadsheetDropDownButton oldButton = oldButtons[i];
					if (oldButton.RowIndex == row && oldButton.ColumnIndex == column && oldButton.Type == type)
					{
						dropDownButton = oldButton;
						break;
					}
				}
			}

			bool updated = false;

			if (dropDownButton == null)
			{
				dropDownButton = new SpreadsheetDropDownButton();
				dropDownButton.RowIndex = row;
				dropDownButton.ColumnIndex = column;
				dropDownButton.Type = type;
				updated = true;
			}

			if (dropDownButton.State != state)
			{
				dropDownButton.State = state;
				updated = true;
			}

			newButtons.Add(dropDownButton);
			return updated;
		}

		/// <summary>
		/// Calls to this method are removed from builds that don't define DEBUG.
		/// </summary>
		[Conditional("DEBUG")]
		private void AssertIsTabSelected()
		{
		}

		/// <summary>
		/// Auto-fits the columns in the given ranges on every selected tab, unhiding each column
		/// that gets a width. The text metrics provider is disposed when all tabs are done.
		/// </summary>
		private void AutoSizeColumns(SpreadsheetCellRange[] ranges, bool mayHaveOverlappingRanges)
		{
			using (TextMetricsProviderBase metricsProvider = this.CreateDisplayTextMetricsProvider())
			{
				CellSizeMeasurementContext measurementContext = new CellSizeMeasurementContext(_worksheet.Workbook, metricsProvider);
				foreach (SpreadsheetTabInfo tabInfo in _tabManager.SelectedTabs)
				{
					Worksheet worksheet = tabInfo.Worksheet;

					Dictionary<int, int> updatedWidths = new Dictionary<int, int>();

					// If there is only one range, we don't care if they overlap.
					if (ranges.Length <= 1)
						mayHaveOverlappingRanges = false;

					foreach (SpreadsheetCellRange range in ranges)
					{
						for (int c = range.FirstColumn; c <= range.LastColumn; c++)
						{
							WorksheetColumn column = worksheet.Columns[c];
							int? newWidth = column.CalculateAutoFitWidth(range.FirstRow, range.LastRow, measurementContext);

							// A null width leaves the column as it is.
							if (null != newWidth)
							{
								int finalWidth = newWidth.Value;

								if (mayHaveOverlappingRanges)
								{
									int previousWidth;

									if (updatedWidths.TryGetValue(c, out previousWidth))
									{
										finalWidth = Math.Max(previousWidth, finalWidth);
									}

									updatedWidths[c] = finalWidth;
								}
								else
								{
									// Without overlap, each width is applied as soon as it is
									// measured.
									column.Hidden = false;
									column.Width = finalWidth;
								}
							}
						}
					}

					if (mayHaveOverlappingRanges)
					{
						foreach (KeyValuePair<int, int> pair in updatedWidths)
						{
							WorksheetColumn column = worksheet.Columns[pair.Key];

							column.Hidden = false;
							column.Width = pair.Value;
						}
					}
				}
			}
		}

		private SpreadsheetCellRange CalculateUsedRange()
		{
			return this.GetUsedRange(true);
		}

		/// <summary>
		/// Checks the selection on each selected tab, stopping at the first tab whose cells aren't
		/// unlocked. In unlocked-only mode, a locked result prompts and returns SkipOperation.
		/// Otherwise the collected locked-range info goes to the other overload, which decides the
		/// result.
		/// </summary>
		private ProtectedActionResult CanPerformProtectedAction(SpreadsheetSelection selection, bool useUnlockedCellsOnly, bool hasChangesToPerform = true, bool canPromptForPassword = true)
		{
			LockedEditRangeInfoForOperation lockedOperationInfo = useUnlockedCellsOnly
				? null
				: new LockedEditRangeInfoForOperation();

			bool isUnlocked = true;
			foreach (SpreadsheetTabInfo tabInfo in _tabManager.SelectedTabs)
			{
				// The assignment inside the condition keeps the last tab's answer for the checks
				// after the loop.
				if (!(isUnlocked = this.IsUnlocked(tabInfo.Worksheet, selection, lockedOperationInfo)))
				{
					break;
				}
			}

			if (useUnlockedCellsOnly)
			{
				// Now only user's select unlocked cells as just selecting a locked cell range pops up a prompt.
				if (isUnlocked)
					return ProtectedActionResult.ContinueWithoutValidation;

				_onPrompt(new SpreadsheetUserPromptInfo(SpreadsheetUserPromptTrigger.InvalidProtectedWorksheetChange, null, null, lockedOperationInfo));

				return ProtectedActionResult.SkipOperation;
			}

			return this.CanPerformProtectedAction(lockedOperationInfo, hasChangesToPerform: hasChangesToPerform, canPromptForPassword: canPromptForPassword);
		}
		#endregion //Private
		#endregion //Methods
	}
}
