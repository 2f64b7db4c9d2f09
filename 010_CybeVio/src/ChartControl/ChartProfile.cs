/*
 * Keeps one default colour for each named chart colour and resolves chart colour values to drawing
 * colours through that table. Opaque ARGB values are negative as ints, so they stay outside the
 * named range and pass straight to Color.FromArgb.
 */
using System.Collections.Generic;
using System.Drawing;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// The chart's colour profile: resolves the named chart colours; raw ARGB chart colours pass
    /// through as they are. TimesChanged counts changes so canvases know when to drop cached colours.
    /// </summary>
    public partial class ChartProfile
    {
        /// <summary>
        /// The overlay default is SteelBlue at alpha 64 of 255, so it tints what lies under it
        /// instead of covering it.
        /// </summary>
        private readonly Dictionary<ChartColor, Color> _colors = new Dictionary<ChartColor, Color>
        {
            { ChartColor.ChartBackground, Color.White },
            { ChartColor.ChartText, Color.Black },
            { ChartColor.ChartAxisText, Color.Black },
            { ChartColor.ChartTextOverlay, Color.DimGray },
            { ChartColor.ChartCopyrightText, Color.Gray },
            { ChartColor.ChartCursor, Color.DarkGray },
            { ChartColor.ChartMajorGridLines, Color.LightGray },
            { ChartColor.ChartMinorGridLines, Color.Gainsboro },
            { ChartColor.ChartAfterHoursBackground, Color.WhiteSmoke },
            { ChartColor.ChartOverlay, Color.FromArgb(64, Color.SteelBlue) },
            { ChartColor.ChartPivotLines, Color.SteelBlue },
            { ChartColor.ChartUpBar, Color.Green },
            { ChartColor.ChartDownBar, Color.Red },
            { ChartColor.CandleUp, Color.Green },
            { ChartColor.CandleDown, Color.Red },
            { ChartColor.CandleOutline, Color.Black },
        };

        public string Name { get; set; } = "Default";

        /// <summary>
        /// Only this class can change the count; readers compare it with a value they kept earlier.
        /// </summary>
        public ulong TimesChanged { get; private set; }

        public Color GetColor(ChartColor color)
        {
            // A named colour with an entry in the table wins over any other rule.
            if (_colors.TryGetValue(color, out Color named))
                return named;

            // A named colour with no entry comes out black; any other value is read as ARGB, so
            // (ChartColor)unchecked((int)0xFF0000FF) resolves to opaque blue.
            return color.IsNamed ? Color.Black : Color.FromArgb((int)color);
        }
    }
}
