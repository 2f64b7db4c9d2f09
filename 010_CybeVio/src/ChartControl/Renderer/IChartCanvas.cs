/*
 * Declares what the chart model needs from a drawing surface: measuring and drawing text, lines,
 * rectangles, ellipses, arcs, rounded rectangles, images and a logo, plus transforms, clipping and
 * saving and restoring state. The overloads differ only in how position and size are passed (ints,
 * floats, points or rectangles). Most stroking members default to a pen of weight 1 in
 * PenStyle.Solid. Save returns an IChartCanvasState that goes back to Restore, and DrawLogo is the
 * only member that takes an IImage.
 */
using System.Collections.Generic;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.ChartControl.Renderer
{
    /// <summary>
    /// The drawing surface the chart model paints on; the Skia and the GDI+ canvases implement it.
    /// Colours are chart colours, resolved by the canvas through its chart profile.
    /// </summary>
    public interface IChartCanvas
    {
        /// <summary>
        /// Pixels added to the y of the remaining-candle-time text and of the axis labels, so
        /// each surface can line its text up with the GDI drawing.
        /// </summary>
        int RemainingTimeVerticalOffsetPx { get; }
        int AxisLabelVerticalOffsetPx { get; }

        void Clear(ChartColor color);
        void Flush();

        /// <summary>
        /// Five ways to size text in a font: unbounded, bounded by a width or by a layout area, and
        /// either bound with a string format. Each returns a float size.
        /// </summary>
        ChartSizeF MeasureString(string text, FontItemType font);
        ChartSizeF MeasureString(string text, FontItemType font, int width);
        ChartSizeF MeasureString(string text, FontItemType font, ChartSizeF layoutArea);
        ChartSizeF MeasureString(string text, FontItemType font, int width, ChartStringFormat format);
        ChartSizeF MeasureString(string text, FontItemType font, ChartSizeF layoutArea, ChartStringFormat stringFormat);

        /// <summary>
        /// The position is given as two floats, a point or a layout rectangle, each with or without
        /// a string format. The colour is the brush colour of the text.
        /// </summary>
        void DrawString(string s, FontItemType font, ChartColor brushColor, float x, float y);
        void DrawString(string s, FontItemType font, ChartColor brushColor, ChartPointF point);
        void DrawString(string s, FontItemType font, ChartColor brushColor, float x, float y, ChartStringFormat stringFormat);
        void DrawString(string s, FontItemType font, ChartColor brushColor, ChartPointF point, ChartStringFormat stringFormat);
        void DrawString(string s, FontItemType font, ChartColor brushColor, ChartRectangleF layoutRectangle);
        void DrawString(string s, FontItemType font, ChartColor brushColor, ChartRectangleF layoutRectangle, ChartStringFormat stringFormat);

        /// <summary>
        /// DrawLines takes the points as a list and strokes them with a single pen colour, weight
        /// and style.
        /// </summary>
        void DrawLine(int x1, int y1, int x2, int y2, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);
        void DrawLine(ChartPoint pt1, ChartPoint pt2, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);
        void DrawLines(List<ChartPoint> points, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);

        /// <summary>
        /// These take a corner radius along with the box. DrawRoundRect has no default pen weight
        /// or style, unlike the other stroking members.
        /// </summary>
        void DrawSideIndicator(string text, ChartRectangle rect, int radius, ChartColor color);
        void DrawRoundRectFilled(int x, int y, int width, int height, int radius, ChartColor color);
        void DrawRoundRect(int x, int y, int width, int height, int radius, ChartColor color, int penWeight, PenStyle penStyle);

        /// <summary>
        /// The four fill forms take a float rectangle, float coordinates, an int rectangle or int
        /// coordinates, with the colour first and no pen.
        /// </summary>
        void FillRectangle(ChartColor color, ChartRectangleF rect);
        void FillRectangle(ChartColor color, float x, float y, float width, float height);
        void FillRectangle(ChartColor color, ChartRectangle rect);
        void FillRectangle(ChartColor color, int x, int y, int width, int height);

        /// <summary>
        /// These are the same four forms as FillRectangle, outlined with a pen that defaults to
        /// weight 1, solid.
        /// </summary>
        void DrawRectangle(ChartColor color, ChartRectangleF rect, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);
        void DrawRectangle(ChartColor color, float x, float y, float width, float height, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);
        void DrawRectangle(ChartColor color, ChartRectangle rect, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);
        void DrawRectangle(ChartColor color, int x, int y, int width, int height, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);

        /// <summary>
        /// Ellipses and the arc are fitted to the box x, y, width, height. DrawArc takes its start
        /// and sweep in degrees.
        /// </summary>
        void DrawEllipse(int x, int y, int width, int height, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);
        void FillEllipse(ChartColor fillColor, int x, int y, int width, int height);
        void DrawFilledEllipse(int x, int y, int width, int height, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);
        void DrawArc(int x, int y, int width, int height, float startDegrees, float sweepDegrees, ChartColor penColor, int penWeight = 1, PenStyle penStyle = PenStyle.Solid);

        /// <summary>
        /// The first three overloads take a chart font item. The last two take a font family, size
        /// and style directly. Only the last returns the size of what it drew, and opacity defaults
        /// to 1.
        /// </summary>
        void TextOut(FontItemType font, ChartRectangle rect, string text, ChartColor textColor);
        void TextOut(FontItemType font, int x, int y, string text, ChartColor textColor);
        void TextOut(FontItemType font, int x, int y, string text, ChartColor textColor, ChartTextFormatFlags flags);
        void TextOut(ChartRectangle layoutRectangle, string text, string fontFamily, int fontSize, ChartFontStyle fontStyle, ChartStringFormat stringFormat, ChartColor brushColor, float opacity = 1);
        ChartSizeF TextOut(int x, int y, string text, string fontFamily, int fontSize, ChartFontStyle fontStyle, ChartColor textColor);

        /// <summary>
        /// The scaled DrawImage takes float coordinates and a factor. GetImageAssetDimension takes
        /// a tick size multiplier that defaults to 1.
        /// </summary>
        void DrawLogo(IImage logo, ChartRectangle chartBounds);
        void DrawImage(ChartImageAsset image, int x, int y);
        void DrawImage(ChartImageAsset image, float x, float y, float factor);
        ChartRectangle GetImageAssetDimension(ChartImageAsset image, float tickSizeMultiplier = 1);

        void ResetTransform();
        void PrepareOverlay();
        void TranslateTransform(float dx, float dy);
        void SetClip(ChartRectangleF rect);

        /// <summary>
        /// The state from Save is passed back to Restore, which a UsingScope can do when its using
        /// block ends.
        /// </summary>
        IChartCanvasState Save();
        void Restore(IChartCanvasState state);
    }

    /// <summary>
    /// A saved drawing state of a canvas, handed back to IChartCanvas.Restore.
    /// </summary>
    public interface IChartCanvasState
    {
        void Restore();
    }

    /// <summary>
    /// A decoded image the canvas of the same kind can draw, such as a symbol's logo.
    /// </summary>
    public interface IImage
    {
        bool IsEmpty { get; }
    }
}
