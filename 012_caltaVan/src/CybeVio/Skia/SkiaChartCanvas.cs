/*
 * Draws chart primitives, text and images onto a SkiaSharp surface. Chart colours are resolved
 * through the chart profile, and text paints are kept in ThreadStatic dictionaries. Clear compares
 * the profile instance and its TimesChanged with the per-thread markers, so a frame should start
 * with Clear for colour changes to take effect. Text methods find a baseline from font metrics,
 * add the FontManager adjustment, then subtract TextVerticalOffsetPx through AdjustTextY. Pens,
 * brushes and fonts come from the shared SkiaCache, and bitmaps from the static ImageResources.
 * Transforms and clips go straight to the surface canvas, and ResetTransform and PrepareOverlay
 * return to the matrix captured at construction.
 */
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using CybeVio.Skia.Extensions;
using SkiaSharp;
using static CybeVio.Skia.Extensions.ChartFontStyleExtensions;
using static CybeVio.Skia.Extensions.FontManagerExtensions;

namespace CybeVio.Skia;

/// <summary>
/// Canvases created on the same thread share the colour and text-paint caches. Those caches are
/// keyed only by chart colour, or by font and colour, and not by profile.
/// </summary>
public class SkiaChartCanvas : IChartCanvas
{
    /// <summary>
    /// The TimesChanged value seen at this thread's last cache invalidation. Clear compares it with
    /// the profile's current count.
    /// </summary>
    [ThreadStatic] private static ulong _lastChartProfileTimesChanged;
    /// <summary>
    /// The profile whose colours currently fill this thread's caches. It is compared by reference,
    /// so an equal but different instance still triggers invalidation.
    /// </summary>
    [ThreadStatic] private static ChartProfile _lastChartProfile;

    /// <summary>
    /// Matrix present when the canvas was created. Captured in the constructor so
    /// <see cref="ResetTransform"/> can restore it.
    /// </summary>
    private readonly SKMatrix _baseMatrix;

    /// <summary>
    /// Per-thread color cache, so <see cref="ColorMap"/> does not query the profile for every
    /// primitive. Cleared in <see cref="Clear"/> when the profile changes.
    /// </summary>
    [ThreadStatic] private static Dictionary<ChartColor, SKColor> _colorCache;

    /// <summary>
    /// Per-thread cache of the <see cref="SKPaint"/> objects built for a given
    /// <see cref="FontItemType"/>, used by <see cref="MeasureString(string, FontItemType, ChartSizeF, ChartStringFormat)"/>.
    /// </summary>
    [ThreadStatic] private static Dictionary<FontItemType, SKPaint> _skPaintCache;

    /// <summary>
    /// Per-thread cached <see cref="SKPaint"/> and font size for each
    /// <c>(FontItemType, ChartColor)</c> pair. Cleared in <see cref="Clear"/> when the profile changes.
    /// </summary>
    [ThreadStatic] private static Dictionary<int, (SKPaint Paint, float Size)> _fontBrushAndSizeCache;

    /// <summary>
    /// The Skia surface itself. Every drawing call goes through its Canvas property.
    /// </summary>
    public SKSurface Canvas { get; }
    /// <summary>
    /// Source of every colour resolved by ColorMap, and the object Clear checks to decide whether
    /// the per-thread caches are stale.
    /// </summary>
    public ChartProfile ChartProfile { get; }

    /// <summary>
    /// Pixels subtracted from every text baseline before drawing.
    /// </summary>
    public int TextVerticalOffsetPx { get; set; }

    public int RemainingTimeVerticalOffsetPx { get; set; }

    public int AxisLabelVerticalOffsetPx { get; set; }

    /// <summary>
    /// Added to the font size of text drawn with an explicit font family.
    /// </summary>
    public int NoteFontSizeDelta { get; set; }

    // Global so all renders share the same cache.
    protected static SkiaCache SkiaCache => SkiaCache.Default;
    /// <summary>
    /// Static, so a single resource set is shared by every canvas instance on every thread.
    /// </summary>
    protected static SkiaImageResources ImageResources { get; } = new();

    // Shared so we only allocate once.
    private static readonly ChartSizeF _defaultSize = new(0, 999999);

    /// <summary>
    /// The total matrix is read when the canvas is constructed. Any transform already applied to
    /// the surface at that point is what ResetTransform restores, not the identity matrix.
    /// </summary>
    public SkiaChartCanvas(SKSurface canvas, ChartProfile chartProfile)
    {
        Canvas = canvas;
        ChartProfile = chartProfile;
        _baseMatrix = canvas.Canvas.TotalMatrix;
    }

    /// <summary>
    /// Looks up the colour in this thread's cache. On a miss it asks the profile, casts the ARGB
    /// int to uint and stores the resulting SKColor. For example, ToArgb -16777216 becomes
    /// 0xFF000000, which is opaque black. Entries stay until Clear sees a profile change.
    /// </summary>
    private SKColor ColorMap(ChartColor color)
    {
        // ThreadStatic fields start as null on every thread, so each thread lazily creates its own
        // dictionary here.
        _colorCache ??= new Dictionary<ChartColor, SKColor>();
        var ret = _colorCache;
        if (ret.TryGetValue(color, out var existing)) return existing;

        var resolved = new SKColor((uint)ChartProfile.GetColor(color).ToArgb());
        ret[color] = resolved;
        return resolved;
    }

    public void Clear(ChartColor color)
    {
        // Caches are static and per thread, so the last profile and its change count are tracked
        // per thread too; a different profile instance or a bumped TimesChanged both invalidate cached
        // colours and text paints. Only Clear checks this, so a profile change shows up from the
        // next Clear onward.
        if (!ReferenceEquals(ChartProfile, _lastChartProfile) || ChartProfile.TimesChanged != _lastChartProfileTimesChanged)
        {
            _lastChartProfile = ChartProfile;
            _lastChartProfileTimesChanged = ChartProfile.TimesChanged;
            // Only the calling thread's caches are cleared here, because the fields are
            // ThreadStatic; other threads clear their own entries on their next Clear, since the
            // marker fields are per thread as well.
            _colorCache?.Clear();
            _fontBrushAndSizeCache?.Clear();
        }

        // The fill colour is resolved after any invalidation, so the background already reflects
        // the current profile.
        Canvas.Canvas.Clear(ColorMap(color));
    }

    public void Flush()
    {
        Canvas.Canvas.Flush();
    }

    public ChartSizeF MeasureString(string text, FontItemType font)
    {
        return MeasureString(text, font, _defaultSize);
    }

    /// <summary>
    /// The width overloads wrap the width in a size with height 999999. Every overload ends in the
    /// four-argument MeasureString.
    /// </summary>
    public ChartSizeF MeasureString(string text, FontItemType font, int width)
    {
        return MeasureString(text, font, new ChartSizeF(width, 999999), 0);
    }

    public ChartSizeF MeasureString(string text, FontItemType font, ChartSizeF layoutArea)
    {
        return MeasureString(text, font, layoutArea, 0);
    }

    public ChartSizeF MeasureString(string text, FontItemType font, int width, ChartStringFormat format)
    {
        return MeasureString(text, font, new ChartSizeF(width, 999999), format);
    }

    /// <summary>
    /// Returns the tight glyph bounds of the text, measured with the uncoloured paint cached for
    /// the font and then padded. Empty or null text gives ChartSizeF.Empty. For example, bounds of
    /// 40 by 10 come back as 44 by 12.
    /// </summary>
    public ChartSizeF MeasureString(string text, FontItemType font, ChartSizeF layoutArea, ChartStringFormat stringFormat)
    {
        if (text == "" || text == null)
            return ChartSizeF.Empty;

        // Measure against the cached paint for this font type.
        var paint = GetOrCreateSkPaint(font);
        var rect = new SKRect();
        paint.MeasureText(text, ref rect);

        // MeasureText gives bounds relative to the baseline, with a negative Top. Standardized
        // ensures Left <= Right and Top <= Bottom before Width and Height are read.
        rect = rect.Standardized;
        // Grows each side, adding 4 px to the width and 2 px to the height.
        rect.Inflate(2f, 1f);
        return new ChartSizeF(rect.Width, rect.Height);
    }

    /// <summary>
    /// Builds a measurement-only paint with no colour. This cache is not cleared by Clear, so each
    /// entry lasts for the thread's lifetime whatever the profile.
    /// </summary>
    private SKPaint GetOrCreateSkPaint(FontItemType font)
    {
        _skPaintCache ??= new Dictionary<FontItemType, SKPaint>();
        var ret = _skPaintCache;
        if (ret.TryGetValue(font, out var existing)) return existing;

        var paint = new SKPaint(SkiaCache.GetFont(font))
        {
            TextAlign = SKTextAlign.Left,
            IsAntialias = true,
            FakeBoldText = false,
            IsStroke = false,
        };
        ret[font] = paint;
        return paint;
    }

    /// <summary>
    /// Applies <see cref="TextVerticalOffsetPx"/>; every Skia text path goes through here.
    /// </summary>
    private float AdjustTextY(float y)
    {
        // A positive offset moves text up: y 100 with an offset of 3 draws at 97.
        return y - TextVerticalOffsetPx;
    }

    /// <summary>
    /// The point overloads use a zero-size rectangle. Only its Left and Top are read, so the point
    /// becomes the top-left of the text.
    /// </summary>
    public void DrawString(string s, FontItemType font, ChartColor brushColor, float x, float y)
    {
        DrawString(s, font, brushColor, new ChartRectangleF(x, y, 0, 0), ChartStringFormat.NoWrap);
    }

    public void DrawString(string s, FontItemType font, ChartColor brushColor, ChartPointF point)
    {
        DrawString(s, font, brushColor, new ChartRectangleF(point.X, point.Y, 0, 0), ChartStringFormat.NoWrap);
    }

    public void DrawString(string s, FontItemType font, ChartColor brushColor, float x, float y, ChartStringFormat stringFormat)
    {
        DrawString(s, font, brushColor, new ChartRectangleF(x, y, 0, 0), stringFormat);
    }

    public void DrawString(string s, FontItemType font, ChartColor brushColor, ChartPointF point, ChartStringFormat stringFormat)
    {
        DrawString(s, font, brushColor, new ChartRectangleF(point.X, point.Y, 0, 0), stringFormat);
    }

    public void DrawString(string s, FontItemType font, ChartColor brushColor, ChartRectangleF layoutRectangle)
    {
        DrawString(s, font, brushColor, layoutRectangle, ChartStringFormat.NoWrap);
    }

    /// <summary>
    /// Places the first baseline from the layout rectangle's Top and the font metrics, then draws
    /// left-anchored at Left. Width, Height and formats other than VerticalMiddle do not change the
    /// position.
    /// </summary>
    public void DrawString(string s, FontItemType font, ChartColor brushColor, ChartRectangleF layoutRectangle, ChartStringFormat stringFormat)
    {
        if (s == "" || s == null) return;

        // Returns the coloured paint and the font size. The size is used as the line step for
        // multi-line text.
        var (paint, fontSize) = GetFontBrushAndSize(font, brushColor);

        float y;
        // With Ascent -12 and Descent 3, VerticalMiddle puts the baseline at Top + 17. Every other
        // format puts it at Top + 12.
        if (stringFormat == ChartStringFormat.VerticalMiddle)
        {
            // Baseline one full text height (ascent + descent) below the top, plus 2 px.
            y = layoutRectangle.Top + (-paint.FontMetrics.Ascent + paint.FontMetrics.Descent) + 2;
        }
        else
        {
            // Baseline one ascent below the top of the layout rectangle.
            y = layoutRectangle.Top - paint.FontMetrics.Ascent;
        }
        // The FontManager adjustment is added here, and TextVerticalOffsetPx is subtracted later
        // in AdjustTextY, so both apply.
        y += FontManager.Default.AdjustVerticalPosition(paint.FontMetrics);

        // Handle multi-line strings
        if (s.Contains("\n"))
        {
            // Split by newlines and draw each line with proper spacing
            var lines = s.Split(['\n', '\r'], StringSplitOptions.RemoveEmptyEntries);
            var currentY = y;

            foreach (var line in lines)
            {
                // DrawText anchors left.
                Canvas.Canvas.DrawText(line, layoutRectangle.Left, AdjustTextY(currentY), paint);
                // Line spacing is the font size, not ascent plus descent: at size 12 the baselines
                // fall at y, y + 12, and so on.
                currentY += fontSize; // Move to next line baseline
            }
        }
        else
        {
            Canvas.Canvas.DrawText(s, layoutRectangle.Left, AdjustTextY(y), paint);
        }
    }

    /// <summary>
    /// Packs the font into the low 8 bits and the colour above them. For example, font 3 with
    /// colour 5 gives 3 + 1280 = 1283. Keys stay distinct only while font values are below 256.
    /// </summary>
    private (SKPaint Paint, float Size) GetFontBrushAndSize(FontItemType font, ChartColor color)
    {
        var combinedKey = (int)font + ((int)color << 8);
        _fontBrushAndSizeCache ??= new Dictionary<int, (SKPaint, float)>();
        var ret = _fontBrushAndSizeCache;
        if (ret.TryGetValue(combinedKey, out var cachedValue)) return cachedValue;

        // The resolved colour is baked into the cached paint. This is why Clear must also empty
        // this cache when the profile changes.
        var cachedFont = SkiaCache.GetFont(font);
        var paint = new SKPaint(cachedFont)
        {
            Color = ColorMap(color),
            TextAlign = SKTextAlign.Left,
            IsAntialias = true,
            FakeBoldText = false,
            IsStroke = false,
        };
        ret[combinedKey] = (paint, cachedFont.Size);
        return (paint, cachedFont.Size);
    }

    /// <summary>
    /// The pen comes from the shared SkiaCache, looked up by resolved colour, weight, style and
    /// stroke mode.
    /// </summary>
    public void DrawLine(int x1, int y1, int x2, int y2, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        // Global pen cache: single allocation per distinct config, reused across frames.
        var paint = SkiaCache.GetPen(ColorMap(penColor), penWeight, penStyle, SKPaintStyle.Stroke);
        Canvas.Canvas.DrawLine(x1, y1, x2, y2, paint);
    }

    public void DrawLine(ChartPoint pt1, ChartPoint pt2, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        DrawLine(pt1.X, pt1.Y, pt2.X, pt2.Y, penColor, penWeight, penStyle);
    }

    /// <summary>
    /// Draws the list as connected segments. An empty list returns early, and a single point draws
    /// nothing because the loop starts at index 1. Three points give two segments.
    /// </summary>
    public void DrawLines(List<ChartPoint> points, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        if (points.Count == 0) return;

        var paint = SkiaCache.GetPen(ColorMap(penColor), penWeight, penStyle, SKPaintStyle.Stroke);
        ChartPoint prev = points[0];
        for (var i = 1; i < points.Count; i++)
        {
            var curr = points[i];
            Canvas.Canvas.DrawLine(prev.X, prev.Y, curr.X, curr.Y, paint);
            prev = curr;
        }
    }

    /// <summary>
    /// The background comes from the profile. The text colour is derived from it through
    /// SkiaCache's Opposite and SmartDarkLight.
    /// </summary>
    public void DrawSideIndicator(string text, ChartRectangle rect, int radius, ChartColor color)
    {
        var bgColor = ColorMap(color);
        var fgColor = SkiaCache.SmartDarkLight(SkiaCache.Opposite(bgColor));

        var brush = SkiaCache.GetSolidBrush(bgColor);

        // The badge is shifted 2 px right and 2 px up, and 4 px taller, so it extends 2 px above
        // and below rect. Its corner radius is fixed at 4.
        Canvas.Canvas.DrawRoundRect(rect.X + 2, rect.Y - 2, rect.Width, rect.Height + 4, 4, 4, brush);
        // The computed foreground SKColor is passed as a ChartColor built from its hash code, which
        // is its ARGB value; ColorMap resolves a value outside the profile's named colours as that
        // colour itself.
        DrawAxisBadgeText(text, (ChartColor)fgColor.GetHashCode(), ChartRectangleF.FromLTRB(rect.Left + 4, rect.Top - 2, rect.Right, rect.Bottom));
    }

    /// <summary>
    /// Text that ChartAxis cannot split is drawn once. Otherwise the left part is drawn, and rect.X
    /// is advanced by the offset computed from the left part's unbounded width and the right part.
    /// The right part is then drawn. DrawString handles Center like any format except
    /// VerticalMiddle, so both parts are left-anchored one ascent below the top.
    /// </summary>
    private void DrawAxisBadgeText(string text, ChartColor color, ChartRectangleF rect)
    {
        if (!ChartAxis.TrySplitPricePnl(text, out var left, out var right))
        {
            DrawString(text, FontItemType.AxisValue1, color, rect, ChartStringFormat.Center);
            return;
        }

        DrawString(left, FontItemType.AxisValue1, color, rect, ChartStringFormat.Center);
        rect.X += ChartAxis.SecondColumnOffset(MeasureString(left, FontItemType.AxisValue1, new ChartSizeF(int.MaxValue, int.MaxValue)).Width, right);
        DrawString(right, FontItemType.AxisValue1, color, rect, ChartStringFormat.Center);
    }

    /// <summary>
    /// Fills with the cached solid brush, using the same radius on both axes.
    /// </summary>
    public void DrawRoundRectFilled(int x, int y, int width, int height, int radius, ChartColor color)
    {
        var paint = SkiaCache.GetSolidBrush(ColorMap(color));

        Canvas.Canvas.DrawRoundRect(x, y, width, height, radius, radius, paint);
    }

    /// <summary>
    /// Strokes the outline with a cached pen, with a corner radius of 4 on both axes.
    /// </summary>
    public void DrawRoundRect(int x, int y, int width, int height, int radius, ChartColor color, int penWeight, PenStyle penStyle)
    {
        var paint = SkiaCache.GetPen(ColorMap(color), penWeight, penStyle, SKPaintStyle.Stroke);

        Canvas.Canvas.DrawRoundRect(x, y, width, height, 4, 4, paint);
    }

    /// <summary>
    /// The rectangle overloads pass X, Y, Width and Height, not Right and Bottom, down to the float
    /// or int overload.
    /// </summary>
    public void FillRectangle(ChartColor color, ChartRectangleF rect)
    {
        FillRectangle(color, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void FillRectangle(ChartColor color, float x, float y, float width, float height)
    {
        var paint = SkiaCache.GetSolidBrush(ColorMap(color));
        Canvas.Canvas.DrawRect(x, y, width, height, paint);
    }

    public void FillRectangle(ChartColor color, ChartRectangle rect)
    {
        FillRectangle(color, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void FillRectangle(ChartColor color, int x, int y, int width, int height)
    {
        var paint = SkiaCache.GetSolidBrush(ColorMap(color));
        Canvas.Canvas.DrawRect(x, y, width, height, paint);
    }

    public void DrawRectangle(ChartColor color, ChartRectangleF rect, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        DrawRectangle(color, rect.X, rect.Y, rect.Width, rect.Height, penWeight, penStyle);
    }

    /// <summary>
    /// Skia centres a stroke on the rectangle's edge, so a weight of 2 spreads 1 px inside and 1 px
    /// outside.
    /// </summary>
    public void DrawRectangle(ChartColor color, float x, float y, float width, float height, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        var paint = SkiaCache.GetPen(ColorMap(color), penWeight, penStyle, SKPaintStyle.Stroke);
        Canvas.Canvas.DrawRect(x, y, width, height, paint);
    }

    public void DrawRectangle(ChartColor color, ChartRectangle rect, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        DrawRectangle(color, rect.X, rect.Y, rect.Width, rect.Height, penWeight, penStyle);
    }

    public void DrawRectangle(ChartColor color, int x, int y, int width, int height, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        var paint = SkiaCache.GetPen(ColorMap(color), penWeight, penStyle, SKPaintStyle.Stroke);
        Canvas.Canvas.DrawRect(x, y, width, height, paint);
    }

    /// <summary>
    /// Strokes the oval inscribed in the given bounds.
    /// </summary>
    public void DrawEllipse(int x, int y, int width, int height, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        var paint = SkiaCache.GetPen(ColorMap(penColor), penWeight, penStyle, SKPaintStyle.Stroke);
        Canvas.Canvas.DrawOval(x, y, width, height, paint);
    }

    public void FillEllipse(ChartColor fillColor, int x, int y, int width, int height)
    {
    }

    /// <summary>
    /// Asks the pen cache for a Fill-mode entry, so the oval is filled. The weight and style still
    /// select which cache entry is used.
    /// </summary>
    public void DrawFilledEllipse(int x, int y, int width, int height, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        var paint = SkiaCache.GetPen(ColorMap(penColor), penWeight, penStyle, SKPaintStyle.Fill);
        Canvas.Canvas.DrawOval(x, y, width, height, paint);
    }

    /// <summary>
    /// Angles are in degrees with 0 at three o'clock, and positive sweeps run clockwise in Skia's
    /// y-down space. For example, start 0 with sweep 90 traces the quarter from the right to the
    /// bottom. The temporary path is disposed after drawing.
    /// </summary>
    public void DrawArc(int x, int y, int width, int height, float startDegrees, float sweepDegrees, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid)
    {
        var paint = SkiaCache.GetPen(ColorMap(penColor), penWeight, penStyle, SKPaintStyle.Stroke);
        var rect = SKRect.Create(x, y, width, height);

        using var path = new SKPath();
        path.AddArc(rect, startDegrees, sweepDegrees);
        Canvas.Canvas.DrawPath(path, paint);
    }

    /// <summary>
    /// Draws left-anchored at rect.X with the baseline half a text height plus 2 below rect.Y. With
    /// Ascent -12 and Descent 4, that is rect.Y + 10. The rectangle's size does not affect
    /// placement.
    /// </summary>
    public void TextOut(FontItemType font, ChartRectangle rect, string text, ChartColor textColor)
    {
        if (string.IsNullOrEmpty(text)) return;

        var (paint, _) = GetFontBrushAndSize(font, textColor);

        var y = rect.Y + (-paint.FontMetrics.Ascent + paint.FontMetrics.Descent) / 2f + 2f;
        y += FontManager.Default.AdjustVerticalPosition(paint.FontMetrics);

        Canvas.Canvas.DrawText(text, rect.X, AdjustTextY(y), paint);
    }

    /// <summary>
    /// Builds a fresh paint from the cached font on every call, without the FontManager adjustment
    /// used by the other text paths. Only TextVerticalOffsetPx is applied. With CapHeight 9 and y
    /// 20, the baseline is 29.
    /// </summary>
    public void TextOut(FontItemType font, int x, int y, string text, ChartColor textColor)
    {
        var skFont = SkiaCache.GetFont(font);

        var metrics = skFont.Metrics;
        // Skia anchors text on the baseline, so move down from the top by CapHeight
        var paint = new SKPaint(skFont)
        {
            Color = ColorMap(textColor),
        };
        Canvas.Canvas.DrawText(text, x, AdjustTextY(y + metrics.CapHeight), paint);
    }

    /// <summary>
    /// HorizontalCenter is tested before Right, so it wins when both are set. A text width of 40 at
    /// x 100 starts at 80 when centred and at 60 when right-aligned. VerticalCenter likewise takes
    /// precedence over Bottom.
    /// </summary>
    public void TextOut(FontItemType font, int x, int y, string text, ChartColor textColor, ChartTextFormatFlags flags)
    {
        if (string.IsNullOrEmpty(text)) return;

        var (paint, _) = GetFontBrushAndSize(font, textColor);

        // Measure text dimensions for alignment using the cached paint.
        var textRect = new SKRect();
        paint.MeasureText(text, ref textRect);
        textRect = textRect.Standardized;

        // Calculate X position
        var xPos = (float)x;
        if ((flags & ChartTextFormatFlags.HorizontalCenter) != 0)
        {
            xPos = x - (textRect.Width / 2f);
        }
        else if ((flags & ChartTextFormatFlags.Right) != 0)
        {
            xPos = x - textRect.Width;
        }

        // Calculate Y position
        float yPos;
        // With Ascent -12 and Descent 4: VerticalCenter puts the baseline at y + 8, Bottom at y -
        // 4, and top alignment at y + 12.
        if ((flags & ChartTextFormatFlags.VerticalCenter) != 0)
        {
            yPos = y + ((-paint.FontMetrics.Ascent + paint.FontMetrics.Descent) / 2f);
        }
        else if ((flags & ChartTextFormatFlags.Bottom) != 0)
        {
            // Bottom: text descent ends at y
            yPos = y - paint.FontMetrics.Descent;
        }
        else
        {
            // Top: baseline one ascent below y
            yPos = y - paint.FontMetrics.Ascent;
        }
        yPos += FontManager.Default.AdjustVerticalPosition(paint.FontMetrics);

        Canvas.Canvas.DrawText(text, xPos, AdjustTextY(yPos), paint);
    }

    /// <summary>
    /// Creates a typeface and font from the family name on every call. The text is measured with a
    /// temporary paint that is disposed after drawing.
    /// </summary>
    public void TextOut(ChartRectangle layoutRectangle, string text, string fontFamily, int fontSize, ChartFontStyle fontStyle, ChartStringFormat stringFormat, ChartColor brushColor, float opacity = 1)
    {
        if (string.IsNullOrEmpty(text)) return;

        var skFont = new SKFont(SKTypeface.FromFamilyName(fontFamily, fontStyle.ToSKFontStyle()), fontSize, 1f, 0f);

        var color = ColorMap(brushColor);
        // Alpha is scaled only for opacity below 1. For example, 255 at 0.5 is 127.5, which
        // truncates to 127.
        if (opacity < 1f)
        {
            color = color.WithAlpha((byte)(color.Alpha * opacity));
        }

        using var paint = new SKPaint(skFont) { Color = color, IsAntialias = true };
        var textRect = new SKRect();
        paint.MeasureText(text, ref textRect);
        textRect = textRect.Standardized;

        // Horizontal alignment within the layout rectangle.
        float xPos = layoutRectangle.X;
        // TopCenter, MiddleCenter and Middle centre the text in the rectangle. For example, a
        // width of 200 and a text width of 50 start at X + 75. Right and MiddleRight end at Right,
        // and every other format stays at X.
        switch (stringFormat)
        {
            case ChartStringFormat.TopCenter:
            case ChartStringFormat.MiddleCenter:
            case ChartStringFormat.Middle:
                xPos = layoutRectangle.X + ((layoutRectangle.Width - textRect.Width) / 2f);
                break;
            case ChartStringFormat.Right:
            case ChartStringFormat.MiddleRight:
                xPos = layoutRectangle.Right - textRect.Width;
                break;
        }

        float yPos;
        // VerticalMiddle uses the same half-height-plus-2 baseline as the rectangle TextOut.
        // Formats without a case here, including TopCenter and Right, place the baseline one
        // ascent below Y.
        switch (stringFormat)
        {
            case ChartStringFormat.VerticalMiddle:
                yPos = layoutRectangle.Y + ((-paint.FontMetrics.Ascent + paint.FontMetrics.Descent) / 2f) + 2f;
                break;
            case ChartStringFormat.MiddleCenter:
            case ChartStringFormat.Middle:
            case ChartStringFormat.MiddleRight:
                yPos = layoutRectangle.Y + ((layoutRectangle.Height + paint.FontMetrics.Ascent - paint.FontMetrics.Descent) / 2f);
                break;
            default:
                yPos = layoutRectangle.Y - paint.FontMetrics.Ascent;
                break;
        }
        yPos += FontManager.Default.AdjustVerticalPosition(paint.FontMetrics);

        Canvas.Canvas.DrawText(text, xPos, AdjustTextY(yPos), paint);
    }

    /// <summary>
    /// The font size is increased by NoteFontSizeDelta, so 11 with a delta of 2 draws at 13. y is
    /// used directly as the baseline, with only TextVerticalOffsetPx subtracted. The returned size
    /// is the text blob's bounds.
    /// </summary>
    public ChartSizeF TextOut(int x, int y, string text, string fontFamily, int fontSize, ChartFontStyle fontStyle, ChartColor textColor)
    {
        var skFont = new SKFont(SKTypeface.FromFamilyName(fontFamily, fontStyle.ToSKFontStyle()), fontSize + NoteFontSizeDelta, 1f, 0f);
        var textBlob = SKTextBlob.Create(text, skFont);

        // The text is drawn with a fill paint from the shared pen cache.
        var paint = SkiaCache.GetPen(ColorMap(textColor), 1, PenStyle.Solid, SKPaintStyle.Fill);

        Canvas.Canvas.DrawText(textBlob, x, AdjustTextY(y), paint);

        return new ChartSizeF(textBlob.Bounds.Width, textBlob.Bounds.Height);
    }

    /// <summary>
    /// Draws only when the logo is a SkiaImageHandler with a non-null Image. It goes 4 px from the
    /// canvas's left edge, ignoring chartBounds.Left, and 4 px below chartBounds.Top.
    /// </summary>
    public void DrawLogo(IImage? logo, ChartRectangle chartBounds)
    {
        if (logo is not SkiaImageHandler { Image: not null } skiaLogo) return;

        var point = new SKPoint(4, chartBounds.Top + 4);
        Canvas.Canvas.DrawBitmap(skiaLogo.Image, point, null);
    }

    /// <summary>
    /// Draws an image asset at its unscaled size at the given position. Does nothing when the
    /// asset has no bitmap.
    /// </summary>
    public void DrawImage(ChartImageAsset image, int x, int y)
    {
        var (bitmap, _) = ImageResources.Get(image, 1f);
        if (bitmap == null) return;
        Canvas.Canvas.DrawBitmap(bitmap, x, y, null);
    }

    /// <summary>
    /// The factor selects the bitmap scale from ImageResources. The drawing position itself is not
    /// scaled.
    /// </summary>
    public void DrawImage(ChartImageAsset image, float x, float y, float factor)
    {
        var (bitmap, _) = ImageResources.Get(image, factor);
        if (bitmap == null) return;
        Canvas.Canvas.DrawBitmap(bitmap, x, y, null);
    }

    /// <summary>
    /// Performs the same lookup that DrawImage does for the same multiplier and returns the
    /// dimension element of the result.
    /// </summary>
    public ChartRectangle GetImageAssetDimension(ChartImageAsset image, float tickSizeMultiplier = 1)
    {
        return ImageResources.Get(image, tickSizeMultiplier).Item2;
    }

    /// <summary>
    /// Leaves the scale to ImageResources.Get's own default.
    /// </summary>
    public ChartRectangle GetImageAssetDimension(ChartImageAsset image)
    {
        return ImageResources.Get(image).Item2;
    }

    /// <summary>
    /// Routes interface calls to the two-argument public overload.
    /// </summary>
    ChartRectangle IChartCanvas.GetImageAssetDimension(ChartImageAsset image, float tickSizeMultiplier)
        => GetImageAssetDimension(image, tickSizeMultiplier);


    /// <summary>
    /// Replaces the current matrix outright, discarding any accumulated translations. The clip and
    /// the save stack are left unchanged.
    /// </summary>
    public void ResetTransform()
    {
        Canvas.Canvas.SetMatrix(_baseMatrix);
    }

    /// <summary>
    /// Restoring to count 1 pops every saved state, along with the clips and matrices set since
    /// then. The matrix is then set explicitly, because changes made at the base level survive the
    /// restore.
    /// </summary>
    public void PrepareOverlay()
    {
        Canvas.Canvas.RestoreToCount(1);
        Canvas.Canvas.SetMatrix(_baseMatrix);
    }

    public void TranslateTransform(float dx, float dy)
    {
        // Concatenates onto the current matrix, so translations accumulate until ResetTransform,
        // PrepareOverlay or a Restore.
        Canvas.Canvas.Translate(dx, dy);
    }

    public void SetClip(ChartRectangleF rect)
    {
        // Intersecting means a clip can only shrink the drawable area. Widening it requires
        // restoring an earlier state. Anti-aliasing is off, so the clip edges fall on whole
        // pixels.
        Canvas.Canvas.ClipRect(
            new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom),
            SKClipOperation.Intersect,
            false);
    }

    /// <summary>
    /// SkiaChartCanvasState captures from this canvas the count that Restore later passes to
    /// RestoreToCount.
    /// </summary>
    public IChartCanvasState Save()
    {
        return new SkiaChartCanvasState(this);
    }

    /// <summary>
    /// States from other implementations are ignored. Restoring pops every later save, so restoring
    /// an older state also discards newer ones.
    /// </summary>
    public void Restore(IChartCanvasState state)
    {
        if (state is SkiaChartCanvasState skiaState)
        {
            Canvas.Canvas.RestoreToCount(skiaState.State);
        }
    }
}
