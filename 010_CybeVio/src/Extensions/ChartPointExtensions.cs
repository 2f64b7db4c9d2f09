/*
 * Converts between System.Drawing integer points and chart points, and gives point differences as
 * vectors and straight-line distances.
 */
using System;
using System.Drawing;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Extensions
{
    public static class ChartPointExtensions
    {
        public static ChartPoint ToChartPoint(this Point point)
        {
            return new ChartPoint(point.X, point.Y);
        }

        public static Point ToPoint(this ChartPoint chartPoint)
        {
            return new Point(chartPoint.X, chartPoint.Y);
        }

        public static ChartVector Subtract(this ChartPoint point1, ChartPoint point2)
        {
            // The vector points from point2 toward point1.
            return new ChartVector(point1.X - point2.X, point1.Y - point2.Y);
        }

        public static double Distance(this ChartPoint point, ChartPoint point2)
        {
            // The coordinates are cast to double before subtracting, so the differences and
            // squares are computed in floating point.
            return Math.Sqrt(Math.Pow((double)point.X - point2.X, 2) + Math.Pow((double)point.Y - point2.Y, 2));
        }

        public static double Distance(this ChartPoint point, int x, int y)
        {
            return Math.Sqrt(Math.Pow((double)point.X - x, 2) + Math.Pow((double)point.Y - y, 2));
        }

        /// <summary>
        /// Treats the point as the vector from the origin.
        /// </summary>
        public static ChartVector AsVector(this ChartPoint point)
        {
            return new ChartVector(point.X, point.Y);
        }
    }
}
