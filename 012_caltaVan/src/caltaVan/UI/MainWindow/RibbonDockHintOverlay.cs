/*
 * Shows a small floating dock guide while a ribbon component is dragged and maps a pointer
 * position to a dock zone. Update takes target bounds in screen coordinates, centers the
 * fixed-size guide on them with GetGuideBounds, moves the popup there and marks the hot zone;
 * Clear hides it. HitTestZone is static and reuses GetGuideBounds and EnumerateButtons, so the
 * zone it reports matches the button the canvas draws. After Dispose, Update and Clear do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using DevExpress.Xpf.Layout.Core;

namespace caltaVan.UI.MainWindow
{
    /// <summary>
    /// Transparent popup that paints a compact IntelliJ-style drop guide and tracks the under-cursor zone.
    /// Sized to <see cref="GuideSize"/> and centered on the target bounds.
    /// </summary>
    public sealed class RibbonDockHintOverlay : IDisposable
    {
        /// <summary>
        /// Holds the cross of five buttons: three 32 cells and two 4 gaps span 104, leaving 2 on
        /// each side.
        /// </summary>
        public const double GuideSize = 108d;

        private const double Cell = 32d;
        private const double Gap = 4d;

        /// <summary>
        /// Frozen so every instance can share these static brushes and the pen, and none can modify
        /// them.
        /// </summary>
        private static readonly Brush GuideChromeBrush = CreateBrush(Color.FromRgb(0x3A, 0x3A, 0x3A));
        private static readonly Brush GuideChromeHotBrush = CreateBrush(Color.FromRgb(0x52, 0x52, 0x52));
        private static readonly Brush GlyphBrush = CreateBrush(Color.FromRgb(0xC8, 0xC8, 0xC8));
        private static readonly Brush GlyphHotBrush = CreateBrush(Color.FromRgb(0xF2, 0xF2, 0xF2));
        private static readonly Brush GlyphDimBrush = CreateBrush(Color.FromRgb(0x55, 0x55, 0x55));
        private static readonly Pen GuideBorderPen = CreatePen(Color.FromRgb(0x2A, 0x2A, 0x2A), 1d);

        private readonly Popup _popup;
        private readonly HintCanvas _canvas;
        private bool _disposed;

        public RibbonDockHintOverlay()
        {
            _canvas = new HintCanvas
            {
                Width = GuideSize,
                Height = GuideSize,
                IsHitTestVisible = false,
            };
            // Absolute placement makes HorizontalOffset and VerticalOffset screen coordinates.
            // Transparency lets the rounded chrome show through. Turning off hit testing and focus
            // keeps the popup from taking mouse or keyboard input away from the drag, and
            // StaysOpen stops it closing on outside clicks.
            _popup = new Popup
            {
                AllowsTransparency = true,
                PopupAnimation = PopupAnimation.None,
                Placement = PlacementMode.Absolute,
                StaysOpen = true,
                IsHitTestVisible = false,
                Focusable = false,
                Child = _canvas,
            };
        }

        public void Update(Rect targetBoundsScreen, DockType? activeZone)
        {
            if (_disposed)
            {
                return;
            }

            // Targets narrower or shorter than one 32 cell hide the guide. A target between 32 and
            // 108 still gets the full 108 guide, which then overhangs its edges.
            if (targetBoundsScreen.IsEmpty || targetBoundsScreen.Width < Cell || targetBoundsScreen.Height < Cell)
            {
                Clear();
                return;
            }

            var guide = GetGuideBounds(targetBoundsScreen);
            _canvas.SetActiveZone(activeZone);
            _popup.HorizontalOffset = guide.X;
            _popup.VerticalOffset = guide.Y;
            // The popup opens only on the first Update after construction or Clear; later calls
            // just move it and repaint.
            if (!_popup.IsOpen)
            {
                _popup.IsOpen = true;
            }
        }

        public void Clear()
        {
            if (_disposed)
            {
                return;
            }

            _popup.IsOpen = false;
            // Also drops the highlight so the canvas repaints with no hot button.
            _canvas.SetActiveZone(null);
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _popup.IsOpen = false;
            // Detaches the canvas from the popup, so this instance never shows again.
            _popup.Child = null;
        }

        /// <summary>Hit-test using the same geometry as the rendered guide (screen or manager coordinates).</summary>
        public static DockType? HitTestZone(Rect targetBoundsManager, Point managerPoint)
        {
            // Both rectangles and the point must use the same coordinate space. Points outside the
            // target, outside the guide or in the 4 gaps between buttons return null. With a
            // target of (0,0,300,200), Fill is at (134,84,32,32): point (150,100) is Fill,
            // (150,120) is Bottom, whose cell starts at 84+36, and (150,118) falls in the gap.
            if (targetBoundsManager.IsEmpty || !targetBoundsManager.Contains(managerPoint))
            {
                return null;
            }

            var guide = GetGuideBounds(targetBoundsManager);
            if (!guide.Contains(managerPoint))
            {
                return null;
            }

            // The buttons never overlap, so the array order does not change the result.
            foreach (var (zone, rect) in EnumerateButtons(guide))
            {
                if (rect.Contains(managerPoint))
                {
                    return zone;
                }
            }

            return null;
        }

        public static Rect GetGuideBounds(Rect target)
        {
            // For a 300 by 200 target at the origin, this gives left (300-108)/2 = 96 and top
            // (200-108)/2 = 46.
            var left = target.X + (target.Width - GuideSize) / 2d;
            var top = target.Y + (target.Height - GuideSize) / 2d;
            return new Rect(left, top, GuideSize, GuideSize);
        }

        private static (DockType Zone, Rect Bounds)[] EnumerateButtons(Rect guide)
        {
            // The center cell sits in the middle of the guide; each side cell is offset from it by
            // one cell plus the gap, 36, along its axis.
            var left = guide.X + (guide.Width - Cell) / 2d;
            var top = guide.Y + (guide.Height - Cell) / 2d;

            return new[]
            {
                (DockType.Fill, new Rect(left, top, Cell, Cell)),
                (DockType.Top, new Rect(left, top - Cell - Gap, Cell, Cell)),
                (DockType.Bottom, new Rect(left, top + Cell + Gap, Cell, Cell)),
                (DockType.Left, new Rect(left - Cell - Gap, top, Cell, Cell)),
                (DockType.Right, new Rect(left + Cell + Gap, top, Cell, Cell)),
            };
        }

        /// <summary>
        /// Shrinks the rectangle on all sides and clamps its size at zero; a 32 button deflated by
        /// 6 gives a 20 by 20 icon.
        /// </summary>
        private static Rect Deflate(Rect rect, double amount) =>
            new(rect.X + amount, rect.Y + amount, Math.Max(0d, rect.Width - amount * 2d), Math.Max(0d, rect.Height - amount * 2d));

        private static SolidColorBrush CreateBrush(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }

        private static Pen CreatePen(Color color, double thickness)
        {
            var pen = new Pen(CreateBrush(color), thickness);
            pen.Freeze();
            return pen;
        }

        /// <summary>Single render surface — mimics IntelliJ's tiny edge buttons instead of native DX hint chrome.</summary>
        private sealed class HintCanvas : FrameworkElement
        {
            private DockType? _activeZone;

            /// <summary>
            /// Invalidating makes WPF call OnRender again, so the hot button repaints right away.
            /// </summary>
            public void SetActiveZone(DockType? activeZone)
            {
                _activeZone = activeZone;
                InvalidateVisual();
            }

            protected override void OnRender(DrawingContext dc)
            {
                // Drawn in local coordinates; the popup offsets place the canvas on screen.
                var guide = new Rect(0d, 0d, GuideSize, GuideSize);
                dc.DrawRoundedRectangle(GuideChromeBrush, GuideBorderPen, guide, 10d, 10d);

                foreach (var (zone, bounds) in EnumerateButtons(guide))
                {
                    // A null active zone leaves every button unhighlighted.
                    var hot = _activeZone == zone;
                    dc.DrawRoundedRectangle(
                        hot ? GuideChromeHotBrush : GuideChromeBrush,
                        GuideBorderPen,
                        bounds,
                        3d,
                        3d);
                    DrawGlyph(dc, zone, bounds, hot);
                }
            }

            private static void DrawGlyph(DrawingContext dc, DockType zone, Rect button, bool hot)
            {
                var accent = hot ? GlyphHotBrush : GlyphBrush;
                var dim = GlyphDimBrush;
                // Fill paints the whole icon. Each edge zone paints the half on its own side with
                // the accent brush and the other half dim, so Top lights the upper 10 of the
                // icon's 20 pixels.
                var icon = Deflate(button, 6d);

                switch (zone)
                {
                    case DockType.Fill:
                        dc.DrawRectangle(accent, null, icon);
                        break;
                    case DockType.Top:
                    {
                        var mid = icon.Y + icon.Height / 2d;
                        dc.DrawRectangle(accent, null, new Rect(icon.X, icon.Y, icon.Width, mid - icon.Y));
                        dc.DrawRectangle(dim, null, new Rect(icon.X, mid, icon.Width, icon.Bottom - mid));
                        break;
                    }
                    case DockType.Bottom:
                    {
                        var mid = icon.Y + icon.Height / 2d;
                        dc.DrawRectangle(dim, null, new Rect(icon.X, icon.Y, icon.Width, mid - icon.Y));
                        dc.DrawRectangle(accent, null, new Rect(icon.X, mid, icon.Width, icon.Bottom - mid));
                        break;
                    }
                    case DockType.Left:
                    {
                        var mid = icon.X + icon.Width / 2d;
                        dc.DrawRectangle(accent, null, new Rect(icon.X, icon.Y, mid - icon.X, icon.Height));
                        dc.DrawRectangle(dim, null, new Rect(mid, icon.Y, icon.Right - mid, icon.Height));
                        break;
                    }
                    case DockType.Right:
                    {
                        var mid = icon.X + icon.Width / 2d;
                        dc.DrawRectangle(dim, null, new Rect(icon.X, icon.Y, mid - icon.X, icon.Height));
                        dc.DrawRectangle(accent, null, new Rect(mid, icon.Y, icon.Right - mid, icon.Height));
                        break;
                    }
                }
            }
        }
    }
}
