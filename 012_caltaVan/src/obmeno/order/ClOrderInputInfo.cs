/*
 * Serializable values for entering a new client order: account, buy/sell flag, product, type,
 * status, price, quantity and amount, plus reference and remark fields.
 */
using System;

namespace obmeno.order
{
    [Serializable]
    public class ClOrderInputInfo
    {
        /// <summary>
        /// Starts as the trading-station channel unless the caller sets another one.
        /// </summary>
        public string input_channel = OrderInputChannel.TradingStation;
        public string client_acc_id;
        public string bs_flag;
        public string product_id;
        public string order_type;
        public string order_status;
        public string cacc_ref1;
        public string cacc_ref2;
        public string cacc_ref3;
        public string cacc_ref4;
        public string remark;
        public string remark1;
        public string remark2;
        public string remark3;
        public string remark4;
        public string fix_order_remark;
        public string ref_ccy;
        public string assigned_user;
        public decimal price;
        public decimal qty;
        public decimal amount;
    }
}
