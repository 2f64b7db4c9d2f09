using System;
using System.Collections.Generic;
using System.Linq;
using CybeVio.Interfaces;

namespace CybeVio.Indicators
{
    /// <summary>
    /// A series held in an array over the bars FirstBarIndex to LastBarIndex; bars not yet
    /// computed read 0, and a bar outside them (a chart with no bars) reads as missing (NaN).
    /// </summary>
    public class ChartValues : IInternalChartValues
    {
        private readonly double[] _values;

        public ChartValues(int firstBarIndex, int count)
        {
            FirstBarIndex = firstBarIndex;
            _values = new double[Math.Max(0, count)];
        }

        public ChartValues(IEnumerable<double> values, int firstBarIndex = 0)
        {
            FirstBarIndex = firstBarIndex;
            _values = values.ToArray();
        }

        public int FirstBarIndex { get; }

        public int LastBarIndex => FirstBarIndex + _values.Length - 1;

        public int BeginValidOffset { get; set; }

        public double this[int barIndex]
        {
            get => barIndex < FirstBarIndex || barIndex > LastBarIndex ? double.NaN : _values[barIndex - FirstBarIndex];
            set => _values[barIndex - FirstBarIndex] = value;
        }

        public double InternalRangeStdDev(int fromIndex, int toIndex)
        {
            int count = toIndex - fromIndex + 1;
            if (count <= 0)
                return 0;

            double sum = 0;
            for (int i = fromIndex; i <= toIndex; i++)
                sum += this[i];
            double mean = sum / count;

            double squares = 0;
            for (int i = fromIndex; i <= toIndex; i++)
            {
                double d = this[i] - mean;
                squares += d * d;
            }

            return Math.Sqrt(squares / count);
        }
    }
}
