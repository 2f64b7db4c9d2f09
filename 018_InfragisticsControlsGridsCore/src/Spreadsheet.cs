/*
 * Decides which cached UI state of the spreadsheet a workbook change makes stale, and reacts to
 * changes from internal sub-objects and the undo manager. Static predicates sort a ChangeInfo by
 * its ChangeType, and for some types by its Name. OnWorkbookChange runs each change through them
 * and queues an invalidation flag only when that flag is not already set, so a burst of changes
 * leaves one pending refresh per flag. The same change is also forwarded to the pane and tab
 * managers. Table Tab navigation, hyperlink opening, the edit-range password event and the
 * clipboard check are kept here too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Controls.Grids;
using Infragistics.Portable.Runtime;
using Infragistics.Undo;
using Infragistics.Documents.Excel;
using Infragistics.Shared;
using Infragistics.Controls;
using IDataObject = System.Windows.Forms.IDataObject;



namespace Infragistics.Controls.Grids.Core
{
	internal partial class Spreadsheet : PropertyChangeNotifierExtended, IWidgetInternalObject
	{
		#region Methods

		#region Private Methods

		#region Static Methods

		#region IsActiveCellValueDirtiedBy
        /// <summary>
        /// Returns true for change types after which the active cell's value, and so the formula
        /// bar, may show old content. This covers cell edits and deletes, recalculation and
        /// external updates, merges, shifts, moves, table changes and cache resets. Any type not
        /// listed returns false.
        /// </summary>
        private static bool IsActiveCellValueDirtiedBy( ChangeInfo changeInfo )
		{
			switch ( changeInfo.ChangeType )
			{
				case ExcelChangeAction.CellValue:
				case ExcelChangeAction.CellUpdate:
				case ExcelChangeAction.BeforeCellDelete:
				case ExcelChangeAction.DefaultStandardFont:
                
				case ExcelChangeAction.BeforeDeferredUpdate:
				case ExcelChangeAction.BeforeDeferredUpdateRollback:
				case ExcelChangeAction.BeforeExternalFileUpdate:
				case ExcelChangeAction.BeforeExternalFilePreview:
                case ExcelChangeAction.BeforeFormulaCalculation:
                case ExcelChangeAction.BeforeFormulaRecalculationAndOrSave:
                case ExcelChangeAction.BeforeFormulaRecalculation:
                case ExcelChangeAction.BeforeTwoVariableDataTableCalculation:
                case ExcelChangeAction.BeforeWorkbookDefinedNamedReferenceChange:
                case ExcelChangeAction.WorksheetAdded:
                case ExcelChangeAction.BeforeWorksheetAdded:
                
				case ExcelChangeAction.BeforeAutoFilterClear:
                
				case ExcelChangeAction.CellMerged:
				case ExcelChangeAction.CellsShifted:
                
				case ExcelChangeAction.WorksheetTableClear:
				case ExcelChangeAction.WorksheetTableChanged:
				case ExcelChangeAction.WorkbookResetCacheBeforeLoad:
				case ExcelChangeAction.WorksheetCellsCleared:
                
                case ExcelChangeAction.CellAddress:
                case ExcelChangeAction.VisualStyle:
				case ExcelChangeAction.RowMove:
				case ExcelChangeAction.ColumnMove:
                case ExcelChangeAction.BeforeCellAddressMapDiscarded:
				case ExcelChangeAction.ResolveCrossWorkbookCellReferences:
					return true;

				default:
					return false;	
			}
		} 
		#endregion IsActiveCellValueDirtiedBy

		#region IsActiveSelectionCellFormatDirtiedBy
        /// <summary>
        /// A smaller set than the active-cell check: only style, default font, cache reset, table
        /// change and cross-workbook reference resolution make the cached format of the active
        /// selection stale.
        /// </summary>
        private static bool IsActiveSelectionCellFormatDirtiedBy( ChangeInfo changeInfo )
		{
			switch ( changeInfo.ChangeType )
			{
				case ExcelChangeAction.CellUpdate:
				case ExcelChangeAction.DefaultStandardFont:
                case ExcelChangeAction.VisualStyle:
				case ExcelChangeAction.WorkbookResetCacheBeforeLoad:
				case ExcelChangeAction.WorksheetTableChanged:
				case ExcelChangeAction.ResolveCrossWorkbookCellReferences:
					return true;

				default:
					return false;	
			}
		} 
		#endregion IsActiveSelectionCellFormatDirtiedBy

		#region IsFormulaValueDirtiedBy
        /// <summary>
        /// Accepts BeforeCellDelete plus every type that IsActiveSelectionCellFormatDirtiedBy
        /// accepts. For example, VisualStyle falls to the default case and returns true through
        /// that call.
        /// </summary>
        private static bool IsFormulaValueDirtiedBy( ChangeInfo changeInfo )
		{
			switch ( changeInfo.ChangeType )
			{
				case ExcelChangeAction.BeforeCellDelete:
					return true;

				default:
					return IsActiveSelectionCellFormatDirtiedBy( changeInfo ); 
			}
		}
		#endregion IsFormulaValueDirtiedBy

		#region IsNotifyCanExecuteDirtiedBy
        /// <summary>
        /// Structural changes that may change which commands can run. Protection and table changes
        /// count only when the property is "IsProtected", and a selection mode change counts only
        /// when it is "SelectionMode". All other names break out and reach the final false.
        /// </summary>
        private static bool IsNotifyCanExecuteDirtiedBy( ChangeInfo changeInfo )
		{
			switch ( changeInfo.ChangeType )
			{
				case ExcelChangeAction.DefaultRowHeight:
				case ExcelChangeAction.DefaultColumnWidth:
				case ExcelChangeAction.WorksheetName:
				case ExcelChangeAction.WorksheetMoved:
				case ExcelChangeAction.FreezePanesChanged:
				case ExcelChangeAction.WorksheetAdded:
				case ExcelChangeAction.CellMerged:
				case ExcelChangeAction.CellsShifted:
				case ExcelChangeAction.WorksheetTableClear:
				case ExcelChangeAction.CellAddress:
				case ExcelChangeAction.WorksheetRemoved:
				case ExcelChangeAction.BeforeWorksheetMoved:
				case ExcelChangeAction.BeforeWorksheetAdded:
					return true;

				case ExcelChangeAction.WorksheetTableChanged:
				case ExcelChangeAction.WorksheetProtectionChange:
					if ( changeInfo.Name == "IsProtected" )
						return true;
					break;

				case ExcelChangeAction.SpreadsheetSelectionModeChanged:
					if ( changeInfo.Name == "SelectionMode" )
						return true;
					break;
			}

			return false;
		}
		#endregion IsNotifyCanExecuteDirtiedBy

		#region IsSimpleNamedReferenceDirtiedBy

        /// <summary>
        /// Decides when the sorted list of simple named references used by the Name Box must be
        /// rebuilt. Definitions, loading, sheet add or remove and clearing names always count.
        /// Workbook-level name changes count only for the "Name" property, and table changes only
        /// for the names listed in the inner switch.
        /// </summary>
        private static bool IsSimpleNamedReferenceDirtiedBy( ChangeInfo changeInfo )
		{
			switch ( changeInfo.ChangeType )
            {
                case ExcelChangeAction.BeforeDefinedNamedReferenceUpdate:
                case ExcelChangeAction.DefinedNamedReferenceChanged:
                    return true;
                case ExcelChangeAction.WorkbookDefinedNamedReferenceChanged:
                case ExcelChangeAction.BeforeWorkbookDefinedNamedReferenceChange:
                    if (changeInfo.Name == "Name")
                        return true;
                    break;
                case ExcelChangeAction.WorkbookLoaded:
                case ExcelChangeAction.WorkbookLoading:
                    return true;
                case ExcelChangeAction.WorksheetAdded:
                case ExcelChangeAction.WorksheetRemoved:
                case ExcelChangeAction.BeforeWorksheetAdded:
                case ExcelChangeAction.BeforeWorksheetRemoved:
                case ExcelChangeAction.WorkbookNamedReferencesCleared:
                    return true;
                case ExcelChangeAction.WorksheetTableChanged:
                    switch (changeInfo.Name)
                    {
                        case "":
                        case "CellReferenceMode":
                        case "CurrentFormat":
                            return true;
                    }
                    break;
            }

			return false;
		}
		#endregion IsSimpleNamedReferenceDirtiedBy

		#region IsWorkbookDirtiedBy
        /// <summary>
        /// Works the other way round from the other predicates: every change marks the workbook
        /// dirty except the cases that return false. Those are pane layout or tab-selection
        /// properties, IsTabSelected visibility changes and AutoFilterAllRefreshed. For example,
        /// WorkbookPaneChange with Name "SelectedWorksheet" returns false, while the same type with
        /// any other name breaks out and returns true.
        /// </summary>
        private static bool IsWorkbookDirtiedBy( ChangeInfo changeInfo )
		{
			switch ( changeInfo.ChangeType )
			{
				case ExcelChangeAction.WorkbookPaneChange:
					switch ( changeInfo.Name )
					{
						case "BoundsInTwips":
						case "FirstVisibleTabIndex":
						case "SelectedWorksheet":
						case "TabBarWidth":
						case "Minimized":
							return false;
					}
					break;

				case ExcelChangeAction.WorksheetVisibility:
					switch ( changeInfo.Name )
					{
						case "IsTabSelected":
							return false;
					}

					break;

				case ExcelChangeAction.AutoFilterAllRefreshed:
					return false;
			}


			return true;
		}
        #endregion IsWorkbookDirtiedBy

        #endregion Static Methods

        #region MergeCells

        /// <summary>
        /// Merges the selected cells with the specified merge operation. 
        /// </summary>
        /// <param name="operation">The merge operation to use when merging cells</param>
        private void MergeCells(SpreadsheetCellMergeOperation operation)
        {
            // The merge runs inside one undo transaction, so a single undo reverts it.
            ExecuteActionWithUndo(SpreadsheetTransactionOperation.MergeCells,
                () =>
                    {
                        _sheetManager.MergeCells(operation);
                    });
        } 
        #endregion MergeCells
        #region NavigateCellInTable

        /// <summary>
        /// Moves the active cell forward (next is true) or backward inside the active table. When
        /// the active cell is in neither the data area nor a shown header row, it only steps within
        /// the selection. Otherwise it walks a range made from the table's rows and columns and may
        /// grow the table by one row when moving forward past its end.
        /// </summary>
        private void NavigateCellInTable(bool next)
		{
			if (_sheetManager == null)
				return;

			SpreadsheetSelection selection = _sheetManager.ActivePane.Selection;
			// The selection is verified before its active cell is read, so the position checks
			// below use its current state.
			selection.Verify();

			if ( this._sheetManager.ActiveTable == null )
				return;

			Infragistics.Documents.Excel.WorksheetTable table = this._sheetManager.ActiveTable;
			SpreadsheetCell activeCell = selection.ActiveCell;

			Infragistics.Documents.Excel.WorksheetRegionAddress tableAddress = table.WholeTableAddress;
			Infragistics.Documents.Excel.WorksheetRegion dataRegion = table.DataAreaRegion;

			bool isActiveCellInDataArea = dataRegion != null && dataRegion.Contains(activeCell.Row, (short)activeCell.Column);

			// The active cell counts as a header cell only when it is outside the data area, the
			// header row is shown and it sits on the table's first row.
			bool isActiveCellInHeaders = !isActiveCellInDataArea && table.IsHeaderRowVisible && activeCell.Row == tableAddress.FirstRowIndex;

			Worksheet wb = this._sheetManager.Worksheet;

			if (!isActiveCellInDataArea && !isActiveCellInHeaders)
				this._sheetManager.NextCellWithinSelection(next ? Direction.Forward : Direction.Backward, null);
			else
			{
				int availableLastRow = tableAddress.LastRowIndex;
				int availableFirstRow = tableAddress.FirstRowIndex;
				bool areMoreTableRowsAvailable = false;

				if (next)
				{
					WorksheetRow lastRow = wb.Rows.GetIfCreated(tableAddress.LastRowIndex);
					// The last table row counts as hidden either when it was never created and
					// rows are hidden by default, or when it exists and is hidden.
					bool lastRowIsHidden = wb.DefaultRowHidden == true && lastRow == null ||
											lastRow != null && lastRow.Hidden == true;

					// Forward moves past the end are allowed only when the last row is shown. With
					// no totals row, the range then reaches one row below the table, capped by the
					// available range. For example, a table on rows 5–10 gets availableLastRow 11.
					areMoreTableRowsAvailable = !lastRowIsHidden;
					// If the totals row is visible, we don't want to actually go to the last row in the table.
					if (areMoreTableRowsAvailable && table.IsTotalsRowVisible == false)
						availableLastRow = System.Math.Min(this._sheetManager.GetAvailableRange().LastRow, tableAddress.LastRowIndex + 1);
				}
				// If the totals row is visible, we don't want to actually go to the last row in the table.
				else if (table.IsTotalsRowVisible)
				{
					// Moving backward with a totals row shown stops one row early so the totals
					// row is skipped.
					availableLastRow = tableAddress.LastRowIndex - 1;
				}

				// Starting in the data area leaves out a shown header row; starting on the header
				// keeps it so the header can be reached. A hidden header is not in the table range.
				if ( isActiveCellInHeaders == false && table.IsHeaderRowVisible )
					availableFirstRow += 1;

				// Example: a table on rows 5–10 with a shown header and the active cell in the
				// data area, moving forward with no totals row, gives a range of rows 6–11 across
				// the table's columns.
				SpreadsheetCellRange range = new SpreadsheetCellRange(
					availableFirstRow, tableAddress.FirstColumnIndex, availableLastRow, tableAddress.LastColumnIndex);

				// If there is no next or previous cell after the active one, the code asks again
				// with no starting cell, so the walk restarts within the range.
				SpreadsheetCell? nextCell = next ?
					this._sheetManager.GetNextCellInRange(range, activeCell) :
					this._sheetManager.GetPreviousCellInRange(range, activeCell);

				if ( nextCell == null )
				{
					nextCell = next ?
						this._sheetManager.GetNextCellInRange(range, null) :
						this._sheetManager.GetPreviousCellInRange(range, null);
				}
				else
				{
					// If we are going forwards, more table rows are available and we are on the last row of the range, add a
					// new row to the table or grow the table by one row.
					if (next &&
						areMoreTableRowsAvailable && 
						nextCell.Value.Row == range.LastRow &&
						tableAddress.LastRowIndex < this._sheetManager.GetAvailableRange().LastRow)
					{
						// The table grows only when moving forward, the last row is shown, the
						// landing cell is on the range's last row, and the sheet has room below
						// the table. It grows inside one undo transaction. If the row at
						// range.LastRow holds values in the table's columns, one data row is
						// inserted after the data area. Otherwise the table region is resized to
						// take one more row.
						this.ExecuteActionWithUndo(SpreadsheetTransactionOperation.AddTableRow,
							() =>
								{
									bool hasData = false;
									WorksheetRow lastRow = wb.Rows.GetIfCreated(range.LastRow);

									if (lastRow != null)
									{
										// The scan stops at the first cell that has a value; one
										// is enough to choose insertion over resizing.
										foreach (CellDataContext cell in lastRow.GetCellsWithData(range.FirstColumn, range.LastColumn, true))
										{
											if (cell.HasValue)
											{
												hasData = true;
												break;
											}
										}
									}

									if (hasData)
										table.InsertDataRows(dataRegion.Height, 1);
									else
									{
										var tableRegion = new Infragistics.Documents.Excel.WorksheetRegion(
											wb, tableAddress.FirstRowIndex, tableAddress.FirstColumnIndex, tableAddress.LastRowIndex + 1, tableAddress.LastColumnIndex);
										table.Resize(tableRegion);
									}
								});
					}
				}

				// Both lookups can come back null, and then the active cell and selection are left
				// as they were.
				if ( nextCell == null )
					return;

				// The found cell becomes the active cell, and the selection shrinks to that single
				// cell.
				this._sheetManager.SetActiveCellAndSelection(nextCell.Value, false, new SpreadsheetCellRange(nextCell.Value.Row, nextCell.Value.Column));
			}
		}
		#endregion NavigateCellInTable

		#region OpenHyperlink
        /// <summary>
        /// Follows the active cell's hyperlink only when the selection is one range equal to the
        /// active cell's own range, which is one cell or one merged region. Any wider selection
        /// does nothing.
        /// </summary>
        private void OpenHyperlink()
		{
			SpreadsheetSelection selection = this.ActiveSelection;

			if (selection == null)
				return;

			if (selection.CellRanges.Count != 1)
				return;

			SpreadsheetCellRange activeSelectionRange = selection.CellRanges[0];
			SpreadsheetCell activeCell = selection.ActiveCell;

			SpreadsheetCellRange mergedCellRange = selection.GetCellRange(activeCell);

			if (mergedCellRange != activeSelectionRange)
				return;

			Worksheet wb = this._sheetManager.Worksheet;

			WorksheetRow activeCellRow = wb.Rows.GetIfCreated(activeCell.Row);
			// GetIfCreated may return null for a row that was never created; that null is passed
			// on as is, with the row and column indexes.
			WorksheetHyperlink hyperlink = wb.GetCellHyperlink(activeCellRow, activeCell.Row, activeCell.Column);

			if (hyperlink != null)
				this.VisitHyperlink(hyperlink);
		} 
		#endregion OpenHyperlink

		#region OnPasswordNeeded
        /// <summary>
        /// Raises EditRangePasswordNeeded with the protected ranges to unlock and the worksheets
        /// involved. It returns true unless a handler sets Cancel.
        /// </summary>
        private bool OnPasswordNeeded(LockedEditRangeInfoForOperation lockedRangeInfo)
		{
			List<WorksheetProtectedRange> rangesToUnlock = lockedRangeInfo.GetRangesToUnlock(true);

			SpreadsheetEditRangePasswordNeededEventArgs e = new SpreadsheetEditRangePasswordNeededEventArgs(rangesToUnlock, lockedRangeInfo.WorksheetInfos.Select(i => i.Worksheet).ToArray());
			this.RaiseEditRangePasswordNeeded(e);

			return e.Cancel == false;
		} 
		#endregion OnPasswordNeeded

		#region OnPrivateSubObjectPropertyChanged

		/// <summary>
		/// Turns property notifications from internal sub-objects into queued invalidation flags or
		/// mirrored properties. Each case checks the sender, so the same property name from another
		/// object is ignored. A null name becomes empty, which matches no case.
		/// </summary>
		private void OnPrivateSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			switch ( property ?? "" )
			{
				// For collection-style changes the first matching source wins. The pane collection
				// refreshes command state, the selected-tabs collection marks the selected tabs
				// changed, and the two cell range types also queue Name Box verification.
				case "Add":
				case "Remove":
				case "Replace":
				case "Move":
				case "Reset":
					{
						if ( _sheetManager != null && _sheetManager.IsPanesSource(sender) )
						{
							QueueInvalidation(InternalFlags.NotifyCanExecuteChanged);
						}
						else if ( _tabManager.IsSelectedTabsSource(sender) )
						{
							QueueInvalidation(InternalFlags.SelectedTabsChanged);
						}
						// The Name Box displays additional information when dependent cells are selected.
						else if ( sender.GetType() == SpreadsheetUtilities.OCE_CellRange ||
							sender.GetType() == SpreadsheetUtilities.ARS_CellRange_Int )
						{
							QueueInvalidation( InternalFlags.NotifyCanExecuteChanged | InternalFlags.NeedsNameBoxValueVerification );
						}
					}
					break;
				case "ActivePane":
					{
						// The control's ActivePane follows the sheet manager's value whenever that
						// manager reports a change.
						if ( sender == _sheetManager )
						{
							ActivePane = _sheetManager.ActivePane;
						}
					}
					break;
				case "ActiveTable":
					{
						if ( sender == _sheetManager )
						{
							ActiveTable = _sheetManager.ActiveTable;
						}
					}
					break;
				case "ZoomLevel":
					{
						if ( sender == _sheetManager )
						{
							QueueInvalidation(InternalFlags.NeedsZoomLevelInitialization);
						}
					}
					break;
				case "ActiveCellInputMessagePosition":
					{
						if ( sender == _sheetManager )
						{
							QueueInvalidation(InternalFlags.NeedsInputMsgPosInitialization);
						}
					}
					break;
				case "ActiveCell":
					{
						// The control's ActiveCell is copied from its active selection when that
						// selection reports a new active cell.
						if ( sender == this.ActiveSelection )
						{
							this.ActiveCell = this.ActiveSelection.ActiveCell;
						}
					}
					break;
				case "ActiveCellAsRange":
					{
						if ( sender == this.ActiveSelection )
						{
							this.ActiveCellAsRange = this.ActiveSelection.ActiveCellAsRange;
						}
					}
					break;
				case "ActiveTab":
					{
						// Tab manager changes only queue flags here; the work behind them runs
						// later when the invalidation is processed.
						if ( sender == _tabManager )
						{
							QueueInvalidation(InternalFlags.ActiveTabChanged);
						}
					}
					break;
				case "IsNextItemOutOfView":
				case "IsPreviousItemOutOfView":
					{
						if ( sender == _tabManager )
						{
							QueueInvalidation(InternalFlags.NotifyCanExecuteChanged);
						}
					}
					break;
				case "TabInEdit":
					{
						if (sender == _tabManager)
						{
							QueueInvalidation(InternalFlags.VerifyIsRenamingWorksheet);
						}
					}
					break;



			}
		}

		/// <summary>
		/// Static form that takes the control as its first argument and forwards to the instance
		/// method.
		/// </summary>
		private static void OnPrivateSubObjectPropertyChanged(Spreadsheet ctrl, object sender, string property, object extraInfo)
		{
			ctrl.OnPrivateSubObjectPropertyChanged(sender, property, extraInfo);
		}

		#endregion OnPrivateSubObjectPropertyChanged

		#region OnUndoManagerPropertyChanged
		/// <summary>
		/// A null or empty property name, the usual signal that all properties changed, is handled
		/// the same as CanUndo or CanRedo. Each of them queues one verification of the undo and
		/// redo state.
		/// </summary>
		private static void OnUndoManagerPropertyChanged(Spreadsheet ctrl, object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case null:
				case "":
				case "CanUndo":
				case "CanRedo":
					{
						ctrl.QueueInvalidation(InternalFlags.NeedsCanUndoRedoVerification);
					}


					break;
			}
		}
		#endregion OnUndoManagerPropertyChanged

		#region OnWorkbookChange
        /// <summary>
        /// Central handler for workbook changes. The sheet manager is told only when the change
        /// belongs to its worksheet or to no worksheet. Each predicate runs only while its flag is
        /// not yet queued, so repeated changes skip the checks. The first pending change sets
        /// HasPendingChangeNotification and tells the view once; while that flag stays set, later
        /// changes don't call the view again.
        /// </summary>
        private void OnWorkbookChange<TContext, TValue>(TContext context, ChangeInfo<TContext, TValue> changeInfo)
            where TContext : IChangeInfoContext
		{
			SpreadsheetPaneManager sheetManager = _sheetManager;

			Worksheet worksheet = changeInfo.GetWorksheet(context);
			if (sheetManager != null)
			{
				if (sheetManager.Worksheet == worksheet || worksheet == null)
				{
					sheetManager.NotifySheetChange(context, changeInfo);

					// The active-cell check is skipped when GetFlag reports these flags already
					// set.
					if ( GetFlag(
						InternalFlags.NeedsFormulaBarValueVerification |
						InternalFlags.ActiveCellValue ) == false )
					{
						if ( IsActiveCellValueDirtiedBy( changeInfo ) )
							QueueInvalidation( InternalFlags.NeedsFormulaBarValueVerification | InternalFlags.ActiveCellValue );
					}
				}
			}

			if (this._tabManager != null)
				this._tabManager.NotifyChange(changeInfo);

			if ( this._activeSelectionCellFormat.IsDirty == false )
			{
				if ( IsActiveSelectionCellFormatDirtiedBy( changeInfo ) )
					this.DirtyActiveSelectionCellFormat();
			}

			// When a change affects names, the cached sorted list is dropped and Name Box
			// verification is queued.
			if ( this._sortedSimpleNamedReferences != null || GetFlag(InternalFlags.NeedsNameBoxValueVerification) == false )
			{
				if ( IsSimpleNamedReferenceDirtiedBy( changeInfo ) )
				{
					this._sortedSimpleNamedReferences = null;
					this.QueueInvalidation( InternalFlags.NeedsNameBoxValueVerification );
				}
			}

			if ( GetFlag( InternalFlags.NotifyCanExecuteChanged ) == false )
			{
				if ( IsNotifyCanExecuteDirtiedBy( changeInfo ) )
					QueueInvalidation( InternalFlags.NotifyCanExecuteChanged );
			}

			if ( GetFlag( InternalFlags.NeedsFormulaBarValueVerification) == false )
			{
				if ( IsFormulaValueDirtiedBy( changeInfo ) )
					QueueInvalidation( InternalFlags.NeedsFormulaBarValueVerification );
			}

			if ( this.GetFlag( InternalFlags.NeedsWorkbookDirtiedNotification ) == false )
			{
				if ( IsWorkbookDirtiedBy(changeInfo) )
					this.QueueInvalidation( InternalFlags.NeedsWorkbookDirtiedNotification );
			}

			if ( !GetFlag( InternalFlags.HasPendingChangeNotification ) )
			{
				SetFlag( InternalFlags.HasPendingChangeNotification, true );

				ViewResolved.OnHasPendingChangeNotification();
			}

			switch (changeInfo.ChangeType)
			{
				case ExcelChangeAction.WorksheetTableChanged:
					{
						if (changeInfo.Name == "CurrentFormat")
						{
							// The sheet manager handles the format change with synchronization
							// suspended. It is resumed in finally even if that call throws, and
							// the undo history is then cleared.
							this.SuspendSynchronization();

							try
							{
								if ( _sheetManager != null )
									_sheetManager.OnCurrentFormatChanged();
							}
							finally
							{
								this.ResumeSynchronization(true);
							}

							this.ClearUndoHistory( _cachedUndoManager, Workbook );
						}
					}
					break;

				case ExcelChangeAction.WorksheetVisibility:
					// A visibility change queues a fresh read of the header and gridline settings.
					this.QueueInvalidation(InternalFlags.NeedsShowHeadersInitialization | InternalFlags.NeedsShowGridlinesInitialization);
					break;
				case ExcelChangeAction.WorksheetProtectionChange:
					{
						// When a worksheet turns protected, its undo history is cleared; turning
						// protection off leaves the history as it is.
						if (changeInfo.Name == "IsProtected" && worksheet != null)
						{
							if (worksheet.IsProtected == true)
							{
								this.ClearUndoHistory(worksheet);
							}
						}
					}
					break;
			}
		}
		#endregion OnWorkbookChange

		#region IsClipboardEmpty
        /// <summary>
        /// Returns true only when the clipboard can be read and holds no format that can be pasted.
        /// A busy clipboard returns false without being remembered. Any other failure sets
        /// _accessClipboardFailed, so every later call returns false without touching the
        /// clipboard.
        /// </summary>
        private bool IsClipboardEmpty()
        {
            if (this._accessClipboardFailed == true)
            {
                return false;
            }

            try
            {
                IDataObject d = ClipboardHelper.GetDataObject();
                return WorkbookDataObjectManager.HasAnyPasteFormat(d) == false;
            }
            catch (ExternalException)
            {
                // Clipboard is busy, inform CanExecute that command can be enabled
                return false;
            }
            catch (Exception)
            {
                // Desktop support has said that some system context menus will not get 
                // the Enabled property set properly if the SecurityException is thrown.
                // So instead of throwing the SecurityException, we will remember that we
                // got it and return false.
                this._accessClipboardFailed = true;
                return false;
            }
        }
		#endregion IsClipboardEmpty

		#endregion Private Methods

		#endregion Methods
    }
}
