/*
 * Tracks the largest of the samples held in a circular history and publishes it through Value,
 * which resets to zero on each read.
 */
using System.Linq;

namespace BaseUtils.Algorithms
{
    public class MaximumStatistics : Statistics
    {
        public override string Measure {
            get { return $"{Title} Maximum"; }
        }
        private CircularList<double> History { get; set; }
        private long HistoryCount { get; set; }
        public MaximumStatistics(string title, int samplingCount)
        {
            Title = title;
            // Sampling counts below 10 are raised to 10, so a request for 3 still keeps 10
            // samples.
            if (samplingCount < 10)
                samplingCount = 10;
            History = new CircularList<double>(samplingCount);
        }
        public MaximumStatistics(string title) : this(title, 10) { }
        public override void Process(double value)
        {     
            Global.Time.SampleNow();
            History.Add(value);
            HistoryCount++;
            // No maximum is published until the count exceeds Capacity; with capacity 10, the
            // eleventh sample is the first to set Value.
            if (HistoryCount > History.Capacity)
                Value = History.Items.Max();
        }
        protected override void Reset()
        {
            Value = 0;
        }
        public override double Value
        {
            get
            {
                double value = base.Value;
                // Reading clears the stored value, so a second read before another publishing
                // Process call returns 0.
                Reset();
                return value;
            }
            protected set
            {
                base.Value = value;
            }
        }      
    }
}
