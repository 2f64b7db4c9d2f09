/*
 * Turns open-order rows into new-order and cancel requests for the quotes protocol, and drives how
 * the open-orders grid looks and how its settings are saved and restored. A row becomes an
 * OpenOrder and passes through processOpenOrderData, which holds _lockObject and picks an order
 * side. SendNewOrderSingleTo_NITDataServer then fills an RS_ORDER field by field and submits it as
 * a plain or conditional order. The colour methods share _colorListPortfolio: initColors,
 * SetColorsAndFonts or internalApplyColorsSettings fill it, and colorPortofolioGrid reads it, so
 * it must be filled before the grid is coloured. The preference and colour methods pass the same
 * Settings object to the four child user controls and to this form's grid.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using MktDataProtocol.LegacyQuotesProtocol.QuotesMessages;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;

using caltaVan.BlotterGridExport;
using caltaVan.DataSources;
using caltaVan.Entities;
using caltaVan.Forms;
using caltaVan.Logging;
using caltaVan.OrdersPositions.Communication.Entities;
using caltaVan.OrdersPositions.Entities;
using caltaVan.POP;
using caltaVan.SystemMessage;
using caltaVan.SystemMessage.Entities;
using caltaVan.SystemMessage.UserControls;
using caltaVan.Threading;

using caltaVan.UI.Portfolio;

using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Collection;
using caltaVan.SettingsUtilityTools.Implementation;

using RalvoLio.Models.Trader;
using RalvoLio.Models.OldFixXml.Enums;
using RalvoLio.DataClient.Types;
using BaseUtils;

#endregion Using Directives

namespace caltaVan.Portfolio
{
	public partial class PortfolioForm : caltaVan.Forms.PreCreatedLayoutForm
	{
		#region Methods
		#region Core Methods

		#region Open Orders

		private void processOpenOrderData(int rowIndex, bool isCanceled)
		{
			// A negative index means no row is selected, so nothing is sent.
			if (rowIndex >= 0)
			{
				UltraDataRow row = udsOpenOrders.Rows[rowIndex];
				List<OpenOrder> openOrders = new List<OpenOrder>() { new OpenOrder(row) };

				processOpenOrderData(openOrders, isCanceled);
			}
		}

		/// <summary>
		/// Runs under _lockObject, so order batches from different threads are sent one at a time.
		/// When isCanceled is true, the whole batch is ignored.
		/// </summary>
		private void processOpenOrderData(List<OpenOrder> openOrders, bool isCanceled)
		{
			lock(_lockObject)
			{
				if (isCanceled == false)
				{
					foreach (OpenOrder openOrder in openOrders)
					{
						// Action is parsed ignoring case. Text that is not an ActionTypeEnum name
						// throws here, and the exception is not caught in this method. Actions
						// other than Buy, SellShort and Sell send nothing. The boolean result of
						// the send is ignored.
						switch ((ActionTypeEnum)Enum.Parse(typeof(ActionTypeEnum), openOrder.Action , true))
						{
							case ActionTypeEnum.Buy:

								// The side char is the first character of the decimal text of the
								// enum's GetHashCode value; for example, a value of 5 gives '5'.
								SendNewOrderSingleTo_NITDataServer(openOrder, ((enumOrdSide)enumOrdSide.Buy).GetHashCode().ToString()[0]);

								break;

							case ActionTypeEnum.SellShort:

								// A short sale is sent only when AccountType equals "Margin",
								// ignoring case. For any other account type the user gets a system
								// message and that order is skipped, while the rest of the batch
								// continues.
								if (!string.Equals("Margin", openOrder.AccountType, StringComparison.OrdinalIgnoreCase))
								{
									ExtremeBaseForm.MainForm.SetCustomSystemMessage("Short shares with cash not allowed!");
								}
								else
								{
									SendNewOrderSingleTo_NITDataServer(openOrder, ((enumOrdSide)enumOrdSide.SellShort).GetHashCode().ToString()[0]);
								}

								break;

							case ActionTypeEnum.Sell:

								SendNewOrderSingleTo_NITDataServer(openOrder, ((enumOrdSide)enumOrdSide.Sell_2).GetHashCode().ToString()[0]);

								break;
						}
					}

				}
			}
		}

		/// <summary>
		/// Returns true once the request has been handed to DataManager.QuotesProtocol. This does
		/// not mean the order was accepted. Any exception while building or sending the order is
		/// logged together with Expiration and SecurityType, and the method returns false.
		/// </summary>
		private bool SendNewOrderSingleTo_NITDataServer(OpenOrder order, char side)
		{
			try
			{
				RS_ORDER rsOrder      = new RS_ORDER();
				// Root symbol and put/call start as a single space and are replaced only for
				// option orders.
				rsOrder.fs_rootSymbol = " ";
				rsOrder.fs_putCall    = " ";

				bool isStopField      = false;

				// Order types not listed in this switch leave fn_type at its default value.
				OrderTypeEnum orderTypeEnum = PortfolioUtil.GetOrderTypeIDByName(order.Type);

				// Only Stop, Stop_Limit, Stop_Key and TrailingStop_Key set isStopField, which
				// controls whether a stop price is sent further down.
				switch (orderTypeEnum)
				{
					case OrderTypeEnum.Market:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.Market).GetHashCode();

						break;

					case OrderTypeEnum.Limit:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.Limit).GetHashCode();

						break;

					case OrderTypeEnum.Stop:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.Stop).GetHashCode();

						isStopField = true;

						break;

					case OrderTypeEnum.Stop_Limit:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.Stop_Limit).GetHashCode();

						isStopField = true;

						break;

					case OrderTypeEnum.PeggedLast:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.PeggedLast).GetHashCode();

						break;

					case OrderTypeEnum.Stop_Key:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.Stop_Key).GetHashCode();

						isStopField = true;

						break;

					case OrderTypeEnum.Limit_Key:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.Limit_Key).GetHashCode();

						break;

					case OrderTypeEnum.TrailingStop_Key:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.TrailingStop_Key).GetHashCode();

						isStopField = true;

						break;

					case OrderTypeEnum.TrailingStopTakeProfit_Key:

						rsOrder.fn_type = ((enumOrdType)enumOrdType.TrailingStopTakeProfit_Key).GetHashCode();

						break;

					case OrderTypeEnum.TakeProfitStop:

						rsOrder.fn_type       = ((enumOrdType)enumOrdType.TakeProfitStop).GetHashCode();

						break;
				}


				rsOrder.fs_cliOrdId    = order.ClOrdId;
				rsOrder.fs_symbol      = order.Symbol;
				rsOrder.fn_side        = side;
				rsOrder.fn_quantity    = order.Shares;
				rsOrder.fs_route       = order.Route;

				// ApproxMKTPrice goes into the limit price field whenever it has a value, whatever
				// the order type.
				if (order.ApproxMKTPrice.HasValue)
				{
					rsOrder.ff_priceLMT = order.ApproxMKTPrice.Value;
				}

				// The stop price is sent only for Stop, Stop_Limit, Stop_Key and TrailingStop_Key,
				// and only when it is positive.
				if (isStopField == true &&
					order.StopPrice    > 0)
				{
					rsOrder.ff_priceStop = order.StopPrice;
				}

				// ExecInst is mapped only for PeggedLast orders, by exact, case-sensitive match.
				// For example, "MID" is sent as "M". Any other text leaves fs_ExecInst unset.
				if (orderTypeEnum == OrderTypeEnum.PeggedLast)
				{
					if (!string.IsNullOrEmpty(order.ExecInst))
					{
						if (order.ExecInst.Equals("MID"))
						{
							rsOrder.fs_ExecInst = "M";
						}
						else if (order.ExecInst.Equals("PRIME"))
						{
							rsOrder.fs_ExecInst = "R";
						}
						else if (order.ExecInst.Equals("MARKET"))
						{
							rsOrder.fs_ExecInst = "P";
						}
						else if (order.ExecInst.Equals("HELD"))
						{
							rsOrder.fs_ExecInst = "5";
						}
					}
				}

				if (!string.IsNullOrEmpty(order.Expiration))
				{
					// The expiration display text is turned into a TIF enum, and that enum's
					// GetHashCode value is sent.
					enumTIF tif           = DataManager.TIF.TIFByDisplay(order.Expiration);
					rsOrder.fn_tif        = tif.GetHashCode();
				}

				if (order.SecurityType != null)
				{
					// SecurityType is parsed case-sensitively, so text that differs only in case
					// throws, and the whole send returns false.
					enumSecurityType st   = (enumSecurityType)Enum.Parse(typeof(enumSecurityType), order.SecurityType, false);
					rsOrder.fn_securityType = st.GetHashCode();

					if (st.GetHashCode() == enumSecurityType.Option.GetHashCode())
					{
						rsOrder.fs_putCall    = order.PutCall;
						rsOrder.ff_priceStrike = (double)order.StrikePrice;

						// Date conversion has its own try block. A failure here is only logged,
						// and the option order is still sent, just without an expiry.
						try
						{
							DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
							if (order.OptExpdate.HasValue)
							{
								// The expiry is sent as whole seconds since the start time built
								// just above; for example, an expiry exactly one day after it
								// gives 86400.
								TimeSpan diff         = order.OptExpdate.Value - startTime;
								rsOrder.fn_dtOptExp   = (long)diff.TotalSeconds;
							}
						}
						catch(Exception e)
						{
							ExceptionLogging.LogException(e);
						}

						rsOrder.fs_rootSymbol = order.RootSymbol;
						rsOrder.ff_priceRootSym = (double)order.RootPrice;
					}
				}

				if (!string.IsNullOrEmpty(order.OpenClose))
				{
					rsOrder.fs_openClose = order.OpenClose;
				}

				if (order.UseDisplayQty)
				{
					// A display quantity of 0 while UseDisplayQty is set is sent as -1. Any other
					// value is sent unchanged.
					if (order.MaxDisplayQty == 0)
					{
						rsOrder.fn_maxDisplayQTY = -1;
					}
					else
					{
						rsOrder.fn_maxDisplayQTY = order.MaxDisplayQty;
					}
				}

				if (!string.IsNullOrEmpty(order.UserOrderID))
				{
					rsOrder.fs_userOrdId = order.UserOrderID;
				}

				// The account always comes from DataManager, not from the order row.
				rsOrder.fs_account = DataManager.Account;

				if (order.IsConditionalOrder)
				{
					// An empty condition is sent as "-".
					rsOrder.condition = !string.IsNullOrEmpty(order.Condition) ? order.Condition : "-";

					rsOrder.referencedUserOrderId = order.ReferencedUserOrderID;

					DataManager.QuotesProtocol.Request_NewConditionalOrder(rsOrder);

				}
				else
				{
					DataManager.QuotesProtocol.Request_NewOrder(rsOrder);
				}
			}
			catch(Exception exc)
			{
				ExceptionLogging.LogException(exc, "order.Expiration=[" + order.Expiration + "]\torder.SecurityType=[" + order.SecurityType + "]");

				return false;
			}

			return true;
		}

		private bool SendOrderCancelRequest(UltraGridRow rowPortofolio)
		{
			return SendOrderCancelRequestTo_NITDataServer(rowPortofolio);
		}

		/// <summary>
		/// Reads side, status, symbol and ClOrdId from the grid row. Exceptions, such as an empty
		/// cell or an Action that is not an enumOrdSide name, are logged and give false.
		/// </summary>
		private bool SendOrderCancelRequestTo_NITDataServer(UltraGridRow rowPortofolio)
		{
			try
			{
				// The account check runs before any cell is read, and a missing account is
				// reported in a message box.
				if (string.IsNullOrEmpty(DataManager.Account))
				{
					MessageBox.Show("Account information missing!");

					return false;
				}

				int fs_side = (int)enumOrdSide.Buy;
				// "SellShort" is matched exactly and mapped directly. Any other Action is parsed
				// as an enumOrdSide name, ignoring case.
				if (rowPortofolio.Cells[ColumnKey_Action].Value.ToString() == "SellShort")
				{
					fs_side = (int)enumOrdSide.SellShort;
				}
				else
				{
					enumOrdSide eos = (enumOrdSide)Enum.Parse(typeof(enumOrdSide), rowPortofolio.Cells[ColumnKey_Action].Value.ToString(), true);
					fs_side = (int)eos;
				}

				// Rows whose status is "Filled" (ignoring case) are refused with a system message,
				// and no request is sent.
				if (string.Equals(rowPortofolio.Cells[ColumnKey_Status].Value.ToString(), "Filled", StringComparison.OrdinalIgnoreCase))
				{
					ExtremeBaseForm.MainForm.SetCustomSystemMessage("Cannot send cancel request to filled orders!");
					return false;
				}

				RS_ORDER order        = new RS_ORDER();
				order.fs_rootSymbol   = " ";
				order.fs_putCall      = " ";
				// The cancel id joins the ClOrdId, the letter c and the current OrderIDSeed; for
				// example, ClOrdId "A17" with seed 42 gives "A17c42".
				order.fs_userCXLOrdId = string.Format(@"{0}c{1}", rowPortofolio.Cells[ColumnKey_ClOrdId].Value, DataManager.OrderIDSeed);
				order.fs_symbol       = rowPortofolio.Cells[ColumnKey_Symbol].Value.ToString();
				order.fn_side         = fs_side;
				order.fs_account      = DataManager.Account;
				order.fs_cliOrdId     = rowPortofolio.Cells[ColumnKey_ClOrdId].Value.ToString();

				DataManager.QuotesProtocol.Request_CancelOrder(order);
			}
			catch (Exception exc)
			{
				ExceptionLogging.LogException(exc);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Scans the open-orders rows in order and returns the first row whose UserOrderID text
		/// matches exactly (ordinal, case-sensitive), or null when none matches.
		/// </summary>
		private UltraDataRow getOrderPortofolioRowByUserOrderID(string userOrderID)
		{
			UltraDataRow orderPortofolioRow = null;

			for (int i = 0; i < udsOpenOrders.Rows.Count; i++)
			{
				if (string.Equals(udsOpenOrders.Rows[i][ColumnKey_UserOrderID].ToString(), userOrderID))
				{
					orderPortofolioRow = udsOpenOrders.Rows[i];
					break;
				}
			}

			return orderPortofolioRow;
		}

		#endregion Open Orders

		#region Setup Colors

		/// <summary>
		/// Colours this form's grid, then resets each of the four child controls to its default
		/// colours.
		/// </summary>
		private void colorAllControls()
		{
			// Color Portofolio Grid
			colorPortofolioGrid();

			openPositionsUserControl.SetDefaultColors();
			closedPositionsUserControl.SetDefaultColors();
			ordersHistoryUserControl.SetDefaultColors();
			tradeAggregatorUserControl.SetDefaultColors();

		}

		/// <summary>
		/// Loads the default colour list. This must run before colorPortofolioGrid, which loops
		/// over _colorListPortfolio.
		/// </summary>
		private void initColors()
		{
			// Portofolio Tab
			_colorListPortfolio = caltaVan.UI.Portfolio.PortfolioUtil.GetDefaultColors(typeof(OrdersPositionColorsEnum));

		}

		/// <summary>
		/// Builds new appearance objects on every call and replaces the Status column's value-based
		/// appearance.
		/// </summary>
		private void colorPortofolioGrid()
		{
			//	First we build a conditional appearances for status values coresponding with the ones present in the window. This way we solved the problem with foreground color and background color when a text is present in the cell.
			Infragistics.Win.Appearance filledOrderistributionAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance cancelledOrderistributionAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance placedOrderistributionAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance receivedOrderistributionAppearance = new Infragistics.Win.Appearance();

			// Of all the colour entries, only BuyConfirmedColor changes an appearance. The other
			// entries leave their appearances at the Infragistics defaults.
			foreach (SetupColor setupColor in _colorListPortfolio)
			{
				switch ((OrdersPositionColorsEnum)setupColor.IdentificationObject)
				{
					case OrdersPositionColorsEnum.BuyConfirmedColor:
						// Placed orders Columns Style
						placedOrderistributionAppearance.ForeColor = setupColor.ForeColor;
						placedOrderistributionAppearance.BackColor = setupColor.BackColor;
						break;

					case OrdersPositionColorsEnum.TableDefaults:
						break;

					case OrdersPositionColorsEnum.ReceivedColor:
						break;

					case OrdersPositionColorsEnum.PlacedColor:
						break;

					case OrdersPositionColorsEnum.CXLRequest:
						break;

					case OrdersPositionColorsEnum.StopOrder:
						break;

					case OrdersPositionColorsEnum.SellConfirmedColor:
						break;

					case OrdersPositionColorsEnum.ShortConfirmedColor:
						break;

					case OrdersPositionColorsEnum.PartialFillColor:
						break;

					case OrdersPositionColorsEnum.GridColor:
						break;

					case OrdersPositionColorsEnum.FocusRectangle:
						break;

					case OrdersPositionColorsEnum.HighlightRow:

						break;
				}
			}

			// Now we apply the conditional appearances for all status values builded in the first step
			ConditionValueAppearance statusAppearanceCondition = new ConditionValueAppearance(
					new ICondition[] {
						new OperatorCondition(ConditionOperator.Equals, "Filled", false, typeof(string)),
						new OperatorCondition(ConditionOperator.Equals, "Canceled", false, typeof(string)),
						new OperatorCondition(ConditionOperator.Equals, "Confirmed", false, typeof(string)),
						new OperatorCondition(ConditionOperator.Equals, "Received", false, typeof(string))
					},
					new Infragistics.Win.Appearance[] { filledOrderistributionAppearance,
						cancelledOrderistributionAppearance,
						placedOrderistributionAppearance,
						receivedOrderistributionAppearance });

			// The four conditions are matched to the four appearances by position, so "Confirmed"
			// cells get the BuyConfirmedColor colours.
			ugvOpenOrders.DisplayLayout.Bands[0].Columns[ColumnKey_Status ].ValueBasedAppearance = statusAppearanceCondition;
		}

		/// <summary>
		/// Only the font name and size are copied, so bold or italic on the passed font is not
		/// applied. The grid font and the cell, layout, row and header appearances all receive the
		/// same values.
		/// </summary>
		private void applyFont(Font font)
		{
			ugvOpenOrders.Font                                  = new Font(font.Name, font.Size);
			ugvOpenOrders.DisplayLayout.Override.CellAppearance.FontData.Name           = font.Name;
			ugvOpenOrders.DisplayLayout.Override.CellAppearance.FontData.SizeInPoints   = font.Size;
			ugvOpenOrders.DisplayLayout.Appearance.FontData.Name            = font.Name;
			ugvOpenOrders.DisplayLayout.Appearance.FontData.SizeInPoints    = font.Size;
			ugvOpenOrders.DisplayLayout.Override.RowAppearance.FontData.Name            = font.Name;
			ugvOpenOrders.DisplayLayout.Override.RowAppearance.FontData.SizeInPoints    = font.Size;
			ugvOpenOrders.DisplayLayout.Override.HeaderAppearance.FontData.Name         = font.Name;
			ugvOpenOrders.DisplayLayout.Override.HeaderAppearance.FontData.SizeInPoints = font.Size;
		}

		#endregion Setup Colors

		#endregion Core Methods

		#region form Implementation

		#region Columns + Display Format Tab

		/// <summary>
		/// All five Show*Tab overrides return true, so the host shows the Columns, Format, Table,
		/// Export and Colors tabs for this form.
		/// </summary>
		public override bool ShowColumnsTab
		{
			get
			{
				return true;
			}
		}

		public override bool ShowFormatTab
		{
			get
			{
				return true;
			}
		}

		public override bool ShowTableTab
		{
			get
			{
				return true;
			}
		}

		public override bool ShowExportTab
		{
			get
			{
				return true;
			}
		}

		public override bool ShowColorsTab
		{
			get
			{
				return true;
			}
		}

		public override void SetColumnVisibility(string columnName, bool isVisible)
		{
			// The column is looked up by its key in the first band.
			ugvOpenOrders.DisplayLayout.Bands[0].Columns[columnName].Hidden = !isVisible;
		}

		/// <summary>
		/// Each requested position is shifted up by one so that the Cancel column keeps slot 0. For
		/// example, position 0 moves Cancel to 0 and the column to 1, and position 3 becomes 4.
		/// </summary>
		public override void SetColumnOrder(string columnName, int position)
		{
			if (position == 0)
			{
				// Cancel column always at position 0!
				ugvOpenOrders.DisplayLayout.Bands[0].Columns[ColumnKey_Cancel].Header.VisiblePosition = 0;
			}

			ugvOpenOrders.DisplayLayout.Bands[0].Columns[columnName].Header.VisiblePosition = position + 1;
		}

		public override void SetColumnFormat(string columnName, NumberFormatInfo formatInfo, string format, HAlign align)
		{
		}

		public override void SetColumnSorting(SortColumn[] sortColumn)
		{}

		#endregion Columns + Display Format Tab

		#region Export Tab

		/// <summary>
		/// Exports the on-screen open-orders grid, with its current layout, to the given path. Any
		/// exception is traced and reported as false.
		/// </summary>
		public override bool ExportGridToExcel(string path, List<string> columns)
		{
			try
			{
				var tempGrid      = new UltraGrid();
				tempGrid.DataSource = udsOpenOrders;

				ugeePortofolio.Export(ugvOpenOrders, path);

				return true;
			}
			catch(Exception e)
			{
				Trace.WriteLine(e);
				return false;
			}
		}

		#endregion Export Tab

		#region Columns Tab

		/// <summary>
		/// Lists every first-band column except the one whose header caption equals the Cancel key,
		/// ignoring case. The Cancel column's position is controlled by SetColumnOrder rather than
		/// by the user.
		/// </summary>
		public override List<GridColumns> GetColumns()
		{
			List<GridColumns> gridColumnList = new List<GridColumns>();

			for (int bandIndex = 0; bandIndex < ugvOpenOrders.DisplayLayout.Bands[0].Columns.Count; bandIndex++)
			{
				UltraGridColumn ugc = ugvOpenOrders.DisplayLayout.Bands[0].Columns[bandIndex];

				string header = ugc.Header.Caption;

				if (!header.ToUpper().Equals(ColumnKey_Cancel.ToUpper()))
				{
					// Each entry is built from the column's visible position, hidden flag, key and
					// caption, with -1 and false as the first and last arguments.
					gridColumnList.Add(new GridColumns(-1, ugc.Header.VisiblePosition, ugc.Hidden, ugc.Key, header, false));
				}
			}

			return gridColumnList;
		}

		public override bool AllowColumnVisibilityChange
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Table Tab

		public void SetTableProperties(PreferencesTable prefTable)
		{
			// (default: BorderStyle.True) - designates if grid lines will be rendered horizontally
			ugvOpenOrders.DisplayLayout.Bands[0].Override.BorderStyleRow = prefTable.GridLinesHorizontal ? UIElementBorderStyle.Solid : UIElementBorderStyle.None;

			// (default: BorderStyle.True) - designates if grid lines will be rendered vertically
			ugvOpenOrders.DisplayLayout.Bands[0].Override.BorderStyleCell = prefTable.GridLinesVertical ? UIElementBorderStyle.Solid : UIElementBorderStyle.None;

			// (default: false) - boolean value determining whether or not column headers will be rendered
			ugvOpenOrders.DisplayLayout.Bands[0].ColHeadersVisible = prefTable.IsColHeadersLong;

			// (default: CellClickAction.Edit) - designates whether or not a cell is selected when the user clicks it
			ugvOpenOrders.DisplayLayout.Bands[0].Override.CellClickAction = prefTable.ShowFocusRectangle ? CellClickAction.CellSelect : CellClickAction.RowSelect;
		}
		#endregion Table Tab

		#region Colors Tab

		/// <summary>
		/// The list is replaced before colorPortofolioGrid runs, because that method reads
		/// _colorListPortfolio.
		/// </summary>
		public void SetColorsAndFonts(List<SetupColor> colorsList, string fontName, float fontSize)
		{
			_colorListPortfolio      = colorsList;

			applyFont(new Font(fontName, fontSize));

			colorPortofolioGrid();
		}
		#endregion Colors Tab
		#endregion form Implementation

		#region Symbol Selector Sync

		/// <summary>
		/// Symbol selection is forwarded only to the open-positions control.
		/// </summary>
		public void SelectSymbol(string symbol)
		{
			openPositionsUserControl.SelectSymbol(symbol);
		}

		#endregion Symbol Selector Sync

		#region LS Backup

		/// <summary>
		/// The child controls are updated outside the try block, so an exception from one of them
		/// reaches the caller instead of returning false.
		/// </summary>
		private bool internalApplyColorsSettings(Settings settings)
		{
			ordersHistoryUserControl.ApplyColorsSettings(settings);
			openPositionsUserControl.ApplyColorsSettings(settings);
			closedPositionsUserControl.ApplyColorsSettings(settings);
			tradeAggregatorUserControl.ApplyColorsSettings(settings);

			try
			{
				for (int i = 0; i < _colorListPortfolio.Count; i++)
				{
					// Keys are the enum name plus "_BackColor" or "_ForeColor", for example
					// "BuyConfirmedColor_BackColor". This is the same form
					// internalSaveColorsSettings writes.
					string key = ((OrdersPositionColorsEnum)_colorListPortfolio[i].IdentificationObject).ToString();

					object backColor = settings.ColorsSettings.Get(key + "_BackColor");
					object foreColor = settings.ColorsSettings.Get(key + "_ForeColor");

					// Each stored value is an ARGB int. A missing key keeps the current colour.
					if (backColor != null)
					{
						_colorListPortfolio[i].BackColor = Color.FromArgb((int)backColor);
					}

					if (foreColor != null)
					{
						_colorListPortfolio[i].ForeColor = Color.FromArgb((int)foreColor);
					}
				}

				// Recolouring runs once, after every entry has been updated.
				colorPortofolioGrid();
			}
			catch (Exception e)
			{
				ExceptionLogging.LogException(e);
				return false;
			}

			return true;
		}


		/// <summary>
		/// Child controls apply their preferences first, outside the try block. The summary flags
		/// below default to visible, and the open tab defaults to index 0 when a setting is
		/// missing.
		/// </summary>
		protected override bool DoApplyPreferencesSettings(Settings settings)
		{
			ordersHistoryUserControl.InternalApplyPreferencesSettings(settings);
			openPositionsUserControl.InternalApplyPreferencesSettings(settings);
			closedPositionsUserControl.InternalApplyPreferencesSettings(settings);
			tradeAggregatorUserControl.InternalApplyPreferencesSettings(settings);

			try
			{
				DayUnrealizedVisible       = GetSetting(PortfolioPreferencesEnum.DayUnrealized.ToString(), true);
				DayRealizedVisible         = GetSetting(PortfolioPreferencesEnum.DayRealized.ToString(), true);
				DayTotalVisible            = GetSetting(PortfolioPreferencesEnum.DayTotal.ToString(), true);
				SharesTradedVisible        = GetSetting(PortfolioPreferencesEnum.SharesTraded.ToString(), true);
				EquityVisible              = GetSetting(PortfolioPreferencesEnum.Equity.ToString(), true);
				EquityRatioVisible         = GetSetting(PortfolioPreferencesEnum.EquityRatio.ToString(), true);

				ultraTabControl1.SelectedTab = ultraTabControl1.Tabs[GetSetting(PortfolioPreferencesEnum.OpenTab.ToString(), 0)];

				// Each of the five column tables is optional. A missing table, key or null value
				// leaves that column property unchanged.
				CustomHashtable columnsVisibility = (CustomHashtable)settings.PreferencesSettings.Get(OrdersPositionPreferencesEnum.ColumnsVisibility.ToString());
				CustomHashtable columnsWidth = (CustomHashtable)settings.PreferencesSettings.Get(OrdersPositionPreferencesEnum.ColumnsWidth.ToString());
				CustomHashtable columnsOrder = (CustomHashtable)settings.PreferencesSettings.Get(OrdersPositionPreferencesEnum.ColumnsOrder.ToString());
				CustomHashtable columnsFormat = (CustomHashtable)settings.PreferencesSettings.Get(OrdersPositionPreferencesEnum.ColumnsFormat.ToString());
				CustomHashtable columnsAligment = (CustomHashtable)settings.PreferencesSettings.Get(OrdersPositionPreferencesEnum.ColumnsAlignment.ToString());

				for (int i = 0; i < ugvOpenOrders.DisplayLayout.Bands[0].Columns.Count; i++)
				{
					// Saved column values are matched by header caption, not by column key.
					string columnCaption = ugvOpenOrders.DisplayLayout.Bands[0].Columns[i].Header.Caption;

					if (columnsVisibility != null && columnsVisibility.ExistsKey(columnCaption))
					{
						object isVisible = columnsVisibility.Get(columnCaption);

						if (isVisible != null)
						{
							ugvOpenOrders.DisplayLayout.Bands[0].Columns[i].Hidden = !(bool)isVisible;
						}
					}

					if (columnsWidth != null && columnsWidth.ExistsKey(columnCaption))
					{
						object width = columnsWidth.Get(columnCaption);

						if (width != null)
						{
							ugvOpenOrders.DisplayLayout.Bands[0].Columns[i].Width = (int)width;
						}
					}

					if (columnsOrder != null && columnsOrder.ExistsKey(columnCaption))
					{
						object order = columnsOrder.Get(columnCaption);

						if (order != null)
						{
							ugvOpenOrders.DisplayLayout.Bands[0].Columns[i].Header.VisiblePosition = (int)order;
						}
					}

					if (columnsFormat != null && columnsFormat.ExistsKey(columnCaption))
					{
						object formatData = columnsFormat.Get(columnCaption);

						if (formatData != null)
						{
							ColumnFormat format =(ColumnFormat)formatData;
							ugvOpenOrders.DisplayLayout.Bands[0].Columns[i].Format = format.Format;
							ugvOpenOrders.DisplayLayout.Bands[0].Columns[i].FormatInfo = format.NumberFormat;
						}
					}

					if (columnsAligment != null && columnsAligment.ExistsKey(columnCaption))
					{
						object alignment = columnsAligment.Get(columnCaption);

						if (alignment != null)
						{
							// Alignment is stored as the text name of an HAlign value and parsed
							// back, case-sensitively.
							ugvOpenOrders.DisplayLayout.Bands[0].Columns[i].CellAppearance.TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), (string)alignment);
						}
					}
				}

				// The top summary area is refreshed only after all column settings have been
				// applied.
				SetTopDataVisibility();
			}
			catch(Exception e)
			{
				ExceptionLogging.LogException(e);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a fresh table that replaces settings.ColorsSettings entirely, so no colour
		/// entries from an earlier save survive. Each colour is stored as an ARGB int under its
		/// identification name plus "_BackColor" or "_ForeColor".
		/// </summary>
		private bool internalSaveColorsSettings(ref Settings settings)
		{
			try
			{
				CustomHashtable colors  = new CustomHashtable();

				for (int i = 0; i < _colorListPortfolio.Count; i++)
				{
					colors.Add(_colorListPortfolio[i].IdentificationObject + "_BackColor", _colorListPortfolio[i].BackColor.ToArgb());
					colors.Add(_colorListPortfolio[i].IdentificationObject + "_ForeColor", _colorListPortfolio[i].ForeColor.ToArgb());
				}

				settings.ColorsSettings = colors;

				// The child controls save after the replacement above, so the table assignment
				// does not discard anything they add to the settings.
				ordersHistoryUserControl.SaveColorsSettings(settings);
				openPositionsUserControl.SaveColorsSettings(settings);
				closedPositionsUserControl.SaveColorsSettings(settings);
				tradeAggregatorUserControl.SaveColorsSettings(settings);
			}
			catch(Exception e)
			{
				ExceptionLogging.LogException(e);
				return false;
			}

			return true;
		}

		#endregion LS Backup

		#endregion Methods
	}
}
