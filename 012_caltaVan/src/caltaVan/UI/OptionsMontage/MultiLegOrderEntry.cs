/*
 * Supports a WinForms multi-leg options order ticket whose legs are shown in an Infragistics grid.
 * Column layout moves in two directions: GetColumns and InternalSavePreferencesSettings read the
 * grid's first band, and InternalApplyPreferencesSettings writes stored visibility, width and
 * position back to it. InitializeFromContext fills the shared DataContext from a position or a
 * single leg. OnSendOrder submits that DataContext and reports rejections through
 * _orderErrorCallback. The _isInitializingTicket and _isAssigningStrategy flags are raised around
 * those assignments and cleared in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.MultiLeg;
using Infragistics.Win.UltraWinGrid;
using caltaVan.Context;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Collection;
using caltaVan.SettingsUtilityTools.Implementation;
using RalvoLio.Controls;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.OptionsMontage;

public partial class MultiLegOrderEntry : UserControl
{
	private static readonly Color ErrorColor = Color.Yellow;

	/// <summary>
	/// Bounds pair whose lower bound is zero, so it admits only non-negative values, unlike
	/// DefaultLimitRange, which spans the whole int range.
	/// </summary>
	private static readonly (int, int) SingleLimitRange = (0, int.MaxValue);

	private static readonly (int, int) DefaultLimitRange = (int.MinValue, int.MaxValue);

	private static readonly IReadOnlyList<FixSide> EligibleSides = [FixSide.BUY, FixSide.SELL];

	/// <summary>
	/// Every value of the PositionImpact enum, listed in declaration order.
	/// </summary>
	private static readonly IReadOnlyList<PositionImpact> PositionImpacts = Enum.GetValues(typeof(PositionImpact)).Cast<PositionImpact>().ToList();

	private static readonly string[] GreekKeys = new string[5] { "Delta", "Gamma", "Vega", "Theta", "Rho" };

	/// <summary>
	/// Builds a snapshot of each first-band column in grid order, including hidden columns, with
	/// its visible position, hidden flag, key and caption.
	/// </summary>
	public IReadOnlyList<GridColumns> GetColumns()
	{
		List<GridColumns> list = new List<GridColumns>();
		for (int i = 0; i < ugvOptionLegs.DisplayLayout.Bands[0].Columns.Count; i++)
		{
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn = ugvOptionLegs.DisplayLayout.Bands[0].Columns[i];
			GridColumns gridColumns = new GridColumns(-1, ultraGridColumn.Header.VisiblePosition, ultraGridColumn.Hidden, ultraGridColumn.Key, ultraGridColumn.Header.Caption);
			// Only double and decimal columns get number formatting; other types keep whatever
			// GridColumns defaults to.
			if (ultraGridColumn.DataType == typeof(double) || ultraGridColumn.DataType == typeof(decimal))
			{
				if (ultraGridColumn.FormatInfo != null)
				{
					gridColumns.FormatInfo = (NumberFormatInfo)(object)ultraGridColumn.FormatInfo;
					gridColumns.Format = ultraGridColumn.Format;
				}
				else
				{
					// The current culture's NumberFormat is cloned before NumberDecimalDigits is
					// changed, so the shared culture object stays unmodified.
					gridColumns.FormatInfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
					gridColumns.FormatInfo.NumberDecimalDigits = GlobalOptions.DefaultNumberDecimals;
					// A column keyed "%CHG" (trimmed, case-insensitive) keeps its existing Format;
					// every other numeric column gets "0.00".
					gridColumns.Format = (ultraGridColumn.Key.Trim().ToUpper().Equals("%CHG") ? gridColumns.Format : "0.00");
				}
			}
			// A Default horizontal alignment is reported as Left, so callers always receive an
			// explicit alignment.
			gridColumns.Align = ((ultraGridColumn.CellAppearance.TextHAlign == Infragistics.Win.HAlign.Default) ? Infragistics.Win.HAlign.Left : ultraGridColumn.CellAppearance.TextHAlign);
			list.Add(gridColumns);
		}
		return list;
	}

	/// <summary>
	/// With hideContent the cell takes a fixed style value; otherwise the cell's style is set back
	/// to its column's style, which undoes an earlier hide.
	/// </summary>
	internal static void SetCellActivation(Activation activation, UltraGridCell cell, bool hideContent = false)
	{
		cell.Activation = activation;
		cell.Style = (hideContent ? (Infragistics.Win.UltraWinGrid.ColumnStyle)39 : cell.Column.Style);
	}

	/// <summary>
	/// Looks up the column key first and falls back to the caption. A null table yields null, as
	/// does a miss on both names.
	/// </summary>
	private static object FindInCustomHashtable(ICustomHashtable list, string key, string caption)
	{
		object value = ((list != null) ? list.Get(key) : null);
		if (value == null)
		{
			if (list == null)
			{
				return null;
			}
			value = list.Get(caption);
		}
		return value;
	}

	/// <summary>
	/// Writes visibility, width and visible position into three tables keyed by caption. Any
	/// exception is logged and reported as false instead of being thrown.
	/// </summary>
	public bool InternalSavePreferencesSettings(ref Settings settings)
	{
		try
		{
			CustomHashtable customHashtable = new CustomHashtable();
			CustomHashtable customHashtable2 = new CustomHashtable();
			CustomHashtable customHashtable3 = new CustomHashtable();
			for (int i = 0; i < ugvOptionLegs.DisplayLayout.Bands[0].Columns.Count; i++)
			{
				Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn = ugvOptionLegs.DisplayLayout.Bands[0].Columns[i];
				string caption = ultraGridColumn.Header.Caption;
				customHashtable.Add(caption, !ultraGridColumn.Hidden);
				customHashtable2.Add(caption, ultraGridColumn.Width);
				customHashtable3.Add(caption, ultraGridColumn.Header.VisiblePosition);
			}
			settings.ApplyPreference(MultiLegPreferencesEnum.ColumnsVisibility, customHashtable);
			settings.ApplyPreference(MultiLegPreferencesEnum.ColumnsWidth, customHashtable2);
			settings.ApplyPreference(MultiLegPreferencesEnum.ColumnsOrder, customHashtable3);
		}
		catch (Exception ex)
		{
			Logging.LogException(ex);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reverses InternalSavePreferencesSettings. Each column is matched by key and then by caption,
	/// and a setting is applied only when a value is found, so columns with no stored entry keep
	/// their layout. A stored value of the wrong type throws, and the method returns false.
	/// </summary>
	public bool InternalApplyPreferencesSettings(Settings settings)
	{
		try
		{
			CustomHashtable customHashtable = (CustomHashtable)settings.PreferencesSettings.Get(MultiLegPreferencesEnum.ColumnsVisibility.ToString());
			CustomHashtable customHashtable2 = (CustomHashtable)settings.PreferencesSettings.Get(MultiLegPreferencesEnum.ColumnsWidth.ToString());
			CustomHashtable customHashtable3 = (CustomHashtable)settings.PreferencesSettings.Get(MultiLegPreferencesEnum.ColumnsOrder.ToString());
			CustomHashtable customHashtable4 = (CustomHashtable)settings.PreferencesSettings.Get(MultiLegPreferencesEnum.ColumnsFormat.ToString());
			CustomHashtable customHashtable5 = (CustomHashtable)settings.PreferencesSettings.Get(MultiLegPreferencesEnum.ColumnsAlignment.ToString());
			int count = ugvOptionLegs.DisplayLayout.Bands[0].Columns.Count;
			for (int i = 0; i < count; i++)
			{
				Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn = ugvOptionLegs.DisplayLayout.Bands[0].Columns[i];
				string key = ultraGridColumn.Key;
				string caption = ultraGridColumn.Header.Caption;
				object obj = FindInCustomHashtable(customHashtable, key, caption);
				if (obj != null)
				{
					ultraGridColumn.Hidden = !(bool)obj;
				}
				obj = FindInCustomHashtable(customHashtable2, key, caption);
				if (obj != null)
				{
					ultraGridColumn.Width = (int)obj;
				}
				obj = FindInCustomHashtable(customHashtable3, key, caption);
				if (obj != null)
				{
					ultraGridColumn.Header.VisiblePosition = (int)obj;
				}
			}
			// The default sort order is applied after widths and positions are restored.
			SetDefaultColumnSortOrder(ugvOptionLegs.DisplayLayout.Bands[0].Columns);
		}
		catch (Exception ex)
		{
			Logging.LogException(ex);
			return false;
		}
		return true;
	}

	private void ugvOptionLegs_DragEnter(object sender, DragEventArgs e)
	{
		e.Effect = DragDropEffects.Move;
	}

	private void ugvOptionLegs_DragDrop(object sender, DragEventArgs e)
	{
	}

	private void ugvOptionLegs_DragOver(object sender, DragEventArgs e)
	{
		// Converts the screen drop point to grid client coordinates and looks for the row under
		// it. If no row is under the cursor, the handler leaves the highlight as it is.
		if (!(ugvOptionLegs.DisplayLayout.UIElement.ElementFromPoint(ugvOptionLegs.PointToClient(new Point(e.X, e.Y))).GetContext(typeof(UltraGridRow), true) is UltraGridRow ultraGridRow))
		{
			return;
		}
		int index = ultraGridRow.Index;
		int? num = _oldDropIndexRow;
		if (num.HasValue)
		{
			// The previously highlighted row's selector colour is reset before the new row is
			// marked, so at most one row is highlighted at a time.
			ugvOptionLegs.DisplayLayout.Rows[num.Value].RowSelectorAppearance.BackColor = GlobalOptions.ColorDefaults.GridDropdownListForeColor;
		}
		_oldDropIndexRow = index;
		if (index >= 0)
		{
			ugvOptionLegs.DisplayLayout.Rows[index].RowSelectorAppearance.BackColor = Color.MediumSpringGreen;
		}
	}

	/// <summary>
	/// With no extent given, a column is 55 wide with a minimum of 30. The default format
	/// "#,##0.00" shows 1234.5 as "1,234.50". CellActivation ends as Disabled whatever activation
	/// is passed, because it is set after ConfigureColumn.
	/// </summary>
	private static UltraGridColumn ConfigureNumericColumn(InitializeLayoutEventArgs e, string name, Activation activation, string caption, bool show, (int Width, int MinWidth)? extent = null, string format = null)
	{
		var (width, minWidth) = extent ?? (55, 30);
		UltraGridColumn obj = ConfigureColumn(e, name, activation, caption, width, minWidth, Infragistics.Win.HAlign.Right, Infragistics.Win.UltraWinGrid.ColumnStyle.Default);
		obj.Format = format ?? "#,##0.00";
		obj.Hidden = !show;
		obj.CellActivation = Activation.Disabled;
		obj.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.None;
		return obj;
	}

	private static UltraGridColumn ConfigureColumn(InitializeLayoutEventArgs e, string name, Activation activation, string caption, int width, int minWidth, Infragistics.Win.HAlign align, Infragistics.Win.UltraWinGrid.ColumnStyle style = Infragistics.Win.UltraWinGrid.ColumnStyle.Default)
	{
		// Columns[name] requires the column to exist in the first band already, so this only
		// adjusts bound columns.
		UltraGridColumn ultraGridColumn = e.Layout.Bands[0].Columns[name];
		ultraGridColumn.CellActivation = activation;
		ultraGridColumn.Width = width;
		ultraGridColumn.MinWidth = minWidth;
		ultraGridColumn.MaxWidth = 0;
		ultraGridColumn.Header.Caption = caption;
		ultraGridColumn.Style = style;
		ultraGridColumn.CellAppearance.TextHAlign = align;
		ultraGridColumn.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
		ultraGridColumn.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.None;
		ultraGridColumn.Header.Appearance.TextHAlign = align;
		return ultraGridColumn;
	}

	private async Task InitializeFromContext(IInstrumentContext context)
	{
		if (context == null || OptionsMetaData == null)
		{
			return;
		}
		IEnumerable<IPortfolioPositionLeg> legs;
		long orderId;
		FixPositionSide side;
		// A single leg and an unrecognised context both use order id -1 and side NONE. A full
		// position supplies all its legs, its MlegID and its side.
		if (context is IPositionLegContext positionLeg)
		{
			(legs, orderId, side) = (positionLeg.Leg.AsEnumerable(), -1L, FixPositionSide.NONE);
		}
		else if (context is IPositionContext positionContext)
		{
			(legs, orderId, side) = (positionContext.Position.Legs, positionContext.Position.MlegID, positionContext.Position.Side);
		}
		else
		{
			(legs, orderId, side) = (Enumerable.Empty<IPortfolioPositionLeg>(), -1L, FixPositionSide.NONE);
		}
		try
		{
			_isInitializingTicket = true;
			// The ticket starts on the side opposite the position's side. When there is no
			// opposite side, DEFAULT comes back and the current side is kept.
			FixSide oppositeSide = OptionUtility.AsOppositeSide(side);
			if (oppositeSide != FixSide.DEFAULT)
			{
				DataContext.Side = oppositeSide;
			}
			DataContext.MlegDefinition = await MetaDataProvider.GetMultiLegDefinition(orderId).ConfigureAwait(continueOnCapturedContext: true);
			Strategy usedStrategy = DataContext.MlegDefinition?.PairType.ToStrategy() ?? Strategy.UNKNOWN;
			// _isAssigningStrategy is raised only for the Strategy assignment and is cleared in
			// finally, even if the setter throws.
			try
			{
				_isAssigningStrategy = true;
				DataContext.Strategy = usedStrategy;
			}
			finally
			{
				_isAssigningStrategy = false;
			}
			// Legs are converted with the strategy chosen above, so the strategy must be set
			// first. Validation runs on those legs, and only then is the order type set to MARKET.
			ApplyLegs(legs.ToStrategyLegs(usedStrategy, useExistingPosition: true).ToList());
			await ValidateStrategy().ConfigureAwait(continueOnCapturedContext: true);
			DataContext.OrderType = FixOrderType.MARKET;
		}
		catch (Exception ex)
		{
			Logging.LogException(ex);
		}
		finally
		{
			_isInitializingTicket = false;
		}
	}

	/// <summary>
	/// An async void event handler, so every exception must be caught here; nothing outside can
	/// observe it.
	/// </summary>
	private async void OnSendOrder(object sender, EventArgs e)
	{
		try
		{
			// A missing or blank route name stops the send before DataContext.SendOrder is called.
			if (string.IsNullOrWhiteSpace(DataContext.Route?.Name))
			{
				MessageBox.Show("Please select a valid route.");
				return;
			}
			OrderPlacementResult? response = await DataContext.SendOrder(DataContext.IsConfirmOrderPlacement).ConfigureAwait(continueOnCapturedContext: true);
			// A null result is ignored, and nothing is logged or reported.
			if (response.HasValue)
			{
				OrderPlacementResult result = response.Value;
				if (result.Successful)
				{
					Logging.Log("Debug", "MultiLegOrderEntry.OnSendOrder", "Order: " + result.OrderId.Id);
				}
				else
				{
					Logging.Log("Debug", "MultiLegOrderEntry.OnSendOrder", $"Order: {result.OrderId.Id}  FAILED: {result.RejectReason}");
					// Only this exact status text, compared case-insensitively, is reported with
					// an ALERT prefix; every other rejection is reported with a REJECTED prefix.
					if (result.RejectReason.Text.Equals("Order status cannot be determined. Contact support ASAP.", StringComparison.OrdinalIgnoreCase))
					{
						_orderErrorCallback($"ALERT: {result.RejectReason.Text}");
					}
					else
					{
						_orderErrorCallback("REJECTED: " + result.RejectReason.Text);
					}
				}
			}
		}
		catch (Exception ex)
		{
			Logging.LogException(ex);
		}
	}

	/// <summary>
	/// Summary calculator that ignores the rows and always returns its fixed text, so a summary
	/// cell can show a label.
	/// </summary>
	private sealed class LabelSummaryCalculator : ICustomSummaryCalculator
	{
		private readonly string _text;

		public LabelSummaryCalculator(string text)
		{
			_text = text;
		}

		public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
		{
		}

		public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
		{
		}

		public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
		{
			return _text;
		}
	}
}
