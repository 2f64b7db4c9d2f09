/*
 * Fetches five-minute bars for a symbol, keeps those of one trading day, and sums them up into
 * high, low, total volume and a time range for a hover chart. GetChartAsync first checks a
 * per-symbol cache with a 60-second lifetime. It then needs a token, reads the market clock and
 * session from the session manager, sizes the request from the time elapsed since 4:00, and
 * filters the result. In pre-market it shows the previous weekday's bars. Any failure or exception
 * gives null, and only non-null results are cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils.Interfaces;

namespace caltaVan.Core.SymbolHoverPopup;

public sealed class SymbolChartData
{
    /// <summary>
    /// After filtering, the bars are ordered by ascending time.
    /// </summary>
    public System.Collections.Generic.List<IChartBar> Bars { get; init; } = new();
    public double High { get; init; }
    public double Low { get; init; }
    /// <summary>
    /// Formatted as "H:mm - H:mm" from the first and last bar, e.g. "4:00 - 9:35".
    /// </summary>
    public string DateRange { get; init; } = string.Empty;
    public double TotalVolume { get; init; }
}

/// <summary>
/// Requests 5m bars since the pre-market open, filtered to the current market trading day.
/// Pre-market: previous trading day bars (avoids empty charts before the day's bars arrive).
/// </summary>
public sealed class SymbolHoverChartProvider
{
    private const int FiveMinutesMs = 5 * 60 * 1000;
    private static readonly TimeOnly PreMarketStart = new(4, 0);
    private static readonly TimeOnly AfterHoursEnd = new(20, 0);
    private const int BarCountBuffer = 5;
    private const int MaxBarsCap = 220;
    /// <summary>
    /// 192 equals 16 hours of five-minute bars, 4:00 to 20:00.
    /// </summary>
    private const int FullDayBars = 192;

    private readonly RalvoLio.Models.Charts.ChartsService _chartsService;
    private readonly RalvoLio.DataClient.Subscriptions.ISecurityTokenProvider _tokenProvider;
    private readonly RalvoLio.DataClient.SessionManager.ISessionManagerService _sessionManagerService;
    /// <summary>
    /// Keyed by symbol with a UTC fetch time; concurrent callers that miss may both fetch, and the
    /// last write wins.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, (DateTime Fetched, SymbolChartData? Data)> _cache = new();
    private static readonly TimeSpan CacheTtl = TimeSpan.FromSeconds(60);

    public SymbolHoverChartProvider(
        RalvoLio.Models.Charts.ChartsService chartsService,
        RalvoLio.DataClient.Subscriptions.ISecurityTokenProvider tokenProvider,
        RalvoLio.DataClient.SessionManager.ISessionManagerService sessionManagerService)
    {
        _chartsService = chartsService ?? throw new ArgumentNullException(nameof(chartsService));
        _tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
        _sessionManagerService = sessionManagerService ?? throw new ArgumentNullException(nameof(sessionManagerService));
    }

    public async System.Threading.Tasks.Task<SymbolChartData?> GetChartAsync(string symbol)
    {
        if (string.IsNullOrEmpty(symbol))
            return null;

        // An entry fetched 59 s ago is returned as is; one fetched 61 s ago is fetched again.
        if (_cache.TryGetValue(symbol, out var cached) && (DateTime.UtcNow - cached.Fetched) < CacheTtl)
            return cached.Data;

        try
        {
            var jwt = _tokenProvider.Jwt;
            if (string.IsNullOrEmpty(jwt))
                return null;

            var session = _sessionManagerService.CalculateSessionTime();
            // Uses the local clock when the session is not connected or has no time yet.
            var marketNow = session.Connected && session.CurrentTime != default
                ? session.CurrentTime
                : DateTime.Now;
            var sessionType = session.CurrentSession;
            // At 9:30 market time, 330 minutes have passed since 4:00, giving 66 + 5 = 71 bars. At
            // 23:55 it would be 239 + 5 = 244, which is clamped to 220.
            var barCount = Math.Clamp(CalcBarCount(marketNow, sessionType), 1, MaxBarsCap);

            var (dataStatus, bars) = await _chartsService.GetChartData(jwt, symbol, FiveMinutesMs, barCount);

            if (dataStatus != RalvoLio.Models.Charts.ChartRequestStatus.Success || bars.Count == 0)
                return null;

            var marketDate = marketNow.Date;

            List<IChartBar> filtered;
            if (sessionType == Sessions.SessionType.PreMarket)
            {
                // Pre-market uses the previous weekday's bars, and if none match, all fetched bars
                // sorted by time.
                var prevDay = GetPreviousTradingDay(marketDate);
                filtered = bars.Where(b => b.DateTime.Date == prevDay).OrderBy(b => b.DateTime).ToList();
                if (filtered.Count == 0)
                    filtered = bars.OrderBy(b => b.DateTime).ToList();
            }
            else
            {
                // Outside pre-market only today's bars count, and none of them gives null.
                filtered = bars.Where(b => b.DateTime.Date == marketDate).OrderBy(b => b.DateTime).ToList();
                if (filtered.Count == 0)
                    return null;
            }

            // A zero High falls back to Close, and a zero Low falls back to Close and then to the
            // computed high, so zero fields do not pull the range down to zero.
            var high = filtered.Max(b => b.High > 0 ? b.High : b.Close);
            var low = filtered.Min(b => b.Low > 0 ? b.Low : (b.Close > 0 ? b.Close : high));
            var totalVol = filtered.Sum(b => b.Volume);

            // Data with no positive high and no positive open or close on any bar is treated as
            // empty.
            if (high <= 0 && filtered.All(b => b.Close <= 0 && b.Open <= 0))
                return null;

            var dateRange = filtered.Count > 0
                ? $"{filtered.First().DateTime:H:mm} - {filtered.Last().DateTime:H:mm}"
                : string.Empty;

            var result = new SymbolChartData
            {
                Bars = filtered,
                High = high,
                Low = low,
                DateRange = dateRange,
                TotalVolume = totalVol,
            };

            // Only successful results are stored, so a null result is retried on the next call.
            _cache[symbol] = (DateTime.UtcNow, result);
            return result;
        }
        catch
        {
            // Any exception is swallowed as "no chart" and is not cached.
            return null;
        }
    }

    private static int CalcBarCount(DateTime marketNow, Sessions.SessionType sessionType)
    {
        if (sessionType == Sessions.SessionType.PreMarket)
            return FullDayBars + BarCountBuffer;

        var preOpen = marketNow.Date + PreMarketStart.ToTimeSpan();
        var minutes = (marketNow - preOpen).TotalMinutes;
        // Before 4:00 market time only the buffer of 5 bars is requested.
        if (minutes <= 0)
            return BarCountBuffer;

        return (int)Math.Ceiling(minutes / 5.0) + BarCountBuffer;
    }

    private static DateTime GetPreviousTradingDay(DateTime marketDate)
    {
        // Steps back one day, then skips Saturday and Sunday, e.g. a Monday gives the previous
        // Friday.
        var d = marketDate.AddDays(-1);
        while (d.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday)
            d = d.AddDays(-1);
        return d;
    }
}
