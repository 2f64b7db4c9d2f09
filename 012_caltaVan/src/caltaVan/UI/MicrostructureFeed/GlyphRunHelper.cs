using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Creates pre-positioned <see cref="GlyphRun"/> instances for fast text rendering.
/// Uses direct character→glyph→advance mapping (no shaping) for speed.
///
/// Tabular figures: when enabled, digits and numeric punctuation share one advance,
/// so price and size glyphs don't jitter left/right as the digit count changes.
/// </summary>
internal sealed class GlyphRunHelper
{
    /// <summary>
    /// Only the second constructor sets this; the Typeface overload always leaves tabular figures
    /// off.
    /// </summary>
    private readonly GlyphTypeface _glyphTypeface;
    private readonly bool _tabularFigures;

    // Lazily resolved from the advance map: advance of the widest digit.
    private double? _tabularAdvanceEm;

    /// <summary>
    /// Passed to every GlyphRun as a float; callers update it when the window moves to a monitor
    /// with a different DPI.
    /// </summary>
    public double PixelsPerDip { get; set; }

    private readonly Dictionary<int, ushort> _glyphMap = new();
    private readonly Dictionary<int, double> _advanceMap = new();

    public GlyphRunHelper(Typeface typeface, double pixelsPerDip = 1.0)
    {
        if (!typeface.TryGetGlyphTypeface(out var glyphTypeface))
            throw new InvalidOperationException($"Cannot obtain GlyphTypeface for {typeface.FontFamily}");

        PixelsPerDip = pixelsPerDip;
        _glyphTypeface = glyphTypeface;
        BuildGlyphMaps(glyphTypeface);
    }

    public GlyphRunHelper(GlyphTypeface glyphTypeface, double pixelsPerDip = 1.0, bool tabularFigures = false)
    {
        PixelsPerDip = pixelsPerDip;
        _glyphTypeface = glyphTypeface;
        _tabularFigures = tabularFigures;
        BuildGlyphMaps(glyphTypeface);
    }

    /// <summary>
    /// Copies the font's tables into plain dictionaries once, so per-character lookups during
    /// rendering don't go back to the typeface.
    /// </summary>
    private void BuildGlyphMaps(GlyphTypeface gtf)
    {
        var charMap = gtf.CharacterToGlyphMap;
        var advanceWidths = gtf.AdvanceWidths;

        foreach (var kvp in charMap)
        {
            _glyphMap[kvp.Key] = kvp.Value;
            // Advances are stored in em units keyed by character, not glyph index; characters
            // whose glyph has no advance entry fall back to 0.6 em in GetAdvance.
            if (advanceWidths.TryGetValue(kvp.Value, out var advance))
                _advanceMap[kvp.Key] = advance;
        }

    }

    /// <summary>
    /// Creates a <see cref="GlyphRun"/> for the given text, origin, and font size.
    /// </summary>
    public GlyphRun? Create(string text, double fontSize, Point origin)
    {
        if (string.IsNullOrEmpty(text)) return null;

        var count = text.Length;
        var glyphIndices = new ushort[count];
        var advances = new double[count];

        for (int i = 0; i < count; i++)
        {
            // Works per UTF-16 code unit, so a surrogate pair becomes two lookups and two glyph
            // slots.
            var codePoint = text[i];
            // Unmapped characters draw as the font's '?' glyph, or glyph 0 if '?' is missing too,
            // but keep their own advance.
            glyphIndices[i] = _glyphMap.TryGetValue(codePoint, out var gi) ? gi
                             : _glyphMap.TryGetValue('?', out var qi) ? qi : (ushort)0;
            advances[i] = GetAdvance(codePoint, fontSize);
        }

        // Shaping inputs (offsets, cluster map, characters) are all null, so the run is exactly
        // one glyph per code unit with no kerning or ligatures.
        return new GlyphRun(
            glyphTypeface: _glyphTypeface,
            bidiLevel: 0,
            isSideways: false,
            renderingEmSize: fontSize,
            pixelsPerDip: (float)PixelsPerDip,
            glyphIndices: glyphIndices,
            baselineOrigin: origin,
            advanceWidths: advances,
            glyphOffsets: null,
            characters: null,
            deviceFontName: null,
            clusterMap: null,
            caretStops: null,
            language: null);
    }

    /// <summary>
    /// Returns the cumulative advance width in pixels for the given text at the specified font size,
    /// summing per-glyph advances without creating a GlyphRun object.
    /// </summary>
    public double MeasureWidth(string text, double fontSize)
    {
        // Uses the same GetAdvance as Create, so measured width always matches the drawn run,
        // including tabular substitution.
        if (string.IsNullOrEmpty(text)) return 0;
        double total = 0;
        for (int i = 0; i < text.Length; i++)
        {
            var codePoint = text[i];
            total += GetAdvance(codePoint, fontSize);
        }
        return total;
    }

    private double GetAdvance(int codePoint, double fontSize)
    {
        // With tabular figures, "1.5" and "8.8" at size 10 are each three advances of the widest
        // digit, e.g. 3 × 0.55 × 10 = 16.5 px.
        if (_tabularFigures && IsTabularChar(codePoint))
            return GetTabularAdvanceEm() * fontSize;

        if (!_advanceMap.TryGetValue(codePoint, out var adv)) adv = 0.6;

        return adv * fontSize;
    }

    private static bool IsTabularChar(int codePoint)
    {
        // Digits plus the symbols that appear mid-number and need the same advance
        // so the decimal point lines up with the right-hand digit column.
        return codePoint is >= '0' and <= '9'
                    or '+' or '-' or '.' or ',';
    }

    /// <summary>
    /// Cached after the first call; the glyph maps never change after construction, so the value
    /// stays valid.
    /// </summary>
    private double GetTabularAdvanceEm()
    {
        if (_tabularAdvanceEm.HasValue) return _tabularAdvanceEm.Value;

        double max = 0;
        const string digits = "0123456789";
        for (int i = 0; i < digits.Length; i++)
        {
            if (_advanceMap.TryGetValue(digits[i], out var adv) && adv > max) max = adv;
        }
        // Fallback in case the typeface maps none of the digits.
        _tabularAdvanceEm = max > 0 ? max : 0.6;
        return _tabularAdvanceEm.Value;
    }

    public double GetLineHeight(double fontSize) => _glyphTypeface.Height * fontSize;
    public double GetBaselineOffset(double fontSize) => _glyphTypeface.Baseline * fontSize;
}
