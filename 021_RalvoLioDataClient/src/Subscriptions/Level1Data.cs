using System;
using System.Collections.Generic;
using BaseUtils;
using BaseUtils.Markets;
using DynamicData;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Charts;
using RalvoLio.DataClient.Fundamentals;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// The level 1 data of one symbol, kept up to date from the feed's quote, trade, current and
/// limits messages. Each message that changes a side or prints a trade also gives a time and
/// sales entry; an entry whose Exch is empty means "nothing to show" and is filtered out by the
/// provider. Quotes, trades and the data server's bar updates go on to the charts following the symbol. Fundamentals are read from the fundamentals service's cache for the symbol.
/// Prices read through the properties mark the data as accessed, so data still shown is kept.
/// </summary>
public class Level1Data : BaseData, ILevel1DataEx
{
    private static readonly TimeSpan MarketOpen = new(9, 30, 0);
    private static readonly TimeSpan MarketClose = new(16, 0, 0);

    private readonly object _chartLock = new();
    private readonly Dictionary<Guid, IChartData> _charts = [];
    private double _bid, _ask, _last;
    private long _volume;

    public Level1Data(string symbol, Action<BaseData, uint> registerSymbolCode, IExchangeProvider exchangeProvider, IDateTimeProvider dateTimeProvider)
        : base(symbol, registerSymbolCode, exchangeProvider, dateTimeProvider)
    {
        var option = new OptionProperties(symbol);
        OptionProperties = option.IsValid ? option : null;
    }

    #region Quote

    public double Bid { get { SetAccessed(); return _bid; } private set => _bid = value; }
    public int BidSize { get; private set; }
    public DateTime BidTime { get; private set; }
    public string BidExchange { get; private set; } = string.Empty;

    public double Ask { get { SetAccessed(); return _ask; } private set => _ask = value; }
    public int AskSize { get; private set; }
    public DateTime AskTime { get; private set; }
    public string AskExchange { get; private set; } = string.Empty;

    /// <summary>UTC time of the last bid or ask change.</summary>
    public DateTime BidAskUtcTime { get; private set; }
    public DateTime LastQuotesUpdated { get; private set; }
    public DateTime LastCurrentUpdated { get; private set; }

    #endregion

    #region Trade and session

    public double Last { get { SetAccessed(); return _last; } private set => _last = value; }
    public int LastSize { get; private set; }
    public DateTime LastTime { get; private set; }
    public long Volume { get { SetAccessed(); return _volume; } private set => _volume = value; }
    public double VWAP { get; private set; }

    public double Open { get; private set; }
    public double High { get; private set; }
    public double Low { get; private set; }
    public double Close { get; private set; }
    public double PrevClose { get; private set; }
    public double YearHigh { get; private set; }
    public double YearLow { get; private set; }
    public double PreMarketHigh { get; private set; }
    public double PreMarketLow { get; private set; }

    /// <summary>The change against the previous close; 0 while either price is unknown.</summary>
    public double DayChanged => ChangeFromPrevClose(_last);
    public double DayBidChanged => ChangeFromPrevClose(_bid);
    public double DayAskChanged => ChangeFromPrevClose(_ask);
    public double DayPercentageChanged => PrevClose != 0 && _last != 0 ? DayChanged / PrevClose * 100 : 0;

    /// <summary>
    /// The change of a trade outside regular hours: before the open against the previous close,
    /// after the close against the close; null during regular hours or while unknown.
    /// </summary>
    public double? SpecialSessionNetChange => SpecialSessionBase() is { } basis ? _last - basis : null;
    public double? SpecialSessionNetPercentageChange => SpecialSessionBase() is { } basis ? (_last - basis) / basis * 100 : null;

    /// <summary>Where the last price stands in the day's range, in percent of it.</summary>
    public double? RangePercentage => High > Low && _last != 0 ? (_last - Low) / (High - Low) * 100 : null;

    private double ChangeFromPrevClose(double price) => PrevClose != 0 && price != 0 ? price - PrevClose : 0;

    private double? SpecialSessionBase()
    {
        if (_last == 0 || LastTime == default)
            return null;
        var time = LastTime.TimeOfDay;
        if (time < MarketOpen && PrevClose != 0)
            return PrevClose;
        if (time >= MarketClose && Close != 0)
            return Close;
        return null;
    }

    #endregion

    #region Symbol

    public OptionProperties? OptionProperties { get; }
    public bool IsOption => OptionProperties != null;
    public string SymbolForDisplay => OptionProperties?.Display ?? Symbol;
    /// <summary>The symbol part of a window title; its readers add the description and currency themselves ("SYM : description : currency"). Empty until the feed has described the symbol, which the title's readers wait for.</summary>
    public string SymbolForTitle => BaseTime == default ? string.Empty : SymbolForDisplay;
    /// <summary>Shares per contract: 100 for an option, 1 for a share.</summary>
    public double ContractMultiplier => IsOption ? 100 : 1;
    /// <summary>The round lot: one contract for an option, 100 shares otherwise.</summary>
    public long LotSize => IsOption ? 1 : 100;
    /// <summary>The short sale restriction, as the feed's symbol message gave it.</summary>
    public bool SSRInEffect => IsShortRestricted;

    public double Delta { get; set; }
    public double Gamma { get; set; }
    public double Theta { get; set; }
    public double Vega { get; set; }
    public double Rho { get; set; }
    public double ImpliedVolatility { get; set; }

    /// <summary>Whether the data server is to send every trade of the symbol, unthrottled.</summary>
    public bool DoNotThrottleTradesOnDataServer { get; set; }

    #endregion

    #region Fundamentals

    private InstrumentFundamentalsModel? Fundamentals =>
        ServicesProvider.Services?.GetService<IFundamentalsRestService>()?.FundamentalsForSymbol(Symbol);

    public string Sector => Fundamentals?.Sector;
    public string Industry => Fundamentals?.Industry;
    public string CountryDomicile => Fundamentals?.Domicile;
    public double? PriceEarnings => (double?)Fundamentals?.PeRatio;
    public decimal? EarningsPerShare => Fundamentals?.Eps;
    public double? FreeFloatMarketCap => Fundamentals is { } f ? f.SharesFloat * _last : null;
    public long? Float => Fundamentals?.SharesFloat;
    public decimal? FloatPercentage => Fundamentals?.FloatPercentage;
    public long? OutstandingShares => Fundamentals?.SharesOutstanding;
    public long? MarketCap => Fundamentals?.MarketCap;
    public int? ShortInterest => Fundamentals?.ShortInterest;
    public decimal? ShortInterestRatio => Fundamentals?.ShortInterestRatio;
    public decimal? PercentOwnedByInstitution => Fundamentals?.PercentOwnedByInstitution;
    public decimal? PercentOwnedByInsider => Fundamentals?.PercentOwnedByInsider;
    public decimal? DividendRate => Fundamentals?.DividendRate;
    public decimal? DividendYield => Fundamentals?.DividendYield;
    public decimal? AverageDailyVolume10 => Fundamentals?.AverageDailyVolume10;
    public decimal? AverageDailyVolume20 => Fundamentals?.AverageDailyVolume20;
    public decimal? AverageDailyVolume30 => Fundamentals?.AverageDailyVolume30;
    public decimal? AverageDailyVolume50 => Fundamentals?.AverageDailyVolume50;
    public decimal? Alpha => Fundamentals?.Alpha;
    public decimal? R2 => Fundamentals?.R2;
    public decimal? Revenue => Fundamentals?.Revenue;
    public decimal? Revenue3Years => Fundamentals?.Revenue3Years;
    public decimal? Revenue5Years => Fundamentals?.Revenue5Years;
    public decimal? RevenuePerShare => Fundamentals?.RevenuePerShare;
    public decimal? QuickRatio => Fundamentals?.QuickRatio;
    public decimal? ReturnOnEquity => Fundamentals?.ReturnOnEquity;
    public decimal? ReturnOnCapital => Fundamentals?.ReturnOnCapital;
    public decimal? ReturnOnAssets => Fundamentals?.ReturnOnAssets;
    public decimal? PeRatio => Fundamentals?.PeRatio;
    public decimal? PriceToSales => Fundamentals?.PriceToSales;
    public decimal? PriceToBook => Fundamentals?.PriceToBook;
    public decimal? PriceToTangibleBook => Fundamentals?.PriceToTangibleBook;
    public decimal? PriceToCashFlow => Fundamentals?.PriceToCashFlow;
    public decimal? PriceToFreeCash => Fundamentals?.PriceToFreeCash;
    public decimal? GrossMargin => Fundamentals?.GrossMargin;
    public decimal? EbitMargin => Fundamentals?.EbitMargin;
    public decimal? EbitdaMargin => Fundamentals?.EbitdaMargin;
    public decimal? ForwardDividendYield => Fundamentals?.ForwardDividendYield;
    public decimal? TrailingDividendYield => Fundamentals?.TrailingDividendYield;
    public decimal? Week52High => Fundamentals?.Week52High;
    public decimal? Week52Low => Fundamentals?.Week52Low;

    #endregion

    public void GetOptionsValuesWithoutSettingAccessed(out double bid, out double ask, out double last, out long volume, out double change, out double percentChange)
    {
        bid = _bid;
        ask = _ask;
        last = _last;
        volume = _volume;
        change = DayChanged;
        percentChange = DayPercentageChanged;
    }

    #region Supplemental fields

    private readonly System.Collections.Concurrent.ConcurrentDictionary<RalvoLio.Models.DataClient.SupplementalNumericFieldType, double> _supplementalNumeric = new();
    private readonly System.Collections.Concurrent.ConcurrentDictionary<RalvoLio.Models.DataClient.SupplementalStringFieldType, string> _supplementalString = new();


    public void UpdateSupplementalNumericFieldValue(RalvoLio.Models.DataClient.SupplementalNumericFieldType fieldType, double value) => _supplementalNumeric[fieldType] = value;

    public void UpdateSupplementalStringFieldValue(RalvoLio.Models.DataClient.SupplementalStringFieldType fieldType, string value) => _supplementalString[fieldType] = value ?? string.Empty;

    #endregion

    #region Feed messages

    private static readonly int MaxTimeAndSales = ConfigUtils.GetConfigInteger("TSAL.MaxVisibleRows", 500);
    private static long _nextTimeSaleId;
    private readonly SourceList<ITimeSaleData> _timeAndSales = new();

    public IObservableList<ITimeSaleData> TimeAndSales => _timeAndSales;

    /// <summary>
    /// Takes a quote; returns its time. Each side that changed (price or size) gives a time and
    /// sales entry, the other side an empty one.
    /// </summary>
    public DateTime ProcessQuote(IQuote quote, out ITimeSaleData bidSale, out ITimeSaleData askSale)
    {
        var time = ToMarketTime(quote.Time);
        var bidChanged = quote.Bid != _bid || quote.BidSize != BidSize;
        var askChanged = quote.Ask != _ask || quote.AskSize != AskSize;

        Bid = quote.Bid;
        BidSize = quote.BidSize;
        BidExchange = ExchangeName(quote.BidExch);
        Ask = quote.Ask;
        AskSize = quote.AskSize;
        AskExchange = ExchangeName(quote.AskExch);
        if (bidChanged) BidTime = time;
        if (askChanged) AskTime = time;

        BidAskUtcTime = LastQuotesUpdated = LastUpdated = DateTime.UtcNow;
        QuoteToCharts();

        bidSale = bidChanged ? Sale(TimeAndSaleDataType.Bid, time, quote.Bid, quote.BidSize, BidExchange, TradeTickType.Bid, quote.Condition, quote.Flags) : Empty(time);
        askSale = askChanged ? Sale(TimeAndSaleDataType.Ask, time, quote.Ask, quote.AskSize, AskExchange, TradeTickType.Ask, quote.Condition, quote.Flags) : Empty(time);
        return time;
    }

    /// <summary>
    /// Takes a trade print: last price, size and time, the day's running VWAP and volume, and, for
    /// a print in regular hours, the day's open, high and low (pre- and post-market prints are not
    /// the day's: the feed's limits keep the pre-market's apart). The entry's tick type says where
    /// the print stood against the quote.
    /// </summary>
    public ITimeSaleData ProcessTrade(ITrade trade)
    {
        var time = ToMarketTime(trade.Time);
        var tick = TickType(trade.Price);

        Last = trade.Price;
        LastSize = trade.Size;
        LastTime = time;
        if (trade.VWAP != 0) VWAP = trade.VWAP;
        if (trade.Volume != 0) Volume = trade.Volume;
        var regular = time.TimeOfDay >= MarketOpen && time.TimeOfDay < MarketClose;
        if (regular && (High == 0 || trade.Price > High)) High = trade.Price;
        if (regular && (Low == 0 || trade.Price < Low)) Low = trade.Price;
        if (regular && Open == 0) Open = trade.Price;
        LastUpdated = DateTime.UtcNow;
        lock (_chartLock)
        {
            foreach (var chart in _charts.Values)
                chart.AddTrade(time, trade.Price, trade.Size);
        }

        return Sale(TimeAndSaleDataType.Trade, time, trade.Price, trade.Size, ExchangeName(trade.Market), tick, trade.Condition, trade.Flags);
    }

    /// <summary>
    /// Takes the current state the feed sends on subscribing: quote, last trade, VWAP and volume.
    /// Returns the bid and ask entries as a quote does.
    /// </summary>
    public (ITimeSaleData, ITimeSaleData) ProcessCurrent(ILiveCurrent current)
    {
        var quoteTime = ToMarketTime(current.LastQuoteTime);
        var bidChanged = current.Bid != _bid || current.BidSize != BidSize;
        var askChanged = current.Ask != _ask || current.AskSize != AskSize;

        Bid = current.Bid;
        BidSize = current.BidSize;
        BidExchange = ExchangeName(current.BidExch);
        Ask = current.Ask;
        AskSize = current.AskSize;
        AskExchange = ExchangeName(current.AskExch);
        if (bidChanged) BidTime = quoteTime;
        if (askChanged) AskTime = quoteTime;

        if (current.LastTradePrice != 0)
        {
            Last = current.LastTradePrice;
            LastSize = current.LastTradeSize;
            LastTime = ToMarketTime(current.LastTradeTime);
        }
        if (current.VWAP != 0) VWAP = current.VWAP;
        if (current.Volume != 0) Volume = current.Volume;

        BidAskUtcTime = LastCurrentUpdated = LastUpdated = DateTime.UtcNow;
        QuoteToCharts();

        return (bidChanged ? Sale(TimeAndSaleDataType.Bid, quoteTime, current.Bid, current.BidSize, BidExchange, TradeTickType.Bid, 0, 0) : Empty(quoteTime),
                askChanged ? Sale(TimeAndSaleDataType.Ask, quoteTime, current.Ask, current.AskSize, AskExchange, TradeTickType.Ask, 0, 0) : Empty(quoteTime));
    }

    /// <summary>Takes the session's open, high, low, close and the year's and pre-market's range.</summary>
    public void ProcessLimits(ISymbolLimits limits)
    {
        Open = limits.Open;
        High = limits.High;
        Low = limits.Low;
        Close = limits.Close;
        PrevClose = limits.PrevClose;
        YearHigh = limits.YearHigh;
        YearLow = limits.YearLow;
        PreMarketHigh = limits.PreMktHigh;
        PreMarketLow = limits.PreMktLow;
        LastUpdated = DateTime.UtcNow;
    }

    private TradeTickType TickType(double price)
    {
        if (_bid == 0 || _ask == 0)
            return TradeTickType.Unknown;
        if (price < _bid) return TradeTickType.BelowBid;
        if (price == _bid) return TradeTickType.AtBid;
        if (price < _ask) return TradeTickType.Inside;
        if (price == _ask) return TradeTickType.AtAsk;
        return TradeTickType.AboveAsk;
    }

    private TimeSaleData Sale(TimeAndSaleDataType type, DateTime time, double price, int size, string exchange, TradeTickType tick, byte condition, byte flags) => Record(new()
    {
        Symbol = Symbol,
        DataType = type,
        ActualTime = time,
        Price = price,
        Size = size,
        Exch = exchange,
        TickType = tick,
        PriceType = type switch { TimeAndSaleDataType.Bid => 'B', TimeAndSaleDataType.Ask => 'A', _ => 'T' },
        ConditionFlag = condition == 0 ? string.Empty : ((char)condition).ToString(),
        TradeFlag = flags == 0 ? string.Empty : flags.ToString(),
    });

    /// <summary>
    /// Numbers an entry and keeps it in TimeAndSales when it names an exchange (the entries the
    /// provider hands on too); the oldest entries go beyond MaxTimeAndSales.
    /// </summary>
    private TimeSaleData Record(TimeSaleData sale)
    {
        sale.Id = System.Threading.Interlocked.Increment(ref _nextTimeSaleId);
        if (!string.IsNullOrEmpty(sale.Exch))
        {
            _timeAndSales.Edit(list =>
            {
                list.Add(sale);
                if (list.Count > MaxTimeAndSales)
                    list.RemoveRange(0, list.Count - MaxTimeAndSales);
            });
        }
        return sale;
    }

    private TimeSaleData Empty(DateTime time) => new() { Symbol = Symbol, ActualTime = time, Exch = string.Empty };

    #endregion

    #region Charts

    /// <summary>Adds a chart following this symbol; returns how many charts follow it now.</summary>
    public int SubscribeToChartData(Guid id, IChartData chartData)
    {
        lock (_chartLock)
        {
            _charts[id] = chartData;
            return _charts.Count;
        }
    }

    /// <summary>
    /// Hands the data server's update of the symbol's current bar (its start in UTC, its length in
    /// minutes) to the charts following the symbol, at the bar's market time.
    /// </summary>
    public void ProcessBarUpdate(DateTime utcStart, int minutes, double open, double high, double low, double close, double volume)
    {
        var start = TimeZoneInfo.ConvertTime(utcStart, TimeZoneInfo.Utc, DateTimeProvider?.Timezone ?? TimeZoneInfo.Utc);
        lock (_chartLock)
        {
            foreach (var chart in _charts.Values)
                chart.UpdateBar(start, minutes, open, high, low, close, volume);
        }
    }

    /// <summary>Hands the symbol's bid and ask to the charts following the symbol.</summary>
    private void QuoteToCharts()
    {
        lock (_chartLock)
        {
            foreach (var chart in _charts.Values)
                chart.UpdateQuote(_bid, _ask);
        }
    }

    /// <summary>Removes a chart; returns how many charts still follow this symbol.</summary>
    public int UnsubscribeToChartData(Guid id)
    {
        lock (_chartLock)
        {
            _charts.Remove(id);
            return _charts.Count;
        }
    }

    #endregion
}
