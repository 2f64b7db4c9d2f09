using System.ComponentModel;

namespace RalvoLio.Models.OldFixXml.Enums
{
    public enum ActionTypeEnum
    {
        /// <summary>
        /// Values 1, 2 and 5 look like codes sent to the back end, so do not renumber them.
        /// </summary>
        Unknown = -1,
        Buy = 1,
        Sell = 2,
        SellShort = 5
    }

    /// <summary>
    /// Each Description holds the display text; the numbers are not in order, so do not rely on
    /// their ordering.
    /// </summary>
    public enum OrderTypeEnum
    {
        [Description("<No Change>")]
        Invalid = 0,
        [Description("MKT")]
        Market = 49,
        [Description("LMT")]
        Limit = 50,
        [Description("Stop-MKT")]
        Stop = 51,
        [Description("Stop-LMT")]
        StopLimit = 52,
        [Description("MKT on Close")]
        MarketOnClose = 53,
        [Description("LMT on Close")]
        LimitOnClose = 66,
        [Description("Pegged")]
        Pegged = 80,
        [Description("Range")]
        Range = 57,
        [Description("MOO")]
        MOO = 115,
        [Description("LOO")]
        LOO = 114,
        /// <summary>
        /// The portfolio window tells split-VWAP orders by this name; no one-character code for it
        /// is known, so its value is one no single character can have.
        /// </summary>
        [Description("Split VWAP")]
        SplitVWAP = 0x10000,
        /// <summary>
        /// No order type: what LevelIIHelper.ConvertOrderTextToOrderType gives for a text that
        /// names none.
        /// </summary>
        Empty = -1
    }
}
