using System.Windows;
using System.Windows.Documents;

namespace caltaVan.Behaviors;

/// <summary>
/// Attached properties for the application's font resources. The font family and the glyph file location
/// are looked up from the application resources by key.
/// </summary>
public static class TypographyBehaviors
{
    public const string BaselGroteskBookKey = "Font.BaselGrotesk.Book";
    public const string BaselGroteskBookGlyphFileKey = BaselGroteskBookKey + ".GlyphFile";

    /// <summary>
    /// Only a change to true does anything; setting false afterwards leaves the applied font and
    /// numeral settings in place.
    /// </summary>
    public static readonly DependencyProperty MonospaceProperty = DependencyProperty.RegisterAttached(
        "Monospace",
        typeof(bool),
        typeof(TypographyBehaviors),
        new PropertyMetadata(false, OnMonospaceChanged));

    /// <summary>
    /// Cached after the first successful load, so later changes to the glyph file resource are not
    /// picked up.
    /// </summary>
    private static System.Windows.Media.GlyphTypeface _baselGroteskBookGlyphTypeface;

    public static System.Windows.Media.FontFamily BaselGroteskBook => FindResource<System.Windows.Media.FontFamily>(BaselGroteskBookKey);

    /// <summary>
    /// Normal style, weight and stretch typeface of the body font.
    /// </summary>
    public static System.Windows.Media.Typeface MonospaceTypeface => new(BaselGroteskBook, System.Windows.FontStyles.Normal, System.Windows.FontWeights.Normal, System.Windows.FontStretches.Normal);

    /// <summary>
    /// GlyphTypeface for the body font, loaded once from the absolute glyph file URI held in the resources;
    /// without that file (it ships in no part) the body font family's own glyphs stand in.
    /// </summary>
    public static System.Windows.Media.GlyphTypeface BaselGroteskBookGlyphTypeface => _baselGroteskBookGlyphTypeface ??= LoadBaselGroteskBookGlyphTypeface();

    private static System.Windows.Media.GlyphTypeface LoadBaselGroteskBookGlyphTypeface()
    {
        try
        {
            return new System.Windows.Media.GlyphTypeface(new System.Uri(FindResource<string>(BaselGroteskBookGlyphFileKey), System.UriKind.Absolute));
        }
        catch (System.IO.IOException)
        {
            return MonospaceTypeface.TryGetGlyphTypeface(out var glyphTypeface) ? glyphTypeface : null;
        }
    }

    /// <summary>
    /// Gets whether the body font with tabular lining numerals is applied to the element.
    /// </summary>
    public static bool GetMonospace(DependencyObject obj) => (bool)obj.GetValue(MonospaceProperty);

    /// <summary>
    /// When set to true, applies the body font with tabular lining numerals to the element.
    /// </summary>
    public static void SetMonospace(DependencyObject obj, bool value) => obj.SetValue(MonospaceProperty, value);

    private static void OnMonospaceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Pattern match rejects false and any non-bool value, so clearing the property never
        // restores the previous font.
        if (e.NewValue is not true) return;

        // Font family and numeral typography are set together so digits keep equal widths and
        // columns of prices line up.
        d.SetValue(TextElement.FontFamilyProperty, BaselGroteskBook);
        d.SetValue(Typography.NumeralAlignmentProperty, FontNumeralAlignment.Tabular);
        d.SetValue(Typography.NumeralStyleProperty, FontNumeralStyle.Lining);
    }

    /// <summary>
    /// Throws when the key is missing, because Application.FindResource throws rather than
    /// returning null.
    /// </summary>
    private static T FindResource<T>(object key) => (T)System.Windows.Application.Current.FindResource(key)!;
}
