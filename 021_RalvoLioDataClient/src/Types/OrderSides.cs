using System.ComponentModel;

namespace RalvoLio.DataClient.Types
{
    /// <summary>
    /// Represents the side of an order 
    /// </summary>
    public enum OrderSides
    {
        /// <summary>
        /// The order side is invalid or unknown
        /// </summary>
        [Description("Unknown")]
        Unknown = -1,

        /// <summary>
        /// Represents a buy order
        /// </summary>
        [Description("Buy")]
        Buy = 1,

        /// <summary>
        /// Represents a sell order
        /// </summary>
        [Description("Sell")]
        Sell = 2,

        /// <summary>
        /// Represents a buy minus order
        /// </summary>
        [Description("Buy-")]
        BuyMinus = 3,

        /// <summary>
        /// Represents a sell plus order
        /// </summary>
        [Description("Sell+")]
        SellPlus = 4,

        /// <summary>
        /// Represents a short sell order
        /// </summary>
        [Description("Sell Short")]
        SellShort = 5,

        /// <summary>
        /// Represents a short sell exempt order
        /// </summary>
        [Description("Sell SHort Exempt")]
        SellShortExempt = 6,

        /// <summary>
        /// Represents an undisclosed order
        /// </summary>
        [Description("Undisclosed")]
        Undisclosed = 7,

        /// <summary>
        /// Represents a cross order
        /// </summary>
        [Description("Cross")]
        Cross = 8,

        /// <summary>
        /// Represents a short cross order
        /// </summary>
        [Description("Cross Short")]
        CrossShort = 9
    }
}
