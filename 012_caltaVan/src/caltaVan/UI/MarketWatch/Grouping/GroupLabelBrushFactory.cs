/*
 * Builds frozen WPF brushes for group-row backgrounds. A preset or a style id is reduced to a
 * style kind plus two colors, and the kind-based overload picks either a two-stop linear gradient
 * or a solid fill. A style id that matches no preset, or matches the custom entry, yields a solid
 * brush of the given primary color. For a built-in id, the preset's own colors replace the ones
 * passed in.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace caltaVan.UI.MarketWatch.Grouping;

/// <summary>
/// Builds brushes for group-label row backgrounds from <see cref="GroupLabelPreset"/>.
/// </summary>
public static class GroupLabelBrushFactory
{
    public static Brush Create(GroupLabelPreset preset)
    {
        ArgumentNullException.ThrowIfNull(preset);
        return Create(preset.Kind, preset.Primary, preset.Secondary);
    }

    /// <summary>
    /// The primary and secondary arguments matter only when the id is blank, unknown or custom, and
    /// then only primary is used as a solid fill; for example, "ocean" ignores both and uses the
    /// preset's colors.
    /// </summary>
    public static Brush Create(string styleId, Color primary, Color secondary)
    {
        var preset = GroupLabelPresets.Find(styleId);

        if (preset is null || preset.IsCustom)
            return CreateSolid(primary);

        return Create(preset.Kind, preset.Primary, preset.Secondary);
    }

    public static Brush Create(GroupLabelStyleKind kind, Color primary, Color secondary)
    {
        // SoftGradient and DualTone produce the same horizontal gradient running left to right.
        // Sheen runs top to bottom from a lightened primary to secondary. Solid and any other kind
        // become a solid primary fill.
        return kind switch
        {
            GroupLabelStyleKind.SoftGradient =>
                CreateLinear(primary, secondary, new Point(0, 0.5), new Point(1, 0.5)),

            GroupLabelStyleKind.Sheen =>
                CreateLinear(
                    Lighten(primary, 0.22),
                    secondary,
                    new Point(0.5, 0),
                    new Point(0.5, 1)),

            GroupLabelStyleKind.DualTone =>
                CreateLinear(primary, secondary, new Point(0, 0.5), new Point(1, 0.5)),

            _ => CreateSolid(primary)
        };
    }

    private static SolidColorBrush CreateSolid(Color color)
    {
        var brush = new SolidColorBrush(color);
        // Frozen brushes are immutable and can be used from threads other than the one that
        // created them.
        brush.Freeze();
        return brush;
    }

    private static LinearGradientBrush CreateLinear(
        Color start,
        Color end,
        Point startPoint,
        Point endPoint)
    {
        var brush = new LinearGradientBrush
        {
            StartPoint = startPoint,
            EndPoint = endPoint,
            GradientStops = new GradientStopCollection
            {
                new GradientStop(start, 0.0),
                new GradientStop(end, 1.0)
            }
        };

        brush.Freeze();
        return brush;
    }

    /// <summary>
    /// Moves each RGB channel toward 255 by the given fraction and keeps alpha. For example, with
    /// 0.22, R=42 becomes 42 + 213*0.22 = 88.86, which is truncated to 88. The clamp keeps results
    /// within 0..255.
    /// </summary>
    private static Color Lighten(Color color, double amount)
    {
        amount = Math.Clamp(amount, 0, 1);

        return Color.FromArgb(
            color.A,
            (byte)(color.R + ((255 - color.R) * amount)),
            (byte)(color.G + ((255 - color.G) * amount)),
            (byte)(color.B + ((255 - color.B) * amount)));
    }
}
