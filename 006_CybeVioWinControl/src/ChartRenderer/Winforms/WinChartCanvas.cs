/*
 * Adapts chart-level drawing calls onto a System.Drawing Graphics surface by turning chart colors,
 * fonts, string formats, points and rectangles into their GDI+ types and forwarding them. Colors
 * are resolved through the ChartProfile and memoized per canvas. Pens, brushes and fonts keyed by
 * FontItemType come from a static GDICache shared by every canvas, and image assets come from a
 * static resource store. Most overload families funnel into one full-argument method, so changes
 * to text or shape handling belong there. Save and Restore wrap Graphics state in a
 * WinChartCanvasState, and Dispose disposes the Graphics handed to the constructor.
 */
using BaseUtils;
using CybeVio.ChartControl;
using CybeVio.ChartControl.Renderer;
using CybeVio.ChartControl.ChartRenderer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;


namespace CybeVio.WinControl.ChartRenderer.Winforms {
    public class WinChartCanvas : IChartCanvas, IDisposable {
        /// <summary>
        /// Per-instance memo keyed by color and opacity, with no eviction, so once a color is
        /// resolved this canvas never asks ChartProfile for it again.
        /// </summary>
        private readonly ConcurrentDictionary<(ChartColor color, float opacity), Color> _colorMap = new();

        /// <summary>
        /// Static and shared across all canvases, so pens and brushes obtained from it are reused
        /// between calls and are not disposed by this class.
        /// </summary>
        protected static GDICache GDICache { get; } = new();
        protected static WinImageResources ImageResources { get; } = new();
        /// <summary>
        /// Static cache backing GetFont below; it holds one Font per distinct family, size and
        /// style key for the life of the process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Font> Fonts = new();

        /// <summary>
        ///     Font cache keyed by family + size + style, so a single instance is reused
        ///     across text draws instead of allocating one per call.
        /// </summary>
        private static Font GetFont(string family, int size, ChartFontStyle style) {
            // Family "Arial" at size 9 gives a key of "Arial+9+" followed by the style's enum
            // name, so each style of the same family and size gets its own entry.
            string cacheKey = $"{family}+{size}+{style}";
            // The cast reads the ChartFontStyle numeric value directly as GDI+ FontStyle flags.
            // Under concurrent first access the factory can run more than once, but only one Font
            // is stored and returned.
            return Fonts.GetOrAdd(cacheKey, (k) => new Font(family, size, (FontStyle)style));
        }

        /// <summary>
        /// Shared, immutable lookup from chart formats to GDI+ StringFormat objects. GenericDefault
        /// maps to null, which GDI+ treats as default layout. The NoWrap entries keep text on one
        /// line. A ChartStringFormat value not listed here throws KeyNotFoundException at lookup.
        /// </summary>
        protected static readonly ReadOnlyDictionary<ChartStringFormat, StringFormat> StringFormatDict = new(
            new Dictionary<ChartStringFormat, StringFormat> {
                { ChartStringFormat.GenericDefault              , null},
                { ChartStringFormat.GenericTypographic          , new StringFormat(StringFormatFlags.NoClip) },
                { ChartStringFormat.TopLeft                     , new StringFormat { Alignment = StringAlignment.Near     , LineAlignment = StringAlignment.Near    , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
                { ChartStringFormat.TopCenter                   , new StringFormat { Alignment = StringAlignment.Center   , LineAlignment = StringAlignment.Near    , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
                { ChartStringFormat.TopRight                    , new StringFormat { Alignment = StringAlignment.Far      , LineAlignment = StringAlignment.Near    , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
                { ChartStringFormat.MiddleLeft                  , new StringFormat { Alignment = StringAlignment.Near     , LineAlignment = StringAlignment.Center  , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
                { ChartStringFormat.MiddleCenter                , new StringFormat { Alignment = StringAlignment.Center   , LineAlignment = StringAlignment.Center  , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
                { ChartStringFormat.MiddleRight                 , new StringFormat { Alignment = StringAlignment.Near     , LineAlignment = StringAlignment.Center  , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
                { ChartStringFormat.BottomLeft                  , new StringFormat { Alignment = StringAlignment.Near     , LineAlignment = StringAlignment.Center  , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
                { ChartStringFormat.BottomCenter                , new StringFormat { Alignment = StringAlignment.Center   , LineAlignment = StringAlignment.Center  , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
                { ChartStringFormat.BottomRight                 , new StringFormat { Alignment = StringAlignment.Far      , LineAlignment = StringAlignment.Center  , Trimming = StringTrimming.None, FormatFlags = StringFormatFlags.NoWrap } },
            }
        );


        /// <summary>
        /// Neither argument is null-checked; a null Graphics only fails at the first drawing call.
        /// </summary>
        public WinChartCanvas(Graphics canvas, ChartProfile chartProfile) {
            Canvas = canvas;
            ChartProfile = chartProfile;
        }

        /// <summary>
        /// The canvas takes ownership of the Graphics it was given, so the caller must not use that
        /// Graphics after disposing the canvas.
        /// </summary>
        public void Dispose() {
            Canvas?.Dispose();
        }

        private Color ColorMap(ChartColor color) {
            // Opaque lookup stored under opacity 1.0. FromArgb(int) keeps whatever alpha the
            // profile color carries.
            return _colorMap.GetOrAdd((color, 1.0f), _ => Color.FromArgb(ChartProfile.GetColor(color).ToArgb()));
        }

        private Color ColorMap(ChartColor color, float opacity) {
            // Opacity is clamped to 0..1 and scaled to an alpha byte with truncation, so 0.5 gives
            // 127. The RGB comes from the opaque lookup. The key uses the raw opacity, so 1.5 and
            // 2.0 are separate entries that both yield alpha 255, and opacity 1.0 reuses the
            // opaque overload's entry.
            return _colorMap.GetOrAdd((color, opacity), _ => Color.FromArgb((int)(Math.Clamp(opacity, 0f, 1f) * 255), ColorMap(color)));
        }

        public Graphics Canvas { get; }
        public ChartProfile ChartProfile { get; }

        public void Clear(ChartColor color) {
            Canvas.Clear(ColorMap(color));
        }

        public void Flush() {
            Canvas.Flush();
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font object.
        /// </summary>
        public ChartSizeF MeasureString(string text, FontItemType font) {
            // A zero-size layout area tells GDI+ there is no width or height limit, so the text is
            // measured unwrapped.
            return MeasureString(text, font, new ChartSizeF(0f, 0f));
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font and restricted to the specified width.
        /// Newline characters in <paramref name="text"/> are measured as line breaks (the height includes every rendered line).
        /// </summary>
        public ChartSizeF MeasureString(string text, FontItemType font, int width) {
            // The 999999 height effectively removes the vertical bound, so text wraps at width and
            // the returned height grows with the number of lines.
            return MeasureString(text, font, new ChartSizeF(width, 999999f), ChartStringFormat.GenericDefault);
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font within the specified layout area.
        /// Newline characters in <paramref name="text"/> are measured as line breaks (the height includes every rendered line).
        /// </summary>
        public ChartSizeF MeasureString(string text, FontItemType font, ChartSizeF layoutArea) {
            return MeasureString(text, font, layoutArea, ChartStringFormat.GenericDefault);
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font and restricted to the specified width.
        /// </summary>
        public ChartSizeF MeasureString(string text, FontItemType font, int width, ChartStringFormat format) {
            return MeasureString(text, font, new ChartSizeF(width, 999999f), format);
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font within the specified layout area and with the specified StringFormat.
        /// </summary>
        public ChartSizeF MeasureString(string text, FontItemType font, ChartSizeF layoutArea, ChartStringFormat stringFormat) {
            // Null or empty text returns Empty before any GDI+ call. Whitespace-only text is still
            // measured here, while DrawString skips it.
            if (text == "" || text == null) {
                return ChartSizeF.Empty;
            }

            // A font type the cache cannot supply is reported as an argument error rather than
            // measured with a fallback.
            var font1 = GDICache.GetFont(font);
            if (font1 == null) throw new ArgumentNullException(nameof(font));

            var format = StringFormatDict[stringFormat];
            // A layout width of 0 means no wrap limit, which is how the single-argument overload
            // gets single-line widths.
            var size = Canvas.MeasureString(text, font1, new SizeF(layoutArea.Width, layoutArea.Height), format);
            return new ChartSizeF(size.Width, size.Height);
        }

        public void DrawString(string s, FontItemType font, ChartColor brushColor, float x, float y) {
            // The point overloads build a zero-size rectangle, which GDI+ treats as no clipping or
            // wrapping, with the text anchored at the point.
            DrawString(s, font, brushColor, new ChartRectangleF(x, y, 0, 0), ChartStringFormat.GenericDefault);
        }

        public void DrawString(string s, FontItemType font, ChartColor brushColor, ChartPointF point) {
            DrawString(s, font, brushColor, new ChartRectangleF(point.X, point.Y, 0, 0), ChartStringFormat.GenericDefault);
        }

        public void DrawString(string s, FontItemType font, ChartColor brushColor, float x, float y, ChartStringFormat stringFormat) {
            DrawString(s, font, brushColor, new ChartRectangleF(x, y, 0, 0), stringFormat);
        }

        public void DrawString(string s, FontItemType font, ChartColor brushColor, ChartPointF point, ChartStringFormat stringFormat) {
            DrawString(s, font, brushColor, new ChartRectangleF(point.X, point.Y, 0, 0), stringFormat);
        }

        public void DrawString(string s, FontItemType font, ChartColor brushColor, ChartRectangleF layoutRectangle) {
            DrawString(s, font, brushColor, layoutRectangle, ChartStringFormat.GenericDefault);
        }

        public void DrawString(string s, FontItemType font, ChartColor brushColor, ChartRectangleF layoutRectangle, ChartStringFormat stringFormat) {
            // Blank input returns before the font lookup, so a missing font is not reported for
            // whitespace-only text.
            if (string.IsNullOrWhiteSpace(s)) return;
            var font1 = GDICache.GetFont(font);
            if (font1 == null) throw new ArgumentNullException(nameof(font));
            var format = StringFormatDict[stringFormat];
            // The brush comes from the shared cache, so it must not be disposed here.
            var brush = GDICache.GetSolidBrush(ColorMap(brushColor));
            var layoutRectangle1 = new RectangleF(layoutRectangle.X, layoutRectangle.Y, layoutRectangle.Width, layoutRectangle.Height);
            Canvas.DrawString(s, font1, brush, layoutRectangle1, format);
        }

        public void DrawLine(int x1, int y1, int x2, int y2, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            // Only OverflowException from GDI+ is caught. It is logged with the coordinates and
            // the line is skipped; other exceptions reach the caller.
            var pen = GDICache.GetPen(ColorMap(penColor), penWeight, penStyle);
            try {
                Canvas.DrawLine(pen, x1, y1, x2, y2);
            }
            catch (OverflowException ex) {
                ex.LogException($"{nameof(WinChartCanvas)}.{nameof(DrawLine)}(pen, x1={x1}, y1={y1}, x2={x2}, y2={y2}");
            }
        }

        public void DrawLine(ChartPoint pt1, ChartPoint pt2, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            DrawLine(pt1.X, pt1.Y, pt2.X, pt2.Y, penColor, penWeight, penStyle);
        }

        public void DrawLines(List<ChartPoint> points, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            var pen = GDICache.GetPen(ColorMap(penColor), penWeight, penStyle);
            // A null list throws from Select before the try block, so that case is not caught
            // below.
            Point[] p = points.Select(x => new Point(x.X, x.Y)).ToArray();

            // Any exception GDI+ raises for this point array is logged and swallowed, so a bad
            // polyline never aborts the rest of the frame.
            try {
                Canvas.DrawLines(pen, p);
            }
            catch (Exception ex) {
                ex.LogException($"{nameof(WinChartCanvas)}.DrawLines");
            }
        }

        public void DrawSideIndicator(string text, ChartRectangle rect, int radius, ChartColor color) {
            var thisColor = ColorMap(color);

            // The badge body starts 2 px right of the requested rectangle before its rounded path
            // is built.
            rect.X = rect.X + 2;
            var path = RoundedRectangle.Create(rect, radius);
            Canvas.FillPath(GDICache.GetSolidBrush(thisColor), path);
            // Text color is the badge color inverted, then snapped to black or white. Red
            // (255,0,0) inverts to (0,255,255), whose gray is 0.587*255+0.114*255 ≈ 178, which is
            // above 150 and so gives white text.
            var oppositeColor = SmartDarkLight(OppositeColor(thisColor));
            // The ARGB integer is cast to ChartColor so it can travel through DrawString, which
            // resolves it again through ColorMap.
            var oppositeColor1 = (ChartColor)oppositeColor.ToArgb();

            // The text area starts radius pixels further in, so the text clears the rounded
            // corner.
            rect.X = rect.Left + radius;
            var r = ChartRectangleF.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            DrawAxisBadgeText(text, oppositeColor1, r);

            path.Dispose();
        }

        /// <summary>
        /// Draws badge text in two columns when it splits into a price and a PnL part, otherwise in one.
        /// </summary>
        private void DrawAxisBadgeText(string text, ChartColor color, ChartRectangleF rect) {
            // When the text does not split into a price and a PnL part, it is drawn as one
            // right-aligned line in the whole rectangle.
            if (!ChartAxis.TrySplitPricePnl(text, out string left, out string right)) {
                DrawString(text, FontItemType.Time, color, rect, ChartStringFormat.MiddleRight);
                return;
            }

            DrawString(left, FontItemType.Time, color, rect, ChartStringFormat.MiddleRight);
            // The left part is measured without bounds (int.MaxValue in both directions) so its
            // width is never wrapped. ChartAxis then turns that width into the shift for the
            // second column's rectangle.
            rect.X += ChartAxis.SecondColumnOffset(MeasureString(left, FontItemType.Time, new ChartSizeF(int.MaxValue, int.MaxValue)).Width, right);
            DrawString(right, FontItemType.Time, color, rect, ChartStringFormat.MiddleRight);
        }

        public void DrawRoundRectFilled(int x, int y, int width, int height, int radius, ChartColor color) {
            // A new path is built and disposed on every call; only the brush is cached.
            var path = RoundedRectangle.Create(x, y, width, height, radius);
            var brush = GDICache.GetSolidBrush(ColorMap(color));
            Canvas.FillPath(brush, path);
            path.Dispose();
        }

        public void DrawRoundRect(int x, int y, int width, int height, int radius, ChartColor color, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            // Outline version of the method above, with the same per-call path and a cached pen.
            var path = RoundedRectangle.Create(x, y, width, height, radius);
            var pen2 = GDICache.GetPen(ColorMap(color), penWeight, penStyle);
            Canvas.DrawPath(pen2, path);
            path.Dispose();
        }

        public void FillRectangle(ChartColor color, ChartRectangleF rect) {
            // Float rectangles forward to the float overload and integer ones to the integer
            // overload, so GDI+ receives the same numeric kind the caller used.
            FillRectangle(color, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void FillRectangle(ChartColor color, float x, float y, float width, float height) {
            var brush = GDICache.GetSolidBrush(ColorMap(color));
            Canvas.FillRectangle(brush, x, y, width, height);
        }

        public void FillRectangle(ChartColor color, ChartRectangle rect) {
            FillRectangle(color, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void FillRectangle(ChartColor color, int x, int y, int width, int height) {
            var brush = GDICache.GetSolidBrush(ColorMap(color));
            Canvas.FillRectangle(brush, x, y, width, height);
        }

        public void DrawRectangle(ChartColor color, ChartRectangleF rect, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            DrawRectangle(color, rect.X, rect.Y, rect.Width, rect.Height, penWeight, penStyle);
        }

        public void DrawRectangle(ChartColor color, float x, float y, float width, float height, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            // The pen comes from the shared cache keyed by color, weight and style.
            Pen pen = GDICache.GetPen(ColorMap(color), penWeight, penStyle);
            Canvas.DrawRectangle(pen, x, y, width, height);
        }

        public void DrawRectangle(ChartColor color, ChartRectangle rect, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            DrawRectangle(color, rect.X, rect.Y, rect.Width, rect.Height, penWeight, penStyle);
        }

        public void DrawRectangle(ChartColor color, int x, int y, int width, int height, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            Pen pen = GDICache.GetPen(ColorMap(color), penWeight, penStyle);
            Canvas.DrawRectangle(pen, x, y, width, height);
        }

        public void DrawEllipse(int x, int y, int width, int height, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            var pen = GDICache.GetPen(ColorMap(penColor), penWeight, penStyle);
            // x and y are the ellipse center. Integer division takes half of each size, so width 5
            // at x 10 starts at 8.
            Canvas.DrawEllipse(pen, x - width / 2, y - height / 2, width, height);
        }

        public void FillEllipse(ChartColor fillColor, int x, int y, int width, int height) {
            // Uses the same center convention and rounding as DrawEllipse.
            Canvas.FillEllipse(GDICache.GetSolidBrush(ColorMap(fillColor)), x - width / 2, y - height / 2, width, height);
        }

        public void DrawFilledEllipse(int x, int y, int width, int height, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            // Both passes use penColor. The fill is drawn after the outline, on top of it.
            DrawEllipse(x, y, width, height, penColor, penWeight, penStyle);
            FillEllipse(penColor, x, y, width, height);
        }

        public void DrawArc(int x, int y, int width, int height, float startDegrees, float sweepDegrees, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid) {
            var pen = GDICache.GetPen(ColorMap(penColor), penWeight, penStyle);
            // Unlike the ellipse methods, x and y here are the top-left of the bounding box.
            // Angles are in degrees, measured clockwise from the positive x-axis as GDI+ defines
            // them.
            Canvas.DrawArc(pen, x, y, width, height, startDegrees, sweepDegrees);
        }

        public void TextOut(FontItemType font, ChartRectangle rect, string text, ChartColor textColor) {
            var font1 = GDICache.GetFont(font);
            // The current transform's translation is subtracted so rect is read as device
            // coordinates. With an offset of (100, 20), X 130 becomes 30, and the transform moves
            // it back to 130. Scale and rotation are not compensated.
            var rectangle = new Rectangle(rect.X - (int)Canvas.Transform.OffsetX, rect.Y - (int)Canvas.Transform.OffsetY,
                rect.Width, rect.Height);
            var color = ColorMap(textColor);
            // A fresh StringFormat and SolidBrush are created per call instead of coming from
            // StringFormatDict or GDICache.
            var stringFormat = new StringFormat {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap,
                Trimming = StringTrimming.None
            };

            Canvas.DrawString(text, font1, new SolidBrush(color), rectangle, stringFormat);
        }

        /// <summary>
        /// Point variant with no transform compensation, so x and y are in the current transformed
        /// coordinates.
        /// </summary>
        public void TextOut(FontItemType font, int x, int y, string text, ChartColor textColor) {
            var font1 = GDICache.GetFont(font);
            var point = new Point(x, y);
            var color = ColorMap(textColor);
            var stringFormat = new StringFormat {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Near,
                FormatFlags = StringFormatFlags.NoWrap,
                Trimming = StringTrimming.None
            };

            Canvas.DrawString(text, font1, new SolidBrush(color), point, stringFormat);
        }

        public void TextOut(FontItemType font, int x, int y, string text, ChartColor textColor, ChartTextFormatFlags flags) {
            var font1 = GDICache.GetFont(font);
            var point = new Point(x, y);
            var color = ColorMap(textColor);

            // Draws with GDI+ default formatting and a new brush each call.
            Canvas.DrawString(text, font1, new SolidBrush(color), point);
        }

        public void TextOut(ChartRectangle layoutRectangle, string text, string fontFamily, int fontSize, ChartFontStyle fontStyle, ChartStringFormat stringFormat, ChartColor brushColor, float opacity = 1.0f) {
            // The font comes from the static family, size and style cache rather than GDICache. A
            // null result draws nothing instead of throwing.
            var font1 = GetFont(fontFamily, fontSize, fontStyle);
            if (font1 == null) {
                return;
            }
            // Opacity is applied through the clamped ColorMap overload, and the brush is cached
            // per resulting color.
            var brush = GDICache.GetSolidBrush(ColorMap(brushColor, opacity));
            var format = StringFormatDict[stringFormat];
            var layoutRectangle1 = new RectangleF(layoutRectangle.X, layoutRectangle.Y, layoutRectangle.Width, layoutRectangle.Height);
            Canvas.DrawString(text, font1, brush, layoutRectangle1, format);
        }

        public ChartSizeF TextOut(int x, int y, string text, string fontFamily, int fontSize, ChartFontStyle fontStyle, ChartColor textColor) {
            var point = new Point(x, y);
            var font = GetFont(fontFamily, fontSize, fontStyle);
            var color = ColorMap(textColor);

            // Draws and then measures the same string with the same font, unbounded, so the caller
            // gets the size it needs to place following text.
            Canvas.DrawString(text, font, new SolidBrush(color), point);
            var name = Canvas.MeasureString(text, font);
            return new ChartSizeF(name.Width, name.Height);
        }

        public void DrawLogo(IImage logo, ChartRectangle chartBounds) {
            if (logo == null) return;
            if (logo is WinImage img) {
                var color = ColorMap(ChartColor.ChartBackground);

                // Calculate logo position
                var bounds = new Rectangle(chartBounds.Location.X + 4, chartBounds.Y + 4, img.Image.Width, img.Image.Height);

                // GetBrightness is the HSL lightness from 0 to 1. Only backgrounds brighter than
                // 0.45 draw the logo with the image's attributes; darker ones draw it unmodified.
                if (color.GetBrightness() > 0.45) {
                    Canvas.DrawImage(img.Image, bounds, 0, 0, bounds.Width, bounds.Height, GraphicsUnit.Pixel,
                        img.Attributes);
                }
                else {
                    Canvas.DrawImage(img.Image, bounds, 0, 0, bounds.Width, bounds.Height, GraphicsUnit.Pixel);
                }
            }
        }

        public void DrawImage(ChartImageAsset image, int x, int y) {
            // The resource store returns a bitmap and its dimension together; only the bitmap is
            // used here.
            var (bitmap, _) = ImageResources.Get(image);
            Canvas.DrawImage(bitmap, x, y);
        }

        public void DrawImage(ChartImageAsset image, float x, float y, float factor) {
            // The factor is passed to the resource store with the asset, and the returned bitmap
            // is drawn at its own size.
            var (bitmap, _) = ImageResources.Get(image, factor);
            Canvas.DrawImage(bitmap, x, y);
        }

        public ChartRectangle GetImageAssetDimension(ChartImageAsset image, float tickSizeMultiplier = 1) {
            // Uses the same lookup as the scaled DrawImage, so the reported dimension matches what
            // that overload draws for the same multiplier.
            var (_, dimension) = ImageResources.Get(image, tickSizeMultiplier);
            return dimension;
        }

        public void DrawImage(object image, int x, int y) {
            // Anything that is not a System.Drawing Image is ignored without error.
            if (image is Image drawingImage) {
                Canvas.DrawImage(drawingImage, x, y);
            }
        }

        public void DrawImage(object image, float x, float y, float width, float height) {
            if (image is Image drawingImage) {
                Canvas.DrawImage(drawingImage, x, y, width, height);
            }
        }

        private Color OppositeColor(Color color) {
            // Inverts each RGB channel and keeps alpha, so white becomes black and (0,128,255)
            // becomes (255,127,0).
            return Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B);
        }

        private Color SmartDarkLight(Color color) {
            byte value = Gray(color);
            // Gray values from 151 to 255 become white and 0 to 150 become black. The result is
            // fully opaque whatever the input alpha.
            if (value > 150) {
                value = 255;
            }
            else {
                value = 0;
            }

            return Color.FromArgb(value, value, value);
        }

        private static byte Gray(Color color) {
            // Weighted luma whose weights sum to 1, so the result stays within 0..255 and the byte
            // cast only truncates the fraction.
            return (byte)(0.299 * color.R + 0.587 * color.G + 0.114 * color.B);
        }

        public void ResetTransform() {
            Canvas.ResetTransform();
        }

        /// <summary>
        /// Puts the GDI+ graphics in a clean state before overlay content is drawn:
        /// clears the clip and resets the transform.
        /// </summary>
        public void PrepareOverlay() {
            // The clip and the transform are both cleared so overlay drawing uses untranslated,
            // unclipped device coordinates.
            Canvas.ResetClip();
            Canvas.ResetTransform();
        }

        public void TranslateTransform(float dx, float dy) {
            Canvas.TranslateTransform(dx, dy);
        }

        public void SetClip(ChartRectangleF rect) {
            var rect1 = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            // Graphics.SetClip with a rectangle replaces any existing clip rather than
            // intersecting with it.
            Canvas.SetClip(rect1);
        }

        public int RemainingTimeVerticalOffsetPx { get; set; }

        public int AxisLabelVerticalOffsetPx { get; set; }

        public IChartCanvasState Save() {
            // The returned object is only meaningful to Restore on a WinChartCanvas.
            return new WinChartCanvasState(this);
        }

        public void Restore(IChartCanvasState state) {
            // State objects of any other type are ignored silently.
            if (state is WinChartCanvasState st) {
                Canvas.Restore(st.State);
            }
        }
    }
}
