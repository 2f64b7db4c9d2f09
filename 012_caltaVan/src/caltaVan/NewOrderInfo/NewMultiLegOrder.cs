/*
 * Mutable data holders for a multi-leg order and its legs, which Order_ComHandler.NewOrderMultiLeg
 * passes to its handlers. An order has room for four legs in fixed fields, and these stay null
 * until assigned. On the order, TIF defaults to Day and SecType to MLEG; on each leg, SecType
 * defaults to OPT and OpenClose to O. DateTime fields start at DateTime.MinValue and
 * AllocationGroupId at null.
 */
using System;
using System.Windows.Forms;

namespace caltaVan.NewOrderInfo
{
    public class NewMultiLegOrder
    {

        public string TradedSymbol = "";
        public string Symbol = "";
        public string AccountType = "";
        public string OrderType = "";
        public char Side = '0';
        public string OpenClose = "";
        public string TIF = "Day";
        public string Route = "";
        public string UserOrderID = "";
        public string SecType = "MLEG";
        public double Price = 0;

        public double StopPrice = 0;
        public double RootPrice = 0;
        public long Qty = 0;

        /// <summary>
        /// Nothing ties this count to which of Leg1 to Leg4 are set.
        /// </summary>
        public int LegsCount = 0;
        public OrderLeg Leg1;
        public OrderLeg Leg2;
        public OrderLeg Leg3;
        public OrderLeg Leg4;
        public long MaxDisplayQty = 0;
        public bool UseDisplayQty = false;
        public int Strategy = 0;
        public DateTime OptionExpiration;
        public DateTime OrderExpiration;
        public long? AllocationGroupId = null;
    }


    public class OrderLeg
    {
        public string RootSymbol = "";
        public string TradedSymbol = "";
        public string SecType = "OPT";
        public string Side = "";
        public string OpenClose = "O";
        public string PutOrCall = "";
        public double Strike = 0;
        public DateTime ExpDate;
        public int Ratio = 0;
        public double Bid = 0;
        public double Ask = 0;
        public string RefID = "";
        public double RefPrice = 0;
    }
}
