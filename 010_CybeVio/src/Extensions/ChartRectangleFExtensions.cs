/*
 * Tests whether a chart point lies inside a floating rectangle or within a tolerance of its edge.
 * The int overload checks the tolerance and forwards to the uint overload. That overload converts
 * the point to ChartPointF and returns true at once when the point is inside. Otherwise it
 * compares the tolerance with the distance to the nearest edge or corner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Extensions
{
    public static class ChartRectangleFExtensions
    {
        public static bool Contains(this ChartRectangleF chartRectangleF, ChartPoint point, int tolerance)
        {
            // A negative tolerance is rejected before the cast, because casting it to uint would
            // wrap to a huge value and accept almost any point.
            if (tolerance < 0)
                throw new ArgumentOutOfRangeException(nameof(tolerance), "Tolerance cannot be negative number.");

            return chartRectangleF.Contains(point, (uint)tolerance);
        }

        public static bool Contains(this ChartRectangleF chartRectangleF, ChartPoint point, uint tolerance)
        {
            if (chartRectangleF.Contains((ChartPointF)point))
                return true;

            double distance = chartRectangleF.DistanceOutside((ChartPointF)point);

            return distance <= tolerance;
        }

        private static double DistanceOutside(this ChartRectangleF chartRectangleF, ChartPointF point)
        {
            // When the point's X lies within the rectangle's horizontal span, the nearest edge is
            // straight above or below, so only the vertical gap counts.
            if (chartRectangleF.Left <= point.X && point.X <= chartRectangleF.Right)
                return Math.Min(Math.Abs(point.Y - chartRectangleF.Top),
                    Math.Abs(chartRectangleF.Bottom - point.Y)); //rectangle is vertically boxed, scalar distance outside

            // Likewise, a point within the vertical span is nearest a side edge, so only the
            // horizontal gap counts.
            if (chartRectangleF.Bottom <= point.Y && point.Y <= chartRectangleF.Top)
                return Math.Min(Math.Abs(point.X - chartRectangleF.Right),
                    Math.Abs(chartRectangleF.Left - point.X)); //rectangle is horizontally boxed, scalar distance outside

            // Otherwise the point lies diagonally outside, so its offset from each of the four
            // corners is taken and the smallest Length wins.
            var corners = new List<ChartPointF>
            {
                ChartPointF.Subtract(point, new ChartSizeF(chartRectangleF.Left, chartRectangleF.Top)),
                ChartPointF.Subtract(point, new ChartSizeF(chartRectangleF.Left, chartRectangleF.Bottom)),
                ChartPointF.Subtract(point, new ChartSizeF(chartRectangleF.Right, chartRectangleF.Top)),
                ChartPointF.Subtract(point, new ChartSizeF(chartRectangleF.Right, chartRectangleF.Bottom))
            };

            return corners.Select(x => x.Length).Min();
        }
    }
}
