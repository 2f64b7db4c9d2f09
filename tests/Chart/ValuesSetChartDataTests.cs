/*
 * Feeds provider bars into a ValuesSet through its IChartData interface. The first load must
 * replace the earlier bar, store the symbol, OLE automation dates, closes and volumes, and raise
 * one recalc event. After Initialize with the regular-session mask, a second load checks that
 * bars, trades and bar updates outside the session are dropped.
 */
using System;
using BaseUtils.Interfaces;
using CybeVio.Data;
using RalvoLio.DataClient.Charts;

namespace DalmeTix.Tests.Chart;

public class ValuesSetChartDataTests
{
    private sealed class Bar : IChartBar
    {
        public DateTime DateTime { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public uint Volume { get; set; }
    }

    [Fact]
    public void Provider_bars_replace_the_set_and_recalc_the_indicators_once()
    {
        var values = new ValuesSet();
        // An earlier bar on another date, which the load must replace.
        values.AddBar(new DateTime(2020, 1, 1).ToOADate(), 1, 1, 1, 1, 1);
        int recalcs = 0;
        values.IndicatorsRecalcNeeded += (_, _) => recalcs++;

        var t0 = new DateTime(2024, 3, 4, 9, 30, 0);
        IChartData chartData = values;
        chartData.LoadData("ABC", new IChartBar[]
        {
            new Bar { DateTime = t0, Open = 10, High = 12, Low = 9, Close = 11, Volume = 100 },
            new Bar { DateTime = t0.AddMinutes(1), Open = 11, High = 13, Low = 10, Close = 12.5, Volume = 250 },
        }, null);

        Assert.Equal("ABC", values.Symbol);
        Assert.Equal(2, values.Count);
        Assert.Equal(t0.ToOADate(), values.DateValues[0]);
        Assert.Equal(12.5, values.Last);
        Assert.Equal(250, values.VolumeValues[1]);
        // One recalc for the whole load, not one per bar.
        Assert.Equal(1, recalcs);

        // All Sessions off (the chart hosts' regular-session mask): pre- and post-market bars,
        // trades and bar updates are not shown.
        values.Initialize("ABC", "", Sessions.Period.Minute, 30, 100, CybeVio.ChartControl.ChartBufferType.AllPresent, 0d, true, (int)CybeVio.ChartControl.SessionTypes.RegularOnly);
        // The four bars fall at 9:00, 9:30, 15:30 and 16:00, and the trade and update below both
        // fall at 16:30.
        chartData.LoadData("ABC", new IChartBar[]
        {
            new Bar { DateTime = t0.AddMinutes(-30), Close = 1 },
            new Bar { DateTime = t0, Close = 2 },
            new Bar { DateTime = t0.AddHours(6), Close = 3 },
            new Bar { DateTime = t0.AddHours(6.5), Close = 4 },
        }, null);
        chartData.AddTrade(t0.AddHours(7), 5, 10);
        chartData.UpdateBar(t0.AddHours(7), 30, 6, 6, 6, 6, 10);
        // Only the 9:30 and 15:30 bars remain. The 9:00 and 16:00 bars were dropped, and the 16:30
        // trade and update added nothing.
        Assert.Equal(new[] { 2d, 3d }, new[] { values.CloseValues[0], values.CloseValues[1] });
        Assert.Equal(2, values.Count);
    }
}
