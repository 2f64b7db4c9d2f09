using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.ViewModels.Level1;

/// <summary>
/// Holds one ticker's Level 1 quote, session figures, fundamentals and option Greeks for grid
/// display. Symbol is fixed at creation; every other field is overwritten by Update from the
/// matching Level1Data message.
/// </summary>
public class Level1ViewModel
{
    // ========================================
    // UI Grouping
    // ========================================

    /// <summary>
    /// Group value for grid row grouping.
    /// </summary>
    public string Group { get; set; }

    // ========================================
    // Core Identity Properties (Immutable - from init)
    // ========================================

    /// <summary>
    /// Ticker symbol - set once on creation and never changes.
    /// Use init instead of set to enforce immutability.
    /// </summary>
    public required string Symbol { get; init; }

    // ========================================
    // Price Properties (Mutable - updated from Level1Data)
    // ========================================

    /// <summary>
    /// Last traded price
    /// </summary>
    public double Last { get; set; }

    /// <summary>
    /// Absolute price change from previous day
    /// </summary>
    public double DayChanged { get; set; }

    /// <summary>
    /// Percentage price change from previous day
    /// </summary>
    public double DayPercentageChanged { get; set; }

    /// <summary>
    /// Trading volume for the day
    /// </summary>
    public long Volume { get; set; }

    /// <summary>
    /// Current bid price
    /// </summary>
    public double Bid { get; set; }

    /// <summary>
    /// Number of shares/contracts available at bid
    /// </summary>
    public int BidSize { get; set; }

    /// <summary>
    /// Current ask price
    /// </summary>
    public double Ask { get; set; }

    /// <summary>
    /// Number of shares/contracts available at ask
    /// </summary>
    public int AskSize { get; set; }

    /// <summary>
    /// Exchange providing the ask quote
    /// </summary>
    public string AskExchange { get; set; }

    /// <summary>
    /// Exchange providing the bid quote
    /// </summary>
    public string BidExchange { get; set; }

    /// <summary>
    /// Timestamp of last trade
    /// </summary>
    public DateTime LastTime { get; set; }

    // OHLC (Open-High-Low-Close) data for the trading day
    /// <summary>
    /// Opening price for the day
    /// </summary>
    public double Open { get; set; }

    /// <summary>
    /// Highest price reached today
    /// </summary>
    public double High { get; set; }

    /// <summary>
    /// Lowest price reached today
    /// </summary>
    public double Low { get; set; }

    /// <summary>
    /// Current or closing price
    /// </summary>
    public double Close { get; set; }

    /// <summary>
    /// Previous day's closing price
    /// </summary>
    public double PrevClose { get; set; }

    /// <summary>
    /// 52-week high price
    /// </summary>
    public double YearHigh { get; set; }

    /// <summary>
    /// 52-week low price
    /// </summary>
    public double YearLow { get; set; }

    /// <summary>
    /// Volume of the last trade
    /// </summary>
    public int LastSize { get; set; }

    /// <summary>
    /// Volume Weighted Average Price
    /// </summary>
    public double VWAP { get; set; }

    /// <summary>
    /// Contract size for options/futures
    /// </summary>
    public double ContractMultiplier { get; set; }

    // ========================================
    // Additional Metadata
    // ========================================

    /// <summary>
    /// Human-readable description of the security
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Exchange code where primarily traded
    /// </summary>
    public string Exchange { get; set; }

    /// <summary>
    /// Ticker with exchange code
    /// </summary>
    public string SymbolForTitle { get; set; }

    /// <summary>
    /// Price change during extended hours
    /// </summary>
    public double? SpecialSessionNetChange { get; set; }

    /// <summary>
    /// Percentage change during extended hours
    /// </summary>
    public double? SpecialSessionNetPercentageChange { get; set; }

    // ========================================
    // Fundamental Data
    // ========================================

    /// <summary>
    /// True if this is an option contract
    /// </summary>
    public bool IsOption { get; set; }

    /// <summary>
    /// Industry sector classification
    /// </summary>
    public string Sector { get; set; }

    /// <summary>
    /// Specific industry within sector
    /// </summary>
    public string Industry { get; set; }

    /// <summary>
    /// Country where company is domiciled
    /// </summary>
    public string CountryDomicile { get; set; }

    /// <summary>
    /// Price-to-Earnings ratio (P/E)
    /// </summary>
    public double? PriceEarnings { get; set; }

    /// <summary>
    /// Earnings per share (EPS)
    /// </summary>
    public decimal? EarningsPerShare { get; set; }

    /// <summary>
    /// Market capitalization of freely traded shares
    /// </summary>
    public double? FreeFloatMarketCap { get; set; }

    /// <summary>
    /// Float (shares available for public trading)
    /// </summary>
    public long? Float { get; set; }

    /// <summary>
    /// Percentage of shares in "float" (free trading)
    /// </summary>
    public decimal? FloatPercentage { get; set; }

    /// <summary>
    /// Total shares outstanding
    /// </summary>
    public long? OutstandingShares { get; set; }

    /// <summary>
    /// Total market capitalization
    /// </summary>
    public long? MarketCap { get; set; }

    /// <summary>
    /// Today's range as percentage
    /// </summary>
    public double? RangePercentage { get; set; }

    /// <summary>
    /// Number of shares sold short
    /// </summary>
    public int? ShortInterest { get; set; }

    /// <summary>
    /// Short interest ratio
    /// </summary>
    public decimal? ShortInterestRatio { get; set; }

    /// <summary>
    /// Percentage of shares held by institutional investors
    /// </summary>
    public decimal? PercentOwnedByInstitution { get; set; }

    /// <summary>
    /// Percentage of shares held by company insiders
    /// </summary>
    public decimal? PercentOwnedByInsider { get; set; }

    /// <summary>
    /// Annual dividend rate per share
    /// </summary>
    public decimal? DividendRate { get; set; }

    /// <summary>
    /// Dividend yield percentage
    /// </summary>
    public decimal? DividendYield { get; set; }

    /// <summary>
    /// 10-day average trading volume
    /// </summary>
    public decimal? AverageDailyVolume10 { get; set; }

    /// <summary>
    /// 20-day average trading volume
    /// </summary>
    public decimal? AverageDailyVolume20 { get; set; }

    /// <summary>
    /// 30-day average trading volume
    /// </summary>
    public decimal? AverageDailyVolume30 { get; set; }

    /// <summary>
    /// 50-day average trading volume
    /// </summary>
    public decimal? AverageDailyVolume50 { get; set; }

    /// <summary>
    /// Total revenue
    /// </summary>
    public decimal? Revenue { get; set; }

    /// <summary>
    /// 3-year revenue figure
    /// </summary>
    public decimal? Revenue3Years { get; set; }

    /// <summary>
    /// 5-year revenue figure
    /// </summary>
    public decimal? Revenue5Years { get; set; }

    /// <summary>
    /// Revenue per share
    /// </summary>
    public decimal? RevenuePerShare { get; set; }

    /// <summary>
    /// Quick ratio (liquidity measure - excludes inventory)
    /// </summary>
    public decimal? QuickRatio { get; set; }

    /// <summary>
    /// Return on equity (ROE) - profitability measure
    /// </summary>
    public decimal? ReturnOnEquity { get; set; }

    /// <summary>
    /// Return on capital (ROC) - profitability measure
    /// </summary>
    public decimal? ReturnOnCapital { get; set; }

    /// <summary>
    /// Return on assets (ROA) - profitability measure
    /// </summary>
    public decimal? ReturnOnAssets { get; set; }

    /// <summary>
    /// Price-to-earnings ratio
    /// </summary>
    public decimal? PeRatio { get; set; }

    /// <summary>
    /// Price-to-sales ratio (valuation measure)
    /// </summary>
    public decimal? PriceToSales { get; set; }

    /// <summary>
    /// Price-to-book ratio (valuation measure)
    /// </summary>
    public decimal? PriceToBook { get; set; }

    /// <summary>
    /// Price-to-tangible-book ratio (valuation measure)
    /// </summary>
    public decimal? PriceToTangibleBook { get; set; }

    /// <summary>
    /// Price-to-cash-flow ratio
    /// </summary>
    public decimal? PriceToCashFlow { get; set; }

    /// <summary>
    /// Price-to-free-cash-flow ratio
    /// </summary>
    public decimal? PriceToFreeCash { get; set; }

    /// <summary>
    /// Gross profit margin percentage
    /// </summary>
    public decimal? GrossMargin { get; set; }

    /// <summary>
    /// Earnings before interest & taxes (EBIT) margin percentage
    /// </summary>
    public decimal? EbitMargin { get; set; }

    /// <summary>
    /// Earnings before interest, taxes, depreciation & amortization (EBITDA) margin percentage
    /// </summary>
    public decimal? EbitdaMargin { get; set; }

    /// <summary>
    /// Forward dividend yield
    /// </summary>
    public decimal? ForwardDividendYield { get; set; }

    /// <summary>
    /// Trailing dividend yield
    /// </summary>
    public decimal? TrailingDividendYield { get; set; }

    /// <summary>
    /// 52-week high price
    /// </summary>
    public decimal? Week52High { get; set; }

    /// <summary>
    /// 52-week low price
    /// </summary>
    public decimal? Week52Low { get; set; }

    /// <summary>
    /// Alpha coefficient
    /// </summary>
    public decimal? Alpha { get; set; }

    /// <summary>
    /// R-squared
    /// </summary>
    public decimal? R2 { get; set; }

    // ========================================
    // Options Greeks & Strategy Properties
    // ========================================

    /// <summary>
    /// Rho - interest rate sensitivity of option price
    /// </summary>
    public double Rho { get; set; }

    /// <summary>
    /// Delta - price sensitivity to underlying asset price changes
    /// </summary>
    public double Delta { get; set; }

    /// <summary>
    /// Theta - time decay
    /// </summary>
    public double Theta { get; set; }

    /// <summary>
    /// Vega - volatility sensitivity
    /// </summary>
    public double Vega { get; set; }

    /// <summary>
    /// Gamma - rate of change of delta (convexity measure)
    /// </summary>
    public double Gamma { get; set; }

    /// <summary>
    /// Option contract lot size
    /// </summary>
    public long LotSize { get; set; }

    /// <summary>
    /// Implied volatility from option pricing model
    /// </summary>
    public double ImpliedVolatility { get; set; }

    /// <summary>
    /// Updates all mutable properties from incoming market data
    /// when the data belongs to this symbol.
    /// </summary>
    /// <param name="data">Level1 market data from server</param>
    public void Update(Level1Data data)
    {
        // A null message is ignored and leaves every field at its previous value, so the row keeps
        // showing the last good quote.
        if (null == data)
        {
            return;
        }

        // Symbol uses 'init' so it can't be updated after creation
        if (data.Symbol != Symbol)
        {
            // Messages for another ticker are dropped rather than copied in. Symbol is init-only
            // and cannot be changed to follow the data, so one instance only ever reflects one
            // ticker. The comparison is ordinal and case-sensitive, so "aapl" does not match
            // "AAPL".
            return;
        }

        // Update all mutable properties with latest values from server
        Last = data.Last;
        // Each assignment is a straight overwrite with no merge. A field the server sends as zero
        // or null replaces the earlier value, so a partial message clears fields instead of
        // keeping them.
        DayChanged = data.DayChanged;
        DayPercentageChanged = data.DayPercentageChanged;
        // Volume is a long here while BidSize, AskSize and LastSize are int. Widening any of these
        // on the data side without changing them here would fail to compile or lose range.
        Volume = data.Volume;
        Bid = data.Bid;
        BidSize = data.BidSize;
        Ask = data.Ask;
        AskSize = data.AskSize;
        AskExchange = data.AskExchange;
        BidExchange = data.BidExchange;
        LastTime = data.LastTime;
        Open = data.Open;
        High = data.High;
        Low = data.Low;
        Close = data.Close;
        PrevClose = data.PrevClose;
        YearHigh = data.YearHigh;
        YearLow = data.YearLow;
        LastSize = data.LastSize;
        VWAP = data.VWAP;
        ContractMultiplier = data.ContractMultiplier;
        Description = data.Description;
        Exchange = data.Exchange;
        SymbolForTitle = data.SymbolForTitle;
        // The extended-hours fields and most fundamentals are nullable, so null means "no value
        // from the server" and is kept distinct from zero. An empty cell is then shown rather than
        // a false 0.
        SpecialSessionNetChange = data.SpecialSessionNetChange;
        SpecialSessionNetPercentageChange = data.SpecialSessionNetPercentageChange;
        IsOption = data.IsOption;

        // Fundamental data
        Sector = data.Sector;
        Industry = data.Industry;
        CountryDomicile = data.CountryDomicile;
        // PriceEarnings (double?) and PeRatio (decimal?) are separate fields fed from separate
        // data members. Both are copied and neither is derived from the other.
        PriceEarnings = data.PriceEarnings;
        EarningsPerShare = data.EarningsPerShare;

        // FreeFloatMarketCap is a double while MarketCap is a long. Their types follow the
        // incoming data, so changing one side alone breaks the assignment.
        FreeFloatMarketCap = data.FreeFloatMarketCap;
        Float = data.Float;
        FloatPercentage = data.FloatPercentage;
        OutstandingShares = data.OutstandingShares;
        MarketCap = data.MarketCap;
        RangePercentage = data.RangePercentage;
        ShortInterest = data.ShortInterest;
        ShortInterestRatio = data.ShortInterestRatio;
        PercentOwnedByInstitution = data.PercentOwnedByInstitution;
        PercentOwnedByInsider = data.PercentOwnedByInsider;
        DividendRate = data.DividendRate;
        DividendYield = data.DividendYield;
        AverageDailyVolume10 = data.AverageDailyVolume10;
        AverageDailyVolume20 = data.AverageDailyVolume20;
        AverageDailyVolume30 = data.AverageDailyVolume30;
        AverageDailyVolume50 = data.AverageDailyVolume50;
        // Alpha and R2 are copied here among the fundamentals, in a different order from the one
        // in which they are declared. The order of assignments has no effect because each one is
        // independent.
        Alpha = data.Alpha;
        R2 = data.R2;
        Revenue = data.Revenue;
        Revenue3Years = data.Revenue3Years;
        Revenue5Years = data.Revenue5Years;
        RevenuePerShare = data.RevenuePerShare;
        QuickRatio = data.QuickRatio;
        ReturnOnEquity = data.ReturnOnEquity;
        ReturnOnCapital = data.ReturnOnCapital;
        ReturnOnAssets = data.ReturnOnAssets;
        PeRatio = data.PeRatio;
        PriceToSales = data.PriceToSales;
        PriceToBook = data.PriceToBook;
        PriceToTangibleBook = data.PriceToTangibleBook;
        PriceToCashFlow = data.PriceToCashFlow;
        PriceToFreeCash = data.PriceToFreeCash;
        GrossMargin = data.GrossMargin;
        EbitMargin = data.EbitMargin;
        EbitdaMargin = data.EbitdaMargin;
        ForwardDividendYield = data.ForwardDividendYield;
        TrailingDividendYield = data.TrailingDividendYield;
        // Week52High and Week52Low are decimal fundamentals kept apart from the double YearHigh
        // and YearLow set above. Both pairs are updated on every message.
        Week52High = data.Week52High;
        Week52Low = data.Week52Low;

        // Options Greeks & Strategy Properties
        Rho = data.Rho;
        // The Greeks are non-nullable doubles. For a non-option symbol they take whatever the
        // server sends, usually zero, rather than being left empty.
        Delta = data.Delta;
        Theta = data.Theta;
        Vega = data.Vega;
        Gamma = data.Gamma;
        LotSize = data.LotSize;
        ImpliedVolatility = data.ImpliedVolatility;
    }
}
