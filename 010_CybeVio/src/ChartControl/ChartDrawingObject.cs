using System;
using System.Collections.Generic;
using System.Linq;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.ChartControl.Renderer;
using CybeVio.Interfaces;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// Registers a drawing tool under a name: the chart lists the tools by it and starts one by
    /// name or type; Pivots is the number of points still to place after the first click.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ChartDrawingObjectAttribute : System.Attribute
    {
        public ChartDrawingObjectAttribute(string name, int pivots)
        {
            Name = name;
            Pivots = pivots;
        }

        public string Name { get; }

        /// <summary>
        /// The key of the drawing tool (its registered name), as the toolbars look it up.
        /// </summary>
        public string ObjectID => Name;

        public int Pivots { get; }

        /// <summary>
        /// The tool's class, set when the chart registers the tools.
        /// </summary>
        public Type TypeOf { get; private set; }

        public void SetTypeOf(Type type)
        {
            TypeOf = type;
        }
    }

    /// <summary>
    /// A drawing placed on a band: its points (pivots) are kept as axis values (date or bar index,
    /// price), so the drawing stays on the same prices when the chart scrolls or zooms. The first
    /// pivot is set where the drawing is started; the others follow click by click, then the whole
    /// drawing can be dragged.
    /// </summary>
    public abstract class ChartDrawingObject : ChartObject, IChartLine
    {
        /// <summary>
        /// The constructor every drawing tool has: (chart, band, first point, second point), points
        /// in band coordinates.
        /// </summary>
        public static readonly Type[] ConstructorParams = { typeof(ChartModel), typeof(ChartBand), typeof(ChartPoint), typeof(ChartPoint) };

        private readonly AxisPoint[] _pivots;
        private AxisPoint[] _dragStart;
        private ChartPoint _dragOrigin;

        protected ChartDrawingObject(ChartModel owner, ChartBand band, int pivotCount, ChartPoint start)
            : base(owner)
        {
            BandOwner = band;
            _pivots = new AxisPoint[Math.Max(1, pivotCount)];
            for (int i = 0; i < _pivots.Length; i++)
                _pivots[i] = ToAxis(start);
            CurrentPivot = 1;
            Active = true;

            // A new drawing takes the pen the chart last used for drawings.
            var pen = owner?.DrawingPersistenceProperties;
            if (pen != null)
            {
                Color = pen.PenColor;
                StylePen = pen.PenStyle;
                StyleWeight = pen.PenWeight;
            }
        }

        public ChartColor Color { get; private set; } = ChartColor.ChartPivotLines;

        public PenStyle StylePen { get; private set; } = PenStyle.Solid;

        public IndicatorPenWeight StyleWeight { get; private set; } = IndicatorPenWeight.VeryThin;

        public virtual bool CanSetColor => true;

        public virtual bool CanSetStyle => true;

        public void SetColor(ChartColor color)
        {
            if (CanSetColor)
                Color = color;
        }

        public void SetStyle(PenStyle penStyle)
        {
            if (CanSetStyle)
                StylePen = penStyle;
        }

        public void SetStyle(IndicatorPenWeight penWeight)
        {
            if (CanSetStyle)
                StyleWeight = penWeight;
        }

        // A drawing is drawn in one pen: it is its own line for the properties dialog, shown while
        // active, named as the object, with no value labelled on the axis.
        bool IChartLine.Visible { get => Active; set => Active = value; }

        bool IChartLine.ShowLastIndicator { get => false; set { } }

        string IChartLine.DisplayName { get => Name; set => Name = value; }

        ChartColor IChartLine.Color { get => Color; set => SetColor(value); }

        PenStyle IChartLine.PenStyle { get => StylePen; set => SetStyle(value); }

        IndicatorPenWeight IChartLine.PenWeight { get => StyleWeight; set => SetStyle(value); }

        public override ChartPart ChartPart => ChartPart.DrawingObject;

        /// <summary>
        /// The points still to place after the first one.
        /// </summary>
        public int NumPivots => _pivots.Length - 1;

        /// <summary>
        /// The pivot the next click places.
        /// </summary>
        public int CurrentPivot { get; private set; }

        public IReadOnlyList<AxisPoint> Pivots => _pivots;

        public bool Dragging { get; private set; }

        /// <summary>
        /// Moves a pivot to a point in the coordinates SnapDrawingPoint gives: those of the band
        /// under the last press (the chart's CurrentBand), which may be another band than the
        /// drawing's; with commit the pivot is placed and the next one becomes current.
        /// </summary>
        public void SetPivot(int index, ChartPoint point, bool commit)
        {
            var bounds = Owner?.CurrentBand?.ChartBounds ?? ChartRectangle.Empty;
            SetPivot(index, ToAxisFromChart(new ChartPoint(point.X + bounds.Left, point.Y + bounds.Top)), commit);
        }

        public void SetPivot(int index, AxisPoint point, bool commit)
        {
            if (index < 0 || index >= _pivots.Length)
            {
                if (commit)
                    CurrentPivot = index + 1;
                return;
            }

            _pivots[index] = point;

            // Pivots not placed yet follow the one being placed, so the drawing previews whole.
            for (int i = index + 1; i < _pivots.Length && i >= CurrentPivot; i++)
                _pivots[i] = point;

            if (commit && index == CurrentPivot)
                CurrentPivot++;

            Owner?.Invalidate();
        }

        /// <summary>
        /// A drawing covers its band's plot area.
        /// </summary>
        protected internal override void Draw(IChartCanvas canvas, int offSetX, int offSetY)
        {
            if (BandOwner != null)
                SetBounds(BandOwner.ChartBounds);
            base.Draw(canvas, offSetX, offSetY);
        }

        public void BeginDrag()
        {
            Dragging = true;
            _dragStart = (AxisPoint[])_pivots.Clone();
        }

        /// <summary>
        /// Remembers where the drag starts (chart coordinates); with a pivot within tolerance the
        /// drag starts from that pivot exactly.
        /// </summary>
        public void SnapPos(ChartPoint point, int tolerance)
        {
            _dragOrigin = point;
            foreach (var pivot in _pivots)
            {
                var p = ToChart(pivot);
                if (Math.Abs(p.X - point.X) <= tolerance && Math.Abs(p.Y - point.Y) <= tolerance)
                {
                    _dragOrigin = p;
                    return;
                }
            }
        }

        /// <summary>
        /// Moves every pivot by the offset from the drag's start to the point (chart coordinates).
        /// </summary>
        public void DragTo(ChartPoint point, bool snap)
        {
            if (!Dragging || _dragStart == null)
                return;

            var target = snap ? Owner.SnapDrawingPoint(point, false) : point;
            var origin = ToAxisFromChart(_dragOrigin);
            var now = ToAxisFromChart(target);
            int periods = Owner.BottomAxis.GetPeriodsInRange(origin.X, now.X) - DateChartAxis.BothEnds;
            double price = now.Y - origin.Y;

            for (int i = 0; i < _pivots.Length; i++)
                _pivots[i] = new AxisPoint(Owner.BottomAxis.CalcDateFromPeriods(_dragStart[i].X, periods), _dragStart[i].Y + price);

            Owner.Invalidate();
        }

        public void EndDrag()
        {
            Dragging = false;
            _dragStart = null;
        }

        /// <summary>
        /// A pivot as a point in chart coordinates.
        /// </summary>
        protected ChartPoint ToChart(AxisPoint point)
        {
            var axis = BandOwner?.Axis;
            return new ChartPoint(Owner.BottomAxis.CalcXPosValue(point.X), axis?.CalcChartYPosValue(point.Y) ?? 0);
        }

        protected internal override bool HitTest(ChartPoint pos, int tolerance, ref ChartPartHit hitPart)
        {
            base.HitTest(pos, tolerance, ref hitPart);
            if (!IsNear(pos, tolerance))
                return false;

            FillHitPart(ChartPartType.Body, ChartCursor.Move, ref hitPart);
            return true;
        }

        /// <summary>
        /// True when the point (chart coordinates) lies on the drawing, within tolerance pixels.
        /// </summary>
        protected abstract bool IsNear(ChartPoint point, int tolerance);

        private AxisPoint ToAxis(ChartPoint bandPoint)
        {
            var bounds = BandOwner?.ChartBounds ?? ChartRectangle.Empty;
            return ToAxisFromChart(new ChartPoint(bandPoint.X + bounds.Left, bandPoint.Y + bounds.Top));
        }

        private AxisPoint ToAxisFromChart(ChartPoint point)
        {
            var axis = BandOwner?.Axis;
            double price = 0;
            if (axis != null && axis.AxisUnitSize != 0)
                price = axis.AxisMaxValue - ((point.Y - axis.Top) / axis.AxisUnitSize);

            return new AxisPoint(Owner.BottomAxis.CalcXPosPoint(point.X), price);
        }
    }

    /// <summary>
    /// A horizontal line across the band at one price.
    /// </summary>
    [ChartDrawingObject("Horizontal Line", 0)]
    public class ChartHorizontalLine : ChartDrawingObject
    {
        public ChartHorizontalLine(ChartModel owner, ChartBand band, ChartPoint start, ChartPoint end)
            : base(owner, band, 1, start)
        {
        }

        public override string DefaultName => "Horizontal Line";

        public override string ObjectTypeName => "Horizontal Line";

        public double Price => Pivots[0].Y;

        protected override void InternalDraw()
        {
            var canvas = Owner?.Canvas;
            if (canvas == null)
                return;

            int y = ToChart(Pivots[0]).Y - Top;
            canvas.DrawLine(0, y, Width, y, Color, (int)StyleWeight, StylePen);
        }

        protected override bool IsNear(ChartPoint point, int tolerance)
        {
            return BandOwner != null && BandOwner.ChartBounds.Contains(point) && Math.Abs(ToChart(Pivots[0]).Y - point.Y) <= tolerance;
        }
    }

    /// <summary>
    /// Two horizontal lines across the band, at the prices of its two pivots.
    /// </summary>
    [ChartDrawingObject("Horizontal Parallel Lines", 1)]
    public class ChartHorizontalParallelLine : ChartDrawingObject
    {
        public ChartHorizontalParallelLine(ChartModel owner, ChartBand band, ChartPoint start, ChartPoint end)
            : base(owner, band, 2, start)
        {
        }

        public override string DefaultName => "Parallel Lines";

        public override string ObjectTypeName => "Horizontal Parallel Lines";

        protected override void InternalDraw()
        {
            var canvas = Owner?.Canvas;
            if (canvas == null)
                return;

            foreach (var pivot in Pivots)
            {
                int y = ToChart(pivot).Y - Top;
                canvas.DrawLine(0, y, Width, y, Color, (int)StyleWeight, StylePen);
            }
        }

        protected override bool IsNear(ChartPoint point, int tolerance)
        {
            return BandOwner != null && BandOwner.ChartBounds.Contains(point) && Pivots.Any(p => Math.Abs(ToChart(p).Y - point.Y) <= tolerance);
        }
    }

    /// <summary>
    /// A text note pinned to a bar and price.
    /// </summary>
    [ChartDrawingObject("Text Note", 0)]
    public class ChartTextNote : ChartDrawingObject
    {
        private readonly Attribute.Attributes _attributes = new Attribute.Attributes();
        private readonly Attribute.TextAttribute _text;

        public ChartTextNote(ChartModel owner, ChartBand band, ChartPoint start, ChartPoint end)
            : base(owner, band, 1, start)
        {
            SetColor(ChartColor.ChartText);
            _text = new Attribute.TextAttribute(_attributes, null, "Text", "Text", 0, string.Empty);
        }

        public override string DefaultName => "Note";

        public override string ObjectTypeName => "Text Note";

        /// <summary>
        /// The properties dialog edits the note's text here.
        /// </summary>
        public override Attribute.Attributes Attributes => _attributes;

        public string Text { get => _text.Value; set => _text.Value = value; }

        /// <summary>A note has no pen; only its text colour is set.</summary>
        public override bool CanSetStyle => false;

        protected override void InternalDraw()
        {
            var canvas = Owner?.Canvas;
            if (canvas == null || string.IsNullOrEmpty(Text))
                return;

            var p = ToChart(Pivots[0]);
            canvas.TextOut(FontItemType.Chart, p.X - Left, p.Y - Top, Text, Color);
        }

        protected override bool IsNear(ChartPoint point, int tolerance)
        {
            var p = ToChart(Pivots[0]);
            var size = Owner.Canvas?.MeasureString(Text ?? string.Empty, FontItemType.Chart) ?? ChartSizeF.Empty;
            return point.X >= p.X - tolerance && point.X <= p.X + size.Width + tolerance
                && point.Y >= p.Y - tolerance && point.Y <= p.Y + size.Height + tolerance;
        }
    }
}
