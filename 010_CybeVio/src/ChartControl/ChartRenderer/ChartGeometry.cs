/*
 * Integer and float value types for chart drawing: points, a vector, sizes and rectangles, with
 * containment tests that treat the right and bottom edges like System.Drawing does. Integer forms
 * widen implicitly to float forms. All of them are mutable structs, so after Offset or MoveTo on a
 * copy read from a property or a collection, the copy must be written back or the change is lost.
 * Points and integer rectangles compare by value on every field. The float types and the vector
 * define no == operators.
 */
using System;

namespace CybeVio.ChartControl.ChartRenderer
{
    public struct ChartPoint : IEquatable<ChartPoint>
    {
        /// <summary>
        /// Empty is the origin, so a real point at (0,0) compares equal to Empty.
        /// </summary>
        public static readonly ChartPoint Empty = new ChartPoint(0, 0);

        public ChartPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }

        public bool Equals(ChartPoint other) => X == other.X && Y == other.Y;
        public override bool Equals(object obj) => obj is ChartPoint other && Equals(other);
        /// <summary>
        /// Combines the same two fields that Equals compares, so equal points always hash alike.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(X, Y);
        public static bool operator ==(ChartPoint a, ChartPoint b) => a.Equals(b);
        public static bool operator !=(ChartPoint a, ChartPoint b) => !a.Equals(b);
        public override string ToString() => $"{{X={X},Y={Y}}}";
    }

    public struct ChartPointF
    {
        public ChartPointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }

        /// <summary>
        /// Distance from the origin.
        /// </summary>
        public double Length => Math.Sqrt((double)X * X + (double)Y * Y);

        /// <summary>
        /// Moves the point back by the size, so (10,20) minus a size of (4,5) gives (6,15).
        /// </summary>
        public static ChartPointF Subtract(ChartPointF point, ChartSizeF size) => new ChartPointF(point.X - size.Width, point.Y - size.Height);

        /// <summary>
        /// Widening from int is exact for coordinates up to 2^24 in magnitude.
        /// </summary>
        public static implicit operator ChartPointF(ChartPoint point) => new ChartPointF(point.X, point.Y);
    }

    /// <summary>
    /// A difference of two chart points.
    /// </summary>
    public struct ChartVector
    {
        public static readonly ChartVector Empty = new ChartVector(0, 0);

        public ChartVector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>
        /// For example, (3,4) has length 5.
        /// </summary>
        public double Length => Math.Sqrt(X * X + Y * Y);
    }

    public struct ChartSizeF
    {
        public static readonly ChartSizeF Empty = new ChartSizeF(0, 0);

        public ChartSizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; set; }
        public float Height { get; set; }

        /// <summary>
        /// Both sides must be zero, so a size of (0,5) is not empty.
        /// </summary>
        public bool IsEmpty => Width == 0 && Height == 0;
    }

    public struct ChartRectangle : IEquatable<ChartRectangle>
    {
        /// <summary>
        /// Position and size are all zero, so a zero-size rectangle elsewhere, such as (5,5,0,0),
        /// is not equal to Empty.
        /// </summary>
        public static readonly ChartRectangle Empty = new ChartRectangle(0, 0, 0, 0);

        /// <summary>
        /// A negative width or height is stored as given, and Right then falls left of X, so no
        /// point is ever inside.
        /// </summary>
        public ChartRectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public ChartRectangle(ChartRectangle other)
            : this(other.X, other.Y, other.Width, other.Height)
        {
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public ChartPoint Location => new ChartPoint(X, Y);

        public int Left => X;
        public int Top => Y;
        public int Right => X + Width;
        public int Bottom => Y + Height;

        /// <summary>
        /// For example, (10,20,30,50) becomes a rectangle at (10,20) that is 20 wide and 30 high;
        /// right less than left gives a negative width.
        /// </summary>
        public static ChartRectangle FromLTRB(int left, int top, int right, int bottom) => new ChartRectangle(left, top, right - left, bottom - top);

        /// <summary>
        /// The right and bottom edges are outside, as with System.Drawing.Rectangle.
        /// </summary>
        public bool Contains(ChartPoint point) => X <= point.X && point.X < Right && Y <= point.Y && point.Y < Bottom;

        /// <summary>
        /// Defers to the point test, so with the rectangle (0,0,10,10) the point (9,9) is inside
        /// and (10,0) is not.
        /// </summary>
        public bool Contains(int x, int y) => Contains(new ChartPoint(x, y));

        /// <summary>
        /// True when the other rectangle lies wholly inside this one.
        /// </summary>
        public bool Contains(ChartRectangle rect) => X <= rect.X && rect.Right <= Right && Y <= rect.Y && rect.Bottom <= Bottom;

        /// <summary>
        /// True for a rectangle equal to Empty: position and size all 0.
        /// </summary>
        public bool IsEmpty => this == Empty;

        /// <summary>
        /// The integer width and height are converted to float.
        /// </summary>
        public ChartSizeF Size => new ChartSizeF(Width, Height);

        /// <summary>
        /// The size stays the same; only the position shifts.
        /// </summary>
        public void Offset(int dx, int dy)
        {
            X += dx;
            Y += dy;
        }

        /// <summary>
        /// Moves the rectangle to the other one's position, keeping its own size.
        /// </summary>
        public void MoveTo(ChartRectangle other)
        {
            // Width and Height are left untouched.
            X = other.X;
            Y = other.Y;
        }

        /// <summary>
        /// Every field widens to float with no change in value for coordinates up to 2^24.
        /// </summary>
        public static implicit operator ChartRectangleF(ChartRectangle rect) => new ChartRectangleF(rect.X, rect.Y, rect.Width, rect.Height);

        /// <summary>
        /// Compares all four fields, so two rectangles at the same spot but with different sizes
        /// are not equal.
        /// </summary>
        public bool Equals(ChartRectangle other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
        public override bool Equals(object obj) => obj is ChartRectangle other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
        public static bool operator ==(ChartRectangle a, ChartRectangle b) => a.Equals(b);
        public static bool operator !=(ChartRectangle a, ChartRectangle b) => !a.Equals(b);
        public override string ToString() => $"{{X={X},Y={Y},Width={Width},Height={Height}}}";
    }

    public struct ChartRectangleF
    {
        public ChartRectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Joins a location and a size into one rectangle, in that order.
        /// </summary>
        public ChartRectangleF(ChartPointF location, ChartSizeF size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public float Left => X;
        public float Top => Y;
        public float Right => X + Width;
        public float Bottom => Y + Height;

        /// <summary>
        /// Like the integer FromLTRB, but the width and height are float differences and can be
        /// fractional or negative.
        /// </summary>
        public static ChartRectangleF FromLTRB(float left, float top, float right, float bottom) => new ChartRectangleF(left, top, right - left, bottom - top);

        /// <summary>
        /// The right and bottom edges are outside, as with System.Drawing.RectangleF.
        /// </summary>
        public bool Contains(ChartPointF point) => X <= point.X && point.X < Right && Y <= point.Y && point.Y < Bottom;

        /// <summary>
        /// True when the two overlap by more than an edge.
        /// </summary>
        public bool IntersectsWith(ChartRectangleF other) => other.X < Right && X < other.Right && other.Y < Bottom && Y < other.Bottom;
    }
}
