using System;
using System.Collections.Generic;
using CybeVio.Interfaces;

namespace CybeVio.Data
{
    /// <summary>
    /// The bars of one security: one date, open, high, low, close and volume value per bar index,
    /// from FirstBarIndex to LastBarIndex. Each added or changed bar raises ValueModified with its
    /// index.
    /// </summary>
    public class ValuesSet
    {
        public class ValueModifiedEventArgs : EventArgs
        {
            public ValueModifiedEventArgs(int index)
            {
                Index = index;
            }

            public int Index { get; }
        }

        public event EventHandler<ValueModifiedEventArgs> ValueModified;

        public ChartDateValues DateValues { get; } = new ChartDateValues();

        public ChartSeriesValues OpenValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues HighValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues LowValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues CloseValues { get; } = new ChartSeriesValues();

        public ChartSeriesValues VolumeValues { get; } = new ChartSeriesValues();

        public string Symbol { get; set; }

        public int FirstBarIndex => DateValues.FirstBarIndex;

        public int Count => DateValues.Count;

        public int LastBarIndex => DateValues.LastBarIndex;

        /// <summary>
        /// The date of the last bar as an OLE automation date, 0 while the set holds no bar.
        /// </summary>
        public double LastDateTime => Count > 0 ? DateValues[LastBarIndex] : 0d;

        /// <summary>
        /// Appends a bar, or, when the date is the last bar's date, updates that bar in place. A
        /// date before the last bar's date is refused and answers -1. Returns the bar's index.
        /// </summary>
        public int AddBar(double date, double open, double high, double low, double close, double volume)
        {
            int index;
            if (Count > 0 && date == LastDateTime)
            {
                index = LastBarIndex;
                OpenValues[index] = open;
                HighValues[index] = high;
                LowValues[index] = low;
                CloseValues[index] = close;
                VolumeValues[index] = volume;
            }
            else
            {
                if (Count > 0 && date < LastDateTime)
                    return -1;

                DateValues.Add(date);
                OpenValues.Add(open);
                HighValues.Add(high);
                LowValues.Add(low);
                CloseValues.Add(close);
                VolumeValues.Add(volume);
                index = LastBarIndex;
            }

            ValueModified?.Invoke(this, new ValueModifiedEventArgs(index));
            return index;
        }
    }

    /// <summary>
    /// One growing series of a ValuesSet, one value per bar index starting at 0.
    /// </summary>
    public class ChartSeriesValues : IInternalChartValues
    {
        private readonly List<double> _values = new List<double>();

        public int FirstBarIndex => 0;

        public int LastBarIndex => _values.Count - 1;

        public int Count => _values.Count;

        public int BeginValidOffset { get; set; }

        public double this[int barIndex]
        {
            get => _values[barIndex];
            set => _values[barIndex] = value;
        }

        internal void Add(double value)
        {
            _values.Add(value);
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

    /// <summary>
    /// The bar dates of a ValuesSet (OLE automation dates, rising).
    /// </summary>
    public sealed class ChartDateValues : ChartSeriesValues
    {
        /// <summary>
        /// The index of the bar holding the date: the last bar whose date is not after it. A date
        /// before the first bar answers -1. A date past the last bar answers the last bar, unless
        /// dontAddIfNotExist asks for existing bars only, which answers -1 there too.
        /// </summary>
        public int IndexOf(double date, bool dontAddIfNotExist)
        {
            if (Count == 0 || date < this[0])
                return -1;

            if (date > this[LastBarIndex] && dontAddIfNotExist)
                return -1;

            int low = 0;
            int high = LastBarIndex;
            while (low < high)
            {
                int middle = (low + high + 1) / 2;
                if (this[middle] <= date)
                    low = middle;
                else
                    high = middle - 1;
            }

            return low;
        }
    }
}
