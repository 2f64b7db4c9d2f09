using System;

namespace caltaVan.UI.MicrostructureFeed.Intention
{
    /// <summary>
    /// Fixed-capacity circular buffer that tracks the median and median-absolute-deviation
    /// of the most recent N samples. Used to normalize feature magnitudes into a scale that
    /// is meaningful across wildly different symbols.
    ///
    /// Why MAD rather than plain stdev: microstructure feature distributions are
    /// heavy-tailed and spiky (a single giant wall firing here, a quiet minute there).
    /// Stdev would be inflated by outliers and drag every other sample toward zero after
    /// normalization; MAD is robust to those tails. The 1.4826 factor in <see cref="RobustZ"/>
    /// rescales MAD to the equivalent stdev for a Gaussian distribution, so a robust-z of
    /// ±1 still means roughly "one sigma" comparisons.
    ///
    /// Warm-up: until at least <see cref="WarmupSamples"/> entries have been observed,
    /// <see cref="RobustZ"/> returns zero so early feature rows land at raw 0 rather than
    /// saturating on the first tick's arbitrary delta.
    /// </summary>
    public sealed class RollingMad
    {
        /// <summary>
        /// Holds at most capacity samples; once full, each Add overwrites the oldest one.
        /// </summary>
        private readonly double[] _buffer;
        private int _count;
        private int _index;

        public RollingMad(int capacity = 200, int warmupSamples = 20)
        {
            // Capacities below 4 are raised to 4 rather than rejected.
            if (capacity < 4) capacity = 4;
            _buffer = new double[capacity];
            // Capped at capacity, because _count can never exceed the buffer length and a larger
            // warm-up would never be reached.
            WarmupSamples = Math.Min(warmupSamples, capacity);
        }

        public int Count => _count;
        public int WarmupSamples { get; }
        public bool IsWarm => _count >= WarmupSamples;
        public double Median { get; private set; }
        public double MedianAbsoluteDeviation { get; private set; }

        /// <summary>
        /// Each call copies and sorts the window twice, so the cost is O(n log n) in capacity per
        /// sample.
        /// </summary>
        public void Add(double value)
        {
            _buffer[_index] = value;
            // Example with capacity 200: after the 200th sample _index wraps to 0, and the 201st
            // sample replaces the first.
            _index = (_index + 1) % _buffer.Length;
            // _count stops at capacity; from then on the window covers the most recent capacity
            // samples.
            if (_count < _buffer.Length) _count++;
            Recompute();
        }

        /// <summary>
        /// Returns the value's distance from the rolling median expressed in
        /// robust-sigma units (MAD × 1.4826 ≈ 1 σ for Gaussian data). Zero during warmup
        /// or when MAD collapses (constant input).
        /// </summary>
        public double RobustZ(double value)
        {
            // MAD at or below 1e-9 counts as collapsed; returning 0 avoids dividing by zero when
            // more than half the window is identical. Example: median 10 and MAD 2 give a robust-z
            // of (13 − 10) / 2.9652 ≈ 1.01 for the value 13.
            if (!IsWarm || MedianAbsoluteDeviation <= 1e-9) return 0.0;
            return (value - Median) / (1.4826 * MedianAbsoluteDeviation);
        }

        private void Recompute()
        {
            // While the buffer is filling, the first _count slots hold exactly the stored samples.
            // After the buffer wraps, _count equals the length, so slot order does not matter for
            // a median.
            var snapshot = new double[_count];
            Array.Copy(_buffer, snapshot, _count);
            // The copy is sorted, not _buffer itself, so the circular write position in _buffer
            // stays valid.
            Array.Sort(snapshot);

            Median = MedianOf(snapshot, _count);

            // absolute deviations from the median — sort again in place.
            for (var i = 0; i < _count; i++)
                snapshot[i] = Math.Abs(snapshot[i] - Median);
            // Deviations are not ordered even though the values were sorted, so a second sort is
            // required before taking their median.
            Array.Sort(snapshot, 0, _count);

            MedianAbsoluteDeviation = MedianOf(snapshot, _count);
        }

        private static double MedianOf(double[] sorted, int count)
        {
            // Only reached with an empty window, where the median and MAD are reported as 0.
            if (count == 0) return 0.0;
            // Odd count takes the middle element; an even count averages the two middle ones.
            // Example: for 1, 3, 5, 7 the result is (3 + 5) / 2 = 4.
            if (count % 2 == 1) return sorted[count / 2];
            return (sorted[count / 2 - 1] + sorted[count / 2]) / 2.0;
        }
    }
}
