using System;
using System.Collections.Generic;
using System.Linq;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Extensions
{
    public static class ChartRectangleExtensions
    {
        /// <summary>
        /// True when the rectangles overlap or come closer than the margins: with a margin of 2, a
        /// rectangle whose top is 2 below the other's bottom no longer intersects, 1 below still does.
        /// </summary>
        public static bool IntersectsWith(this ChartRectangle chartRectangle, ChartRectangle other, int marginX, int marginY)
        {
            return other.Left < chartRectangle.Right + marginX && chartRectangle.Left - marginX < other.Right
                && other.Top < chartRectangle.Bottom + marginY && chartRectangle.Top - marginY < other.Bottom;
        }

        public static bool Contains(this ChartRectangle chartRectangle, ChartPoint point, int tolerance)
        {
            // Rejecting a negative value avoids the uint cast turning it into a huge tolerance.
            if (tolerance < 0)
                throw new ArgumentOutOfRangeException(nameof(tolerance), "Tolerance cannot be negative number.");

            return chartRectangle.Contains(point, (uint)tolerance);
        }

        /// <summary>
        /// Returns true when the point is inside, or at most tolerance units outside. A point 3
        /// units outside passes with tolerance 3 and fails with 2.
        /// </summary>
        public static bool Contains(this ChartRectangle chartRectangle, ChartPoint point, uint tolerance)
        {
            if (chartRectangle.Contains(point))
                return true;

            double distance = chartRectangle.DistanceOutside(point);

            return distance <= tolerance;
        }

        /// <summary>
        /// Meant for points outside the rectangle and assumes Top is the larger Y. Example: for X 0
        /// to 10 and Y 0 to 10, the point (13, 14) is 5 from corner (10, 10).
        /// </summary>
        private static double DistanceOutside(this ChartRectangle r, ChartPoint point)
        {
            if (r.Left <= point.X && point.X <= r.Right)
                return Math.Min(Math.Abs(point.Y - r.Top),
                    Math.Abs(r.Bottom - point.Y)); //rectangle is vertically boxed, scalar distance outside

            if (r.Bottom <= point.Y && point.Y <= r.Top)
                return Math.Min(Math.Abs(point.X - r.Right),
                    Math.Abs(r.Left - point.X)); //rectangle is horizontally boxed, scalar distance outside

            // When the point lies beside no edge, the distance is Euclidean to the nearest corner.
            var corners = new List<ChartVector>
            {
                point.Subtract(new ChartPoint(r.Left, r.Top)),
                point.Subtract(new ChartPoint(r.Left, r.Bottom)),
                point.Subtract(new ChartPoint(r.Right, r.Top)),
                point.Subtract(new ChartPoint(r.Right, r.Bottom))
            };

            return corners.Select(x => x.Length).Min();
        }
    }
}
