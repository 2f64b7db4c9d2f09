using System;
using System.Drawing.Drawing2D;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.WinControl.ChartRenderer.Winforms
{
    /// <summary>
    /// Builds the outline of a rectangle with rounded corners; the caller disposes the path.
    /// </summary>
    public static class RoundedRectangle
    {
        public static GraphicsPath Create(ChartRectangle rect, int radius)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        public static GraphicsPath Create(int x, int y, int width, int height, int radius)
        {
            var path = new GraphicsPath();
            // The corner arcs cannot be wider than the rectangle itself.
            int diameter = Math.Min(2 * Math.Max(radius, 0), Math.Min(width, height));
            if (diameter <= 0)
            {
                path.AddRectangle(new System.Drawing.Rectangle(x, y, width, height));
                return path;
            }

            path.AddArc(x, y, diameter, diameter, 180, 90);
            path.AddArc(x + width - diameter, y, diameter, diameter, 270, 90);
            path.AddArc(x + width - diameter, y + height - diameter, diameter, diameter, 0, 90);
            path.AddArc(x, y + height - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
