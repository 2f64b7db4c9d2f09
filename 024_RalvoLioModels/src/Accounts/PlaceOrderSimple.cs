/*
 * A flat order request with a single quantity and no legs, algo settings or execution
 * instructions.
 */
namespace RalvoLio.Models.Accounts
{
    using System.ComponentModel;
    using RalvoLio.FixAPI.Enums;

    public class PlaceOrderSimple
    {
        public string Account { get; set; }

        public string UserOrderId { get; set; }
        public string Symbol { get; set; }
        public decimal Quantity { get; set; }
        public decimal LimitPrice { get; set; }
        public BaseUtils.Markets.SecurityType SecurityType { get; set; }

        public FixOrderType OrderType { get; set; }

        /// <summary>
        /// DefaultValue only records 0 as metadata for tools that read it; it does not assign the
        /// property, which starts at zero like any decimal.
        /// </summary>
        [DefaultValue(0d)]
        public decimal PriceStop { get; set; }

        public string Route { get; set; }
        public FixSide Side { get; set; }
        public FixTimeInForce TimeInForce { get; set; }
        public string SourceSystem { get; set; }
    }
}
