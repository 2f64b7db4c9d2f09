/*
 * Draws a dashed, optionally moving marquee around screen rectangles on a borderless, topmost
 * window whose magenta background is keyed out, so only the outlines show and clicks pass through
 * to the windows beneath. Callers add rectangles, then call ShowOver with the area to cover.
 * OnPaint maps each stored screen rectangle into the overlay's own coordinates, so only the parts
 * inside the covered area are seen. The timer moves the dashes while it runs. HideOverlay stops
 * the timer and hides the window but keeps the rectangles until ClearRectangles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace caltaVan.HelpBubbleEngine
{
    /// <summary>
    /// A click-through overlay over the help's window that draws a dashed marquee round each
    /// rectangle added for the current help step. Rectangles are in screen coordinates.
    /// </summary>
    public class AdvancedSelectionForm : Form
    {
        /// <summary>
        /// Win32 extended styles: the transparent style lets mouse input fall through to the
        /// windows below, and the tool window style keeps the overlay out of the Alt+Tab list.
        /// </summary>
        private const int WS_EX_TRANSPARENT = 0x20;
        private const int WS_EX_TOOLWINDOW = 0x80;
        /// <summary>
        /// Anything painted in exactly this colour becomes see-through, including a marquee colour
        /// of magenta.
        /// </summary>
        private static readonly Color Key = Color.Magenta;

        private readonly HelpBubbleEngineOptions _options;
        private readonly List<Rectangle> _rectangles = new List<Rectangle>();
        private readonly System.Windows.Forms.Timer _animation = new System.Windows.Forms.Timer();
        private float _dashOffset;

        public AdvancedSelectionForm(HelpBubbleEngineOptions options)
        {
            _options = options ?? new HelpBubbleEngineOptions();
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = Key;
            TransparencyKey = Key;
            DoubleBuffered = true;
            // A zero or negative delay in the options still gives a 10 ms tick.
            _animation.Interval = Math.Max(_options.AnimationDelayMilliseconds, 10);
            _animation.Tick += (s, e) =>
            {
                // The offset cycles from 0 to 7 and then wraps, for example 7 + 1 = 8, and 8 % 8 =
                // 0.
                _dashOffset = (_dashOffset + 1) % 8;
                Invalidate();
            };
        }

        protected override bool ShowWithoutActivation => true;

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TRANSPARENT | WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        public IReadOnlyList<Rectangle> Rectangles => _rectangles;

        public void AddRectangle(Rectangle screenRectangle)
        {
            // Rectangle.IsEmpty is true only when X, Y, width and height are all zero, so a
            // zero-size rectangle elsewhere is still kept.
            if (screenRectangle.IsEmpty)
                return;
            _rectangles.Add(screenRectangle);
            Invalidate();
        }

        /// <summary>
        /// Marks the control's visible area.
        /// </summary>
        public void AddControlRectangle(Control control)
        {
            // RectangleToScreen needs a window handle, so controls without one are skipped.
            if (control == null || !control.IsHandleCreated || !control.Visible)
                return;
            AddRectangle(control.RectangleToScreen(control.ClientRectangle));
        }

        public void ClearRectangles()
        {
            _rectangles.Clear();
            Invalidate();
        }

        /// <summary>
        /// Covers the given screen area and starts the animation if the options ask for it.
        /// </summary>
        public void ShowOver(Rectangle screenBounds, IWin32Window owner)
        {
            Bounds = screenBounds;
            if (!Visible)
                Show(owner);
            _animation.Enabled = _options.AnimateMarquee;
            Invalidate();
        }

        public void HideOverlay()
        {
            _animation.Enabled = false;
            Hide();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var thickness = Math.Max(_options.MarqueeThickness, 1);
            using var dark = new Pen(_options.DashedMarqueeDarkColor, thickness);
            using var light = new Pen(_options.DashedMarqueeLightColor, thickness) { DashStyle = DashStyle.Dash, DashOffset = _dashOffset };
            foreach (var rectangle in _rectangles)
            {
                // Inflating by the pen width draws the outline just outside the control. With a
                // thickness of 2, a 100x50 area becomes 104x54, starting 2 pixels up and to the
                // left.
                var local = RectangleToClient(rectangle);
                local.Inflate(thickness, thickness);
                // The solid dark line goes down first, and the dashed light line is drawn over it,
                // giving two-coloured dashes.
                e.Graphics.DrawRectangle(dark, local);
                e.Graphics.DrawRectangle(light, local);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _animation.Dispose();
            base.Dispose(disposing);
        }
    }
}
