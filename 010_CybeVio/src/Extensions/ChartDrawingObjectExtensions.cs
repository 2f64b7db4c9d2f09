/*
 * Lengthens an infinity-line drawing when its two pivots are less than one bar period apart in
 * time, so the line's slope is measured over a longer span. The owner chart supplies the period
 * length, and its bottom axis steps the new date.
 */
using System;
using CybeVio.ChartControl;

namespace CybeVio.Extensions
{
    public static class ChartDrawingObjectExtensions
    {
        public static void CalculateAxisPointForInfinityLine(this ChartDrawingObject chartDrawingObject, AxisPoint point0, ref AxisPoint point1, int pivotIndex, int stickInterval = 10)
        {
            double deltaX = point1.X - point0.X;

            // Pivots with the same X have no slope to extend, so the point is left as it is.
            if (deltaX == 0)
                return;

            double periodDays = chartDrawingObject.Owner.GetIntervalAsTimeSpan().TotalDays;
            if (Math.Abs(deltaX) < periodDays)
            {
                // A negative stickInterval makes periodDays zero, so newY then equals point0.Y.
                periodDays *= Math.Max(0, stickInterval);
                double deltaY = point1.Y - point0.Y;
                // Example: with a 1-day period, stickInterval 10, deltaX 0.5 and deltaY 1, newY is
                // point0.Y + 20.
                double newY = point0.Y + deltaY / Math.Abs(deltaX) * periodDays;
                // The new X lies stickInterval bars from point0, in the direction point1 was
                // placed, as counted by the bottom axis.
                double newX = chartDrawingObject.Owner.BottomAxis.CalcDateFromPeriods(point0.X, stickInterval * (deltaX >= 0 ? 1 : -1));
                point1 = new AxisPoint(newX, newY);
                // The adjusted point goes back into the drawing as well as into the ref argument.
                chartDrawingObject.SetPivot(pivotIndex, point1, true);
            }
        }
    }
}
