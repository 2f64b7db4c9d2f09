/*
 * Checks the moving-average based indicators against values worked out by hand. Each test builds
 * an indicator by class name over a fixed list of bars, sets its attributes by their display
 * names, calculates, and reads one series at one bar. Bars implements IStrategy with a single
 * security whose every source type yields the same prices. The last tests cover parsing attribute
 * text and how the factory groups these indicators for its menu.
 */
using System;
using System.Linq;
using CybeVio;
using CybeVio.Attribute;
using CybeVio.Indicators;
using CybeVio.Indicators.UsingMA;
using CybeVio.Interfaces;

namespace DalmeTix.Tests.Chart;

public class MovingAverageIndicatorTests
{
    // One security whose work price and close are the bars the test gives.
    private sealed class Bars : IStrategy
    {
        private readonly double[] _values;
        public Bars(params double[] values) => _values = values;
        public int SecurityCount => 1;
        public IInternalChartValues GetSourceValues(int securityIndex, IndicatorSourceType sourceType) => new ChartValues(_values);
        public global::CybeVio.Data.ValuesSet GetValuesSet(int securityIndex) => null;
    }

    /// <summary>
    /// Loads the class by name from the assembly that holds BollingerBands, throwing if it is not
    /// there. It initializes the instance so its attributes exist, sets each named attribute
    /// according to its kind, then calculates. Single fails when a name matches no attribute or
    /// several, and an attribute of a kind not listed keeps its default.
    /// </summary>
    private static Indicator Create(string name, IStrategy bars, params (string Attribute, object Value)[] settings)
    {
        var type = typeof(BollingerBands).Assembly.GetType("CybeVio.Indicators.UsingMA." + name, true);
        var indicator = (Indicator)Activator.CreateInstance(type, bars);
        indicator.Initialize();
        foreach (var (attribute, value) in settings)
        {
            switch (indicator.Attributes.Single(a => a.Name == attribute))
            {
                case IntegerAttribute i: i.Value = (int)value; break;
                case FloatAttribute f: f.Value = (double)value; break;
                case PickEnumAttribute<MovingAverageStyle> s: s.Value = (MovingAverageStyle)value; break;
                case PickEnumAttribute<MovingAverageStyleEx> s: s.Value = (MovingAverageStyleEx)value; break;
            }
        }
        indicator.Calculate();
        return indicator;
    }

    /// <summary>
    /// Row 0 is the only security that Bars offers.
    /// </summary>
    private static double Value(Indicator indicator, string series, int bar) => indicator.GetValues(series)[0, bar];

    [Fact]
    public void BollingerBands_are_the_mean_plus_and_minus_deviations_of_the_window()
    {
        var bb = Create("BollingerBands", new Bars(1, 2, 3, 4, 6),
            ("Period", 3), ("Deviation", 2.0), ("MA Style", MovingAverageStyleEx.Simple));

        // Last window 3, 4, 6: mean 13/3, population deviation sqrt(14/9).
        double mean = 13 / 3d, sd = Math.Sqrt(14 / 9d);
        Assert.Equal(mean, Value(bb, "Mean", 4), 10);
        Assert.Equal(mean + 2 * sd, Value(bb, "Upper", 4), 10);
        Assert.Equal(mean - 2 * sd, Value(bb, "Lower", 4), 10);
        Assert.Equal(ChartBandType.Price, bb.BandType);
        // The mean series starts being valid at offset 3, the period.
        Assert.Equal(3, bb.GetValues("Mean")[0].BeginValidOffset);
    }

    [Fact]
    public void MACD_is_fast_minus_slow_average_with_trigger_and_histogram()
    {
        double[] bars = { 10, 11, 13, 12, 15 };
        var macd = Create("MACD", new Bars(bars), ("Fast Period", 2), ("Slow Period", 3), ("Trigger Line Period", 2));

        // Reference EMA seeded with the first bar and smoothed by 2/(p + 1). With p = 2 the factor
        // is 2/3, so bar 1 is 10 + 2/3 × (11 − 10) ≈ 10.667.
        static double[] Ema(double[] x, int p)
        {
            var e = new double[x.Length];
            e[0] = x[0];
            for (int i = 1; i < x.Length; i++) e[i] = e[i - 1] + 2d / (p + 1) * (x[i] - e[i - 1]);
            return e;
        }
        var fast = Ema(bars, 2);
        var slow = Ema(bars, 3);
        var line = fast.Zip(slow, (f, s) => f - s).ToArray();
        // The trigger line is a period-2 EMA of the MACD line, and the histogram is their
        // difference.
        var trigger = Ema(line, 2);

        Assert.Equal(line[4], Value(macd, "MACD", 4), 10);
        Assert.Equal(trigger[4], Value(macd, "Trigger Line", 4), 10);
        Assert.Equal(line[4] - trigger[4], Value(macd, "Histogram", 4), 10);
        Assert.Equal(ChartBandType.Secondary, macd.BandType);
        Assert.Single(macd.StaticLines);

        // Other styles wait for the longer period before any value is written; the trigger line
        // waits until its window holds MACD values only.
        var simple = Create("MACD", new Bars(bars), ("Fast Period", 2), ("Slow Period", 3), ("Trigger Line Period", 2), ("MA Style", MovingAverageStyle.Simple));
        // Bar 2 comes before the first valid offset, 3, so it holds 0.
        Assert.Equal(0, Value(simple, "MACD", 2));
        // At bar 3 the fast mean of 13 and 12 is 12.5 and the slow mean of 11, 13 and 12 is 12,
        // giving 0.5. At bar 4 it is 13.5 − 13.333 ≈ 0.167.
        double macd3 = (13 + 12) / 2d - (11 + 13 + 12) / 3d, macd4 = (12 + 15) / 2d - (13 + 12 + 15) / 3d;
        Assert.Equal(macd3, Value(simple, "MACD", 3), 10);
        Assert.Equal(3, simple.GetValues("MACD")[0].BeginValidOffset);
        // The test reads the trigger's start offset instead of fixing it, then expects its first
        // value to be the mean of the MACD at bars 3 and 4, (0.5 + 0.167) / 2 ≈ 0.333.
        int firstTrigger = simple.GetValues("Trigger Line")[0].BeginValidOffset;
        Assert.Equal((macd3 + macd4) / 2, Value(simple, "Trigger Line", firstTrigger), 10);
        Assert.Equal(firstTrigger, simple.GetValues("Histogram")[0].BeginValidOffset);
    }

    [Fact]
    public void Envelopes_time_series_and_adaptive_averages_follow_their_formulas()
    {
        var env = Create("MAEnvelopes", new Bars(10, 20, 30), ("Period", 2), ("Deviance", 0.1));
        // The mean of the last two bars is (20 + 30) / 2 = 25, and a deviance of 0.1 places the
        // bands at 25 ± 2.5.
        Assert.Equal(25, Value(env, "Mean", 2), 10);
        Assert.Equal(27.5, Value(env, "Upper", 2), 10);
        Assert.Equal(22.5, Value(env, "Lower", 2), 10);

        // The least-squares line through 1, 3, 2 is 1.5 + 0.5x, which ends at 2.5.
        var ts = Create("MATimeSeries", new Bars(1, 3, 2), ("Period", 3));
        Assert.Equal(2.5, Value(ts, "MA Time Series", 2), 10);

        // A steady rise has efficiency 1, so the step is the fast constant squared: (2/3)^2.
        var ama = Create("MAAdaptive", new Bars(1, 2, 3, 4), ("Eff. Ratio Period", 2), ("Fast Avg Period", 2), ("Slow Avg Period", 30));
        double step = Math.Pow(2 / 3d, 2);
        // Bar 2 starts from bar 1's price, 2, and moves 4/9 of the way to 3, which gives about
        // 2.444. Bar 3 then moves 4/9 of the way from there to 4, about 3.136.
        double bar2 = 2 + step * (3 - 2);
        Assert.Equal(bar2, Value(ama, "MA Adaptive", 2), 10);
        Assert.Equal(bar2 + step * (4 - bar2), Value(ama, "MA Adaptive", 3), 10);
    }

    [Fact]
    public void Triangular_average_and_price_oscillators_follow_their_formulas()
    {
        // Period 4: both passes use Round(5 / 2) = 3 bars (a half rounds up).
        var tri = Create("MATriangular", new Bars(1, 2, 4, 8, 16), ("Period", 4));
        // The first pass takes 3-bar means at bars 2 to 4: 7/3, 14/3 and 28/3. The second pass
        // averages those three, which gives 49/9.
        Assert.Equal((7 + 14 + 28) / 9d, Value(tri, "MA Triangular", 4), 10);

        // Long Period no longer than Short Period is raised to Short + 1: 2 and 2 become 2 and 3.
        double[] bars = { 10, 11, 13, 12, 15 };
        double shortMa = (12 + 15) / 2d, longMa = (13 + 12 + 15) / 3d;
        var apo = Create("AbsolutePriceOscillator", new Bars(bars), ("Short Period", 2), ("Long Period", 2));
        // With the long period raised to 3, this is the bar-4 difference 13.5 − 13.333 ≈ 0.167.
        Assert.Equal(shortMa - longMa, Value(apo, "APO", 4), 10);
        // The series begins at the raised long period, 3, not at the 2 that was set.
        Assert.Equal(3, apo.GetValues("APO")[0].BeginValidOffset);

        var ppo = Create("PercentPriceOscillator", new Bars(bars), ("Short Period", 2), ("Long Period", 3));
        // The same difference taken as a percentage of the long average: 0.167 / 13.333 × 100 =
        // 1.25.
        Assert.Equal((shortMa - longMa) / longMa * 100, Value(ppo, "PPO", 4), 10);
    }

    [Fact]
    public void Attribute_text_is_parsed_kept_in_range_and_set_per_security()
    {
        var bb = Create("BollingerBands", new Bars(1, 2, 3));
        var period = (IntegerAttribute)bb.Attributes.Single(a => a.Name == "Period");
        int changes = 0;
        period.Changed += (_, _) => changes++;

        // Text that is not a number is refused and leaves security 0 at its default of 20.
        Assert.False(period.ValueAsString(0, "twenty"));
        // "0" is accepted but brought up to the minimum, so security 1 reads back 1 while security
        // 0 stays at 20. Each security holds its own value.
        Assert.True(period.ValueAsString(1, "0"));
        Assert.Equal("1", period.ValueAsString(1));
        Assert.Equal("20", period.ValueAsString(0));
        // Only one Changed event in all, because the refused text raised none.
        Assert.Equal(1, changes);

        var style = (PickEnumAttribute<MovingAverageStyleEx>)bb.Attributes.Single(a => a.Name == "MA Style");
        Assert.True(style.ValueAsString(0, "Triangular"));
        // Enum text must name a member; a bare number is refused.
        Assert.False(style.ValueAsString(0, "7"));
    }
}

/// <summary>
/// The factory groups registered indicators by menu category. The moving-average group must hold
/// these display names, sorted without regard to case and none limited to a single instance. Asking
/// for indicators or strategies must give the same category keys as asking for indicators alone.
/// </summary>
public class IndicatorFactoryTests
{
    [Fact]
    public void Moving_average_indicators_are_offered_in_their_menu_category()
    {
        var byCategory = CybeVio.IndicatorFactory.GetRegisteredExtensiblesByCategories(ExtensibleType.Indicator);

        var names = byCategory["Moving Average Based"].Select(a => a.Name).ToList();
        Assert.Contains("Bollinger Bands", names);
        Assert.Contains("MACD", names);
        Assert.Contains("Mov Avg Envelopes", names);
        Assert.Contains("Mov Avg Time Series", names);
        Assert.Equal(names.OrderBy(n => n, StringComparer.OrdinalIgnoreCase), names);
        Assert.All(byCategory["Moving Average Based"], a => Assert.False(a.SingleInstance));
        Assert.Equal(byCategory.Keys, CybeVio.IndicatorFactory.GetRegisteredExtensiblesByCategories(ExtensibleType.IndicatorOrStrategy).Keys);
    }
}
