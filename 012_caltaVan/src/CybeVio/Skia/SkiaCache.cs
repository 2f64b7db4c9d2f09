/*
 * Holds process-wide SkiaSharp drawing resources for the chart: typefaces loaded from embedded
 * font resources, one FontItem per FontItemType, and per-thread caches of stroke and fill paints
 * keyed by their settings. The static constructor registers the embedded typefaces first and then
 * installs the five default fonts. Each FontItem builds its SKFont only on first access, finding a
 * registered typeface by name prefix or else asking the system for a family by name. Color helpers
 * derive inverted, grayscale and black-or-white variants. Callers reach fonts and paints through
 * the Default instance, whose methods read this shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BaseUtils;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Skia.Extensions;
using SkiaSharp;

namespace CybeVio.Skia;

public class SkiaCache
{
    /// <summary>
    /// Keyed by the name given at registration; AddTypeface uses Dictionary.Add, so registering the
    /// same name twice throws ArgumentException.
    /// </summary>
    private static readonly Dictionary<string, SKTypeface> _typefaces = new();

    static SkiaCache()
    {
        RegisterEmbeddedTypefaces();

        // Base point size for every default font except symbol text, which uses 48; CreateFont
        // adds the FontManager size compensation on top of it.
        int fontSize = 11;


        UpdateFonts(new FontItem(FontItemType.ChartText,
                FontManager.Default.ChartDefaultFont,
                fontSize, ChartFontStyle.Normal),
            new FontItem(FontItemType.DateTimeText,
                FontManager.Default.ChartDefaultFont,
                fontSize, ChartFontStyle.Normal),
            new FontItem(FontItemType.AxisText,
                "Mono",
                fontSize, ChartFontStyle.Normal),
            new FontItem(FontItemType.SymbolText,
                FontManager.Default.ChartDefaultFont,
                48, ChartFontStyle.Bold | ChartFontStyle.Italic),
            new FontItem(FontItemType.BoldText,
                FontManager.Default.ChartDefaultFont,
                fontSize, ChartFontStyle.Bold));
    }

    private static void RegisterEmbeddedTypefaces()
    {
        RegisterEmbeddedTypeface("CybeVio.EmbeddedResource.Basel-Grotesk-Book.otf", "BaselGroteskBook");
        // The axis font in the static constructor asks for "Mono", so CreateFont finds this
        // typeface through its prefix lookup.
        RegisterEmbeddedTypeface("CybeVio.EmbeddedResource.Basel-Collection-Mono-Classic-and-Grotesk-Variable.otf", "Mono");
    }

    private static void RegisterEmbeddedTypeface(string resourceName, string fontName)
    {
        using Stream? stream = typeof(ChartAxis).Assembly.GetManifestResourceStream(resourceName);

        if (stream == null)
        {
            // A font that does not ship is not registered: CreateFont then takes the system
            // typeface of the same name through SKTypeface.FromFamilyName.
            Logging.Log("SkiaCache", "Font resource not found: " + resourceName);
            return;
        }

        // A resource that is present but cannot be read as a font is treated as a hard failure,
        // unlike a missing resource, which is only logged.
        SKTypeface typeface = SKTypeface.FromStream(stream)
            ?? throw new InvalidOperationException("Failed to load SKTypeface from " + resourceName);
        AddTypeface(fontName, typeface);
    }

    /// <summary>
    /// Mirrors Fonts in insertion order; UpdateFonts overwrites an entry in place, so a replaced
    /// type keeps its position.
    /// </summary>
    private static List<FontItem> ChartFonts = new();

    public static readonly Dictionary<FontItemType, FontItem> Fonts = new();

    [Obsolete("use FontManager")] public static float FontSizeCompensation = 3.3f;

    public static void UpdateFonts(params FontItem[] chartFonts)
    {
        foreach (FontItem chartFont in chartFonts)
        {
            // Replaces the entry for the same type; the old FontItem is not disposed here, nor when
            // it is collected, as a renderer may still use the font it handed out.
            if (Fonts.TryGetValue(chartFont.FontItemType, out var replaced))
                GC.SuppressFinalize(replaced);
            Fonts[chartFont.FontItemType] = chartFont;

            var index = ChartFonts.FindIndex(x => x.FontItemType == chartFont.FontItemType);
            if (index > -1)
            {
                ChartFonts[index] = chartFont;
            }
            else
            {
                ChartFonts.Add(chartFont);
            }
        }
    }

    /// <summary>
    /// ThreadStatic fields are not initialised per thread, so each thread creates its own
    /// dictionary on first use in GetPen; a paint is therefore only handed out to the thread that
    /// created it.
    /// </summary>
    [ThreadStatic] private static Dictionary<long, SKPaint> _penCache;

    [ThreadStatic] private static Dictionary<uint, SKPaint> _solidBrushCache;

    public static SkiaCache Default { get; } = new();

    public static SKColor Opposite(SKColor color)
    {
        // Inverts each RGB channel and keeps alpha: (10, 20, 30, alpha 128) becomes (245, 235,
        // 225, alpha 128).
        return new SKColor((byte)(255 - color.Red), (byte)(255 - color.Green), (byte)(255 - color.Blue), color.Alpha);
    }

    private static byte Gray(SKColor color)
    {
        // Weighted luminance; the weights sum to 1, so the result stays within a byte, and the
        // cast truncates: pure red (255, 0, 0) gives 76.245, stored as 76.
        return (byte)(0.299 * color.Red + 0.587 * color.Green + 0.114 * color.Blue);
    }

    public static SKColor GrayScale(SKColor color)
    {
        var gray = Gray(color);
        // The input's alpha is dropped; the three-argument constructor yields an opaque color.
        return new SKColor(gray, gray, gray);
    }

    public static SKColor SmartDarkLight(SKColor color)
    {
        var gray = Gray(color);
        // Picks black or white for contrast: gray 200 maps to white, pure red at 76 maps to black,
        // and exactly 150 still gives black.
        if (gray > 150)
        {
            gray = 255;
        }
        else
        {
            gray = 0;
        }

        return new SKColor(gray, gray, gray);
    }

    public static void AddTypeface(string fontName, SKTypeface typeface) => _typefaces.Add(fontName, typeface);

    /// <summary>
    /// Throws KeyNotFoundException for a type never passed to UpdateFonts; the first call for each
    /// item builds its SKFont.
    /// </summary>
    public SKFont GetFont(FontItemType fontType) => Fonts[fontType].Font;

    public FontItem GetFontItem(FontItemType fontType) => Fonts[fontType];

    public SKPaint GetPen(SKColor color, int weight = 1, PenStyle penStyle = PenStyle.Solid,
        SKPaintStyle skPaintStyle = SKPaintStyle.Stroke)
    {
        // Packs the settings into one long: the color's ARGB value in the low 32 bits, weight from
        // bit 32, pen style from bit 40 and paint style from bit 48. For example, weight 2 adds
        // 0x200000000 to the color value, so the same color at weights 1 and 2 gets different
        // keys.
        var key = (uint)color + ((long)weight << 32) + ((long)penStyle << 40) + ((long)skPaintStyle << 48);
        _penCache ??= new Dictionary<long, SKPaint>();
        if (_penCache.TryGetValue(key, out var paint))
        {
            return paint;
        }

        paint = new SKPaint
        {
            Color = color,
            Style = skPaintStyle,
            StrokeWidth = weight,
            PathEffect = penStyle.ToSkPathEffect(weight),
        };
        _penCache[key] = paint;
        return paint;
    }

    public SKPaint GetSolidBrush(SKColor color)
    {
        var key = (uint)color;
        _solidBrushCache ??= new Dictionary<uint, SKPaint>();
        if (_solidBrushCache.TryGetValue(key, out var paint))
        {
            return paint;
        }

        paint = new SKPaint { Color = color, Style = SKPaintStyle.Fill };
        _solidBrushCache[key] = paint;
        return paint;
    }

    /// <summary>
    /// Describes one chart font slot and owns the SKFont it creates on demand; Dispose releases
    /// that font.
    /// </summary>
    public class FontItem : IDisposable
    {
        public string[] FontNamesString = { "Chart Text", "Date/Time Text", "Axis Text", "Symbol Text", "Bold Text" };

        private readonly Lazy<SKFont> _lazyFont;
        private SKFont _font;

        public FontItem(FontItemType type, string fontType, int size, ChartFontStyle styles)
        {
            FontItemType = type;
            Name = type.GetDescription();
            // ExecutionAndPublication makes concurrent first reads of Font on several threads run
            // CreateFont once and share its result.
            _lazyFont = new Lazy<SKFont>(() => CreateFont(fontType, size, styles),
                LazyThreadSafetyMode.ExecutionAndPublication);
        }

        private static SKFont CreateFont(string fontType, int size, ChartFontStyle styles)
        {
            SKTypeface typeFace;
            if (_typefaces.Any())
            {
                // Prefers a registered name that starts with the requested family and contains
                // "Regular", then any name with that prefix. An embedded match ignores the styles,
                // which only affect the system lookup.
                var font =
                    _typefaces.Keys.FirstOrDefault(x => x.StartsWith(fontType) && x.Contains("Regular")) ??
                    _typefaces.Keys.FirstOrDefault(x => x.StartsWith(fontType));
                typeFace = string.IsNullOrEmpty(font)
                    ? GetTypeFace()
                    : _typefaces[font];
            }
            else
            {
                typeFace = GetTypeFace();
            }

            SKTypeface GetTypeFace()
            {
                // Bold and Italic together are checked first, because HasFlag would also be true
                // for each flag alone.
                if (styles.HasFlag(ChartFontStyle.Bold) && styles.HasFlag(ChartFontStyle.Italic))
                {
                    return SKTypeface.FromFamilyName(fontType, SKFontStyleWeight.Bold, SKFontStyleWidth.Normal,
                        SKFontStyleSlant.Italic);
                }

                if (styles.HasFlag(ChartFontStyle.Bold))
                {
                    return SKTypeface.FromFamilyName(fontType, SKFontStyleWeight.Bold, SKFontStyleWidth.Normal,
                        SKFontStyleSlant.Upright);
                }

                if (styles.HasFlag(ChartFontStyle.Italic))
                {
                    return SKTypeface.FromFamilyName(fontType, SKFontStyleWeight.Normal, SKFontStyleWidth.Normal,
                        SKFontStyleSlant.Italic);
                }

                return SKTypeface.FromFamilyName(fontType, SKFontStyleWeight.Normal, SKFontStyleWidth.Normal,
                    SKFontStyleSlant.Upright);
            }

            // The size is the points plus the compensation, for example 11 plus
            // FontManager.Default.FontSizeCompensation; the horizontal scale stays 1.
            return new SKFont(typeFace, size + FontManager.Default.FontSizeCompensation, 1);
        }

        ~FontItem()
        {
            Dispose(); // Safety net for forgotten disposal
        }

        public FontItemType FontItemType { get; private set; }
        public string Name { get; private set; }

        public SKFont Font => _font ?? (_font = _lazyFont.Value);

        public void Dispose()
        {
            _font?.Dispose();
            _font = null;
        }
    }
}
