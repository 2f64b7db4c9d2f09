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

        /// <summary>
        /// Exchanges of the best bid and ask, and the symbol's fundamentals (null while none are
        /// loaded); RangePercentage is where the last price stands in the day's range, in percent.
        /// </summary>
        string BidExchange { get; }
        string AskExchange { get; }
        string Sector { get; }
        string Industry { get; }
        string CountryDomicile { get; }
        double? PriceEarnings { get; }
        double? FreeFloatMarketCap { get; }
        double? RangePercentage { get; }
        decimal? EarningsPerShare { get; }
        decimal? FloatPercentage { get; }
        decimal? ShortInterestRatio { get; }
        decimal? PercentOwnedByInstitution { get; }
        decimal? PercentOwnedByInsider { get; }
        decimal? DividendRate { get; }
        decimal? DividendYield { get; }
        decimal? ForwardDividendYield { get; }
        decimal? TrailingDividendYield { get; }
        decimal? AverageDailyVolume10 { get; }
        decimal? AverageDailyVolume20 { get; }
        decimal? AverageDailyVolume30 { get; }
        decimal? AverageDailyVolume50 { get; }
        decimal? Alpha { get; }
        decimal? R2 { get; }
        decimal? Revenue { get; }
        decimal? Revenue3Years { get; }
        decimal? Revenue5Years { get; }
        decimal? RevenuePerShare { get; }
        decimal? QuickRatio { get; }
        decimal? ReturnOnEquity { get; }
        decimal? ReturnOnCapital { get; }
        decimal? ReturnOnAssets { get; }
        decimal? PriceToSales { get; }
        decimal? PriceToBook { get; }
        decimal? PriceToTangibleBook { get; }
        decimal? PriceToCashFlow { get; }
        decimal? PriceToFreeCash { get; }
        decimal? GrossMargin { get; }
        decimal? EbitMargin { get; }
        decimal? EbitdaMargin { get; }
        long? Float { get; }
        long? OutstandingShares { get; }
        long? MarketCap { get; }
        int? ShortInterest { get; }

        /// <summary>
        /// Whether the short sale restriction is in effect for the symbol (as the feed's symbol
        /// message says), and its round lot: one contract for an option, 100 shares otherwise.
        /// </summary>
        bool SSRInEffect { get; }
        long LotSize { get; }

        /// <summary>
        /// The symbol's latest time and sales entries (trades and quote changes that name an
        /// exchange), oldest first.
        /// </summary>
        DynamicData.IObservableList<ITimeSaleData> TimeAndSales { get; }

        // The option greeks and implied volatility of an option symbol (0 for a share).
        double Delta { get; }
        double Gamma { get; }
        double Theta { get; }
        double Vega { get; }
        double Rho { get; }
        double ImpliedVolatility { get; }
    }
}
