// Stands in for the Infragistics library: Infragistics.Win.Layout (grid-bag constraints) and
// Infragistics.Win.UltraWinScrollBar (scroll bar looks).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.Layout
{
    /// <summary>
    /// Grid-bag constraints and scroll-bar looks are plain property holders here, and the panel
    /// lays its controls out on an even grid built from their constraints.
    /// </summary>
    public enum FillType { None, Horizontal, Vertical, Both }
    public enum GridBagLayoutAllowSpanSizing { Default, None, Horizontal, Vertical, Both }
    public enum GridBagLayoutAllowMoving { Default, None, AllowMovingDeep, AllowAll }

    /// <summary>Where a control sits in a grid-bag layout: its cell, span, fill and weights.</summary>
    public class GridBagConstraint
    {
        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public int SpanX { get; set; } = 1;
        public int SpanY { get; set; } = 1;
        public FillType Fill { get; set; }
        public float WeightY { get; set; }
        public Padding Insets { get; set; }
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    public enum ScrollBarDisplayStyle { Default, Always, WhenNeeded, Never }

    /// <summary>The appearances of a scroll bar's parts.</summary>
    public class ScrollBarLook
    {
        public DefaultableBoolean ShowMinMaxButtons { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance ButtonAppearance { get; set; } = new Appearance();
        public Appearance ThumbAppearance { get; set; } = new Appearance();
        public Appearance TrackAppearance { get; set; } = new Appearance();
    }
}

namespace Infragistics.Win.Misc
{
    using Infragistics.Win.Layout;

    public partial class UltraGridBagLayoutPanel
    {

        private readonly Dictionary<Control, Size> _preferredSizes = new Dictionary<Control, Size>();

        public bool ExpandToFitWidth { get; set; }


        public void SetPreferredSize(Control control, Size size) => _preferredSizes[control] = size;
        private readonly Dictionary<Control, GridBagConstraint> _constraints = new Dictionary<Control, GridBagConstraint>();

        public void SetGridBagConstraint(Control control, GridBagConstraint constraint)
        {
            _constraints[control] = constraint;
            PerformLayout();
        }

        public GridBagConstraint GetGridBagConstraint(Control control) =>
            _constraints.TryGetValue(control, out var c) ? c : null;

        /// <summary>Splits the panel into as many equal columns and rows as the constraints name, then places each control in its cells.</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            var placed = Controls.Cast<Control>().Where(c => _constraints.ContainsKey(c)).ToList();
            if (placed.Count == 0) return;
            int cols = placed.Max(c => _constraints[c].OriginX + Math.Max(1, _constraints[c].SpanX));
            int rows = placed.Max(c => _constraints[c].OriginY + Math.Max(1, _constraints[c].SpanY));
            var area = DisplayRectangle;
            // Every column and row gets the same share of the panel in this stub, and neither the
            // preferred sizes from SetPreferredSize nor WeightY play any part; the library sizes
            // cells from preferred sizes and weights.
            float cw = area.Width / (float)cols, rh = area.Height / (float)rows;
            foreach (var c in placed)
            {
                var g = _constraints[c];
                var cell = new Rectangle((int)(area.X + g.OriginX * cw) + g.Insets.Left, (int)(area.Y + g.OriginY * rh) + g.Insets.Top,
                    (int)(Math.Max(1, g.SpanX) * cw) - g.Insets.Horizontal, (int)(Math.Max(1, g.SpanY) * rh) - g.Insets.Vertical);
                int w = g.Fill == FillType.Horizontal || g.Fill == FillType.Both ? cell.Width : Math.Min(c.Width, cell.Width);
                int h = g.Fill == FillType.Vertical || g.Fill == FillType.Both ? cell.Height : Math.Min(c.Height, cell.Height);
                c.SetBounds(cell.X, cell.Y, w, h);
            }
        }
    }
}
