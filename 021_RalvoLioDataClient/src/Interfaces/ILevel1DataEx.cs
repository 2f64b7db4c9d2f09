using System;
using BaseUtils.Markets;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// Adds display text, quote sides, session statistics and daily changes to the level 1 data,
    /// and takes the Symbol key from ISubscriptionData.
    /// </summary>
    public interface ILevel1DataEx : ILevel1Data, ISubscriptionData
    {
        string SymbolForDisplay { get; }
        string Description { get; }
        string Exchange { get; }

        string SymbolForTitle { get; }

        /// <summary>
        /// Each quote side carries a price, a size and the time it was last seen.
        /// </summary>
        double Bid { get; }
        int BidSize { get; }
        DateTime BidTime { get; }

        double Ask { get; }
        int AskSize { get; }
        DateTime AskTime { get; }

        double Last { get; }
        int LastSize { get; }
        DateTime LastTime { get; }

        double Open { get; }
        double High { get; }
        double Low { get; }
        double Close { get; }
        double VWAP { get; }
        long Volume { get; }

        double PrevClose { get; }
        double YearHigh { get; }
        double YearLow { get; }
        /// <summary>
        /// The daily change figures are read-only, supplied by whoever implements this interface.
        /// </summary>
        double DayChanged { get; }
        double DayBidChanged { get; }
        double DayAskChanged { get; }
        double DayPercentageChanged { get; }

        bool IsOption { get; }

        /// <summary>
        /// Keep a supplemental field the feed sent for the symbol (a value per field type; a later
        /// value of the same type replaces it).
        /// </summary>
        void UpdateSupplementalNumericFieldValue(RalvoLio.Models.DataClient.SupplementalNumericFieldType fieldType, double value);
        void UpdateSupplementalStringFieldValue(RalvoLio.Models.DataClient.SupplementalStringFieldType fieldType, string value);
    }
}
