using System;
using System.Drawing;

namespace caltaVan;

//can not be nested in a class
public static class ColorExtensions
{
    public static Color Blend(this Color backColor, Color blendColor, double amount)
    {
        // Both colors are weighted by the same amount. With amount 0.5, this gives the average of
        // the two channels, clamped to 0..255.
        byte r = NormalizeValue(backColor.R * amount + blendColor.R * amount);
        byte g = NormalizeValue(backColor.G * amount + blendColor.G * amount);
        byte b = NormalizeValue(backColor.B * amount + blendColor.B * amount);
        return Color.FromArgb(r, g, b);
    }

    public static Color BlendEx(this Color backColor, Color blendColor, double amount)
    {
        // amount is the weight of backColor. With 0.25, the result is 25% of backColor and 75% of
        // blendColor.
        byte r = NormalizeValue(backColor.R * amount + blendColor.R * (1 - amount));
        byte g = NormalizeValue(backColor.G * amount + blendColor.G * (1 - amount));
        byte b = NormalizeValue(backColor.B * amount + blendColor.B * (1 - amount));
        return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Generates a highlight color by increasing the brightness to 70% while keeping the hue and full saturation.
    /// </summary>
    /// <param name="color">The base color.</param>
    /// <returns>A brighter highlight color.</returns>
    public static Color GenerateHighlightColor(this Color color)
    {
        // GetHue returns degrees in 0..360, so dividing by 360 maps the hue into the 0..1 range
        // that FromHSLA expects.
        return ColorExtensions.FromHSLA(color.GetHue()/360,1,0.7,1);   
    }
    
    /// <summary>
    /// Creates a hsl model method "pixel" with alpha channel
    /// <param name="H">double value where (0d  &lt;= H &lt;= 1d) </param>
    /// <param name="S">double value where (0d  &lt;= S &lt;= 1d) </param>
    /// <param name="L">double value where (0d  &lt;= L &lt;= 1d) </param>
    /// <param name="A">double value where (0d  &lt;= A &lt;= 1d) </param>
    /// </summary>
    public static Color FromHSLA(double H, double S, double L, double A)
    {
        double r = L, g = L, b = L;
        
        if (A > 1d)
            A = 1d;

        double v;
        // v is the largest channel value. With L=0.7 and S=1, v = 0.7 + 1 - 0.7 = 1.0.
        v = (L <= 0.5) ? (L * (1.0 + S)) : (L + S - L * S);
        if (v > 0)
        {
            double m;
            double sv;

            m = L + L - v;
            sv = (v - m) / v;
            // Scales the hue to 0..6 so its integer part picks one of six 60-degree sectors. H=1
            // gives sextant 6, which no case matches, so the result stays the gray (L, L, L).
            H *= 6.0;
            int sextant = (int)H;
            double fract = H - sextant;
            double vsf = v * sv * fract;
            double mid1 = m + vsf;
            double mid2 = v - vsf;
            switch (sextant)
            {
                case 0: r = v; g = mid1; b = m; break;
                case 1: r = mid2; g = v; b = m; break;
                case 2: r = m; g = v; b = mid1; break;
                case 3: r = m; g = mid2; b = v; break;
                case 4: r = mid1; g = m; b = v; break;
                case 5: r = v; g = m; b = mid2; break;
            }
        }

        // Convert.ToByte rounds to the nearest value and throws OverflowException for results
        // outside 0..255, so inputs must stay within 0..1.
        return Color.FromArgb
        (
            Convert.ToByte(r * 255.0d),
            Convert.ToByte(g * 255.0d),
            Convert.ToByte(b * 255.0d)
        );
    }

    public static Color StripAlpha(this Color color)
    {
        return Color.FromArgb(255, color);//force Alpha Value to 255
    }

    public static Color AlphaBlend(this Color color, byte alphaLevel)
    {
        if (color.IsEmpty) return color;
        if (alphaLevel == 0x00) return Color.FromArgb(0, color);
        if (alphaLevel == 0xFF || color.A == 0x00) return color;
        if (color.A == 0xFF) return Color.FromArgb(alphaLevel, color);

        // Scales the existing alpha by the given level. For example, A=128 with level 128 gives
        // 128 * 0.502, which truncates to 64.
        return Color.FromArgb(Math.Min(0xFF, Math.Max(0x00, (int)(color.A * (alphaLevel / 255d)))), color);
    }
    
    
    private static byte NormalizeValue(double value)
    {
        // The cast truncates rather than rounds, so 200.9 becomes 200.
        return (byte)(value < 0 ? 0 : (value > 255 ? 255 : value));
    }
}
