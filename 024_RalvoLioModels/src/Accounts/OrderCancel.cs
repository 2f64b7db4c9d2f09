using System;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// Body of a cancel of the order OrigClOrdID (api/accounts/orders/cancelorder, or the hub's
    /// "CancelOrder"); ClOrdID is the cancel's own client id.
    /// </summary>
    public class OrderCancel
    {
        public string Account { get; set; }
        public string UserOrderId { get; set; }
        public string ClOrdID { get; set; }
        public string OrigClOrdID { get; set; }
        public string Symbol { get; set; }
        public FixSide Side { get; set; }
        public DateTime ClientCreatedUtc { get; set; }
        public bool IsClientOriginated { get; set; }
    }
}
