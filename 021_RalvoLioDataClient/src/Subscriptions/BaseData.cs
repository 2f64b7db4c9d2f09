using System;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// What level 1 and level 2 data of one symbol share: the symbol and the feed's code for it, the
/// symbol's description from the feed, and the subscription bookkeeping (subscribed, last read).
/// The code is known once the feed's Symbol message arrived (InitializeSymbol), which registers it
/// with the market data provider.
/// </summary>
public abstract class BaseData : ISubscriptionData
{
    private readonly Action<BaseData, uint> _registerSymbolCode;

    protected BaseData(string symbol, Action<BaseData, uint> registerSymbolCode, IExchangeProvider exchangeProvider, IDateTimeProvider dateTimeProvider)
    {
        Symbol = symbol;
        _registerSymbolCode = registerSymbolCode;
        ExchangeProvider = exchangeProvider;
        DateTimeProvider = dateTimeProvider;
        LastAccessed = DateTime.UtcNow;
    }

    protected IExchangeProvider ExchangeProvider { get; }
    protected IDateTimeProvider DateTimeProvider { get; }

    public string Symbol { get; }
    public uint SymbolCode { get; private set; }
    /// <summary>The feed's time base for the symbol's event times, in the market's time zone.</summary>
    public DateTime BaseTime { get; private set; }
    public string Exchange { get; private set; } = string.Empty;
    public string Description { get; private set; } = string.Empty;
    public string Currency { get; private set; } = string.Empty;
    public string Country { get; private set; } = string.Empty;
    public bool IsShortRestricted { get; private set; }

    public bool Subscribed { get; set; }
    /// <summary>UTC time the data was last read; data unread for long is dropped by the provider.</summary>
    public DateTime LastAccessed { get; set; }
    /// <summary>UTC time of the last change from the feed (MinValue: none yet).</summary>
    public DateTime LastUpdated { get; protected set; } = DateTime.MinValue;

    public void SetAccessed() => LastAccessed = DateTime.UtcNow;

    public void InitializeSymbol(uint symbolCode, DateTime baseTime, string exchange, string description, string currency, string country, bool isShortRestricted)
    {
        SymbolCode = symbolCode;
        BaseTime = baseTime;
        Exchange = exchange ?? string.Empty;
        Description = description ?? string.Empty;
        Currency = currency ?? string.Empty;
        Country = country ?? string.Empty;
        IsShortRestricted = isShortRestricted;
        LastUpdated = DateTime.UtcNow;
        _registerSymbolCode?.Invoke(this, symbolCode);
    }

    /// <summary>
    /// A feed time of day as a date and time in the market's time zone, on the day of the symbol's
    /// time base (today when the symbol is not initialized yet).
    /// </summary>
    protected DateTime ToMarketTime(TimeSpan timeOfDay)
    {
        var day = BaseTime != default
            ? BaseTime.Date
            : TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.Utc, DateTimeProvider?.Timezone ?? TimeZoneInfo.Utc).Date;
        return day.Add(timeOfDay);
    }

    /// <summary>The exchange's name from the feed's market list, else its id as text.</summary>
    protected string ExchangeName(byte exchangeId)
    {
        var name = ExchangeProvider?.Find(exchangeId);
        return string.IsNullOrEmpty(name) ? exchangeId.ToString() : name;
    }
}
