/*
 * Draws and drives a two-state switch control. Clicks and the space key flip IsOn only while the
 * control is enabled. Only the setter repaints and raises OnValueChanged, and only when the value
 * really changes. OnPaint fills a pill-shaped track coloured by state, draws an optional border,
 * then the knob at one end, and a focus rectangle when keyboard cues are shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RalvoLio.RalreTor.ToggleSwitch
{
    /// <summary>
    /// An on/off switch: a click or the space key flips IsOn and raises OnValueChanged, as does
    /// setting IsOn to a new value. It draws a rounded track with a knob on the left (off) or the
    /// right (on); Image, when it is an image, is drawn as the knob.
    /// </summary>
    public class ToggleSwitch : Control
    {
        private static readonly Color OnColor = Color.FromArgb(76, 175, 80);
        private static readonly Color OffColor = Color.FromArgb(158, 158, 158);

        private bool _isOn;

        public ToggleSwitch()
        {
            // User painting with double buffering and a repaint on resize; Selectable lets the
            // control take focus and so receive the space key.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            Size = new Size(43, 24);
        }

        public event EventHandler OnValueChanged;

        [DefaultValue(false)]
        public bool IsOn
        {
            get => _isOn;
            set
            {
                // Setting the same value neither repaints nor raises the event.
                if (_isOn == value)
                    return;
                _isOn = value;
                Invalidate();
                OnValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderShadowColor { get; set; } = Color.Empty;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public object Image { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Enabled)
                IsOn = !IsOn;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (Enabled && e.KeyCode == Keys.Space)
            {
                IsOn = !IsOn;
                e.Handled = true;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // One pixel smaller than the control so the border falls inside; the default 43 by 24
            // gives a 42 by 23 track and a radius of 11.
            var track = new Rectangle(0, 0, Width - 1, Height - 1);
            var radius = track.Height / 2;
            using (var path = RoundedRectangle(track, radius))
            {
                using (var fill = new SolidBrush(Enabled ? (IsOn ? OnColor : OffColor) : SystemColors.ControlDark))
                    g.FillPath(fill, path);
                if (!BorderShadowColor.IsEmpty)
                {
                    using var border = new Pen(BorderShadowColor);
                    g.DrawPath(border, path);
                }
            }

            var knobSize = track.Height - 4;
            // The knob is 4 smaller than the track's height, with a 2-pixel margin: at the default
            // size it is 19 wide, at x 2 when off and x 21 when on.
            var knob = new Rectangle(IsOn ? track.Right - knobSize - 2 : track.Left + 2, track.Top + 2, knobSize, knobSize);
            // Image is drawn only when it holds an Image; any other value gives the white round
            // knob.
            if (Image is Image image)
            {
                g.DrawImage(image, knob);
            }
            else
            {
                using var knobBrush = new SolidBrush(Color.White);
                g.FillEllipse(knobBrush, knob);
            }

            if (Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(g, ClientRectangle);
        }

        private static GraphicsPath RoundedRectangle(Rectangle bounds, int radius)
        {
            var path = new GraphicsPath();
            // At least 1, so a tiny control still gets an arc of positive size.
            var diameter = Math.Max(radius * 2, 1);
            // A half circle from the bottom over the left to the top, then one from the top over
            // the right to the bottom; CloseFigure joins them along the bottom.
            path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 90, 180);
            path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 180);
            path.CloseFigure();
            return path;
        }
    }
}
