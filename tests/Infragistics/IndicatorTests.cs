using System;
using System.Collections.Generic;
using Infragistics.Controls.Charts;

namespace DalmeTix.Tests.Infragistics;

public class IndicatorTests
{
    public record Bar(double High, double Low, double Close, double Volume);

    // The project's indicator classes are internal to the library, so they are made by name.
    private static StrategyBasedIndicator Create(string name) =>
        (StrategyBasedIndicator)Activator.CreateInstance(
            Type.GetType($"Infragistics.Controls.Charts.{name}, Trader.Common", throwOnError: true), nonPublic: true);

    [Fact]
    public void AbsoluteVolumeOscillator_IsShortVolumeAverageLessLongOne_AndFollowsPeriodChanges()
    {
        var avo = Create("AbsoluteVolumeOscillatorIndicator");
        var periods = (IShortPeriodLongPeriod)avo;
        Assert.Equal((10, 30), (periods.ShortPeriod, periods.LongPeriod));

        periods.ShortPeriod = 2;
        periods.LongPeriod = 3;
        avo.VolumeMemberPath = nameof(Bar.Volume);
        avo.ItemsSource = new List<Bar> { new(0, 0, 0, 10), new(0, 0, 0, 20), new(0, 0, 0, 30), new(0, 0, 0, 40) };
        // short averages 10,15,25,35; long averages 10,15,20,30
        Assert.Equal(new[] { 0d, 0, 5, 5 }, avo.IndicatorValues);

        periods.LongPeriod = 4;
        Assert.Equal(new[] { 0d, 0, 5, 10 }, avo.IndicatorValues);
    }

    [Fact]
    public void AccumulationDistribution_AddsVolumeTimesMoneyFlowMultiplier_FlatBarAddsNothing()
    {
        var ad = Create("AccumulationDistributionIndicator");
        ad.HighMemberPath = nameof(Bar.High);
        ad.LowMemberPath = nameof(Bar.Low);
        ad.CloseMemberPath = nameof(Bar.Close);
        ad.VolumeMemberPath = nameof(Bar.Volume);
        ad.ItemsSource = new List<Bar>
        {
            new(10, 8, 9, 100),   // close mid-range: multiplier 0
            new(12, 10, 12, 200), // close at high: +200
            new(11, 11, 11, 50),  // high == low: +0
            new(10, 6, 7, 100),   // multiplier -0.5: -50
        };
        Assert.Equal(new[] { 0d, 200, 200, 150 }, ad.IndicatorValues);
    }
}
