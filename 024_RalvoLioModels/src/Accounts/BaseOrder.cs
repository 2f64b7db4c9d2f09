/*
 * Carries one order's request fields (account, symbol, quantity, prices, order type, side, time in
 * force, route) together with its reported state (status, ids, cancelled and leaves quantities,
 * average and last fill). Executed is the only computed member, and it is derived from the
 * quantity fields.
 */
using RalvoLio.FixAPI.Enums;
using BaseUtils.Markets;
using System.Text.Json.Serialization;

namespace RalvoLio.Models.Accounts
{
    public class BaseOrder
    {
        public string AccountId { get; set; }
        public string UserOrderId { get; set; }
        public string Symbol { get; set; }
        public decimal OrderQuantity { get; set; }
        public decimal LimitPrice { get; set; }
        public decimal ReferencePrice { get; set; }
        public FixAccountType AccountType { get; set; }
        public SecurityType SecurityType { get; set; }
        public FixOrderType OrderType { get; set; }
        public FixExecInst ExecutionInstructions { get; set; }
        public decimal MaxDisplayQty { get; set; }
        public FixOpenClose OpenClose { get; set; }
        public decimal PriceStop { get; set; }
        public string Route { get; set; }
        public FixSide Side { get; set; }
        public FixTimeInForce TimeInForce { get; set; }
        public byte Instructions { get; set; }
        public bool UseDisplayQty { get; set; }
        public FixOrderStatus OrderStatus { get; set; }

        public string OrderNumber { get; set; }
        public string ClientOrderId { get; set; }
        public decimal CancelledQuantity { get; set; }
        public decimal LeavesQuantity { get; set; }
        /// <summary>
        /// Subtracts what was cancelled and what is still open from the ordered quantity. For
        /// example, 100 ordered, 20 cancelled and 30 leaves gives 50. Nothing clamps the result, so
        /// it simply follows whatever the three fields hold.
        /// </summary>
        public decimal Executed {
            get {
                return OrderQuantity - CancelledQuantity - LeavesQuantity;
            }
        }
        public decimal PriceAvg { get; set; }
        public string Text { get; set; }

        public decimal LastPrice { get; set; }

        public decimal LastQty { get; set; }
    }
}
