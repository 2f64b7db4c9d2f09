using BaseUtils.Markets;
using System.Text.Json.Serialization;

namespace RalvoLio.Models.Accounts;

/// <summary>
/// Model of the data returned by the MarketFeed Api.
/// </summary>
[JsonSerializable(typeof(FeedMarketData))]
public class FeedMarketData
{

    /// <summary>
    /// Current bid on the market.
    /// </summary>
    public decimal Bid { get; set; }

    /// <summary>
    /// Quantity at bid on the market.
    /// </summary>
    public int BidSize { get; set; }

    /// <summary>
    /// Current ask on the market.
    /// </summary>
    public decimal Ask { get; set; }

    /// <summary>
    /// Quantity at ask on the market.
    /// </summary>
    public int AskSize { get; set; }

    /// <summary>
    /// Last trade price on same market.
    /// </summary>
    public decimal Last { get; set; }

    /// <summary>
    /// Last quantity up to last trade.
    /// </summary>
    public int LastSize { get; set; }

    /// <summary>
    /// Determines open price for the stock.
    /// </summary>
    public decimal Open { get; set; }

    /// <summary>
    /// Determines close price for the stock.
    /// </summary>
    public decimal Close { get; set; }

    /// <summary>
    /// Determines high price for the stock.
    /// </summary>
    public decimal High { get; set; }

    /// <summary>
    /// Determines low price for the stock.
    /// </summary>
    public decimal Low { get; set; }

    /// <summary>
    /// Determines change price for the stock.
    /// </summary>
    public decimal Changed { get; set; }

    /// <summary>
    /// Determines Previous Close for the stock. 
    /// This is used to determine percent change for the day or close day, this is not the same as PctChange.
    /// </summary>
    public decimal PrevClose { get; set; }

    /// <summary>
    /// Determines the percent change for the day at any time. 
    /// This is not the same as Percentage calculations of the PrevClose and Close, use Close.PrevClose for this calculation instead.
    /// </summary>
    public decimal PctChange { get; set; }

    /// <summary>
    /// Determines if this stock is SSR (short sale restriction)
    /// </summary>
    public bool IsSsr { get; set; }

    /// <summary>
    /// Vwap determines the vwap volume weighted average price as a benchmark indicator of the day.
    /// </summary>
    public decimal Vwap { get; set; }

    /// <summary>
    /// If a stock is halted or PEG in halt mode, this may not reflect the last true time a trade occurred. 
    /// If the server is up to date, this will be a Pacific Time PM time for the day.
    /// </summary>
    public DateTime LastTradeTime { get; set; }

    /// <summary>
    /// Raw values from the feed with no time zone handling here.
    /// </summary>
    public DateTime LastBidTime { get; set; }
    public DateTime LastAskTime { get; set; }

    /// <summary>
    /// 64-bit because daily volume can go beyond the int range.
    /// </summary>
    public long Volume { get; set; }

    public string Description { get; set; } = string.Empty;

    public string Exchange { get; set; } = string.Empty;


    /// <summary>
    /// Determines the symbol of the market data
    /// </summary>
    public string Symbol { get; set; } = string.Empty;

    /// <summary>
    /// Multiplier if this is a future or option.
    /// </summary>
    public decimal SymbolMultiplier { get; }

    /// <summary>
    /// Get-only, like SymbolMultiplier, so it is only set through the full constructor; the
    /// parameterless constructor leaves it at its default.
    /// </summary>
    public SecurityType SecurityType { get; }

    /// <summary>
    /// Parameterless constructor for deserialization. SymbolMultiplier and SecurityType stay at
    /// their defaults on this path.
    /// </summary>
    public FeedMarketData() { }

    /// <summary>
    /// Sets only the fields needed for profit-and-loss figures; sizes, times and the other prices
    /// stay at their defaults.
    /// </summary>
    public FeedMarketData(decimal bid, decimal ask, decimal last,
        decimal prevClose, decimal symbolMultiplier, SecurityType securityType)
    {
        Bid = bid;
        Ask = ask;
        Last = last;
        PrevClose = prevClose;
        SymbolMultiplier = symbolMultiplier;
        SecurityType = securityType;
    }

    /// <summary>
    /// Converts decimals to double, so values with more digits than double can hold lose precision.
    /// </summary>
    public MinPnLData ToMinPnLData()
    {
        // The argument order differs from this constructor: the multiplier goes last, after
        // SecurityType.
        return new MinPnLData((double)Bid, (double)Ask, (double)Last, (double)PrevClose, SecurityType, (double)SymbolMultiplier);
    }
}
