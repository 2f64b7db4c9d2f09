/*
 * Shows a half-transparent live copy of a dragged element, with a dashed highlight outline, in a
 * popup that follows the mouse in screen coordinates. The constructor measures the source on
 * screen, records where inside it the cursor grabbed it, builds the overlay and opens the popup.
 * The caller then calls UpdatePosition as the mouse moves and Dispose to close it. Once disposed,
 * UpdatePosition does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck
{
    internal sealed class HotKeyDeckDragOutlinePopup : IDisposable
    {
        private readonly Popup _popup;
        private readonly UIElement _coordinateRoot;
        /// <summary>
        /// Distance in screen units from the source's top-left corner to the cursor at grab time,
        /// so the same point of the copy stays under the cursor while dragging.
        /// </summary>
        private readonly Vector _screenGrabOffset;
        private bool _disposed;

        public HotKeyDeckDragOutlinePopup(
            FrameworkElement dragSource,
            UIElement coordinateRoot,
            Point cursorOffsetInSource)
        {
            _coordinateRoot = coordinateRoot;

            // ActualWidth/ActualHeight can be zero before layout has run, so RenderSize is used as
            // a fallback.
            Size sourceSize = new Size(
                dragSource.ActualWidth > 0 ? dragSource.ActualWidth : dragSource.RenderSize.Width,
                dragSource.ActualHeight > 0 ? dragSource.ActualHeight : dragSource.RenderSize.Height);

            Point topLeftScreen = dragSource.PointToScreen(new Point(0, 0));
            // Converting both corners captures DPI and transform scaling. Math.Abs below keeps the
            // size positive if a transform flips an axis.
            Point bottomRightScreen = dragSource.PointToScreen(new Point(sourceSize.Width, sourceSize.Height));
            Point cursorScreen = dragSource.PointToScreen(cursorOffsetInSource);
            _screenGrabOffset = cursorScreen - topLeftScreen;

            Size screenSize = new Size(
                Math.Abs(bottomRightScreen.X - topLeftScreen.X),
                Math.Abs(bottomRightScreen.Y - topLeftScreen.Y));

            // Example: a source 100 units wide spanning 150 screen units gives scaleX 1.5. A
            // zero-sized axis uses 1.0 to avoid dividing by zero.
            double scaleX = sourceSize.Width > 0 ? screenSize.Width / sourceSize.Width : 1.0;
            double scaleY = sourceSize.Height > 0 ? screenSize.Height / sourceSize.Height : 1.0;
            // A Border's own corner radii are scaled to screen size; any other element gets a
            // radius of 2 scaled by scaleX.
            CornerRadius scaledCornerRadius = dragSource is Border border
                ? new CornerRadius(
                    border.CornerRadius.TopLeft * scaleX,
                    border.CornerRadius.TopRight * scaleX,
                    border.CornerRadius.BottomRight * scaleY,
                    border.CornerRadius.BottomLeft * scaleY)
                : new CornerRadius(2 * scaleX);

            Grid overlayRoot = new Grid
            {
                Width = screenSize.Width,
                Height = screenSize.Height,
                IsHitTestVisible = false
            };

            // With no size set, this rectangle stretches to fill the grid, and the VisualBrush
            // keeps mirroring the source's current appearance.
            overlayRoot.Children.Add(new Rectangle
            {
                Fill = new VisualBrush(dragSource)
                {
                    Stretch = Stretch.Fill,
                    Opacity = 0.55
                }
            });

            // Only the top-left radius is applied, to both corners' X and Y.
            overlayRoot.Children.Add(new Rectangle
            {
                Width = screenSize.Width,
                Height = screenSize.Height,
                RadiusX = scaledCornerRadius.TopLeft,
                RadiusY = scaledCornerRadius.TopLeft,
                Stroke = SystemColors.HighlightBrush,
                StrokeThickness = 2,
                StrokeDashArray = new DoubleCollection { 4, 2 },
                Fill = Brushes.Transparent
            });

            // Absolute placement makes HorizontalOffset and VerticalOffset screen coordinates; hit
            // testing is off so the popup does not take the mouse away from the drag.
            _popup = new Popup
            {
                AllowsTransparency = true,
                PopupAnimation = PopupAnimation.None,
                Placement = PlacementMode.Absolute,
                IsHitTestVisible = false,
                StaysOpen = true,
                Child = overlayRoot
            };
            // The position is set before opening so the popup first appears under the cursor.
            UpdatePosition();
            _popup.IsOpen = true;
        }

        public void UpdatePosition()
        {
            if (_disposed)
            {
                return;
            }
            // Example: cursor at screen (500, 300) with a grab offset of (20, 10) puts the popup's
            // top-left at (480, 290).
            Point currentMouseScreen = _coordinateRoot.PointToScreen(Mouse.GetPosition(_coordinateRoot));
            _popup.HorizontalOffset = currentMouseScreen.X - _screenGrabOffset.X;
            _popup.VerticalOffset = currentMouseScreen.Y - _screenGrabOffset.Y;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // The flag is set first so later UpdatePosition or Dispose calls return early.
            _disposed = true;
            _popup.IsOpen = false;
        }
    }
}
