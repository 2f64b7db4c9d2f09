using System.Windows.Media;

namespace caltaVan.UI.Level2View;

/// <summary>
/// Owns the seven tier background/foreground pairs for the active theme.
/// The brushes are frozen so they can be shared freely across cells and rows.
/// A LULD quote (<c>Tier == -1</c>) resolves to the dedicated LULD background.
/// </summary>
internal sealed class Level2TierPalette
{
    /// <summary>
    /// Slots 0 to 5 hold the six theme tiers; slot 6 holds the LULD pair.
    /// </summary>
    private readonly SolidColorBrush[] _backgrounds = new SolidColorBrush[7];

    private readonly SolidColorBrush[] _foregrounds = new SolidColorBrush[7];

    /// <summary>
    /// Starts on NewDalmeTix with a red LULD background, so lookups work before any theme is set.
    /// </summary>
    public Level2TierPalette() => SetTheme(L2ColorTheme.NewDalmeTix, Colors.Red);

    public void SetTheme(L2ColorTheme theme) => SetTheme(theme, Colors.Red);

    public Brush GetBackground(int tierIndex) => _backgrounds[NormalizeIndex(tierIndex)];

    public Brush GetForeground(int tierIndex) => _foregrounds[NormalizeIndex(tierIndex)];

    public void SetTheme(L2ColorTheme theme, Color luldColor)
    {
        (Color Background, Color Foreground)[] pairs = theme switch
        {
            L2ColorTheme.OldClassic =>
            [
                (Colors.Yellow, Colors.Black),
                (Colors.LightGreen, Colors.Black),
                (Colors.SkyBlue, Colors.Black),
                (Colors.IndianRed, Colors.Black),
                (Colors.MediumPurple, Colors.Black),
                (Color.FromRgb(13, 13, 13), Colors.DodgerBlue)
            ],
            L2ColorTheme.SterlingGreen =>
            [
                (Colors.White, Colors.Black),
                (Colors.LightGray, Colors.Black),
                (Colors.LightBlue, Colors.Black),
                (Color.FromArgb(255, 120, 160, 140), Colors.Black),
                (Color.FromArgb(255, 0, 219, 219), Colors.Black),
                (Color.FromArgb(200, 0, 219, 219), Colors.Black)
            ],
            _ =>
            [
                (Color.FromArgb(255, 150, 255, 255), Colors.Black),
                (Color.FromArgb(255, 0, 240, 255), Colors.Black),
                (Color.FromArgb(255, 50, 200, 255), Colors.Black),
                (Color.FromArgb(255, 80, 140, 255), Colors.Black),
                (Color.FromArgb(255, 80, 105, 255), Colors.Black),
                (Color.FromRgb(13, 13, 13), Colors.White)
            ]
        };

        // Every theme list has exactly six pairs; a shorter list would throw here.
        for (var tier = 0; tier < 6; tier++)
        {
            _backgrounds[tier] = Freeze(pairs[tier].Background);
            _foregrounds[tier] = Freeze(pairs[tier].Foreground);
        }

        // The LULD foreground is always white, whatever the theme.
        _backgrounds[6] = Freeze(luldColor);
        _foregrounds[6] = Freeze(Colors.White);
    }

    /// <summary>
    /// Maps a <c>Tier</c> value to a palette slot. Negative values (the LULD sentinel)
    /// share the trailing slot; anything past the palette clamps to the last tier.
    /// </summary>
    private static int NormalizeIndex(int tierIndex)
    {
        // Any negative tier, not only -1, shows the LULD colors.
        if (tierIndex < 0) return 6;
        // Tier 9, for example, gets tier 5's colors.
        if (tierIndex > 5) return 5;

        return tierIndex;
    }

    /// <summary>
    /// Freezes for cross-thread sharing. WPF throws <see cref="System.InvalidOperationException" />
    /// on <c>Freeze</c> for an unfreezable source, so the guard is required.
    /// </summary>
    private static SolidColorBrush Freeze(Color color)
    {
        var brush = new SolidColorBrush(color);
        // A SolidColorBrush built from a plain Color can normally be frozen; the check keeps an
        // unfreezable brush from throwing.
        if (brush.CanFreeze)
        {
            brush.Freeze();
        }

        return brush;
    }
}
