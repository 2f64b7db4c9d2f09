/*
 * Carries the values of one single-leg order as public fields and two properties. These run from
 * symbol, route and order type through volume, prices and option details to expiration and
 * allocation group, and the class has no behaviour of its own.
 */
using System;
using caltaVan.Entities;
using caltaVan.Forms;

namespace caltaVan
{
    public class NewOrderSingleInfo
    {
        public String s_Symbol                  = "";
        public String s_TradedSymbol            = "";
        public String s_RootSymbol              = "";
        public String s_Route                   = "";
        public String s_Description             = "";
        public String s_PutOrCall               = "";
        public String s_SecType                 = "";
        public String s_OrderType               = "";
        public String s_ActionType              = "";
        public String s_Expiration              = "";
        public String s_AccountType             = ""; 
        public String s_OptionLeadingChar       = "";
        public uint n_SymCode                   = 0;
        public long n_Volume                    = 0;
        public double d_Price                   = 0;
        public double d_RefPrice                 = 0;
        public double d_StopPrice               = 0;
        public double d_StrikePrice             = 0;
        public String s_OpenClose               = "O";
        /// <summary>
        /// The root price is a decimal while the other prices are doubles, so mixing them needs an
        /// explicit conversion.
        /// </summary>
        public Decimal d_RootPrice              = 0;
        public long n_MaxDisplayQty             = 0;
        public bool b_UseDisplayQty             = false;
        public DateTime s_OptionExpiration      = DateTime.MinValue;
        public DateTime s_OrderExpiration       = DateTime.MinValue;
        public String s_ExecInst                = "";
        /// <summary>
        /// Starts at -1 because a plain long cannot be null, unlike the nullable allocation group
        /// on multi-leg orders.
        /// </summary>
        public long n_AllocationGroupId         = -1;
        public bool IsConditionalOrder = false;
        /// <summary>
        /// Has no initializer, so it starts null while the other string fields start empty.
        /// </summary>
        public String UserOrderId;
        public String Condition = "";
        public String s_OrderTypeText = "";

        public OrderMethod OrderMethod { get; set; }
        public BaseForm SourceWindow { get; set; }


    }
}
