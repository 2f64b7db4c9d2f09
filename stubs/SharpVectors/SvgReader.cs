// Stand-in for SharpVectors (SVG to WPF drawing conversion): WpfDrawingSettings and FileSvgReader.
// It reads the SVG subset the program's icons use - svg/g, path, rect, circle, ellipse, line,
// polyline and polygon with fill, stroke, stroke-width, stroke-dasharray and opacity, inherited
// from the parent element - into a WPF DrawingGroup in the SVG's own coordinates.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;

namespace SharpVectors.Renderers.Wpf
{
    /// <summary>
    /// Neither setting is read by this stub's reader, which draws no text at all; SharpVectors uses
    /// TextAsGeometry to turn SVG text into geometry.
    /// </summary>
    public class WpfDrawingSettings
    {
        public bool IncludeRuntime { get; set; } = true;
        public bool TextAsGeometry { get; set; }
    }
}

namespace SharpVectors.Converters
{
    using SharpVectors.Renderers.Wpf;

    public class FileSvgReader
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public FileSvgReader(WpfDrawingSettings settings, bool autoSize = false)
        {
            Settings = settings ?? new WpfDrawingSettings();
            AutoSize = autoSize;
        }

        public WpfDrawingSettings Settings { get; }
        public bool AutoSize { get; }
        public DrawingGroup Drawing { get; private set; }

        public DrawingGroup Read(Stream stream)
        {
            var root = XDocument.Load(stream).Root;
            if (root == null || root.Name.LocalName != "svg")
                return null;

            var group = new DrawingGroup();
            var viewBox = ViewBox(root);
            if (viewBox.HasValue && !AutoSize)
            {
                // A transparent frame the size of the view box keeps the drawing's bounds equal to
                // the view box, so icons of one size scale alike whatever they draw (a frame with
                // neither brush nor pen adds nothing to the bounds).
                group.Children.Add(new GeometryDrawing(System.Windows.Media.Brushes.Transparent, null, new RectangleGeometry(viewBox.Value)));
            }
            AddChildren(root, group, Style.Default.With(root));
            Drawing = group;
            return group;
        }

        private static Rect? ViewBox(XElement svg)
        {
            var viewBox = (string)svg.Attribute("viewBox");
            if (viewBox != null)
            {
                var v = Numbers(viewBox);
                if (v.Length == 4)
                    return new Rect(v[0], v[1], v[2], v[3]);
            }
            var width = Length(svg, "width");
            var height = Length(svg, "height");
            return width > 0 && height > 0 ? new Rect(0, 0, width, height) : null;
        }

        private void AddChildren(XElement parent, DrawingGroup group, Style inherited)
        {
            foreach (var element in parent.Elements())
            {
                var style = inherited.With(element);
                if (element.Name.LocalName == "g")
                {
                    var child = new DrawingGroup { Opacity = style.Opacity };
                    AddChildren(element, child, style.WithoutOpacity());
                    group.Children.Add(child);
                    continue;
                }

                var geometry = Shape(element);
                if (geometry == null)
                    continue;
                var drawing = new GeometryDrawing(style.FillBrush(), style.Pen(), geometry);
                if (style.Opacity < 1)
                {
                    var faded = new DrawingGroup { Opacity = style.Opacity };
                    faded.Children.Add(drawing);
                    group.Children.Add(faded);
                }
                else
                {
                    group.Children.Add(drawing);
                }
            }
        }

        private static Geometry Shape(XElement e)
        {
            switch (e.Name.LocalName)
            {
                case "path":
                    var d = (string)e.Attribute("d");
                    return string.IsNullOrWhiteSpace(d) ? null : Geometry.Parse(d);
                case "rect":
                    return new RectangleGeometry(new Rect(Length(e, "x"), Length(e, "y"), Length(e, "width"), Length(e, "height")), Length(e, "rx"), Length(e, "ry"));
                case "circle":
                    return new EllipseGeometry(new Point(Length(e, "cx"), Length(e, "cy")), Length(e, "r"), Length(e, "r"));
                case "ellipse":
                    return new EllipseGeometry(new Point(Length(e, "cx"), Length(e, "cy")), Length(e, "rx"), Length(e, "ry"));
                case "line":
                    return new LineGeometry(new Point(Length(e, "x1"), Length(e, "y1")), new Point(Length(e, "x2"), Length(e, "y2")));
                case "polyline":
                case "polygon":
                    var v = Numbers((string)e.Attribute("points") ?? string.Empty);
                    if (v.Length < 4)
                        return null;
                    var figure = new PathFigure { StartPoint = new Point(v[0], v[1]), IsClosed = e.Name.LocalName == "polygon" };
                    for (var i = 2; i + 1 < v.Length; i += 2)
                        figure.Segments.Add(new LineSegment(new Point(v[i], v[i + 1]), true));
                    return new PathGeometry(new[] { figure });
                // Text, image, use and every other element not listed above are skipped without a
                // word, whereas SharpVectors renders them.
                default:
                    return null;
            }
        }

        private static double Length(XElement e, string name)
        {
            var text = (string)e.Attribute(name);
            if (string.IsNullOrWhiteSpace(text))
                return 0;
            text = text.Trim();
            if (text.EndsWith("px", StringComparison.Ordinal))
                text = text.Substring(0, text.Length - 2);
            // Any unit other than px, such as % or em, makes double.Parse throw here, where
            // SharpVectors converts such lengths.
            return double.Parse(text, NumberStyles.Float, Invariant);
        }

        private static double[] Numbers(string text)
        {
            return text.Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => double.Parse(s, NumberStyles.Float, Invariant)).ToArray();
        }

        /// <summary>
        /// The presentation attributes in force on an element: its own, else its parent's.
        /// </summary>
        private sealed record Style(string Fill, string Stroke, double StrokeWidth, double[] Dashes, double Opacity)
        {
            public static readonly Style Default = new Style("black", "none", 1, null, 1);

            /// <summary>
            /// Only presentation attributes are read: a style attribute, CSS and transform
            /// attributes are ignored here, while SharpVectors applies all three, so an icon that
            /// uses them draws differently.
            /// </summary>
            public Style With(XElement e)
            {
                var own = (string)e.Attribute("opacity");
                return new Style(
                    (string)e.Attribute("fill") ?? Fill,
                    (string)e.Attribute("stroke") ?? Stroke,
                    e.Attribute("stroke-width") != null ? Length(e, "stroke-width") : StrokeWidth,
                    e.Attribute("stroke-dasharray") != null ? Numbers((string)e.Attribute("stroke-dasharray")) : Dashes,
                    own != null ? double.Parse(own, NumberStyles.Float, Invariant) : 1);
            }

            public Style WithoutOpacity() => this with { Opacity = 1 };

            public Brush FillBrush() => Paint(Fill);

            public Pen Pen()
            {
                var brush = Paint(Stroke);
                if (brush == null || StrokeWidth <= 0)
                    return null;
                var pen = new Pen(brush, StrokeWidth);
                if (Dashes != null && Dashes.Length > 0 && StrokeWidth > 0)
                    pen.DashStyle = new DashStyle(Dashes.Select(d => d / StrokeWidth), 0);
                return pen;
            }

            private static Brush Paint(string value)
            {
                if (string.IsNullOrWhiteSpace(value) || value == "none" || value == "transparent")
                    return null;
                // Only strings WPF's ColorConverter knows work; an rgb() colour or a url()
                // gradient reference throws here, where SharpVectors converts rgb() colours and
                // renders gradients.
                return new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(value));
            }
        }
    }
}
