using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.WinControl.ChartRenderer.Winforms
{
    /// <summary>
    /// GDI+ fonts, brushes and pens shared by every WinChartCanvas; each distinct one is made once
    /// and kept, so callers must not dispose or change what they get.
    /// </summary>
    public class GDICache
    {
        private const int FontSize = 11;

        private static readonly ConcurrentDictionary<FontItemType, Font> Fonts = new ConcurrentDictionary<FontItemType, Font>();
        private static readonly ConcurrentDictionary<int, SolidBrush> Brushes = new ConcurrentDictionary<int, SolidBrush>();
        private static readonly ConcurrentDictionary<(int Color, int Weight, PenStyle Style), Pen> Pens = new ConcurrentDictionary<(int, int, PenStyle), Pen>();

        /// <summary>
        /// The font of a slot, as the Skia canvas sets its slots: the chart font at 11 points, the
        /// axis in the monospace font, the symbol large in bold italic.
        /// </summary>
        public Font GetFont(FontItemType fontType)
        {
            return Fonts.GetOrAdd(fontType, type => type switch
            {
                FontItemType.AxisText => new Font(FontFamily.GenericMonospace, FontSize, FontStyle.Regular),
                FontItemType.SymbolText => new Font(FontManager.Default.ChartDefaultFont, 48, FontStyle.Bold | FontStyle.Italic),
                FontItemType.BoldText => new Font(FontManager.Default.ChartDefaultFont, FontSize, FontStyle.Bold),
                _ => new Font(FontManager.Default.ChartDefaultFont, FontSize, FontStyle.Regular)
            });
        }

        public SolidBrush GetSolidBrush(Color color)
        {
            return Brushes.GetOrAdd(color.ToArgb(), argb => new SolidBrush(Color.FromArgb(argb)));
        }

        public Pen GetPen(Color color, int weight = 1, PenStyle penStyle = PenStyle.Solid)
        {
            return Pens.GetOrAdd((color.ToArgb(), weight, penStyle), key =>
            {
                var pen = new Pen(Color.FromArgb(key.Color), key.Weight);
                switch (key.Style)
                {
                    case PenStyle.Dash:
                        pen.DashStyle = DashStyle.Dash;
                        break;
                    case PenStyle.Dot:
                        pen.DashStyle = DashStyle.Dot;
                        break;
                    case PenStyle.DashDot:
                        pen.DashStyle = DashStyle.DashDot;
                        break;
                    case PenStyle.DashDotDot:
                        pen.DashStyle = DashStyle.DashDotDot;
                        break;
                    case PenStyle.Dash11:
                        // One unit on, one off, as the Skia pens draw it.
                        pen.DashPattern = new[] { 1f, 1f };
                        break;
                    default:
                        pen.DashStyle = DashStyle.Solid;
                        break;
                }
                return pen;
            });
        }
    }
}
