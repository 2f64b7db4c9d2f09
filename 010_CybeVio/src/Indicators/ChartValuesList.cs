using System.Collections.Generic;
using CybeVio.Interfaces;

namespace CybeVio.Indicators
{
    /// <summary>
    /// One named series of an indicator, held once per security of the strategy.
    /// </summary>
    public class ChartValuesList
    {
        private readonly List<IInternalChartValues> _values = new List<IInternalChartValues>();

        public ChartValuesList(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public int Count => _values.Count;

        /// <summary>
        /// The series of one security, or null when that security has none yet.
        /// </summary>
        public IInternalChartValues this[int securityIndex] =>
            securityIndex >= 0 && securityIndex < _values.Count ? _values[securityIndex] : null;

        public double this[int securityIndex, int barIndex]
        {
            get => _values[securityIndex][barIndex];
            set => _values[securityIndex][barIndex] = value;
        }

        /// <summary>
        /// Puts the given series in place of the held ones.
        /// </summary>
        internal void Assign(IEnumerable<IInternalChartValues> values)
        {
            _values.Clear();
            _values.AddRange(values);
        }

        /// <summary>
        /// Makes one empty series per source series, over the same bars.
        /// </summary>
        internal void ResetLike(ChartValuesList sources)
        {
            _values.Clear();
            for (int i = 0; i < sources.Count; i++)
            {
                IInternalChartValues source = sources[i];
                _values.Add(source == null ? null : new ChartValues(source.FirstBarIndex, source.LastBarIndex - source.FirstBarIndex + 1));
            }
        }
    }
}
