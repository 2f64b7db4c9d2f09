/*
 * Nests inside ShortLocateForm a grid cell comparer for the history tab, plus two enums that name
 * the form's tabs and its help-bubble steps. The comparer keeps a reference to the form and reads
 * its HistorySortingIndicator on every comparison. Changing that value therefore changes the
 * ordering without replacing the comparer.
 */
using BaseClasses.ShortList;
using BaseClasses.Util;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using caltaVan;
using caltaVan.Forms;
using caltaVan.HelpBubbleEngine;
using caltaVan.ShortLocate;
using caltaVan.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using RalvoLio.Common;
using RalvoLio.Common.XML;
using RalvoLio.CompactUI;
using RalvoLio.Controls.Render;
using RalvoLio.Controls.ShortList;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Events;
using RalvoLio.DataClient.Types;
using RalvoLio.Logging;
using RalvoLio.Models.OldFixXml;
using static BaseUtils.EnumUtils;

namespace caltaVan.ShortLocate
{
	public partial class ShortLocateForm : OnDemandLayoutForm, IShortLocateSync, IHelpBubbles
	{
		public class CustomHistoryComparer : IComparer
		{
			private ShortLocateForm Form { get; }

			public CustomHistoryComparer(ShortLocateForm form)
			{
				this.Form = form;
			}
			/// <summary>
			/// Returns 0 when the form is null or either argument is not an UltraGridCell.
			/// </summary>
			public int Compare(object x, object y)
			{
				UltraGridCell sCell = x as UltraGridCell;
				UltraGridCell dCell = y as UltraGridCell;
				if (this.Form != null && sCell != null && dCell != null)
				{
					var sRow = sCell.Row.ListObject;
					var dRow = dCell.Row.ListObject;

					// With no sort indicator, rows compare by reversed row index. For example,
					// indexes 3 and 5 give -(−1) = 1, so row 5 sorts ahead of row 3 in ascending
					// order.
					if (this.Form.HistorySortingIndicator == SortIndicator.None)
					{
						return -(sCell.Row.Index.CompareTo(dCell.Row.Index));
					}

					int result = 0;
					var sValue = sCell.Value;
					var dValue = dCell.Value;
					// A null value sorts before any non-null value, and two nulls compare equal.
					if (sValue == null)
					{
						if (dValue == null)
						{
							result = 0;
							return result;
						}
						else
						{
							result = -1;
							return result;
						}
					}

					if (dValue == null)
					{
						result = 1;
						return result;
					}

					// Cells from different columns return 0. Column types not listed below also
					// return 0, since result keeps its initial value.
					if (sCell.Column.Index == dCell.Column.Index)
					{
						if (sCell.Column.DataType == typeof(double))
						{
							result = ((double)sValue).CompareTo((double)dValue);
						}

						if (sCell.Column.DataType == typeof(int))
						{
							result = ((int)sValue).CompareTo((int)dValue);
						}
						if (sCell.Column.DataType == typeof(long))
						{
							result = ((long)sValue).CompareTo((long)dValue);
						}
						if (sCell.Column.DataType == typeof(string))
						{
							// String.CompareTo uses the current culture, so the ordering of text
							// columns can differ between machines.
							result = ((string)sValue).CompareTo((string)dValue);
						}
						if (sCell.Column.DataType == typeof(DateTime))
						{
							result = ((DateTime)sValue).CompareTo((DateTime)dValue);
						}
						if (sCell.Column.DataType == typeof(LocateStatus))
						{
							result = ((LocateStatus)sValue).CompareTo((LocateStatus)dValue);
						}
						if (sCell.Column.DataType == typeof(LocateType))
						{
							result = ((LocateType)sValue).CompareTo((LocateType)dValue);
						}

						return result;
					}
				}

				return 0;
			}
		}

		public enum LocateTabType
		{
			Pending,
			Inventory,
			History,
			ETB,
			ByBranch,
			BySymbol,
			ByAccount
		}


		/// <summary>
		/// The members take sequential values from 0 in declaration order, so inserting a member
		/// shifts the numeric value of every later member.
		/// </summary>
		public enum ShortLocateHelpStep
		{
			//GeneralArea
			HelpGeneral,
			HelpSetting,
			HelpLinkToGroup,
			HelpUnlink,
			HelpMinMax,
			HelpFuture1,
			HelpFuture2,
			//GridArea
			WatchlistArea,
			PendingArea,
			InventoryArea,
			HistoryArea,
			EasyToBorrowArea,

			//Action Button
			AddSymbol,

			//GridRow
			WatchlistRow,

			//PendingActionButton
			PendingRowActionBuy,

			//InventoryButton
			InventoryRowAvailability,
			InventoryRowAction,


			//PendingActionButton
			PendingRowActionSell,

			//InventoryCreditRow
			InventoryRowCredited
		}


	}

}
