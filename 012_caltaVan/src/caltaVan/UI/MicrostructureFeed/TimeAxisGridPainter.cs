using System.Windows;
using System.Windows.Media;

namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Vertical time ticks on the X axis; shared by Microstructure Feed and Frozen Tape (separate DrawingVisual layers).
/// </summary>
internal static class TimeAxisGridPainter
{
    /// <summary>
    /// Up to 4 minutes of time span: dense grid (1s at ~1 min or less, 5s at ~2 min, 10s at ~4 min)
    /// instead of one line every 10s.
    /// </summary>
    private const double SubMinuteModeMaxSeconds = 240.0;

    /// <summary>Minimum horizontal distance between ticks, in pixels.</summary>
    private const double MinPixelsBetweenTicks = 8.0;

    /// <summary>
    /// Pens are frozen once and shared by every draw call, so they may be used from any render pass
    /// without per-frame allocation.
    /// </summary>
    private static readonly Pen TimeMinutePen;
    private static readonly Pen Time10MinPen;
    private static readonly Pen TimeHourPen;
    private static readonly Pen TimeSec1Pen;

    static TimeAxisGridPainter()
    {
        var minuteBrush = new SolidColorBrush(Color.FromRgb(80, 80, 80));
        minuteBrush.Freeze();
        TimeMinutePen = FreezePen(new Pen(minuteBrush, 0.7) { DashStyle = new DashStyle(new double[] { 2, 4 }, 0) });

        var tenMinBrush = new SolidColorBrush(Color.FromRgb(128, 134, 144));
        tenMinBrush.Freeze();
        Time10MinPen = FreezePen(new Pen(tenMinBrush, 0.9) { DashStyle = new DashStyle(new double[] { 3, 3 }, 0) });

        var hourBrush = new SolidColorBrush(Color.FromRgb(184, 192, 206));
        hourBrush.Freeze();
        TimeHourPen = FreezePen(new Pen(hourBrush, 1.2) { DashStyle = new DashStyle(new double[] { 4, 3 }, 0) });

        var sec1Brush = new SolidColorBrush(Color.FromRgb(66, 66, 66));
        sec1Brush.Freeze();
        TimeSec1Pen = FreezePen(new Pen(sec1Brush, 0.55) { DashStyle = new DashStyle(new double[] { 1, 3 }, 0) });
    }

    private static Pen FreezePen(Pen p)
    {
        p.Freeze();
        return p;
    }

    public static void DrawVerticalTimeTicks(
        DrawingContext dc,
        double plotLeft,
        double plotTop,
        double plotBottom,
        double plotWidth,
        double tMinTicks,
        double tRange,
        DateTime windowStart,
        DateTime windowEnd)
    {
        // A zero or negative range would divide by zero or invert the x mapping, so nothing is
        // drawn.
        if (tRange <= 0 || plotWidth <= 0)
            return;

        // The tick cadence is chosen from the wall-clock window, while x positions come from
        // tMinTicks and tRange; callers must keep the two consistent.
        double secondsVisible = (windowEnd - windowStart).TotalSeconds;
        if (secondsVisible <= 0)
            return;

        if (secondsVisible <= SubMinuteModeMaxSeconds)
        {
            DrawSubMinuteTicks(
                dc, plotLeft, plotTop, plotBottom, plotWidth, tMinTicks, tRange,
                windowStart, windowEnd, secondsVisible);
        }
        else
        {
            DrawMinuteTicks(
                dc, plotLeft, plotTop, plotBottom, plotWidth, tMinTicks, tRange,
                windowStart, windowEnd, secondsVisible);
        }
    }

    /// <summary>
    /// Zoomed-out grid: hour and half-hour marks, 10-minute marks, and a one-minute grid only when the
    /// horizontal gap between neighbors is ≥ <see cref="MinPixelsBetweenTicks"/> px (so a fit to 24/48h
    /// does not collapse into a solid wash of hairlines).
    /// </summary>
    private static void DrawMinuteTicks(
        DrawingContext dc,
        double plotLeft,
        double plotTop,
        double plotBottom,
        double plotWidth,
        double tMinTicks,
        double tRange,
        DateTime windowStart,
        DateTime windowEnd,
        double secondsVisible)
    {
        // Pixels per minute (sub-minute metrics live in DrawSubMinuteTicks; this branch is for > 4 min of history).
        double pxPerMinute = plotWidth * 60.0 / secondsVisible;

        // Example: 600 px over 30 minutes gives 20 px per minute, so minute lines are drawn; over
        // 24 hours it is about 0.42 px and only 10-minute and hour marks remain.
        bool drawFineMinutes = pxPerMinute >= MinPixelsBetweenTicks;

        var ws = new DateTime(
            windowStart.Year, windowStart.Month, windowStart.Day,
            windowStart.Hour, windowStart.Minute, 0, windowStart.Kind);
        // Rounds the start up to the first whole minute inside the window so no tick lands before
        // windowStart.
        if (ws < windowStart)
            ws = ws.AddMinutes(1);

        double plotRight = plotLeft + plotWidth;

        for (var t = ws; t <= windowEnd; t = t.AddMinutes(1))
        {
            bool isHourBoundary = t.Minute == 0;
            bool isHalfHour = t.Minute == 30;
            bool isTenMinute = (t.Minute % 10) == 0;

            Pen? pen;
            // Half-hour marks deliberately share the hour pen.
            if (isHourBoundary || isHalfHour)
                pen = TimeHourPen;
            else if (isTenMinute)
                pen = Time10MinPen;
            else
            {
                if (!drawFineMinutes)
                    continue;
                pen = TimeMinutePen;
            }

            double xPos = plotLeft + (t.Ticks - tMinTicks) / tRange * plotWidth;
            // Half a pixel of tolerance keeps lines that land exactly on the plot edges despite
            // floating-point rounding.
            if (xPos < plotLeft - 0.5 || xPos > plotRight + 0.5)
                continue;

            dc.DrawLine(pen, new Point(xPos, plotTop), new Point(xPos, plotBottom));
        }
    }

    /// <summary>
    /// Up to 4 minutes of visible span: align boundaries at second precision; 1s only at ~1m, 5s at ~2m in
    /// window, 10s at ~4m in window. If none of the 1s/5s/10s/30s cadences fits (e.g. a very small plot area),
    /// the step is the smallest cadence that still satisfies ≥ <see cref="MinPixelsBetweenTicks"/> px, not 1s.
    /// </summary>
    private static void DrawSubMinuteTicks(
        DrawingContext dc,
        double plotLeft,
        double plotTop,
        double plotBottom,
        double plotWidth,
        double tMinTicks,
        double tRange,
        DateTime windowStart,
        DateTime windowEnd,
        double secondsVisible)
    {
        // Example: 900 px over 240 s gives 3.75 px per second, so 1s and 5s fail the 8 px rule
        // while 10s and 30s pass.
        double pxPerSecond = plotWidth / secondsVisible;
        double plotRight = plotLeft + plotWidth;

        var ws = new DateTime(
            windowStart.Year, windowStart.Month, windowStart.Day,
            windowStart.Hour, windowStart.Minute, windowStart.Second, windowStart.Kind);
        if (ws < windowStart)
            ws = ws.AddSeconds(1);

        bool d30 = pxPerSecond * 30.0 >= MinPixelsBetweenTicks;
        bool d10 = pxPerSecond * 10.0 >= MinPixelsBetweenTicks;
        bool d5 = pxPerSecond * 5.0 >= MinPixelsBetweenTicks;
        bool d1 = pxPerSecond * 1.0 >= MinPixelsBetweenTicks;

        // Reached only when even 30 s spacing is under 8 px, i.e. fewer than about 0.27 px per
        // second, such as a very narrow plot.
        if (!d30 && !d10 && !d5 && !d1)
        {
            // Example: 40 px over 200 s is 0.2 px per second, so step is 40 and the cadence list
            // picks 45 s.
            int step = Math.Max(1, (int)Math.Ceiling(MinPixelsBetweenTicks / pxPerSecond));
            // Capping the step at the visible span keeps at least one candidate cadence reachable
            // for short windows.
            step = Math.Min(step, Math.Max(1, (int)secondsVisible));
            int useStep = 180;
            bool found = false;
            foreach (int c in new[] { 1, 2, 5, 10, 15, 30, 45, 60, 90, 120, 180 })
            {
                if (c >= step)
                {
                    useStep = c;
                    found = true;
                    break;
                }
            }

            // Only hit when the required step exceeds 180 s; the step is then the span itself,
            // capped at 180.
            if (!found)
                useStep = Math.Max(1, Math.Min(180, (int)secondsVisible));

            // Aligns to multiples of the step from midnight so the lines stay put as the window
            // scrolls.
            DateTime cur2 = AlignSecondsCeiling(windowStart, useStep);
            while (cur2 <= windowEnd)
            {
                double x2 = plotLeft + (cur2.Ticks - tMinTicks) / tRange * plotWidth;
                if (x2 >= plotLeft - 0.5 && x2 <= plotRight + 0.5)
                    dc.DrawLine(TimeHourPen, new Point(x2, plotTop), new Point(x2, plotBottom));

                cur2 = cur2.AddSeconds(useStep);
            }

            return;
        }

        // Small windows: finer density.
        for (var t = ws; t <= windowEnd; t = t.AddSeconds(1))
        {
            Pen? pen = PickSubMinutePen(t, pxPerSecond, d30, d10, d5, d1);
            if (pen == null)
                continue;

            double x = plotLeft + (t.Ticks - tMinTicks) / tRange * plotWidth;
            if (x < plotLeft - 0.5 || x > plotRight + 0.5)
                continue;

            dc.DrawLine(pen, new Point(x, plotTop), new Point(x, plotBottom));
        }
    }

    /// <summary>Smallest boundary on a grid of stepSeconds, counted from the start of the day of ws, that is not earlier than ws.</summary>
    private static DateTime AlignSecondsCeiling(DateTime ws, int stepSeconds)
    {
        if (stepSeconds <= 1)
        {
            var a = new DateTime(ws.Year, ws.Month, ws.Day, ws.Hour, ws.Minute, ws.Second, ws.Kind);
            return a < ws ? a.AddSeconds(1) : a;
        }

        var day = new DateTime(ws.Year, ws.Month, ws.Day, 0, 0, 0, ws.Kind);
        // Example: 10:00:07 with a 45 s step is 36007 s after midnight, k = 801, giving 10:00:45.
        double k = Math.Ceiling((ws - day).TotalSeconds / stepSeconds);
        var aligned = day.AddSeconds(k * stepSeconds);
        // Guards against rounding in the double arithmetic leaving the result just before ws.
        if (aligned < ws)
            aligned = aligned.AddSeconds(stepSeconds);
        return aligned;
    }

    private static Pen? PickSubMinutePen(
        DateTime t, double pxPerSecond, bool d30, bool d10, bool d5, bool d1)
    {
        int sec = t.Second;

        // Coarser cadences are tested first so a second on a 30 s boundary gets the heaviest pen
        // rather than a finer one.
        if (d30 && (sec % 30) == 0)
            return TimeHourPen;
        if (d10 && (sec % 10) == 0)
            return Time10MinPen;
        if (d5 && (sec % 5) == 0)
            return TimeMinutePen;
        if (d1)
            return TimeSec1Pen;

        // Null means this second is on no cadence dense enough to draw, and the caller skips it.
        return null;
    }
}
