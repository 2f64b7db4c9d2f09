/*
 * Draws the portable shape model onto a System.Drawing Graphics that the caller assigns through
 * Data. Each Render method checks visibility and that a graphics is present. It then turns the
 * shape's geometry into a GDI+ GraphicsPath or point array and records the bounds any gradient
 * should span in currentGradientBounds. Finally it asks the brush and pen helpers for GDI+ objects
 * built from that state. Solid brushes and pens are cached one per kind and changed in place on
 * each request, so a returned pen or brush holds its settings only until the next request. Save
 * and Restore pair through a state stack, and Dispose releases the cached objects.
 */
extern alias PortableCore;
namespace Infragistics.Win.DataVisualization {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
	using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    
	using Point = System.Drawing.Point;
	using PointF = System.Drawing.PointF;
	using Rectangle = System.Drawing.Rectangle;
	using Size = System.Drawing.Size;
	using Color = System.Drawing.Color;
	using Brush = System.Drawing.Brush;
	using Image = System.Drawing.Image;

    using Infragistics.Portable;

    using PortableCore::Infragistics.Portable.Graphics.Media;
    using PortableCore::Infragistics.Portable.Graphics.Shapes;

	using PortableCore::Infragistics.Portable.Components.UI;
    using PortableCore::Infragistics.Portable.Components.UI.Controls;
	using PortableCore::Infragistics.Portable.Components.Data;
    using PortableCore::Infragistics.Portable.Components;

	/// <summary>
	/// The renderer owns its cached brushes, pens, Bitmap and text cache and releases them in
	/// Dispose; the Graphics it draws on is assigned from outside and is not disposed here.
	/// </summary>
	internal class GDICanvasRenderer : IRenderer, IDisposable {

        /// <summary>
        /// Holds at most one brush per DrawingBrushType, and only solid brushes are ever added, by
        /// CreateDrawingBrush. That one SolidBrush is recoloured on each later request rather than
        /// replaced.
        /// </summary>
        internal Dictionary<DrawingBrushType, Brush> BrushCache { get; set; }

        /// <summary>
        /// Holds at most one pen per PenType, created on first request and then updated in place by
        /// CreateDrawingPen, so all solid strokes share a single Pen object.
        /// </summary>
        internal Dictionary<PenType, Pen> PenCache { get; set; }
        
        /// <summary>
        /// Read by GetPixelAt and disposed by Dispose; drawing itself goes through the graphics set
        /// on Data, not through this bitmap.
        /// </summary>
        internal System.Drawing.Bitmap Bitmap { get; set; }

		/// <summary>
		/// Offset applied to every graphics assigned through Data. The default (-0.5, -0.5) shifts
		/// all drawing half a pixel up and left, so a point at (10, 10) lands at (9.5, 9.5).
		/// RenderTextBlockInRect removes it and puts it back.
		/// </summary>
		internal System.Drawing.PointF GraphicsTranslate { 
			get { return this.graphicsTranslate; }
			set { this.graphicsTranslate = value; }
		}

        /// <summary>
        /// The setter requires a System.Drawing.Graphics, because any other value makes the cast
        /// yield null and the next line throw. Shape antialiasing and grid-fitted text antialiasing
        /// are set. GraphicsTranslate is added to the graphics' existing transform, so assigning
        /// the same graphics twice applies the offset twice.
        /// </summary>
        public object Data {
            get { return this.graphics; }
            set {
                this.graphics = value as System.Drawing.Graphics;
                this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
                this.graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                this.graphics.TranslateTransform(this.GraphicsTranslate.X, this.GraphicsTranslate.Y);
            }
        }

        /// <summary>
        /// Filled by Save and drained by Restore in last-in, first-out order.
        /// </summary>
        private Stack<GraphicsState> graphicsStateStack = new Stack<GraphicsState>();
        private System.Drawing.Graphics graphics = null;
        /// <summary>
        /// Renderer-wide opacity in [0, 1], set by SetOpacity and multiplied into solid brushes,
        /// text colours and images.
        /// </summary>
        private double opacity = 1.0;
		/// <summary>
		/// Scratch bounds shared between the Render methods and the brush and pen helpers. A caller
		/// must store the shape's bounds here before asking for a gradient brush or pen, because
		/// the helpers read this field instead of taking bounds as an argument. It keeps whatever
		/// the last gradient shape stored.
		/// </summary>
		private System.Drawing.RectangleF currentGradientBounds = System.Drawing.RectangleF.Empty;
		private System.Drawing.PointF graphicsTranslate = new System.Drawing.PointF(-.5f, -.5f);

		/// <summary>
		/// Carries a colour and an opacity from 0 to 255 into CreateDrawingBrush.
		/// </summary>
		private class BrushSettings {
			internal Infragistics.Portable.Graphics.Media.Color Color { get; set; }
			internal short Opacity { get; set; }
		}

		/// <summary>
		/// Adds a second colour and two points whose direction gives the gradient angle.
		/// </summary>
		private class LinearGradientBrushSettings : BrushSettings {
			internal Infragistics.Portable.Graphics.Media.Color Color2 { get; set; }
			internal PointF Point1 { get; set; }
			internal PointF Point2 { get; set; }
		}

		/// <summary>
		/// Brush and width for CreateDrawingPen; a NaN width is replaced by 1 only when an existing
		/// pen is updated.
		/// </summary>
		private class PenSettings {
			internal float PenThickness { get; set; }
			internal System.Drawing.Brush Brush { get; set; }
		}

        /// <summary>
        /// Returns the cached solid brush recoloured for the request, or builds one on first use. A
        /// linear gradient brush is built fresh across currentGradientBounds each time and never
        /// enters the cache. Radial and image kinds yield null.
        /// </summary>
        private Brush CreateDrawingBrush(DrawingBrushType drawingBrushType, BrushSettings settings) {

			if (this.BrushCache == null) {
				this.BrushCache = new Dictionary<DrawingBrushType, Brush>(4);
			}

			// The settings opacity and the renderer opacity multiply into the alpha. With Opacity
			// 255, renderer opacity 0.5 and colour alpha 200, alpha becomes (int)(1.0 * 0.5 * 200)
			// = 100.
			double opacity = settings.Opacity / 255.0;
			opacity *= this.opacity;

			Brush gdiBrush = null;

			// A hit returns the same SolidBrush object handed out before, now carrying the new
			// colour, so anything still holding the earlier reference sees the change.
			if (this.BrushCache.TryGetValue(drawingBrushType, out gdiBrush)) {
				switch (drawingBrushType) {

                    case DrawingBrushType.Solid:
						SolidBrush gdiSolidBrush = (SolidBrush)gdiBrush;
						Color color = Color.FromArgb((int)(opacity * settings.Color.A), settings.Color.R, settings.Color.G, settings.Color.B);
						if (!gdiSolidBrush.Color.Equals(color)) {
							gdiSolidBrush.Color = color;
						}
                        break;

					case DrawingBrushType.LinearGradient:
                    case DrawingBrushType.RadialGradient:
                    case DrawingBrushType.Image:
                    default:
                        break;

                }
			}
			else {
				switch (drawingBrushType) {

					case DrawingBrushType.Solid:
						gdiBrush = new SolidBrush(Color.FromArgb((int)(opacity * settings.Color.A), settings.Color.R, settings.Color.G, settings.Color.B));
						this.BrushCache.Add(drawingBrushType, gdiBrush);
						break;

					case DrawingBrushType.LinearGradient:
						LinearGradientBrushSettings lgSettings = (LinearGradientBrushSettings)settings;

						// The angle comes from the direction between the two points, while the
						// brush rectangle is currentGradientBounds, so the caller must have set
						// those bounds first.
						gdiBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
								currentGradientBounds,
								RendererUtilities.GetColor(lgSettings.Color, opacity),
								RendererUtilities.GetColor(lgSettings.Color2, opacity),
								RendererUtilities.GetGradientAngle(lgSettings.Point1, lgSettings.Point2)
						);

						break;

					case DrawingBrushType.RadialGradient:
					case DrawingBrushType.Image:
					default:
						break;

				}
			}

			return gdiBrush;

		}

		// Pass in opacity for everything so APIs will work together (like polygon + stroke for example)
		private System.Drawing.Brush GetDrawingFillBrush(Infragistics.Portable.Graphics.Media.Brush brush, short pathOpacity = 255) {
            if (null == brush)
                return null;

            if (brush.IsGradient) {

				if (double.IsNaN(this.currentGradientBounds.Height) || double.IsNaN(this.currentGradientBounds.Width)) {
					return null;
				}

				PortableCore::Infragistics.Portable.Graphics.Media.LinearGradientBrush lgBrush = (PortableCore::Infragistics.Portable.Graphics.Media.LinearGradientBrush)brush;
				float opacity = pathOpacity / (float)255;
				return LinearGradientBrush.ToBrush(lgBrush, this.currentGradientBounds, opacity);
			}
            else if (!brush.IsImageFill && !brush.IsRadialGradient) 
            {

                return this.CreateDrawingBrush(DrawingBrushType.Solid, new BrushSettings() { Color = brush.Color, Opacity = pathOpacity } );

			}

			return null;
		}

		/// <summary>
		/// Returns the cached pen for the type after pointing it at the new brush and width, or
		/// creates and caches one. A NaN thickness becomes width 1 only on update; on creation the
		/// thickness is passed through as given. Any other PenType caches and returns null.
		/// </summary>
		private Pen CreateDrawingPen(PenType drawingPenType, PenSettings settings) {

			if (this.PenCache == null) {
				this.PenCache = new Dictionary<PenType, Pen>(4);
			}

			Pen gdiPen = null;

			if (this.PenCache.TryGetValue(drawingPenType, out gdiPen)) {

				// Compare Proprties and update if necessary
                switch (drawingPenType) {

					case PenType.SolidColor:
                    case PenType.LinearGradient:
						if (!gdiPen.Brush.Equals(settings.Brush)) {
							gdiPen.Brush = settings.Brush;
						}
						if (gdiPen.Width != settings.PenThickness) {
                            if (float.IsNaN(settings.PenThickness))
                            {
                                gdiPen.Width = 1.0f;
                            }
                            else
                            {
                                gdiPen.Width = settings.PenThickness;
                            }
                        }
                        break;

					default:
                        break;


				}

			}
			else {

				switch (drawingPenType) {

					case PenType.SolidColor:
                    case PenType.LinearGradient:
						gdiPen = new Pen(settings.Brush, settings.PenThickness);
						break;

					default:
                        break;
            
				}

				this.PenCache.Add(drawingPenType, gdiPen);

			}
			return gdiPen;
		}

		/// <summary>
		/// Builds the pen from the shape's Stroke, or from its Fill when useFill is set; the
		/// zero-width and zero-height rectangle branches use useFill to draw a fill as a line. In
		/// stroke mode a thickness of zero or less returns null, while fill mode goes on and still
		/// takes StrokeThickness as the width.
		/// </summary>
		private Pen GetDrawingPen(Infragistics.Portable.Graphics.Shapes.Shape shape, short pathOpacity = 255, bool useFill = false) {

            Pen pen = null;
            Infragistics.Portable.Graphics.Media.Brush brush = useFill ? shape.Fill : shape.Stroke;

			//If the brush is null, return the empty pen
			if (null == brush) 
				return pen;

			//If the pen thickness is 0, return the empty pen because we don't want to 
			//draw anything
			if (0 >= shape.StrokeThickness && !useFill) 
				return pen;

			// Gradient pens need usable bounds: NaN or an all-zero size yields null, and a single
			// zero side is raised to 1. For example, a horizontal line's 100 x 0 bounds become 100
			// x 1, and that widened size is written back into currentGradientBounds.
			if (brush.IsGradient) {
				if (double.IsNaN(this.currentGradientBounds.Height) || float.IsNaN(this.currentGradientBounds.Width)) {
					return null;
				}
                if (this.currentGradientBounds.Height == 0 && this.currentGradientBounds.Width == 0) {
                    return null;
                }

                this.currentGradientBounds.Height = Math.Max(1, this.currentGradientBounds.Height);
                this.currentGradientBounds.Width = Math.Max(1, this.currentGradientBounds.Width);

                // Only the first two gradient stops are read, as start and end colours, so the
                // brush must carry at least two stops.
                PortableCore::Infragistics.Portable.Graphics.Media.LinearGradientBrush lginfragGradBrush = (PortableCore::Infragistics.Portable.Graphics.Media.LinearGradientBrush)brush;

				pen = this.CreateDrawingPen(
					PenType.LinearGradient, 
					new PenSettings() { 
						Brush = this.CreateDrawingBrush(DrawingBrushType.LinearGradient, new LinearGradientBrushSettings() {
                            Color = lginfragGradBrush.GradientStops[0].Color,
                            Color2 = lginfragGradBrush.GradientStops[1].Color,
                            Point1 = new System.Drawing.PointF((float)lginfragGradBrush.StartX, (float)lginfragGradBrush.StartY),
                            Point2 = new System.Drawing.PointF((float)lginfragGradBrush.EndX, (float)lginfragGradBrush.EndY),
                            Opacity = pathOpacity
						}),
						PenThickness = (float)shape.StrokeThickness
					}
				);
			} 
			else if (!brush.IsImageFill && !brush.IsRadialGradient) {
				pen = this.CreateDrawingPen(
					PenType.SolidColor,
					new PenSettings() {
						Brush = this.CreateDrawingBrush(DrawingBrushType.Solid, new BrushSettings() { Color= brush.Color, Opacity = pathOpacity} ),
						PenThickness = (float)shape.StrokeThickness
					}
				);
			}
            // Dash, join, miter and cap settings are copied from the shape onto the shared pen on
            // every call, so each shape's settings replace those left by the previous shape.
            if (pen != null) {
                // The portable dash cap is mapped to GDI+ through ToDashCap, which turns Square
                // into Flat.
                pen.DashCap = ToDashCap(shape.StrokeDashCap);
                if (shape.StrokeDashArray != null)
                {
                    // Each dash length is converted to float; GDI+ reads the pattern lengths as
                    // multiples of the pen width.
                    pen.DashPattern = Array.ConvertAll(shape.StrokeDashArray.ToArray(), Convert.ToSingle);
                }
                else
                {
                    pen.DashStyle = DashStyle.Solid;
                }

				// Miter maps to MiterClipped; a join value outside these three cases leaves the
				// pen's join as it was.
				switch (shape.StrokeLineJoin) {
					case Infragistics.Portable.Graphics.Media.PenLineJoin.Round:
                        pen.LineJoin = LineJoin.Round;
						break;
					case Infragistics.Portable.Graphics.Media.PenLineJoin.Bevel:
                        pen.LineJoin = LineJoin.Bevel;
						break;
					case Infragistics.Portable.Graphics.Media.PenLineJoin.Miter:
                        pen.LineJoin = LineJoin.MiterClipped;
						break;
				}

				pen.MiterLimit = (float)shape.StrokeMiterLimit;

				// The dash cap passed here comes from the end line cap and replaces the
				// StrokeDashCap value set above.
				pen.SetLineCap(ToLineCap(shape.StrokeStartLineCap), ToLineCap(shape.StrokeEndLineCap), ToDashCap(shape.StrokeEndLineCap));

            }
            return pen;
		}

		/// <summary>
		/// Maps the three portable line caps to their GDI+ namesakes, with Flat for any other
		/// value.
		/// </summary>
		private LineCap ToLineCap(PenLineCap lineCap) {
			switch (lineCap) {
				case Infragistics.Portable.Graphics.Media.PenLineCap.Flat:
					return System.Drawing.Drawing2D.LineCap.Flat;
				case Infragistics.Portable.Graphics.Media.PenLineCap.Round:
					return System.Drawing.Drawing2D.LineCap.Round;
				case Infragistics.Portable.Graphics.Media.PenLineCap.Square:
					return System.Drawing.Drawing2D.LineCap.Square;
			}
			return LineCap.Flat;
		}

		/// <summary>
		/// Flat and Round keep their names, and any value outside the three cases becomes Flat.
		/// </summary>
		private DashCap ToDashCap(PenLineCap lineCap) {
			switch (lineCap) {
				case Infragistics.Portable.Graphics.Media.PenLineCap.Flat:
					return System.Drawing.Drawing2D.DashCap.Flat;
				case Infragistics.Portable.Graphics.Media.PenLineCap.Round:
					return System.Drawing.Drawing2D.DashCap.Round;
				case Infragistics.Portable.Graphics.Media.PenLineCap.Square:
					return System.Drawing.Drawing2D.DashCap.Flat;
			}
			return DashCap.Flat;
		}

		/// <summary>
		/// Walks each figure's segments, threading currentPoint so every segment starts where the
		/// previous one ended; lastPoint is the end of the segment just added. Figures are started
		/// separately and closed when IsClosed is set. The winding fill mode fills every area the
		/// outlines wind around a nonzero number of times.
		/// </summary>
		private GraphicsPath RenderPathGeometry(PathGeometry pathGeometry, Infragistics.Portable.Graphics.Media.Brush fill) {

            GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.FillMode = FillMode.Winding;
			PathFigureCollection pfc = pathGeometry.Figures;

			PointF currentPoint = PointF.Empty;
			PointF lastPoint = PointF.Empty;
            foreach (PathFigure pathFigure in pfc)
            {
                graphicsPath.StartFigure();

		        currentPoint = RendererUtilities.GetDrawingPoint(pathFigure.StartPoint);

                foreach (PathSegment seg in pathFigure.Segments)
                {
                    switch (seg.Type)
                    {
                        case Infragistics.Portable.Graphics.Media.PathSegmentType.Arc:
                            Infragistics.Portable.Graphics.Media.ArcSegment arcSegment = (Infragistics.Portable.Graphics.Media.ArcSegment)seg;
                            lastPoint = RendererUtilities.GetDrawingPoint(arcSegment.Point);
                            // The arc needs the current point as its start, passed on as a
                            // portable Point.
                            this.RenderArcSegment(arcSegment, graphicsPath, new Infragistics.Portable.Point(currentPoint.X, currentPoint.Y));
                            break;

                        case Infragistics.Portable.Graphics.Media.PathSegmentType.Bezier:
                            Infragistics.Portable.Graphics.Media.BezierSegment bezierSegment = (Infragistics.Portable.Graphics.Media.BezierSegment)seg;
                            lastPoint = RendererUtilities.GetDrawingPoint(bezierSegment.Point3);
                            graphicsPath.AddBezier(
                                currentPoint,
                                RendererUtilities.GetDrawingPoint(bezierSegment.Point1),
                                RendererUtilities.GetDrawingPoint(bezierSegment.Point2),
                                lastPoint);

                            break;

                        case Infragistics.Portable.Graphics.Media.PathSegmentType.Line:
                            Infragistics.Portable.Graphics.Media.LineSegment lineSegment = (Infragistics.Portable.Graphics.Media.LineSegment)seg;
                            lastPoint = RendererUtilities.GetDrawingPoint(lineSegment.Point);
                            graphicsPath.AddLine(currentPoint, lastPoint);
                            break;

                        case Infragistics.Portable.Graphics.Media.PathSegmentType.PolyBezier:
                            Infragistics.Portable.Graphics.Media.PolyBezierSegment polyBezierSegment = (Infragistics.Portable.Graphics.Media.PolyBezierSegment)seg;
                            // The segment's last point becomes the next start. A null or empty
                            // point list adds nothing and leaves lastPoint from the previous
                            // segment.
                            if (polyBezierSegment.Points != null)
                            {
                                int pointCount = polyBezierSegment.Points.Count;
                                if (pointCount > 0)
                                {
                                    lastPoint = RendererUtilities.GetDrawingPoint(polyBezierSegment.Points[pointCount - 1]);
                                    graphicsPath.AddBeziers(RendererUtilities.GetPointFArrayFromPointCollection(polyBezierSegment.Points, currentPoint));
                                }
                            }
                            break;

                        case Infragistics.Portable.Graphics.Media.PathSegmentType.PolyLine:
                            Infragistics.Portable.Graphics.Media.PolyLineSegment polyLineSegment = (Infragistics.Portable.Graphics.Media.PolyLineSegment)seg;
                            if (polyLineSegment.Points != null)
                            {
                                int pointCount = polyLineSegment.Points.Count;
                                if (pointCount > 0)
                                {
                                    lastPoint = RendererUtilities.GetDrawingPoint(polyLineSegment.Points[pointCount - 1]);
                                    graphicsPath.AddLines(RendererUtilities.GetPointFArrayFromPointCollection(polyLineSegment.Points, currentPoint));
                                }
                            }
                            break;

                    }
                    // A segment type outside the five cases adds nothing, and the next segment
                    // then starts from the previous lastPoint.
                    currentPoint = lastPoint;
                }

                if (pathFigure.IsClosed)
                {
                    graphicsPath.CloseFigure();
                }
            }
			return graphicsPath;
		}

		/// <summary>
		/// Converts an endpoint-form arc into a GDI+ centre-and-angles arc. GetCenterFromArcSegment
		/// finds the centre from the two endpoints, the Size.Width radius, the sweep direction and
		/// the large-arc flag. The enclosing rectangle then uses Width and Height separately.
		/// </summary>
		private void RenderArcSegment(Infragistics.Portable.Graphics.Media.ArcSegment arcSegment, GraphicsPath graphicsPath, Infragistics.Portable.Point lastPoint) {
			Infragistics.Portable.Point startPoint = lastPoint;
			Infragistics.Portable.Point endPoint = arcSegment.Point;

			bool isCounterClockwise = arcSegment.SweepDirection == Infragistics.Portable.Graphics.Media.SweepDirection.Counterclockwise;
			Infragistics.Portable.Point center = Infragistics.Portable.GeometryUtil.GetCenterFromArcSegment(startPoint, endPoint, arcSegment.Size.Width, isCounterClockwise, arcSegment.IsLargeArc);

			// start and end angles
			double startAngle = Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);
			double endAngle = Math.Atan2(endPoint.Y - center.Y, endPoint.X - center.X);

			// fix arc orientation
			bool swappedAngle = Math.Abs(endAngle - startAngle) < Math.PI;

			// swappedAngle is true when the direct angle difference is under half a turn. When
			// that disagrees with IsLargeArc, 2π is added to the smaller angle so the span runs
			// the other way round. For example, start 0, end π/2 with a large arc gives a
			// difference under π, so start becomes 2π and the span is 3π/2, i.e. 270 degrees.
			if (arcSegment.IsLargeArc == swappedAngle) {
				if (startAngle < endAngle) {
					startAngle += 2 * Math.PI;
				}
				else {
					endAngle += 2 * Math.PI;
				}
			}

			// convert to degrees
			startAngle = startAngle * 180 / Math.PI;
			endAngle = endAngle * 180 / Math.PI;

			// The sweep is the positive angle span, negated for counterclockwise. GDI+ sweeps
			// clockwise for positive values in its y-down space, so the 270 degree example becomes
			// -270 when counterclockwise.
			double sweepAngle = Math.Abs(startAngle - endAngle);
			if (isCounterClockwise) {
				sweepAngle = -sweepAngle;
			}

			// These guards run after the angle maths but before anything is added, and radii under
			// 1 add no arc. NaN fails every comparison, so it passes the under-1 tests and needs
			// its own checks below.
			if (arcSegment.Size.Width < 1)
				return;

			if (arcSegment.Size.Height < 1)
				return;

			if (double.IsNaN(center.X))
				return;
			if (double.IsNaN(center.Y))
				return;
			if (double.IsNaN(arcSegment.Size.Width))
				return;
			if (double.IsNaN(arcSegment.Size.Height))
				return;
			if (double.IsNaN(startAngle))
				return;
			if (double.IsNaN(endAngle))
				return;

			// The ellipse box spans the radius on each side of the centre, e.g. centre (50, 50)
			// and size 10 x 5 give (40, 45, 20, 10).
			RectangleF rect = new RectangleF((float)(center.X - arcSegment.Size.Width), (float)(center.Y - arcSegment.Size.Height), (float)(2 * arcSegment.Size.Width), (float)(2 * arcSegment.Size.Height));
            graphicsPath.AddArc(rect, (float)startAngle, (float)sweepAngle);
        }

		/// <summary>
		/// Wraps the line's two points in a one-segment path.
		/// </summary>
		private GraphicsPath RenderLineGeometry(Infragistics.Portable.Graphics.Media.LineGeometry lineGeometry) {
            GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(RendererUtilities.GetDrawingPoint(lineGeometry.StartPoint), RendererUtilities.GetDrawingPoint(lineGeometry.EndPoint));
			return graphicsPath;
		}

		/// <summary>
		/// A zero width or zero height rectangle becomes a single line from Left, Top along its
		/// nonzero edge, and a zero-length line when both are zero. Otherwise the full rectangle is
		/// added.
		/// </summary>
		private GraphicsPath RenderRectangleGeometry(Infragistics.Portable.Graphics.Media.RectangleGeometry rectangleGeometry) {
            GraphicsPath graphicsPath = new GraphicsPath();
			Rect rect = rectangleGeometry.Rect;
			if (rect.Width == 0) {
                graphicsPath.AddLine(new PointF((float)rect.Left, (float)rect.Top), new PointF((float)rect.Left, (float)(rect.Top + rect.Height)));
			}
			else if (rect.Height == 0) {
                graphicsPath.AddLine(new PointF((float)rect.Left, (float)rect.Top), new PointF((float)(rect.Left + rect.Width), (float)rect.Top));
			}
			else {
				graphicsPath.AddRectangle(RendererUtilities.GetDrawingRectangle(rectangleGeometry.Rect));
			}
			return graphicsPath;
		}

		/// <summary>
		/// Negative radii are taken as their absolute value and the bounding box is truncated to
		/// int. For example, centre (10.7, 5) with radiusX 3.5 gives left (int)7.2 = 7 and width 7.
		/// </summary>
		private GraphicsPath RenderEllipseGeometry(Infragistics.Portable.Graphics.Media.EllipseGeometry ellipseGeometry) {
            GraphicsPath path = new GraphicsPath();
			Infragistics.Portable.Point center = ellipseGeometry.Center;
			double radiusX = ellipseGeometry.RadiusX;
			double radiusY = ellipseGeometry.RadiusY;

			Rectangle rect = new Rectangle((int)(center.X - Math.Abs(radiusX)), (int)(center.Y - Math.Abs(radiusY)), (int)(2 * Math.Abs(radiusX)), (int)(2 * Math.Abs(radiusY)));
			path.AddEllipse(rect);
			return path;
		}

		/// <summary>
		/// Renders each child through RenderGeometry with no fill, and skips children that come
		/// back null, such as empty or NaN paths. AddPath with connect false keeps each child a
		/// separate figure, and the winding mode then fills their union.
		/// </summary>
		private GraphicsPath RenderGroupGeometry(Infragistics.Portable.Graphics.Media.GeometryGroup geometryGroup) {
            GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.FillMode = FillMode.Winding;
			foreach (Infragistics.Portable.Graphics.Media.Geometry childGeometry in geometryGroup.Children) {
				GraphicsPath geometryPath = this.RenderGeometry(childGeometry, null);
				if (null != geometryPath) {
					graphicsPath.AddPath(geometryPath, false);
				}
			}
			return graphicsPath;
		}


		/// <summary>
		/// Dispatches on the geometry type to the matching builder; only the path builder receives
		/// pathFill. A null geometry, a group with no children or an unrecognised type returns
		/// null, and so does any built path with no points or with a NaN coordinate. A non-null
		/// result therefore always has drawable points.
		/// </summary>
		public GraphicsPath RenderGeometry(Infragistics.Portable.Graphics.Media.Geometry geometry, Infragistics.Portable.Graphics.Media.Brush pathFill) {
			if (geometry == null) {
				return null;
			}
            GraphicsPath renderedPath = null;
			switch (geometry.Type) {
				case Infragistics.Portable.Graphics.Media.GeometryType.Group:
					if (((Infragistics.Portable.Graphics.Media.GeometryGroup)geometry).Children.Count == 0) 
						return null;
                    renderedPath = this.RenderGroupGeometry((Infragistics.Portable.Graphics.Media.GeometryGroup)geometry);
					break;
				case Infragistics.Portable.Graphics.Media.GeometryType.Path:
                    renderedPath = this.RenderPathGeometry((Infragistics.Portable.Graphics.Media.PathGeometry)geometry, pathFill);
					break;
				case Infragistics.Portable.Graphics.Media.GeometryType.Line:
                    renderedPath = this.RenderLineGeometry((Infragistics.Portable.Graphics.Media.LineGeometry)geometry);
					break;
				case Infragistics.Portable.Graphics.Media.GeometryType.Rectangle:
                    renderedPath = this.RenderRectangleGeometry((Infragistics.Portable.Graphics.Media.RectangleGeometry)geometry);
					break;
				case Infragistics.Portable.Graphics.Media.GeometryType.Ellipse:
                    renderedPath = this.RenderEllipseGeometry((Infragistics.Portable.Graphics.Media.EllipseGeometry)geometry);
					break;
			}

			//There could be an empty points collection in a GraphicsPath object which will bu
			//go crazy on us while we're using these points
			if (renderedPath != null) {
				if (renderedPath.PathData.Points.Length == 0) {
					return null;
				}
				foreach (PointF point in renderedPath.PathData.Points) {
					if (float.IsNaN(point.X) || float.IsNaN(point.Y)) {
						return null;
					}
				}
			}

            return renderedPath;
		}

		/// <summary>
		/// A hidden or collapsed rectangle, or a missing graphics, draws nothing. A zero width or
		/// height becomes a line from CanvasLeft, CanvasTop: the fill, scaled by the rectangle's
		/// Opacity, is drawn as a pen line in useFill mode, then the stroke. Otherwise the fill is
		/// painted first and the stroke drawn over it, each as a plain or rounded rectangle.
		/// </summary>
		public void RenderRectangle(Infragistics.Portable.Graphics.Shapes.Rectangle rectangle) {


			if (rectangle.Visibility != Infragistics.Portable.Components.UI.Visibility.Visible) {
				return;
			}

			if (this.graphics == null)
				return;

			RectangleF rect = RendererUtilities.GetDrawingRectangle(rectangle);
			PointF start = PointF.Empty;
			PointF end = PointF.Empty;

			//Draw a line if the width is 0
            if (rectangle.Width == 0)
            {
                start = new PointF((float)rectangle.CanvasLeft, (float)rectangle.CanvasTop);
                end = new PointF((float)rectangle.CanvasLeft, (float)(rectangle.CanvasTop + rectangle.Height));

                if (rectangle.Fill != null)
                {
                    if (rectangle.Fill.IsGradient)
                    {
                        // Set before GetDrawingPen because the gradient pen reads its bounds from
                        // this field.
                        this.currentGradientBounds = rect;
                    }
                    Pen pen = this.GetDrawingPen(rectangle, (short)(rectangle.Opacity * 255), true);
                    if (pen != null)
                    {
                        this.graphics.DrawLine(pen, start, end);
                    }
                }

                if (rectangle.Stroke != null)
                {
                    if (rectangle.Stroke.IsGradient)
                    {
                        this.currentGradientBounds = rect;
                    }
                    // Called with the default pathOpacity of 255, so only the renderer opacity
                    // affects the stroke's alpha.
                    Pen pen = this.GetDrawingPen(rectangle);
                    if (pen != null)
                    {
                        this.graphics.DrawLine(pen, start, end);
                    }
                }
            }
            //Draw a line if the height is 0
            else if (rectangle.Height == 0)
            {
                //Using double getter allows for deeper fp precision
                start = new PointF((float)rectangle.CanvasLeft, (float)rectangle.CanvasTop);
                end = new PointF((float)(rectangle.CanvasLeft + rectangle.Width), (float)rectangle.CanvasTop);

                if (rectangle.Fill != null)
                {
                    if (rectangle.Fill.IsGradient)
                    {
                        this.currentGradientBounds = rect;
                    }
                    Pen pen = this.GetDrawingPen(rectangle, (short)(rectangle.Opacity * 255), true);
                    if (pen != null)
                    {
                        this.graphics.DrawLine(pen, start, end);
                    }
                }

                if (rectangle.Stroke != null)
                {
                    if (rectangle.Stroke.IsGradient)
                    {
                        this.currentGradientBounds = rect;
                    }
                    Pen pen = this.GetDrawingPen(rectangle);
                    if (pen != null)
                    {
                        this.graphics.DrawLine(pen, start, end);
                    }
                }
            }
            else
            {
		        //First check for the fill
		        if (rectangle.Fill != null) {
                    if (rectangle.Fill.IsGradient) {
				        this.currentGradientBounds = rect;
			        }

			        // The fill brush is scaled by the rectangle's opacity, as in the degenerate line
			        // branches.
			        System.Drawing.Brush brush = GetDrawingFillBrush(rectangle.Fill, (short)(rectangle.Opacity * 255));
			        if (null != brush) {
				        // Both radii zero takes the plain rectangle; any nonzero radius goes
				        // through GetRoundedRect, whose path is disposed after filling.
				        if (rectangle.RadiusX == 0 && rectangle.RadiusY == 0) {
					        this.graphics.FillRectangle(brush, RendererUtilities.GetDrawingRectangle(rectangle));
				        }
				        else {
					        using (GraphicsPath path = this.GetRoundedRect(rectangle)) {
						        this.graphics.FillPath(brush, path);
					        }
				        }
			        }
		        }

		        //Second check for the stroke
		        if (rectangle.Stroke != null) {
                    if (rectangle.Stroke.IsGradient) {
				        this.currentGradientBounds = rect;
			        }

			        Pen pen = this.GetDrawingPen(rectangle);
			        if (null != pen) {
				        if (rectangle.RadiusX == 0 && rectangle.RadiusY == 0) {
					        // The stroke uses the same rect from GetDrawingRectangle that was
					        // stored as gradient bounds.
					        this.graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
				        }
				        else {
					        using (GraphicsPath path = this.GetRoundedRect(rectangle)) {
						        this.graphics.DrawPath(pen, path);
					        }
				        }
			        }
		        }
            }
		}


        /// <summary>
        /// Builds the GDI+ path once and uses its bounds for either gradient. It fills and then
        /// strokes the path, both scaled by the path's Opacity, and disposes it at the end.
        /// Geometry that RenderGeometry rejects draws nothing.
        /// </summary>
        public void RenderPath(Infragistics.Portable.Graphics.Shapes.Path path) {

            if (path.Visibility != Infragistics.Portable.Components.UI.Visibility.Visible) {
                return;
            }


            if (this.graphics == null)
                return;

            GraphicsPath gdiPath = RenderGeometry(path.Data, path.Fill);
			if (gdiPath == null) {
				return;
			}

            RectangleF pathBound = gdiPath.GetBounds();

			// Set here because only the group and path builders set winding themselves; the line,
			// rectangle and ellipse builders leave the path's default mode.
			gdiPath.FillMode = FillMode.Winding;
            if (path.Fill != null)
            {
                if (path.Fill.IsGradient)
                {
                    this.currentGradientBounds = pathBound;
                }
                System.Drawing.Brush brush = GetDrawingFillBrush(path.Fill, (short)(path.Opacity * 255));
                if (null != brush)
                {
                    this.graphics.FillPath(brush, gdiPath);
                }
            }
            if (path.Stroke != null)
            {
                if (path.Stroke.IsGradient)
                {
                    this.currentGradientBounds = pathBound;
                }
                System.Drawing.Pen pen = this.GetDrawingPen(path, (short)(path.Opacity * 255));
                if (null != pen)
                {
                    this.graphics.DrawPath(pen, gdiPath);
                }
            }
			gdiPath.Dispose();
		}

        /// <summary>
        /// The explicit interface member has an empty body, so drawing a bare geometry through
        /// IRenderer has no effect; geometry is drawn via RenderPath.
        /// </summary>
        void IRenderer.RenderGeometry(Infragistics.Portable.Graphics.Media.Geometry geometry) {
		}

        /// <summary>
        /// Only Collapsed text is skipped, so Hidden text is still drawn. The colour comes from
        /// tb.Fill.Color scaled by the renderer opacity, so a text block needs a non-null Fill.
        /// </summary>
        public void RenderTextBlock(TextBlock tb) {


			if (this.graphics == null)
				return;

            if (tb.Visibility == Infragistics.Portable.Components.UI.Visibility.Collapsed) {
                return;
            }

			// Snaps the current translation to whole pixels for the text. With the default -0.5
			// offset, Math.Round gives 0 (round half to even), left becomes 0.5, and the offset
			// returns to 0. An offset of 10.3 gives -0.3 and lands on 10, and the finally block
			// takes the same amounts back off.
			double left = Math.Round(this.graphics.Transform.OffsetX) - this.graphics.Transform.OffsetX;
			double top = Math.Round(this.graphics.Transform.OffsetY) - this.graphics.Transform.OffsetY;

			try {
                this.graphics.TranslateTransform((float)left, (float)top);
				double angle = RendererUtilities.RotateTransformAngle(tb.RenderTransform);
				float[] elements = this.graphics.Transform.Elements;

				// A render-transform rotation, or any scale or shear in the graphics' matrix,
				// sends the text through the bitmap drawing path. Only an identity linear part
				// with no rotation uses plain DrawString.
				if (angle != 0 ||
					elements[0] != 1 ||
					elements[1] != 0 ||
					elements[2] != 0 ||
					elements[3] != 1) {
						RendererUtilities.DrawStringBitmap(
						this.graphics, 
						tb.Text, 
						this.DrawCache, 
						(float)tb.CanvasLeft, 
						(float)tb.CanvasTop, 
						RendererUtilities.GetColor(tb.Fill.Color, this.opacity)
					);
				}
				else {
					RendererUtilities.DrawString(
						this.graphics, 
						tb.Text, 
						this.DrawCache, 
						(float)tb.CanvasLeft, 
						(float)tb.CanvasTop, 
						RendererUtilities.GetColor(tb.Fill.Color, this.opacity)
					);
				}

			}
			finally {
				this.graphics.TranslateTransform((float)(-1.0 * left), (float)(-1.0 * top));
			}
		}

		public void RenderPolygon(Infragistics.Portable.Graphics.Shapes.Polygon polygon) {
			// An empty or hidden polygon draws nothing, and nothing is drawn without a graphics.
			if (polygon.Points == null || polygon.Points.Count < 1) {
				return;
			}

			if (polygon.Visibility != Infragistics.Portable.Components.UI.Visibility.Visible) {
				return;
			}

			if (this.graphics == null)
				return;

            // Points are converted once and shared by the fill and the stroke.
            PointF[] points = RendererUtilities.GetPointFArrayFromPointCollection(polygon.Points, RendererUtilities.GetDrawingPoint(polygon.Points[0]));

            if (polygon.Fill != null) {

                if (polygon.Fill.IsGradient) {
					// Gradient bounds come from the polygon's drawing rectangle rather than from
					// its points.
					this.currentGradientBounds = RendererUtilities.GetDrawingRectangle(polygon);
				}

                System.Drawing.Brush brush = GetDrawingFillBrush(polygon.Fill, (short)(polygon.Opacity * 255));
				if (null != brush) {
					this.graphics.FillPolygon(brush, points);
				}

            }
            if (polygon.Stroke != null)
            {
                if (polygon.Stroke.IsGradient)
                {
                    this.currentGradientBounds = RendererUtilities.GetDrawingRectangle(polygon);
                }
				// Unlike the stroke in RenderRectangle, this stroke is scaled by the polygon's
				// Opacity.
				Pen pen = this.GetDrawingPen(polygon, (short)(polygon.Opacity*255));
				if (null != pen) {
					this.graphics.DrawPolygon(pen, points);
				}

			}
        }
		
		/// <summary>
		/// Fills the open point list as a polygon, then draws the stroke by wrapping the points in
		/// a temporary Path with one PolyLineSegment and sending it through RenderPath. The stroke
		/// therefore takes its visibility, graphics, dash and gradient handling from there. A null
		/// or empty point list returns at once.
		/// </summary>
		public void RenderPolyline(Infragistics.Portable.Graphics.Shapes.Polyline polyline) {
            if (polyline.Points == null || polyline.Points.Count < 1)
            {
				return;
			}

            PointF[] points = RendererUtilities.GetPointFArrayFromPointCollection(polyline.Points, RendererUtilities.GetDrawingPoint(polyline.Points[0]));

            if (polyline.Fill != null)
            {
				if (polyline.Fill.IsGradient) {
					// The bounds start inverted so the first point sets all four, and they are
					// then widened by half the stroke. For example, points (0, 0) and (10, 4) with
					// thickness 2 give (-1, -1, 12, 6).
					double left = double.MaxValue;
					double right = double.MinValue;
					double top = double.MaxValue;
					double bottom = double.MinValue;
					for (int i = 0; i < points.Length; i++) {
						float x = points[i].X;
						float y = points[i].Y;
						left = x < left ? x : left;
						top = y < top ? y : top;
						right = x > right ? x : right;
						bottom = y > bottom ? y : bottom;
					}
					if (polyline.StrokeThickness > 0) {
						double offset = polyline.StrokeThickness / 2;
						left -= offset;
						top -= offset;
						right += offset;
						bottom += offset;
					}
					this.currentGradientBounds = new System.Drawing.RectangleF((float)left, (float)top, (float)(right - left), (float)(bottom - top));
				}

				// The fill uses the default path opacity of 255, so polyline.Opacity does not
				// scale it.
				System.Drawing.Brush brush = GetDrawingFillBrush(polyline.Fill);
				if (null != brush) {
					this.graphics.FillPolygon(brush, points);
				}
			}

            if (polyline.Stroke != null)
            {
				// Fill stays unset on the temporary path, so RenderPath draws only the stroke and
				// takes gradient bounds from the built path.
				Path path = new Path();
				path.Opacity = polyline.Opacity;
				path.RenderTransform = polyline.RenderTransform;
				path.Stroke = polyline.Stroke;
				path.StrokeDashArray = polyline.StrokeDashArray;
				path.StrokeDashCap = polyline.StrokeDashCap;
				path.StrokeThickness = polyline.StrokeThickness;
				path.Style = polyline.Style;
				path.Visibility = polyline.Visibility;

				PathGeometry pathGeometry = new PathGeometry();

				PathFigure pathFigure = new PathFigure();
				pathFigure.StartPoint = polyline.Points[0];

				PolyLineSegment polyLineSegment = new PolyLineSegment();
				polyLineSegment.Points = polyline.Points;
				pathFigure.Segments.Add(polyLineSegment);

				pathGeometry.Figures.Add(pathFigure);

				path.Data = pathGeometry;
				this.RenderPath(path);
			}
		}

		/// <summary>
		/// Use for rendering marker through control template API, 
		/// </summary>
		public void RenderContentControl(DataTemplateRenderInfo renderInfo, ContentControl marker) {
			if (marker.Visibility == Infragistics.Portable.Components.UI.Visibility.Collapsed) {
				return;
			}

			// Hands drawing to the template's Render delegate with the graphics, the marker's
			// canvas position and its content. Without a template or delegate nothing is drawn,
			// and only Collapsed markers are skipped earlier.
			Infragistics.Portable.Components.Data.DataTemplate template = marker.ContentTemplate;
			if (template != null && template.Render != null) {
				renderInfo.Context = this.graphics;
				renderInfo.XPosition = marker.CanvasLeft;
				renderInfo.YPosition = marker.CanvasTop;
				renderInfo.Data = marker.Content;

				template.Render(renderInfo);
			}
		}

		/// <summary>
		/// Adds portable transforms to the graphics' matrix. GDI+ prepends by default, so the
		/// group's children are applied last to first, which makes the first child act on a point
		/// first. A rotation is built as translate to the centre, rotate, translate back, so it
		/// turns about CenterX, CenterY. Unknown transform kinds are ignored.
		/// </summary>
		public void ApplyTransform(Infragistics.Portable.Graphics.Media.Transform transform) {
			if (this.graphics == null)
				return;

			if (transform is Infragistics.Portable.Graphics.Media.TransformGroup) {
                for (int i= ((Infragistics.Portable.Graphics.Media.TransformGroup)transform).Children.Count-1; i >= 0; i--) {
                    Infragistics.Portable.Graphics.Media.Transform childTransform = ((Infragistics.Portable.Graphics.Media.TransformGroup)transform).Children[i];
					this.ApplyTransform(childTransform);
				}
			}
			else if (transform is Infragistics.Portable.Graphics.Media.TranslateTransform) {
                Infragistics.Portable.Graphics.Media.TranslateTransform translateTransform = (Infragistics.Portable.Graphics.Media.TranslateTransform)transform;
				this.graphics.TranslateTransform((float)translateTransform.X, (float)translateTransform.Y);
			}
			else if (transform is Infragistics.Portable.Graphics.Media.RotateTransform) {
                Infragistics.Portable.Graphics.Media.RotateTransform rotateTransform = (Infragistics.Portable.Graphics.Media.RotateTransform)transform;
				this.graphics.TranslateTransform((float)rotateTransform.CenterX, (float)rotateTransform.CenterY);
				this.graphics.RotateTransform((float)rotateTransform.Angle);
				this.graphics.TranslateTransform((float)-rotateTransform.CenterX, (float)-rotateTransform.CenterY);
			}
			else if (transform is Infragistics.Portable.Graphics.Media.ScaleTransform) {
                Infragistics.Portable.Graphics.Media.ScaleTransform scaleTransform = (Infragistics.Portable.Graphics.Media.ScaleTransform)transform;
				this.graphics.ScaleTransform((float)scaleTransform.ScaleX, (float)scaleTransform.ScaleY);
			}
		}

		public void RenderLine(Infragistics.Portable.Graphics.Shapes.Line line) {
            if (line.Visibility != Infragistics.Portable.Components.UI.Visibility.Visible) {
                return;
            }

			if (this.graphics == null) 
				return;

			// Gradient bounds are the line's box widened by half the stroke on every side. For
			// example, (0, 0) to (10, 0) with thickness 2 gives (-1, -1, 12, 2), so a horizontal
			// line still gets a height.
			if (line.Stroke != null && line.Stroke.IsGradient) {
				double left = line.X1 < line.X2 ? line.X1 : line.X2;
				double right = line.X1 > line.X2 ? line.X1 : line.X2;
				double top = line.Y1 < line.Y2 ? line.Y1 : line.Y2;
				double bottom = line.Y1 > line.Y2 ? line.Y1 : line.Y2;
				if (line.StrokeThickness > 0) {
					double offset = line.StrokeThickness / 2;
					left -= offset;
					top -= offset;
					right += offset;
					bottom += offset;
				}
				this.currentGradientBounds = new System.Drawing.RectangleF((float)left, (float)top, (float)(right - left), (float)(bottom - top));
			}

			System.Drawing.Pen pen = GetDrawingPen(line);
			if (null != pen) {
				this.graphics.DrawLine(pen, (float)line.X1, (float)line.Y1, (float)line.X2, (float)line.Y2);
			}
		}

        /// <summary>
        /// Pushes a GraphicsState for Restore; with no graphics nothing is pushed, and that Save
        /// has no state for a later Restore to pop.
        /// </summary>
        public void Save()
        {
            if (this.graphics != null)
            {
                this.graphicsStateStack.Push(this.graphics.Save());
            }
        }

        /// <summary>
        /// Routes through ApplyTransform, so the scale is prepended to the current matrix.
        /// </summary>
        public void Scale(double x, double y) {
            Infragistics.Portable.Graphics.Media.ScaleTransform transform = new Infragistics.Portable.Graphics.Media.ScaleTransform();
			transform.ScaleX = x;
			transform.ScaleY = y;
			this.ApplyTransform(transform);
        }

        /// <summary>
        /// Routes through ApplyTransform in the same way, prepending the translation.
        /// </summary>
        public void Translate(double x, double y) {
            Infragistics.Portable.Graphics.Media.TranslateTransform transform = new Infragistics.Portable.Graphics.Media.TranslateTransform();
			transform.X = x;
			transform.Y = y;
			this.ApplyTransform(transform);
        }

		/// <summary>
		/// Draws the whole image by forwarding a source rectangle of (0, 0, image width, image
		/// height). The image is resolved by GetImage here and again in the forwarded call.
		/// </summary>
		public void DrawImage(object image, double opacity, double left, double top, double width, double height) {
			Image bitmap = GetImage(image);

			if (null == this.graphics || null == bitmap) 
				return;

			this.DrawImage(
				image, 
				opacity,
				0,
				0,
				bitmap.Width,
				bitmap.Height,
				left,
				top,
				width,
				height
			);
		}

		public void DrawImage(object image, double opacity, double sourceLeft, double sourceTop, double sourceWidth, double sourceHeight, double left, double top, double width, double height) {

			Image bitmap = GetImage(image);

			if (null == this.graphics || null == bitmap)
				return;

			// Renderer opacity scales the image opacity, then the result is clamped to [0, 1] and
			// mapped to 0-255. For example, 0.8 with renderer opacity 0.5 gives 0.4, i.e.
			// (short)102.
			opacity *= this.opacity;

			if (opacity > 1)
				opacity = 1;

			if (opacity < 0)
				opacity = 0;

			// Both rectangles are truncated to whole pixels, e.g. a left of 3.9 becomes 3.
			Rectangle destRect = new Rectangle((int)left, (int)top, (int)width, (int)height);
			Rectangle sourceRect = new Rectangle((int)sourceLeft, (int)sourceTop, (int)sourceWidth, (int)sourceHeight);

			RendererUtilities.DrawImage(
				this.graphics,
				bitmap,
				(short)(opacity * 255),
				destRect,
				sourceRect,
				destRect,
				null,
				false
			);
		}

		/// <summary>
		/// Accepts an Image as it is, or decodes a MemoryStream into a new Bitmap on every call.
		/// Anything else gives null, and the drawing calls then return without drawing.
		/// </summary>
		private static Image GetImage(object image) {
			Image bitmap = image as System.Drawing.Image;
			if (bitmap == null) {
			    System.IO.MemoryStream memoryStream = image as System.IO.MemoryStream;
			    if (memoryStream != null) {
			        bitmap = new System.Drawing.Bitmap(memoryStream);
			    }
			}
			return bitmap;
		}

		/// <summary>
		/// Replaces, rather than intersects, the current clip with the rectangle.
		/// </summary>
		public void SetRectangleClip(Infragistics.Portable.Rect clipRectangle) {
			this.graphics.SetClip(RendererUtilities.GetDrawingRectangle(clipRectangle));
		}

        /// <summary>
        /// Pops only when a state is waiting, so an extra Restore is a no-op.
        /// </summary>
        public void Restore()
        {
            if (this.graphics != null && this.graphicsStateStack.Count > 0)
            {
                GraphicsState state = this.graphicsStateStack.Pop();
                if (state != null)
                {
                    this.graphics.Restore(state);
                }
            }
        }

        /// <summary>
        /// Clears to fully transparent only inside the given rectangle by clipping to it first.
        /// Only the bounding box of the previous clip is put back, so a non-rectangular clip comes
        /// back as its enclosing rectangle.
        /// </summary>
        public void ClearRectangle(double left, double top, double width, double height)
        {
            if (this.graphics == null)
                return;
            
            RectangleF oldClip = this.graphics.Clip.GetBounds(this.graphics);

            this.graphics.SetClip(new System.Drawing.RectangleF(
				(float)left,
				(float)top,
				(float)width,
				(float)height
				));
            this.graphics.Clear(Color.FromArgb(0, 0, 0, 0));

            this.graphics.SetClip(oldClip);
        }

        /// Gets the pixel at a specific location in the generated image.
        public int[] GetPixelAt(int x, int y)
        {
            // Returns the colour as R, G, B, A in that order. The result is null when there is no
            // bitmap or graphics, or when the point lies outside the bitmap bounds measured in the
            // graphics' page unit.
            if (this.Bitmap != null && this.graphics != null)
            {
                GraphicsUnit gu = this.graphics.PageUnit;
                if (this.Bitmap.GetBounds(ref gu).Contains(x, y))
                {
                    System.Drawing.Color pixelAtMouse = this.Bitmap.GetPixel(x, y);
					return new int[] { pixelAtMouse.R, pixelAtMouse.G, pixelAtMouse.B, pixelAtMouse.A };
                }
            }
            return null;
        }

        /// <summary>
        /// Parses a font string into family, size and style, and an empty string leaves the font
        /// unchanged. A missing family or a NaN or zero size falls back to Verdana at 12, with the
        /// size taken in pixels. GetFontInfo is not updated here.
        /// </summary>
        public void SetFont(string font) {
			if (string.IsNullOrEmpty(font)) {
				return;
			}

			string family = APIConverters.GetFontFamily(font);
			if (string.IsNullOrEmpty(family)) {
				family = "Verdana";
			}

			double size = APIConverters.GetFontSize(font);
			if (double.IsNaN(size) || size == 0) {
				size = 12;
			}

            FontStyle style = APIConverters.GetFontStyle(font);
            this.DrawCache.Font = new Font(family, (float)size, style, GraphicsUnit.Pixel);
        }

		private FontInfo _fontInfo;

		/// <summary>
		/// Stores the info even when null, so GetFontInfo returns it, but a null info leaves the
		/// drawing font as it was. It uses the same Verdana and 12 pixel fallbacks as SetFont.
		/// </summary>
		public void SetFontInfo(FontInfo font)
		{
			_fontInfo = font;

			if(null == font) {
				return;
			}

			string family = font.FontFamily;
			if(string.IsNullOrEmpty(family)) {
				family = "Verdana";
			}

			double size = font.FontSize;
			if(double.IsNaN(size) || 0 == size) {
				size = 12;
			}

			FontStyle style = FontUtil.GetFontStyle(font);

			this.DrawCache.Font = new Font(family, (float)size, style, GraphicsUnit.Pixel);
		}

        /// <summary>
        /// Returns the Font's own ToString text, not the string passed to SetFont.
        /// </summary>
        public string GetFont() {
            return this.DrawCache.Font.ToString();
        }

		public FontInfo GetFontInfo()
		{
			return _fontInfo;
		}

		/// <summary>
		/// Measured with the current graphics and the DrawCache font and string format, so the
		/// width reflects whichever font SetFont or SetFontInfo last set.
		/// </summary>
		public double MeasureTextWidth(string text) {
			return RendererUtilities.MeasureString(this.graphics, text, this.DrawCache.Font, this.DrawCache.StringFormat, GdiDrawStringFlags.GDI).Width;
		}

        /// <summary>
        /// Width and Height come from the same measurement that MeasureTextWidth uses.
        /// </summary>
        public Infragistics.Portable.Components.UI.Controls.TextFontMetrics MeasureTextSize(string text, double fallbackHeight, bool normalizeMargin) {
			SizeF size = RendererUtilities.MeasureString(this.graphics, text, this.DrawCache.Font, this.DrawCache.StringFormat, GdiDrawStringFlags.GDI);

            return new Infragistics.Portable.Components.UI.Controls.TextFontMetrics() {
				Width = size.Width,
				Height = size.Height
			};
        }

        /// <summary>
        /// Out-of-range values are ignored and the previous opacity is kept, e.g. 1.5 leaves it
        /// unchanged.
        /// </summary>
        public void SetOpacity(double p) {
            if (p < 0 || p > 1.0)
                return;

            this.opacity = p;
        }

		public object GetUnderlyingContext() {
			return this.graphics;
		}

		/// <summary>
		/// Copies only the style values that are set, meaning non-null brushes and non-NaN numbers;
		/// anything unset keeps the shape's current value.
		/// </summary>
		public void ApplyStyle(Infragistics.Portable.Graphics.Shapes.Shape shape, Infragistics.Portable.Components.UI.Style style) {
			if (style.Fill != null) {
                shape.Fill = style.Fill;
            }

			if (style.Stroke != null) {
				shape.Stroke = style.Stroke;
            }

            if (!double.IsNaN(style.Opacity)) {
				shape.Opacity = style.Opacity;
            }

			if (!double.IsNaN(style.StrokeThickness)) {
                shape.StrokeThickness = style.StrokeThickness;
            }

		}

		public void EnableDropShadow(string color, double blur, double offsetX, double offsetY) {
			// do nothing
		}

		public void DisableDropShadow() {
			// do nothing
		}

		/// <summary>
		/// Removes GraphicsTranslate for the duration of the draw and restores it in finally, so
		/// text laid into the rectangle is not shifted by the half-pixel offset. It makes the same
		/// bitmap-or-direct choice as RenderTextBlock but does not check visibility.
		/// </summary>
		public void RenderTextBlockInRect(TextBlock tb, Infragistics.Portable.Rect rect) {

			if (this.graphics == null)
				return;

			RectangleF gdiRect = RendererUtilities.GetDrawingRectangle(rect);

			try {

				this.graphics.TranslateTransform(-1.0f * GraphicsTranslate.X, -1.0f * GraphicsTranslate.Y);
				double angle = RendererUtilities.RotateTransformAngle(tb.RenderTransform);
				float[] elements = this.graphics.Transform.Elements;

				if (angle != 0 ||
					elements[0] != 1 ||
					elements[1] != 0 ||
					elements[2] != 0 ||
					elements[3] != 1) {

                        RendererUtilities.DrawStringBitmap(this.graphics, tb.Text, this.DrawCache, RendererUtilities.GetColor(tb.Fill.Color, this.opacity), gdiRect);

				}
				else {
                    RendererUtilities.DrawString(this.graphics, tb.Text, this.DrawCache, RendererUtilities.GetColor(tb.Fill.Color, this.opacity), gdiRect);

				}

			}
			finally {

				this.graphics.TranslateTransform(GraphicsTranslate.X, GraphicsTranslate.Y);

			}
		}

		/// <summary>
		/// Returns the integer line spacing from Font.Height, or 0 when no font is set.
		/// </summary>
		public double GetFontHeight() {
            if (null != this.DrawCache.Font) {
                return this.DrawCache.Font.Height;
            }

			return 0;
		}

		/// <summary>
		/// Builds a closed path of four corner arcs clockwise from the top-left, joined by the
		/// straight edges GDI+ adds between them. Each corner box is twice the radius, capped at
		/// the rectangle's size. For example, width 100, height 40, RadiusX 10 and RadiusY 30 give
		/// 20 x 40 corner boxes.
		/// </summary>
		private GraphicsPath GetRoundedRect(Infragistics.Portable.Graphics.Shapes.Rectangle rectangle) {
            float num1 = (float)Math.Min(2 * rectangle.RadiusX, rectangle.Width);
            float num2 = (float)Math.Min(2 * rectangle.RadiusY, rectangle.Height);
            var rect = new System.Drawing.RectangleF((float)rectangle.CanvasLeft, (float)rectangle.CanvasTop, (float)rectangle.Width, (float)rectangle.Height);
            var rect2 = new System.Drawing.SizeF(num1, num2);
			RectangleF arc = new RectangleF(rect.Location, rect2);
            GraphicsPath path = new GraphicsPath();
			path.AddArc(arc, 180, 90);
			arc.X = rect.Right - num1;
			path.AddArc(arc, 270, 90);
			arc.Y = rect.Bottom - num2;
			path.AddArc(arc, 0, 90);
			arc.X = rect.Left;
			path.AddArc(arc, 90, 90);
			path.CloseFigure();

			return path;
		}

		/// <summary>
		/// A null path clears the clip, while geometry that RenderGeometry rejects leaves the
		/// current clip in place.
		/// </summary>
		public void SetClip(Infragistics.Portable.Graphics.Shapes.Path path) {
			if (path == null) {
				graphics.ResetClip();
				return;
			}

			GraphicsPath gdiPath = this.RenderGeometry(path.Data, path.Fill);
			if (gdiPath == null) {
				return;
			}
			graphics.SetClip(gdiPath);
		}

		public void SetClipRect(Infragistics.Portable.Graphics.Shapes.Rectangle rectangle) {
			// A null rectangle clears the clip entirely.
			if (rectangle == null) {
				graphics.ResetClip();
				return;
			}

			// A rectangle with a zero radius is clipped as a plain rectangle. Otherwise the
			// rounded-rect path is used.
			if (rectangle.RadiusX == 0 || rectangle.RadiusY == 0) {
				graphics.SetClip(RendererUtilities.GetDrawingRectangle(rectangle));
				return;
			}

			GraphicsPath gdiPath = this.GetRoundedRect(rectangle);
			if (gdiPath == null) {
				return;
			}
			graphics.SetClip(gdiPath);
		}



		#region IDisposable Members

		/// <summary>
		/// Disposes and drops the cached brushes and pens, the Bitmap and the text cache. Brushes
		/// and pens are recreated on the next request if drawing continues. The graphics set
		/// through Data is not disposed.
		/// </summary>
		public void Dispose() {
			if (this.BrushCache != null) {
				foreach (Brush gdiBrush in this.BrushCache.Values) {
					gdiBrush.Dispose();
				}
				this.BrushCache.Clear();
				this.BrushCache = null;
			}

			if (this.PenCache != null) {
				foreach (Pen gdiPen in this.PenCache.Values) {
					gdiPen.Dispose();
				}
				this.PenCache.Clear();
				this.PenCache = null;
			}

            if (this.Bitmap != null) {
                this.Bitmap.Dispose();
                this.Bitmap = null;
            }

			if (drawCache != null)
				drawCache.Dispose();
		}

		#endregion

		/// <summary>
		/// Created on first access; it holds the font and string format used for measuring and
		/// drawing text.
		/// </summary>
		private DrawCache drawCache = null;
		private DrawCache DrawCache {
			get {
				if ( this.drawCache == null )
					this.drawCache = new DrawCache( );

				return this.drawCache;
			}
		}
    }
}
