using System.Drawing;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.WinControl.Extensions
{
    /// <summary>
    /// Turns chart colours into GDI colours for the colour pickers, and back.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// A named profile colour is looked up in the chart's profile (black without a chart); a raw
        /// ARGB value is taken as it is.
        /// </summary>
        public static Color ToColor(this ChartColor color, ChartModel model)
        {
            if (model?.Profile != null)
                return model.Profile.GetColor(color);

            return color.IsNamed ? Color.Black : Color.FromArgb((int)color);
        }

        public static ChartColor ToChartColor(this Color color)
        {
            return (ChartColor)color.ToArgb();
        }
    }
}
