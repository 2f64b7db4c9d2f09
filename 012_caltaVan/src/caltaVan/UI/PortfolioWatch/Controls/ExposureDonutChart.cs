/*
 * Draws a ring chart on a WPF canvas with one filled Path per slice whose Percent is above zero,
 * each wedge sweeping Percent of a full turn clockwise from twelve o'clock. Setting Slices and
 * resizing the control both call Rebuild. Rebuild filters the slices, grows or shrinks the pooled
 * Path list to the slice count, then recomputes each path's geometry, fill and tooltip from the
 * current ActualWidth and ActualHeight. CreateSlice returns a frozen StreamGeometry per wedge, and
 * draws a slice that covers the whole circle as a closed ring.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch.Controls;

public sealed class ExposureDonutChart : Canvas
{
    /// <summary>
    /// The callback runs when a new value is assigned; edits inside the same list raise none, so
    /// the chart redraws only on a new assignment or a resize.
    /// </summary>
    public static readonly DependencyProperty SlicesProperty =
        DependencyProperty.Register(
            nameof(Slices),
            typeof(IReadOnlyList<ExposureSlice>),
            typeof(ExposureDonutChart),
            new PropertyMetadata(null, (sender, _) => ((ExposureDonutChart)sender).Rebuild()));

    /// <summary>
    /// Inner radius as a fraction of the outer one, so the ring is 42% of the radius thick.
    /// </summary>
    private const double HoleRatio = 0.58;
    /// <summary>
    /// -π/2 points straight up because WPF's y axis points down, and growing angles then run
    /// clockwise on screen, matching the Clockwise outer arcs.
    /// </summary>
    private const double StartAngle = -Math.PI * 0.5;
    private readonly List<Path> _paths = [];

    public ExposureDonutChart()
    {
        ClipToBounds = true;
        UseLayoutRounding = true;
        SizeChanged += (_, _) => Rebuild();
    }

    public IReadOnlyList<ExposureSlice>? Slices
    {
        get => (IReadOnlyList<ExposureSlice>?)GetValue(SlicesProperty);
        set => SetValue(SlicesProperty, value);
    }

    private void Rebuild()
    {
        // Slices with zero or negative Percent are dropped here, so they get no path and no
        // tooltip.
        var list = Slices?.Where(slice => slice.Percent > 0d).ToList();

        // Below 8 pixels on either side, the 8-pixel margin subtracted below would leave no room,
        // so the chart is emptied instead.
        if (list is null || list.Count == 0 || ActualWidth < 8d || ActualHeight < 8d)
            ClearPaths();
        else
        {
            SyncPathCount(list.Count);

            // Example: a 200×120 control gives diameter 112, centre (100, 60), outer radius 56 and
            // inner radius 32.48, leaving a 4-pixel margin on the short side.
            var diameter = Math.Max(0d, Math.Min(ActualWidth, ActualHeight) - 8d);
            var cx = ActualWidth / 2d;
            var cy = ActualHeight / 2d;
            var outerR = diameter / 2d;
            var innerR = outerR * HoleRatio;
            var angle = StartAngle;

            for (var i = 0; i < list.Count; i++)
            {
                var slice = list[i];
                // Percent is read as a fraction of the circle: 0.25 sweeps π/2, a quarter turn.
                var sweep = slice.Percent * Math.PI * 2d;
                var path = _paths[i];
                path.Data = CreateSlice(cx, cy, innerR, outerR, angle, sweep);
                path.Fill = slice.Swatch;
                path.Stroke = Brushes.Black;
                path.StrokeThickness = 0.1;
                SetTooltip(path, $"{slice.Name}{Environment.NewLine}{slice.FormattedValue} ({slice.FormattedPercent})");
                // Each wedge starts where the previous one ended, so slices follow list order
                // clockwise.
                angle += sweep;
            }
        }
    }

    /// <summary>
    /// Trims paths from the end and appends new ones, so existing shapes and their tooltips are
    /// reused across rebuilds.
    /// </summary>
    private void SyncPathCount(int count)
    {
        while (_paths.Count > count)
        {
            var removed = _paths[^1];
            Children.Remove(removed);
            _paths.RemoveAt(_paths.Count - 1);
        }

        while (_paths.Count < count)
        {
            var path = new Path
            {
                Stroke = Brushes.Black,
                StrokeThickness = 0.1
            };
            _paths.Add(path);
            Children.Add(path);
        }
    }

    /// <summary>
    /// Removes every child of the canvas, not only the pooled paths, and does nothing when no path
    /// exists.
    /// </summary>
    private void ClearPaths()
    {
        if (_paths.Count == 0)
            return;

        Children.Clear();
        _paths.Clear();
    }

    /// <summary>
    /// Each path gets one tooltip object; while it is open its text is left unchanged, and a later
    /// rebuild updates it.
    /// </summary>
    private static void SetTooltip(Path path, string text)
    {
        if (path.ToolTip is not System.Windows.Controls.ToolTip toolTip)
            path.ToolTip = new System.Windows.Controls.ToolTip { Content = text };
        else if (!toolTip.IsOpen)
            toolTip.Content = text;
    }

    private static Geometry CreateSlice(double cx, double cy, double innerR, double outerR, double start, double sweep)
    {
        var geometry = new StreamGeometry { FillRule = FillRule.Nonzero };

        using var context = geometry.Open();

        // A sweep within 0.0001 rad of 2π is drawn as a full ring, because an arc whose start and
        // end points coincide draws nothing.
        if (sweep >= Math.PI * 2d - 0.0001d)
        {
            var top = new Point(cx, cy - outerR);
            var bottom = new Point(cx, cy + outerR);
            var innerTop = new Point(cx, cy - innerR);
            var innerBottom = new Point(cx, cy + innerR);
            var outerSize = new Size(outerR, outerR);
            var innerSize = new Size(innerR, innerR);

            context.BeginFigure(top, isFilled: true, isClosed: true);
            context.ArcTo(bottom, outerSize, 0d, isLargeArc: true, SweepDirection.Clockwise, isStroked: true, isSmoothJoin: true);
            context.ArcTo(top, outerSize, 0d, isLargeArc: true, SweepDirection.Clockwise, isStroked: true, isSmoothJoin: true);
            context.LineTo(innerTop, isStroked: true, isSmoothJoin: true);
            // The inner circle runs counterclockwise, opposite to the outer one, so under the
            // Nonzero fill rule the windings cancel and the hole stays unfilled.
            context.ArcTo(innerBottom, innerSize, 0d, isLargeArc: true, SweepDirection.Counterclockwise, isStroked: true, isSmoothJoin: true);
            context.ArcTo(innerTop, innerSize, 0d, isLargeArc: true, SweepDirection.Counterclockwise, isStroked: true, isSmoothJoin: true);
        }
        else
        {
            var end = start + sweep;
            var startOuter = PointOn(cx, cy, outerR, start);
            var endOuter = PointOn(cx, cy, outerR, end);
            var startInner = PointOn(cx, cy, innerR, start);
            var endInner = PointOn(cx, cy, innerR, end);
            // The large-arc flag picks the longer of the two possible arcs; a 0.6 slice sweeps
            // about 3.77 rad, over π, so it needs the flag.
            var largeArc = sweep > Math.PI;

            context.BeginFigure(startOuter, isFilled: true, isClosed: true);
            context.ArcTo(endOuter, new Size(outerR, outerR), 0d, largeArc, SweepDirection.Clockwise, isStroked: true, isSmoothJoin: true);
            // The wedge runs along the outer arc, in along the end radius and back along the inner
            // arc; isClosed in BeginFigure adds the start radius.
            context.LineTo(endInner, isStroked: true, isSmoothJoin: true);
            context.ArcTo(startInner, new Size(innerR, innerR), 0d, largeArc, SweepDirection.Counterclockwise, isStroked: true, isSmoothJoin: true);
        }

        context.Close();
        // Freezing makes the geometry read-only, so WPF need not track changes to it.
        geometry.Freeze();
        return geometry;
    }

    private static Point PointOn(double cx, double cy, double radius, double angle) =>
        new(cx + radius * Math.Cos(angle), cy + radius * Math.Sin(angle));
}
