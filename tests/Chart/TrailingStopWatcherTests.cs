using System;
using CybeVio.Data;
using CybeVio.Services;
using RalvoLio.FixAPI.Enums;

namespace DalmeTix.Tests.Chart;

public class TrailingStopWatcherTests
{
    private static readonly DateTime Day = new DateTime(2026, 3, 2, 10, 0, 0);

    private static ValuesSet Bars(params (double High, double Low, double Volume)[] bars)
    {
        var set = new ValuesSet();
        for (int i = 0; i < bars.Length; i++)
            set.AddBar(Day.AddMinutes(i).ToOADate(), bars[i].Low, bars[i].High, bars[i].Low, bars[i].High, bars[i].Volume);
        return set;
    }

    private static ChartTrade TrailingStop(FixSide side, decimal diff, FixPegOffsetType type, DateTime date) => new ChartTrade
    {
        OrderType = FixOrderType.TrailingStop, Status = FixOrderStatus.New, Side = side, StopPrice = 50m,
        PegDifference = diff, PegOffsetType = type, Date = date.AddSeconds(20),
    };

    [Fact]
    public void A_trailing_sell_trails_the_highest_high_of_the_bars_after_its_own()
    {
        // Bar 0 is before the order, bar 1 holds it, bar 3 has no volume, bar 4 is the last (open) bar.
        var set = Bars((200, 90, 10), (150, 95, 10), (110, 100, 10), (300, 100, 0), (400, 100, 10));
        using var service = new TrailingStopWatcherService();
        service.ValuesSet = set;

        var sell = TrailingStop(FixSide.Sell, 2m, FixPegOffsetType.Percentage, Day.AddMinutes(1));
        // An order placed before the first bar counts bar 0 too.
        var early = TrailingStop(FixSide.Sell, 2m, FixPegOffsetType.Percentage, Day.AddMinutes(-1));
        // The ticket sends its percent trail as TrailingAmountPercent.
        var ticket = TrailingStop(FixSide.Sell, 2m, FixPegOffsetType.TrailingAmountPercent, Day.AddMinutes(1));
        service.AddOrder(sell);
        service.AddOrder(early);
        service.AddOrder(ticket);
        // Only bar 2 counts: the order's bar, the zero-volume bar and the open last bar do not.
        Assert.Equal((110m * 0.98m, 200m * 0.98m, 110m * 0.98m), (sell.PriceFromCharts, early.PriceFromCharts, ticket.PriceFromCharts));

        // A new bar reaches the watcher through ValueModified.
        set.AddBar(Day.AddMinutes(5).ToOADate(), 100, 120, 100, 120, 5);
        Assert.Equal(120m * 0.98m, sell.PriceFromCharts);
        // A lower high leaves the stop where it is.
        set.AddBar(Day.AddMinutes(6).ToOADate(), 100, 115, 100, 115, 5);
        Assert.Equal(120m * 0.98m, sell.PriceFromCharts);
    }

    // The chart hands its trailing stops to its watcher (ChartModel.SetOrders); other orders are
    // not followed.
    [Fact]
    public void A_trailing_stop_handed_to_a_chart_follows_its_bars()
    {
        // Minute bars from 8 December 10:00; bar i's low is 99 + i.
        var model = ChartModelTests.ModelWithBars();
        var buy = TrailingStop(FixSide.Buy, 1.5m, FixPegOffsetType.Amount, new DateTime(2026, 12, 8, 10, 50, 0));
        var limit = TrailingStop(FixSide.Buy, 1.5m, FixPegOffsetType.Amount, new DateTime(2026, 12, 8, 10, 50, 0));
        limit.OrderType = FixOrderType.Limit;
        model.SetOrders([buy, limit]);

        // The closed bars after the order's bar 50: bar 51's low is the lowest.
        Assert.Equal(150m + 1.5m, buy.PriceFromCharts);
        Assert.Null(limit.PriceFromCharts);
    }
}
