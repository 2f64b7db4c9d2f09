/*
 * Holds a chart point whose X is an OLE Automation date number, which XAsDateTime turns into a
 * DateTime, and whose Y is a plain value; the point (0, 0) counts as empty.
 */
using System;
using System.Diagnostics;

namespace CybeVio.ChartControl
{
    [DebuggerDisplay("({XAsDateTime}, {Y})")]
	public struct AxisPoint
	{
		public AxisPoint(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}

        public static AxisPoint Empty => new AxisPoint(0, 0);
        public bool IsEmpty()
        {
            return (this.X == 0 && this.Y == 0);
        }
        public void Clear()
        {
            this.X = 0;
            this.Y = 0;
        }

        public DateTime XAsDateTime => DateTime.FromOADate(X);
        public double X { get; set; }
        public double Y { get; set; }
	}
}
