/*
 * Supplies frozen brushes and border thicknesses for the strike column, placed relative to an
 * at-the-money index. Rows before that index get a left border and the rest get a right border.
 * With no index (negative) there is no border. The background scales a fixed blue: it brightens
 * toward the at-the-money row from the put side and dims away from it on the call side.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace caltaVan.UI.OptionChain;

internal static class OptionChainStrikeColumnStyle
{
    private static readonly Color BaseStrikeBlue = Color.FromRgb(13, 81, 250);

    public static readonly Brush BorderBrush = CreateFrozenBrush(Colors.DeepSkyBlue);
    public static readonly Thickness BorderThicknessBoth = new(2, 0, 2, 0);
    public static readonly Thickness BorderThicknessLeft = new(2, 0, 0, 0);
    public static readonly Thickness BorderThicknessRight = new(0, 0, 2, 0);
    public static readonly Thickness BorderThicknessNone = new(0);
    public static readonly Brush AtmLineBrush = CreateFrozenBrush(Colors.LightGray);
    public static readonly Thickness AtmLineThickness = new(0, 2, 0, 0);

    public static Thickness GetBorderThickness(int index, int atmIndex)
    {
        if (atmIndex < 0)
        {
            return BorderThicknessNone;
        }

        if (index < atmIndex)
        {
            return BorderThicknessLeft;
        }

        return BorderThicknessRight;
    }

    public static Brush CreateBackground(int index, int atmIndex, int count)
    {
        if (count <= 0)
        {
            return CreateFrozenBrush(Color.FromArgb(0, 0, 0, 0));
        }

        decimal intensity;
        if (atmIndex < 0)
        {
            intensity = 0.45m;
        }
        else if (index >= atmIndex)
        {
            // Example: count 10, atmIndex 4, index 7 gives 3/6 = 0.5, so intensity is 0.5. The
            // at-the-money row itself gets full intensity 1.
            int callDenominator = Math.Max(1, count - atmIndex);
            decimal callPosition = (index - atmIndex) / (decimal)callDenominator;
            intensity = decimal.One - Clamp01(callPosition);
        }
        else
        {
            // Example: atmIndex 4, index 2 gives 2/4 = 0.5. Index 0 gives 0, which makes an opaque
            // black brush.
            int putDenominator = Math.Max(1, atmIndex);
            intensity = Clamp01(index / (decimal)putDenominator);
        }

        return CreateFrozenBrush(Graduate(BaseStrikeBlue, intensity));
    }

    /// <summary>
    /// Scales each RGB channel by the clamped intensity, truncating toward zero, and keeps alpha
    /// unchanged.
    /// </summary>
    private static Color Graduate(Color color, decimal intensity)
    {
        intensity = Clamp01(intensity);
        return Color.FromArgb(
            color.A,
            (byte)(color.R * intensity),
            (byte)(color.G * intensity),
            (byte)(color.B * intensity));
    }

    private static decimal Clamp01(decimal value)
    {
        if (value < decimal.Zero)
        {
            return decimal.Zero;
        }

        return value > decimal.One ? decimal.One : value;
    }

    private static SolidColorBrush CreateFrozenBrush(Color color)
    {
        var brush = new SolidColorBrush(color);
        if (brush.CanFreeze)
        {
            brush.Freeze();
        }

        return brush;
    }
}
