/*
 * Holds the fields of an order with several option legs. Order-wide values such as price,
 * quantity, route and time in force sit on NewMultiLegOrder, and each leg's own symbol, strike,
 * side and ratio sit on an OrderLeg in one of four slots. Neither class has methods or checks, so
 * callers fill and read the public fields directly.
 */
using System;

namespace caltaVan
{
    public class NewMultiLegOrder
    {
        public String TradedSymbol      = "";
        public String Symbol            = "";
        public String AccountType       = "";
        // note: OrderType and TIF as currently defined are not fix-xml compliant.
        public String OrderType         = "";
        public double Price             = 0;
        public double StopPrice         = 0;
        public double RootPrice         = 0;
        public Char Side                = '0';
        public long Qty                 = 0;
        public String OpenClose         = "";
        public String TIF               = "Day";
        public String Route             = "";
        public Int32 LegsCount          = 0;
        /// <summary>
        /// The four leg slots start null because they are class references with no initializer.
        /// LegsCount is a separate field that nothing here keeps in step with them.
        /// </summary>
        public OrderLeg Leg1;
        public OrderLeg Leg2;
        public OrderLeg Leg3;
        public OrderLeg Leg4;
        public long MaxDisplayQty       = 0;
        public bool UseDisplayQty       = false;
        public int Strategy             = 0;
        public DateTime OptionExpiration = DateTime.MinValue;
        public DateTime OrderExpiration = DateTime.MinValue;
        public String UserOrderID       = "";
        public String SecType           = "MLEG";
        public long? AllocationGroupId  = null;
    }

    public class OrderLeg
    {
        public String RootSymbol    = "";
        public String TradedSymbol  = "";
        public DateTime ExpDate     = DateTime.MinValue;
        public double Strike        = 0;
        /// <summary>
        /// A leg defaults to the option security type, while the order itself defaults to MLEG.
        /// </summary>
        public String SecType       = "OPT";
        public String Side          = "";
        public double RefPrice      = 0;
        public int Ratio            = 0;
        public String OpenClose     = "O";
        public String PutOrCall     = "";
        public String RefID         = "";
        public double Bid           = 0;
        public double Ask           = 0;
    }
}
