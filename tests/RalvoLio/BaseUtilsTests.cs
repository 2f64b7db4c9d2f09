/*
 * Checks market utilities: the US session calendar's ending minutes, a windowed maximum statistic,
 * a repeating or one-shot timer event, a level 2 quote built from one maker entry, and OSI option
 * symbols written and parsed.
 */
using BaseUtils;
using BaseUtils.Algorithms;
using BaseUtils.Markets;
using BaseUtils.Options;
using RalvoLio.FixAPI.Enums;
using Sessions;

namespace DalmeTix.Tests.RalvoLio;

public class BaseUtilsTests
{
    [Fact]
    public void UsCalendarTellsHolidaysShortDaysAndNormalDays()
    {
        // The calendar gives 0 for a full holiday, a minute count for a shortened day and -1 for a
        // normal day.
        Assert.Equal(0, PartialDaysAndHolidaysUSA.GetEndingMinutes(new DateTime(2016, 7, 4)));
        Assert.Equal(775, PartialDaysAndHolidaysUSA.GetEndingMinutes(new DateTime(2016, 11, 25, 14, 30, 0)));
        Assert.Equal(0, PartialDaysAndHolidaysUSA.GetEndingMinutes(new DateTime(2010, 1, 1)));
        Assert.Equal(-1, PartialDaysAndHolidaysUSA.GetEndingMinutes(new DateTime(2016, 7, 5)));
        Assert.Equal(-1, PartialDaysAndHolidaysUSA.GetEndingMinutes(new DateTime(2018, 12, 25)));
    }

    [Fact]
    public void MaximumStatisticsReportsTheMaximumOfTheLastWindowOnceItIsFull()
    {
        var statistics = new MaximumStatistics("Latency", 3);
        statistics.Process(100);
        // With the 100 these are ten values, which fill the window without overflowing it.
        for (var i = 1; i <= 9; i++) statistics.Process(i);
        Assert.Equal(0, statistics.Value);          // window of 10 (3 is raised) not yet overflowed
        statistics.Process(10);                      // the 100 falls out of the window
        Assert.Equal(10, statistics.Value);
        Assert.Equal(0, statistics.Value);          // reading clears it
        Assert.Equal("Latency Maximum", statistics.Measure);
    }

    [Fact]
    public void HighPerformanceEventSignalsEachIntervalUntilDisposed()
    {
        var signal = new AutoResetEvent(false);
        // The interval is in ticks: 20 ms is 200,000.
        var repeating = new HighPerformanceEvent(signal, (int)TimeSpan.FromMilliseconds(20).Ticks, true);
        Assert.True(signal.WaitOne(1000));
        Assert.True(signal.WaitOne(1000));
        repeating.Dispose();
        // The pause lets any signal already in flight land, and Reset clears it, so the wait that
        // follows shows no new firing.
        Thread.Sleep(50);
        signal.Reset();
        Assert.False(signal.WaitOne(100));

        // Without auto reset nothing fires until the owner sets a trigger, and then once.
        var once = new HighPerformanceEvent(signal, (int)TimeSpan.FromMilliseconds(10).Ticks, false);
        Assert.False(signal.WaitOne(100));
        once.ResetNextTrigger();
        Assert.True(signal.WaitOne(1000));
        Assert.False(signal.WaitOne(100));
        once.Dispose();
    }

    private sealed record Maker(double BidPrice, uint BidSize, byte MMCode, double AskPrice, uint AskSize, uint MMIDAsInt, string MMID, byte Condition, byte Feed, uint SymCode) : IMaker;

    [Fact]
    public void Level2QuoteTakesBothSidesOfOneMakerEntry()
    {
        var quote = new Level2QuoteData(new Maker(10.01, 300, 7, 10.03, 200, 42, "ARCX", 1, 41, 9));
        Assert.Equal((10.01, 300u, (byte)7), (quote.Bid, quote.BidSize, quote.BidMk));
        Assert.Equal((10.03, 200u, (byte)7), (quote.Ask, quote.AskSize, quote.AskMk));
        Assert.Equal(SourceFeed.NasdaqTotalView, quote.SourceFeed);
    }

    [Fact]
    public void OsiSymbolsAreWrittenAndReadBack()
    {
        var symbol = OptionsUtils.GenerateOsiSymbol("AAPL", FixPutCall.Call, new DateTime(2026, 1, 16), 152.5m, true);
        // The root is padded to six characters, then come the six-digit expiry, C or P, and the
        // strike times 1000 in eight digits: 152.5 gives 00152500.
        Assert.Equal("AAPL  260116C00152500", symbol);
        // Parsing accepts a leading % and an unpadded root; strike 05800000 divided by 1000 is
        // 5800.
        Assert.True(OptionsUtils.ParseOsiOptionSymbol("%SPXW260320P05800000", out var root, out var putCall, out var expiry, out var strike));
        Assert.Equal(("SPXW", FixPutCall.Put, new DateTime(2026, 3, 20), 5800m), (root, putCall, expiry, strike));
        Assert.Equal("AAPL", OptionsUtils.GetUnderlying(symbol));
        // A symbol that isn't OSI comes back unchanged.
        Assert.Equal("MSFT", OptionsUtils.GetUnderlying("MSFT"));
        Assert.False(OptionsUtils.IsOSISymbol("AAPL  261316C00152500"));   // month 13
    }
}
