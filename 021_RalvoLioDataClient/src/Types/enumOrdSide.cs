/*
 * Order sides as numeric codes 1, 2 and 5, the same numbers OrderSides uses for Buy, Sell and
 * SellShort.
 */
using System.ComponentModel;

namespace RalvoLio.DataClient.Types
{
    public enum enumOrdSide
    {
        /// <summary>Buy</summary>
        [Description("Buy")]
        BUY = 1,
        /// <summary>Sell</summary>
        [Description("Sell")]
        SELL = 2,
        /// <summary>Short sell</summary>
        [Description("Short")]
        SHORT = 5,
    };
}
