/*
 * Attaches to a WPF Grid and paints its Background with one SolidColorBrush owned by the behavior,
 * whose color is picked from the ColorTheme and ColorBand pair. Changing either property runs
 * UpdateColor, which resolves the color through GetColorFromBand and writes it into that same
 * brush. Setting IsAnimated to true animates the brush toward ToColor over Duration seconds, then
 * resets IsAnimated so the next true triggers again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Xaml.Behaviors;

namespace caltaVan.UI.Level2View;

public class GridBackgroundColorBehavior : Behavior<Grid>
{
    /// <summary>
    /// Selects which of the three color sets GetColorFromBand uses; a theme outside those three
    /// falls through to DefaultColor.
    /// </summary>
    public static readonly DependencyProperty ColorThemeProperty =
        DependencyProperty.Register(nameof(ColorTheme), typeof(L2ColorTheme),
            typeof(GridBackgroundColorBehavior),
            new PropertyMetadata(OnColorThemeChanged));

    /// <summary>
    /// Picks the slot within the theme's set; its callback, OnColorRegionChanged, reruns
    /// UpdateColor just like the theme callback.
    /// </summary>
    public static readonly DependencyProperty ColorBandProperty =
        DependencyProperty.Register(nameof(ColorBand), typeof(ColorBand),
            typeof(GridBackgroundColorBehavior),
            new PropertyMetadata(OnColorRegionChanged));

    /// <summary>
    /// Defaults to false; only a change to true starts a flash, and Animate writes false back right
    /// away.
    /// </summary>
    public static readonly DependencyProperty IsAnimatedProperty =
        DependencyProperty.Register(nameof(IsAnimated), typeof(bool),
            typeof(GridBackgroundColorBehavior),
            new PropertyMetadata(false, OnIsAnimatedChanged));

    /// <summary>
    /// Target of the flash. It has no change callback, so a new value is read only when the next
    /// flash starts.
    /// </summary>
    public static readonly DependencyProperty ToColorProperty =
        DependencyProperty.Register(nameof(ToColor), typeof(Color),
            typeof(GridBackgroundColorBehavior),
            new PropertyMetadata(Colors.LightGreen));

    /// <summary>
    /// Used for the LULD band in every theme. With no change callback, a new value shows only after
    /// ColorTheme or ColorBand changes and UpdateColor runs again.
    /// </summary>
    public static readonly DependencyProperty LULDColorProperty =
        DependencyProperty.Register(nameof(LULDColor), typeof(Color),
            typeof(GridBackgroundColorBehavior),
            new PropertyMetadata(Colors.Red));

    /// <summary>
    /// Flash length in seconds, passed to TimeSpan.FromSeconds; the default 0.5 gives a half-second
    /// transition.
    /// </summary>
    public static readonly DependencyProperty DurationProperty =
        DependencyProperty.Register(nameof(Duration), typeof(double),
            typeof(GridBackgroundColorBehavior),
            new PropertyMetadata(0.5));

    // ── Properties ────────────────────────────────────────────────────────

    public bool IsAnimated
    {
        get => (bool)GetValue(IsAnimatedProperty);
        set => SetValue(IsAnimatedProperty, value);
    }

    public Color ToColor
    {
        get => (Color)GetValue(ToColorProperty);
        set => SetValue(ToColorProperty, value);
    }

    public Color LULDColor
    {
        get => (Color)GetValue(LULDColorProperty);
        set => SetValue(LULDColorProperty, value);
    }

    public double Duration
    {
        get => (double)GetValue(DurationProperty);
        set => SetValue(DurationProperty, value);
    }

    public ColorBand ColorBand
    {
        get => (ColorBand)GetValue(ColorBandProperty);
        set => SetValue(ColorBandProperty, value);
    }

    public L2ColorTheme ColorTheme
    {
        get => (L2ColorTheme)GetValue(ColorThemeProperty);
        set => SetValue(ColorThemeProperty, value);
    }

    // ── Change handlers ───────────────────────────────────────────────────

    private static void OnIsAnimatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Setting IsAnimated to true starts a flash; Animate ignores the change back to false.
        ((GridBackgroundColorBehavior)d).Animate();
    }

    private static void OnColorThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((GridBackgroundColorBehavior)d).UpdateColor();
    }

    private static void OnColorRegionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((GridBackgroundColorBehavior)d).UpdateColor();
    }

    /// <summary>
    /// Re-sets the color of the existing brush instead of assigning a new one to the panel.
    /// </summary>
    private void UpdateColor()
    {
        _brush.Color = GetColorFromBand(ColorBand);
    }

    /// <summary>
    /// Two-level lookup, theme first and then band: ColorTheme OldClassic with band Third gives
    /// SkyBlue, any theme with band LULD gives LULDColor, and an unlisted band gives DefaultColor.
    /// </summary>
    private Color GetColorFromBand(ColorBand band)
    {
        return ColorTheme switch
        {
            L2ColorTheme.NewDalmeTix => band switch
            {
                ColorBand.First => NewFirstColor,
                ColorBand.Second => NewSecondColor,
                ColorBand.Third => NewThirdColor,
                ColorBand.Fourth => NewFourthColor,
                ColorBand.Fifth => NewFifthColor,
                ColorBand.Sixth => NewSixthColor,
                ColorBand.LULD => LULDColor,
                _ => DefaultColor
            },
            L2ColorTheme.OldClassic => band switch
            {
                ColorBand.First => OldFirstColor,
                ColorBand.Second => OldSecondColor,
                ColorBand.Third => OldThirdColor,
                ColorBand.Fourth => OldFourthColor,
                ColorBand.Fifth => OldFifthColor,
                ColorBand.Sixth => OldSixthColor,
                ColorBand.LULD => LULDColor,
                _ => DefaultColor
            },
            L2ColorTheme.SterlingGreen => band switch
            {
                ColorBand.First => SterlingFirstColor,
                ColorBand.Second => SterlingSecondColor,
                ColorBand.Third => SterlingThirdColor,
                ColorBand.Fourth => SterlingFourthColor,
                ColorBand.Fifth => SterlingFifthColor,
                ColorBand.Sixth => SterlingSixthColor,
                ColorBand.LULD => LULDColor,
                _ => DefaultColor
            },
            _ => DefaultColor
        };
    }

    // ── Colors ────────────────────────────────────────────────────────────
    // ─── Darker (DEFAULT) ─────────────────────────────────────────────────────
    private Color DefaultColor { get; } = Color.FromRgb(13, 13, 13);

    // ─── New DalmeTix ─────────────────────────────────────────────────────────
    private Color NewFirstColor { get; } = Color.FromArgb(255, 150, 255, 255);
    private Color NewSecondColor { get; } = Color.FromArgb(255, 0, 240, 255);
    private Color NewThirdColor { get; } = Color.FromArgb(255, 50, 200, 255);
    private Color NewFourthColor { get; } = Color.FromArgb(255, 80, 140, 255);
    private Color NewFifthColor { get; } = Color.FromArgb(255, 80, 105, 255);
    /// <summary>
    /// Same value as DefaultColor, as in Old Classic, so the sixth band shows the dark default
    /// background.
    /// </summary>
    private Color NewSixthColor { get; } = Color.FromRgb(13, 13, 13);

    // ─── Old Classic ──────────────────────────────────────────────────────────
    private Color OldFirstColor { get; } = Colors.Yellow;
    private Color OldSecondColor { get; } = Colors.LightGreen;
    private Color OldThirdColor { get; } = Colors.SkyBlue;
    private Color OldFourthColor { get; } = Colors.IndianRed;
    private Color OldFifthColor { get; } = Colors.MediumPurple;
    private Color OldSixthColor { get; } = Color.FromRgb(13, 13, 13);

    // ─── Sterling Green ───────────────────────────────────────────────────────
    private Color SterlingFirstColor { get; } = Colors.White;
    private Color SterlingSecondColor { get; } = Colors.LightGray;
    private Color SterlingThirdColor { get; } = Colors.LightBlue;
    private Color SterlingFourthColor { get; } = Color.FromArgb(255, 120, 160, 140);
    private Color SterlingFifthColor { get; } = Color.FromArgb(255, 0, 219, 219);
    /// <summary>
    /// Same color as the fifth slot but with alpha 200, so the sixth band is partly transparent
    /// over whatever lies behind the Grid.
    /// </summary>
    private Color SterlingSixthColor { get; } = Color.FromArgb(200, 0, 219, 219);

    // ── Internals ─────────────────────────────────────────────────────────

    private readonly SolidColorBrush _brush = new SolidColorBrush();

    // ── Behavior lifecycle ────────────────────────────────────────────────

    protected override void OnAttached()
    {
        // Installs the behavior's brush once; later theme, band and flash changes only mutate this
        // brush and never touch the Grid again.
        AssociatedObject.Background = _brush;
        UpdateColor();
    }

    private void Animate()
    {
        // Writing false below raises OnIsAnimatedChanged and re-enters this method; this check
        // ends that nested call and ignores any other change to false.
        if (!IsAnimated)
            return;

        // We're starting an animation. Set back to False until we hit new volitility.
        IsAnimated = false;

        // With no From value the animation starts at the brush's current color, and HoldEnd keeps
        // ToColor showing after Duration ends.
        var animation = new ColorAnimation
        {
            To = ToColor,
            Duration = TimeSpan.FromSeconds(Duration),
            FillBehavior = FillBehavior.HoldEnd
        };

        // Starting a new animation on the same property replaces any flash still running.
        _brush.BeginAnimation(SolidColorBrush.ColorProperty, animation);
    }
}
