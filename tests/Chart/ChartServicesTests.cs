/*
 * Checks two chart services. FpsLimiter lets every draw through until a rate is set, then allows
 * one draw per frame interval unless ForceNext lets the next one through. LogoCacheService drops
 * an entry when it is stored with an empty array, and Clear drops every entry.
 */
using System;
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
        // A second draw inside the same one-second frame is refused.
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

        // Storing an empty array removes the existing AAPL entry instead of keeping an empty logo.
        cache.Set("AAPL", Array.Empty<byte>());
        Assert.False(cache.TryGet("AAPL", out _));

        cache.Set("MSFT", new byte[] { 3 });
        cache.Clear();
        Assert.False(cache.TryGet("MSFT", out _));
    }
}
