using System;
using CybeVio.ChartControl;
using CybeVio.Configuration;
using CybeVio.Services;

namespace DalmeTix.Tests.Chart;

public class ChartServicesTests
{
    [Fact]
    public void FpsLimiter_draws_once_per_frame_and_always_without_a_rate()
    {
        var limiter = new FpsLimiter();
        Assert.True(limiter.ShouldDraw());
        Assert.True(limiter.ShouldDraw());
        Assert.Equal(TimeSpan.MaxValue, limiter.GetFrameInterval());

        limiter.SetFps(1);
        Assert.Equal(TimeSpan.FromSeconds(1), limiter.GetFrameInterval());
        Assert.True(limiter.ShouldDraw());
        Assert.False(limiter.ShouldDraw());
        limiter.ForceNext();
        Assert.True(limiter.ShouldDraw());
    }

    [Fact]
    public void LogoCache_keeps_only_non_empty_logos()
    {
        var cache = new LogoCacheService();
        cache.Set("AAPL", new byte[] { 1, 2 });
        Assert.True(cache.TryGet("AAPL", out var data));
        Assert.Equal(new byte[] { 1, 2 }, data);

        cache.Set("AAPL", Array.Empty<byte>());
        Assert.False(cache.TryGet("AAPL", out _));

        cache.Set("MSFT", new byte[] { 3 });
        cache.Clear();
        Assert.False(cache.TryGet("MSFT", out _));
    }

    [Fact]
    public void Environment_defaults_of_a_desktop_install_turn_on_timer_drawing_and_glue_points()
    {
        // No RuntimeType setting: the install counts as WindowsTZ, which takes the desktop branch
        // and no runtime-specific label spacing.
        ConfigureEnvironments.Configure();
        Assert.Equal(1, GlobalSettings.Get(GlobalParameter.IndicatorSpacesAfterValue, 2));
        Assert.Equal(1, GlobalSettings.Get(GlobalParameter.VisibleHighLowConnectorPenWeight, 3));
        Assert.Equal(RemainingCandleTimeLocation.OnPriceAxis, GlobalSettings.Get(GlobalParameter.RemainingCandleTimeLocation, RemainingCandleTimeLocation.None));
        Assert.True(GlobalSettings.Get<bool>(GlobalParameter.IsDrawTimerBased));
        Assert.True(GlobalSettings.Get<bool>(GlobalParameter.GluePointsEnabled));
        Assert.False(GlobalSettings.Settings.ContainsKey(GlobalParameter.LabelsSeparation));
        Assert.False(GlobalSettings.Settings.ContainsKey(GlobalParameter.MasterSessionLine));
        foreach (var key in new[] { GlobalParameter.IndicatorSpacesAfterValue, GlobalParameter.VisibleHighLowConnectorPenWeight, GlobalParameter.RemainingCandleTimeLocation, GlobalParameter.IsDrawTimerBased, GlobalParameter.GluePointsEnabled })
            GlobalSettings.Settings.Remove(key);
    }
}
