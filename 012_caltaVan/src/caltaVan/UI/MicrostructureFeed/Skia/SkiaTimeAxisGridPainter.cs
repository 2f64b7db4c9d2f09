/*
 * Draws dashed vertical grid lines across a plot for a time window, mapping each tick's
 * DateTime.Ticks to x through tMinTicks and tRange. DrawVerticalTimeTicks chooses a mode from the
 * visible span. Spans over 240 s get one line per minute, classed as hour or half-hour,
 * ten-minute, or plain minute. Shorter spans get one line per second, classed by 30, 10, 5 and 1
 * s; when even 30 s spacing would fall under 8 px, a sparse fallback uses a single aligned cadence
 * instead. Both modes share four static dashed paints, so the second classes reuse the minute-mode
 * paints.
 */
using SkiaSharp;
using System;

namespace caltaVan.UI.MicrostructureFeed.Skia;

/// <summary>Vertical grid lines on the shared time axis — minute mode vs sub-minute mode.</summary>
internal static
    class SkiaTimeAxisGridPainter
{
    // Below this seconds-visible threshold the grid switches to sub-minute
    // mode. 4 minutes (240 s).
    private const double SubMinuteModeMaxSeconds =
        240.0;

    // Density guard: minimum pixel spacing
    // between ticks.
    private const double MinPixelsBetweenTicks =
        8.0;

    /// <summary>
    /// Faintest minute-mode paint: used for plain minutes and, in sub-minute mode, for 5-second
    /// marks.
    /// </summary>
    private static readonly SKPaint TimeMinutePaint;

    /// <summary>
    /// Used for ten-minute marks and, in sub-minute mode, for 10-second marks.
    /// </summary>
    private static readonly SKPaint Time10MinPaint;

    /// <summary>
    /// Most prominent paint: used for hours and half-hours, for 30-second marks, and for every line
    /// in the sparse fallback.
    /// </summary>
    private static readonly SKPaint TimeHourPaint;

    /// <summary>
    /// Used only in sub-minute mode, for seconds that fall on no coarser class.
    /// </summary>
    private static readonly SKPaint TimeSec1Paint;

    /// <summary>
    /// Builds the four paints once; they are static and shared by every call, so they must not be
    /// mutated or disposed per draw.
    /// </summary>
    static SkiaTimeAxisGridPainter()
    {
        TimeMinutePaint =
            MakeDash(
                new SKColor(
                    80,
                    80,
                    80),
                0.7f,
                new[]
                {
                    2f,
                    4f
                });
        Time10MinPaint =
            MakeDash(
                new SKColor(
                    128,
                    134,
                    144),
                0.9f,
                new[]
                {
                    3f,
                    3f
                });
        TimeHourPaint =
            MakeDash(
                new SKColor(
                    184,
                    192,
                    206),
                1.2f,
                new[]
                {
                    4f,
                    3f
                });
        TimeSec1Paint =
            MakeDash(
                new SKColor(
                    66,
                    66,
                    66),
                0.55f,
                new[]
                {
                    1f,
                    3f
                });
    }

    /// <summary>
    /// The intervals array alternates on and off dash lengths with phase 0. For example, {2, 4}
    /// draws 2 units and then skips 4.
    /// </summary>
    private static SKPaint
        MakeDash(
            SKColor color,
            float strokeWidth,
            float[] intervals)
    {
        return new SKPaint
        {
            Color = color,
            StrokeWidth =
                strokeWidth,
            IsStroke = true,
            Style =
                SKPaintStyle.Stroke,
            IsAntialias = true,
            PathEffect =
                SKPathEffect
                    .CreateDash(
                        intervals,
                        0f)
        };
    }

    /// <summary>
    /// The mode comes from windowEnd minus windowStart, while the x position comes from tMinTicks
    /// and tRange in ticks: x = plotLeft + (t.Ticks - tMinTicks) / tRange * plotWidth. The two
    /// inputs are independent, and any line outside the plot by more than 0.5 px is skipped.
    /// </summary>
    public static void
        DrawVerticalTimeTicks(
            SKCanvas canvas,
            double plotLeft,
            double plotTop,
            double plotBottom,
            double plotWidth,
            double tMinTicks,
            double tRange,
            DateTime windowStart,
            DateTime windowEnd)
    {
        // These guards prevent division by zero in the x mapping.
        if (tRange <= 0.0 ||
            plotWidth <= 0.0)
            return;

        double secondsVisible =
            (windowEnd -
             windowStart)
            .TotalSeconds;
        // A window whose end is at or before its start draws nothing.
        if (secondsVisible <=
            0.0)
            return;

        // Sub-minute drill-down mode at or below the 4-minute threshold.

        if (secondsVisible <=
            SubMinuteModeMaxSeconds)
        {
            // A span of exactly 240 s also takes the sub-minute path.
            DrawSubMinuteTicks(
                canvas,
                plotLeft,
                plotTop,
                plotBottom,
                plotWidth,
                tMinTicks,
                tRange,
                windowStart,
                windowEnd,
                secondsVisible);
            return;
        }

        DrawMinuteTicks(
            canvas,
            plotLeft,
            plotTop,
            plotBottom,
            plotWidth,
            tMinTicks,
            tRange,
            windowStart,
            windowEnd,
            secondsVisible);
    }

    private static void
        DrawMinuteTicks(
            SKCanvas canvas,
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
        // Compares pixels per minute with the floor. Example: 600 px over 2 h (7200 s) gives 5 px,
        // so plain minute lines are dropped, but ten-minute, half-hour and hour lines still draw
        // whatever the density.
        bool
            drawMinuteTicks =
                plotWidth * 60.0 /
                secondsVisible >=
                MinPixelsBetweenTicks;

        // Truncates to the minute and keeps Kind; a start with seconds moves up one minute.
        // Example: 10:03:20 becomes 10:03:00, which is before the start, so the loop begins at
        // 10:04:00.
        DateTime firstMinute =
            new DateTime(
                windowStart.Year,
                windowStart.Month,
                windowStart.Day,
                windowStart.Hour,
                windowStart.Minute,
                0,
                windowStart.Kind);
        if (firstMinute <
            windowStart)
            firstMinute =
                firstMinute
                    .AddMinutes(
                        1.0);

        double plotRight =
            plotLeft +
            plotWidth;
        // The loop includes windowEnd itself.
        for (DateTime
             t =
                 firstMinute;
             t <=
             windowEnd;
             t =
                 t.AddMinutes(
                     1.0))
        {
            bool isHour =
                t.Minute == 0;
            bool isHalf =
                t.Minute ==
                30;
            bool isTenMinute =
                t.Minute % 10 ==
                0;

            SKPaint paint;
            // Hour and half-hour are tested first, so minute 30 (also a multiple of 10) gets the
            // hour paint. The trailing else belongs to the inner if: plain minutes are skipped
            // when too dense and get the minute paint otherwise.
            if (isHour |
                isHalf)
                paint =
                    TimeHourPaint;
            else if (
                isTenMinute)
                paint =
                    Time10MinPaint;
            else
                if (!drawMinuteTicks)
                continue;
            else
                paint =
                    TimeMinutePaint;

            float xPx =
                (float)
                ((plotLeft +
                  ((t.Ticks -
                    tMinTicks) /
                   tRange *
                   plotWidth)));
            // The 0.5 px tolerance keeps a line that lands exactly on a plot edge.
            if (xPx <
                plotLeft -
                0.5 ||
                xPx >
                plotRight +
                0.5)
                continue;
            canvas.DrawLine(
                xPx,
                (float)
                plotTop,
                xPx,
                (float)
                plotBottom,
                paint);
        }
    }

    // Sub-minute mode. Each second gets the most prominent of the
    // 30 s / 10 s / 5 s / 1 s line classes whose spacing satisfies the
    // MinPixelsBetweenTicks floor. When even 30-second ticking underflows
    // the floor, fall back to a single sparse cadence so the axis still reads.

    private static void DrawSubMinuteTicks(
        SKCanvas canvas,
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
        // All four density flags below derive from this rate.
        double pixelsPerSecond =
            plotWidth /
            secondsVisible;

        double plotRight =
            plotLeft + plotWidth;

        // First whole second at or after windowStart.

        DateTime firstSecond =
            new DateTime(
                windowStart.Year,
                windowStart.Month,
                windowStart.Day,
                windowStart.Hour,
                windowStart.Minute,
                windowStart.Second,
                windowStart.Kind);
        // Rounds up to a whole second in the same way minute mode rounds up to a minute.
        if (firstSecond <
            windowStart)
            firstSecond =
                firstSecond
                    .AddSeconds(
                        1.0);

        // The flags switch on from coarse to fine. Example: 400 px over 240 s is 1.667 px/s,
        // giving 50, 16.7 and 8.33 px at 30, 10 and 5 s, which are all enabled, and 1.667 px at 1
        // s, which is not. So only multiples of 5 s get lines.
        bool
            drawSecondTicksAt30s =
                pixelsPerSecond *
                30.0 >=
                MinPixelsBetweenTicks;
        bool
            drawSecondTicksAt10s =
                pixelsPerSecond *
                10.0 >=
                MinPixelsBetweenTicks;
        bool
            drawSecondTicksAt5s =
                pixelsPerSecond *
                5.0 >=
                MinPixelsBetweenTicks;
        bool
            drawSecondTicksAt1s =
                pixelsPerSecond *
                1.0 >=
                MinPixelsBetweenTicks;

        // This is reached only when 30 s spacing is under 8 px, i.e. below about 0.267 px/s.
        if (!(drawSecondTicksAt30s |
              drawSecondTicksAt10s |
              drawSecondTicksAt5s |
              drawSecondTicksAt1s))
        {
            // Even the 30-second cadence underflows the
            // floor. Pick the smallest cadence that keeps
            // ticks at least MinPixelsBetweenTicks apart.

            int safeStep =
                System.Math.Max(
                    1,
                    (int)System.Math
                        .Ceiling(
                            MinPixelsBetweenTicks /
                            pixelsPerSecond));
            // Caps the step at the visible span, so a short window still gets at least one cadence
            // slot.
            safeStep =
                System.Math.Min(
                    safeStep,
                    System.Math.Max(
                        1,
                        (int)
                        secondsVisible));
            // Takes the first cadence at or above safeStep. Example: 60 px over 240 s is 0.25
            // px/s, so safeStep is ceil(8/0.25) = 32 and the pick is 45.
            int pickedStep = 180;
            bool matched = false;
            int[]
                cadences =
                {
                    1,
                    2,
                    5,
                    10,
                    15,
                    30,
                    45,
                    60,
                    90,
                    120,
                    180
                };
            foreach (int candidate
                     in
                     cadences)
            {
                if (candidate >=
                    safeStep)
                {
                    pickedStep =
                        candidate;
                    matched = true;
                    break;
                }
            }

            // No match means safeStep exceeded 180, which the cap allows only when secondsVisible
            // is also over 180, so the result here is 180. Example: 5 px over 240 s gives safeStep
            // 240 and therefore a 180 s step.
            if (!matched)
                pickedStep =
                    System.Math
                        .Max(
                            1,
                            System.Math
                                .Min(
                                    180,
                                    (int)
                                    secondsVisible));

            // Alignment is counted from midnight, not from the minute, so a 45 s step from
            // 10:03:20 lands at 10:03:45 and then 10:04:30.
            DateTime
                alignedFirst =
                    AlignSecondsCeiling(
                        windowStart,
                        pickedStep);
            for (DateTime
                 t =
                     alignedFirst;
                 t <=
                 windowEnd;
                 t =
                     t.AddSeconds(
                         pickedStep))
            {
                float xPx =
                    (float)
                    ((plotLeft +
                      ((t.Ticks - tMinTicks) /
                       tRange *
                       plotWidth)));
                if (xPx <
                    plotLeft -
                    0.5 ||
                    xPx >
                    plotRight +
                    0.5)
                    continue;
                // Every sparse line uses the hour paint, because only one class is drawn.
                canvas.DrawLine(
                    xPx,
                    (float)
                    plotTop,
                    xPx,
                    (float)
                    plotBottom,
                    TimeHourPaint);
            }

            // Returning here keeps the per-second loop below from also drawing.
            return;
        }

        // Normal sub-minute painter.
        for (DateTime
             t =
                 firstSecond;
             t <=
             windowEnd;
             t =
                 t.AddSeconds(
                     1.0))
        {
            // Steps through every whole second; seconds that match no enabled class get null and
            // are skipped.
            SKPaint paint =
                PickSubMinutePaint(
                    t,
                    drawSecondTicksAt30s,
                    drawSecondTicksAt10s,
                    drawSecondTicksAt5s,
                    drawSecondTicksAt1s);
            if (paint == null)
                continue;

            float xPx =
                (float)
                ((plotLeft +
                  ((t.Ticks - tMinTicks) /
                   tRange *
                   plotWidth)));
            if (xPx <
                plotLeft -
                0.5 ||
                xPx >
                plotRight +
                0.5)
                continue;
            canvas.DrawLine(
                xPx,
                (float)
                plotTop,
                xPx,
                (float)
                plotBottom,
                paint);
        }
    }

    // Align a DateTime up to the next multiple of <paramref name="stepSeconds" />
    // measured from midnight in the window's
    // existing DateTime.Kind. Used by the sparse
    // sub-minute fallback so the sparse cadence
    // lands on round-second boundaries.
    private static DateTime
        AlignSecondsCeiling(
            DateTime ws,
            int
                stepSeconds)
    {
        // A step of 1 or less only rounds up to the next whole second.
        if (stepSeconds <=
            1)
        {
            DateTime floorLevel =
                new DateTime(
                    ws.Year,
                    ws.Month,
                    ws.Day,
                    ws.Hour,
                    ws.Minute,
                    ws.Second,
                    ws.Kind);
            if (!(floorLevel <
                  ws))
                return floorLevel;
            return floorLevel.AddSeconds(
                1.0);
        }

        DateTime
            dayStart =
                new DateTime(
                    ws.Year,
                    ws.Month,
                    ws.Day,
                    0,
                    0,
                    0,
                    ws.Kind);
        double
            totalSeconds =
                (ws -
                 dayStart)
                .TotalSeconds;
        // Example: 10:03:20 is 36200 s after midnight; with step 45, 36200 / 45 = 804.44, which
        // ceils to 805, and 805 × 45 = 36225 s, which is 10:03:45.
        double
            stepsTotal =
                System.Math.Ceiling(
                    totalSeconds /
                    stepSeconds);
        DateTime
            candidate =
                dayStart.AddSeconds(
                    stepsTotal *
                    stepSeconds);
        // If the computed instant still falls before ws, it moves one more step, so the result is
        // never earlier than ws.
        if (candidate <
            ws)
            candidate =
                candidate.AddSeconds(
                    stepSeconds);
        return candidate;
    }

    // Picks the most prominent enabled line class
    // for the given second, or null when none applies.

    private static SKPaint
        PickSubMinutePaint(
            DateTime
                t,
            bool
                drawSecondTicksAt30s,
            bool
                drawSecondTicksAt10s,
            bool
                drawSecondTicksAt5s,
            bool
                drawSecondTicksAt1s)
    {
        int second =
            t.Second;
        // Checks run from coarse to fine, so seconds 0 and 30 get the 30-second paint rather than
        // the 10-second or 5-second one.
        if (drawSecondTicksAt30s &&
            second %
            30 ==
            0)
            return
                TimeHourPaint;
        if (drawSecondTicksAt10s &&
            second %
            10 ==
            0)
            return
                Time10MinPaint;
        if (drawSecondTicksAt5s &&
            second %
            5 ==
            0)
            return
                TimeMinutePaint;
        // Once the 1 s flag is on, every second that reaches this line gets a line.
        if (drawSecondTicksAt1s)
            return
                TimeSec1Paint;
        // Null is returned when no enabled class fits, e.g. second 7 when density allows only 5 s
        // marks.
        return
            null;
    }
}
