/*
 * Mutable description of one new order, carried by Order_ComHandler's single and list action
 * events. Fields start empty or zero except OpenClose, which is O, OrderMethod, which is Regular,
 * and the allocation group, which is -1. UserOrderId and SourceWindow start null. Despite the s_
 * prefix, s_OptionExpiration and s_OrderExpiration hold DateTime values, and d_RootPrice is a
 * decimal while the other d_ prices are doubles.
 */
using caltaVan.Entities;
using caltaVan.Forms;
using System;

namespace caltaVan.NewOrderInfo
{
    public class NewOrderSingleInfo
    {
        public OrderMethod OrderMethod { get; set; } = OrderMethod.Regular;
        public string s_Symbol = "";
        public string s_TradedSymbol = "";
        public string s_RootSymbol = "";
        public uint n_SymCode = 0;
        public string s_Route = "";
        public string s_Description = "";
        public string s_PutOrCall = "";
        public string s_SecType = "";
        public long n_Volume = 0;
        public string s_OrderType = "";
        public string s_ActionType = "";
        public string s_Expiration = "";
        public string s_AccountType = "";
        public string s_OptionLeadingChar = "";
        public string s_OpenClose = "O";
        public string s_ExecInst = "";
        public double d_Price = 0;
        public double d_RefPrice = 0;
        public double d_StopPrice = 0;
        public string Condition = "";
        public long n_MaxDisplayQty = 0;
        public string s_OrderTypeText = "";
        public double d_StrikePrice;
        public decimal d_RootPrice = 0;
        public long n_AllocationGroupId = -1;
        public bool b_UseDisplayQty = false;
        public DateTime s_OptionExpiration;
        public DateTime s_OrderExpiration;
        public bool IsConditionalOrder;
        public string UserOrderId;
        public BaseForm SourceWindow { get; set; }
    }
}
