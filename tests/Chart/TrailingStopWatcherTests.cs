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

    private static ChartTrade Pegged(FixSide side, decimal diff, FixPegOffsetType type, int minute) => new ChartTrade
    {
        OrderType = FixOrderType.Forex_Pegged, Status = FixOrderStatus.New, Side = side, StopPrice = 50m,
        PegDifference = diff, PegOffsetType = type, Date = Day.AddMinutes(minute).AddSeconds(20),
    };

    [Fact]
    public void A_pegged_sell_trails_the_highest_high_of_the_bars_after_its_own()
    {
        // Bar 0 is before the order, bar 1 holds it, bar 3 has no volume, bar 4 is the last (open) bar.
        var set = Bars((200, 90, 10), (150, 95, 10), (110, 100, 10), (300, 100, 0), (400, 100, 10));
        using var service = new TrailingStopWatcherService();
        service.ValuesSet = set;

        var sell = Pegged(FixSide.Sell, 2m, FixPegOffsetType.Percentage, 1);
        service.AddOrder(sell);
        // Only bar 2 counts: the order's bar, the zero-volume bar and the open last bar do not.
        Assert.Equal(110m * 0.98m, sell.PriceFromCharts);

        // A new bar reaches the watcher through ValueModified.
        set.AddBar(Day.AddMinutes(5).ToOADate(), 100, 120, 100, 120, 5);
        Assert.Equal(120m * 0.98m, sell.PriceFromCharts);
        // A lower high leaves the stop where it is.
        set.AddBar(Day.AddMinutes(6).ToOADate(), 100, 115, 100, 115, 5);
        Assert.Equal(120m * 0.98m, sell.PriceFromCharts);
    }

    [Fact]
    public void A_pegged_buy_trails_the_lowest_low_and_other_orders_are_not_followed()
    {
        var set = Bars((100, 90, 10), (100, 80, 10));
        using var service = new TrailingStopWatcherService();
        service.ValuesSet = set;

        var buy = Pegged(FixSide.Buy, 1.5m, FixPegOffsetType.Amount, 0);
        var limit = Pegged(FixSide.Buy, 1.5m, FixPegOffsetType.Amount, 0);
        limit.OrderType = FixOrderType.Limit;
        service.AddOrder(buy);
        service.AddOrder(limit);
        // No later closed bar yet: the stop starts at the order's stop price.
        Assert.Equal(50m, buy.PriceFromCharts);

        set.AddBar(Day.AddMinutes(2).ToOADate(), 75, 100, 75, 100, 10);
        // The new bar's low is taken; the order's own bar (low 80) is not.
        Assert.Equal(75m + 1.5m, buy.PriceFromCharts);
        Assert.Null(limit.PriceFromCharts);

        // A removed order is no longer moved.
        service.RemoveOrder(buy);
        set.AddBar(Day.AddMinutes(3).ToOADate(), 60, 100, 60, 100, 10);
        Assert.Equal(75m + 1.5m, buy.PriceFromCharts);
    }
}
