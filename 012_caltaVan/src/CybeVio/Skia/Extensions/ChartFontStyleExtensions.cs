/*
 * Converts a chart font style flag value into the matching Skia font style, checking the
 * bold-and-italic combination before the single flags.
 */
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Skia.Extensions;

public static class ChartFontStyleExtensions
{
    public static SKFontStyle ToSKFontStyle(this ChartFontStyle chartFontStyle)
    {
        if (chartFontStyle.HasFlag(ChartFontStyle.Bold) && 
            chartFontStyle.HasFlag(ChartFontStyle.Italic))
        {
            return SKFontStyle.BoldItalic;
        }
        else if (chartFontStyle == ChartFontStyle.Bold)
        {
            return SKFontStyle.Bold;
        }
        else if (chartFontStyle == ChartFontStyle.Italic)
        {
            return SKFontStyle.Italic;
        }

        return SKFontStyle.Normal;
    }
}
