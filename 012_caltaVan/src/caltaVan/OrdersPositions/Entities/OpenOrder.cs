/*
 * Builds a flat record of one order's fields from either an order request object or a row of a
 * portfolio data source. The request path stamps the order as newly pending, with a fresh user
 * order ID, the current time and the signed-in account and user. The row path reads each field
 * from a named column, mostly by direct cast. Each constructor with arguments only delegates to
 * one of the two fill methods, and the parameterless one leaves every property at its default. The
 * two paths fill different sets of properties, and anything a path does not set keeps its existing
 * value.
 */
using BaseUtils;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using caltaVan.Forms;
using caltaVan.UI.Portfolio;
using OldBaseForm = caltaVan.Forms.OldBaseForm;
using System;
using System.Windows.Forms;
using RalvoLio.Common.XML;
using RalvoLio.Models.OldFixXml;
using RalvoLio.Models.OldFixXml.Enums;
using OldEnumUtils = BaseUtils.EnumUtils;

namespace caltaVan.OrdersPositions.Entities
{
	public class OpenOrder
	{
		public string UserOrderID { get; set; }
		public string ClOrdId { get; set; }
        public string Symbol { get; set; }
        public double StopPrice { get; set; }
        public string Action { get; set; }
        public string Expiration { get; set; }
        public string Type { get; set; }
        public double LMTPrice { get; set; }
        public double? ApproxMKTPrice { get; set; }
        public long Shares { get; set; }
        public long Pending { get; set; }
        public double AvgPrice { get; set; }
        public DateTime LastTime { get; set; }
        public string Status { get; set; }
        public string Route { get; set; }
        public string TradedCurrency { get; set; }
        public string AccountType { get; set; }
        public uint SymCode { get; set; }
        public DateTime StartTime { get; set; }
        public string Account { get; set; }
        public string User { get; set; }
        public string OrderNo { get; set; }
        public string SecurityType { get; set; }
        public double StrikePrice { get; set; }
        public DateTime? OptExpdate { get; set; }
        public string PutCall { get; set; }
        public string RootSymbol { get; set; }
		public string TradedSymbol { get; set; }
		public bool IsRangeOrder { get; set; }
		public string RangePairClOrdID { get; set; }
		public string OpenClose { get; set; }
		public decimal RootPrice { get; set; }
		public bool UseDisplayQty { get; set; }
		public long MaxDisplayQty { get; set; }
		public string ExecInst { get; set; }
		public bool IsConditionalOrder { get; set; }
		public string Condition { get; set; }
		public string ReferencedUserOrderID { get; set; }
		public BaseForm SourceWindow { get; set; }

		public OpenOrder()
		{

		}

		public OpenOrder(NewOrderSingleInfo newOrderSingleInfo, ExtremeBaseForm parentForm)
		{
			FromNewOrderSingleInfo(newOrderSingleInfo, parentForm);
		}

		public OpenOrder(UltraDataRow rowPortofolio)
		{
			FromUltraDataRow(rowPortofolio);
		}

		public void FromNewOrderSingleInfo(NewOrderSingleInfo newOrderSingleInfo, ExtremeBaseForm parentForm)
		{
			SourceWindow = newOrderSingleInfo.SourceWindow;
			// Every call asks DataManager for a new user order ID, based on the request's order
			// method.
			var userOrderId = DataManager.GetNewUserOrderId(newOrderSingleInfo.OrderMethod);

			// ClOrdId starts as "-" and OrderNo as empty; neither value comes from the request.
			this.ClOrdId = "-";
			this.UserOrderID = userOrderId;
			this.Symbol = newOrderSingleInfo.s_Symbol;
			this.StopPrice = newOrderSingleInfo.d_StopPrice;
			this.Action = newOrderSingleInfo.s_ActionType;
			this.Expiration = newOrderSingleInfo.s_Expiration;
			// The order type is the first character of s_OrderType cast to OrderTypeEnum, so the
			// enum values are character codes; an empty string throws IndexOutOfRangeException
			// here.
			var orderType = (OrderTypeEnum)newOrderSingleInfo.s_OrderType[0];
			this.Type = PortfolioUtil.GetOrderTypeNameByID(orderType);
			// ApproxMKTPrice receives d_Price for every order type, while LMTPrice receives it
			// only for the types checked further down.
			this.ApproxMKTPrice = newOrderSingleInfo.d_Price;
			this.Shares = newOrderSingleInfo.n_Volume;
			// Pending starts at the full requested volume and AvgPrice at 0.
			this.Pending = newOrderSingleInfo.n_Volume;
			this.AvgPrice = 0;
			this.LastTime = DateTime.Now;
			this.Status = "Pending New";
			this.Route = newOrderSingleInfo.s_Route;
			this.TradedCurrency = "USD";
			this.AccountType = newOrderSingleInfo.s_AccountType;
			this.SymCode = newOrderSingleInfo.n_SymCode;
			this.StartTime = DateTime.Now;
			// Account and User fall back to empty strings when the main form has no account or
			// user information.
			this.Account = (DataManager.MainForm.AccountInformation != null) ? DataManager.MainForm.AccountInformation.Account : "";
			this.User = (DataManager.MainForm.UserInformation != null) ? DataManager.MainForm.UserInformation.Username : "";
			this.OrderNo = "";
			this.SecurityType = newOrderSingleInfo.s_SecType;
			this.StrikePrice = newOrderSingleInfo.d_StrikePrice;
			this.OptExpdate = newOrderSingleInfo.s_OptionExpiration;
			this.PutCall = newOrderSingleInfo.s_PutOrCall;
			this.RootSymbol = newOrderSingleInfo.s_RootSymbol;
			this.TradedSymbol = newOrderSingleInfo.s_TradedSymbol;

			this.IsRangeOrder = false;
			this.RangePairClOrdID = "";
			this.OpenClose = newOrderSingleInfo.s_OpenClose;
			this.RootPrice = newOrderSingleInfo.d_RootPrice;
			this.UseDisplayQty = newOrderSingleInfo.b_UseDisplayQty;
			this.MaxDisplayQty = newOrderSingleInfo.n_MaxDisplayQty;
			this.IsConditionalOrder = newOrderSingleInfo.IsConditionalOrder;
			this.Condition = newOrderSingleInfo.Condition;

			// LMTPrice is reset to 0 first, so it stays 0 for any order type not in the list
			// below.
			this.LMTPrice = 0;
			this.ExecInst = newOrderSingleInfo.s_ExecInst;

			// For these six types, d_Price is also copied into LMTPrice. For example, a market
			// order with d_Price 10.5 gets ApproxMKTPrice 10.5 and LMTPrice 0, while a limit order
			// gets 10.5 in both.
			if (orderType == OrderTypeEnum.OrderTypeLimit || orderType == OrderTypeEnum.OrderTypeStop || orderType == OrderTypeEnum.OrderTypeStopLimit || orderType == OrderTypeEnum.OrderTypeTrailingStop || orderType == OrderTypeEnum.OrderTypeMarketOnClose || orderType == OrderTypeEnum.OrderTypeLimitOnClose)
			{
				this.LMTPrice = newOrderSingleInfo.d_Price;
			}
		}

		/// <summary>
		/// Cells are read by column name and mostly cast straight to the target type, so a cell of
		/// another type throws InvalidCastException. Only ApproxMKTPrice has its failure caught.
		/// Properties such as Status, LastTime and Condition are not read here.
		/// </summary>
		public void FromUltraDataRow(UltraDataRow rowPortofolio)
		{
			this.Action = rowPortofolio["Action"].ToString();
			this.AccountType = rowPortofolio["Acct Type"].ToString();

			this.ClOrdId = rowPortofolio["ClOrdId"].ToString();

			this.Symbol = rowPortofolio["Symbol"].ToString();
			// The Shares cell must hold a string with an integer; long.Parse throws on anything
			// else.
			this.Shares = long.Parse(((string)rowPortofolio["Shares"]));
			this.Route = rowPortofolio["Route"].ToString();
			// A bad ApproxMKTPrice cell is logged and stored as null, and reading of the remaining
			// columns continues.
			try
			{
                this.ApproxMKTPrice = (double)rowPortofolio["ApproxMKTPrice"];
            }
            catch (Exception ex)
			{
				ApproxMKTPrice = null;
				BaseUtils.ExceptionLogging.LogException(ex, null);
			}


			// A null or blank StopPrice becomes 0.00; any other value must unbox as a double.
			if (rowPortofolio["StopPrice"] != null && !string.IsNullOrEmpty(rowPortofolio["StopPrice"].ToString().Trim()))
			{
				this.StopPrice = (double)rowPortofolio["StopPrice"];
			}
			else
			{
				this.StopPrice = (0.00);
			}

			this.Expiration = (string)rowPortofolio["Expiration"];


			this.SecurityType = (string)rowPortofolio["SecurityType"];
			this.PutCall = rowPortofolio["PutCall"].ToString();
			this.StrikePrice = (double)rowPortofolio["StrikePrice"];
			DateTime dtExpdate = new DateTime();
			// OptExpdate becomes null when the cell's text does not parse as a date under the
			// current culture.
			if (DateTime.TryParse(rowPortofolio["OptExpdate"].ToString(), out dtExpdate))
			{
				this.OptExpdate = dtExpdate;
			}
			else
			{
				this.OptExpdate = null;
			}

			// For this and the next columns, a DBNull cell leaves the property unchanged, which on
			// a new instance is its default.
			if (rowPortofolio["RootSymbol"] != DBNull.Value)
			{
				this.RootSymbol = (string)rowPortofolio["RootSymbol"];
			}

			if (rowPortofolio["RootPrice"] != DBNull.Value)
			{
				// RootPrice is parsed from the cell's text, so the text must be a valid decimal
				// for the current culture.
				this.RootPrice = decimal.Parse(rowPortofolio["RootPrice"].ToString());
			}

			if (rowPortofolio["OpenClose"] != DBNull.Value)
			{
				this.OpenClose = (string)rowPortofolio["OpenClose"];
			}

			// UseDisplayQty is true only when the cell holds a boxed true; null or DBNull gives
			// false.
			if (rowPortofolio["UseDisplayQty"] != DBNull.Value && rowPortofolio["UseDisplayQty"] != null && ((bool?)rowPortofolio["UseDisplayQty"]).HasValue && (bool)rowPortofolio["UseDisplayQty"] == true)
			{
				this.UseDisplayQty = true;
			}
			else
			{
				this.UseDisplayQty = false;
			}
			if (rowPortofolio["MaxDisplayQty"] != DBNull.Value)
			{
				this.MaxDisplayQty = BaseUtils.ConvertUtils.ToLong((string)rowPortofolio["MaxDisplayQty"], 0);
			}

			if (rowPortofolio["UserOrderID"] != DBNull.Value)
			{
				this.UserOrderID = (string)rowPortofolio["UserOrderID"];
			}

			// This path always clears IsConditionalOrder, whatever the row holds.
			this.IsConditionalOrder = false;
		}
	}
}
