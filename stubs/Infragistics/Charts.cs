// Stands in for the Infragistics library: the chart engine objects of Infragistics.Controls.Charts
// (series, axes, financial indicators and their calculation) that the project's own chart classes
// derive from. Their WinForms wrappers are in DataVisualization.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using Infragistics.Controls.Charts.CalculationStrategies;
using Infragistics.Portable.Components;
using Infragistics.Portable.Runtime;

namespace Infragistics.Controls.Charts
{
    /// <summary>An engine axis; its WinForms wrapper sets ExternalObject.</summary>
    public abstract class Axis : DependencyObject, IWidgetInternalObject
    {
        public object ExternalObject { get; set; }
    }

    public abstract class NumericAxisBase : Axis { }
    public class NumericXAxis : NumericAxisBase { }
    public class NumericYAxis : NumericAxisBase { }
    public abstract class CategoryAxisBase : Axis { }
    public class CategoryXAxis : CategoryAxisBase { }
    public class CategoryYAxis : CategoryAxisBase { }

    /// <summary>An engine series; it builds its WinForms wrapper on first use.</summary>
    public abstract class Series : DependencyObject, IWidgetInternalObject
    {
        internal Win.DataVisualization.Series ExternalObject { get; set; }

        object IWidgetInternalObject.ExternalObject => ExternalObject ?? (ExternalObject = CreateExternalObject());

        internal virtual Win.DataVisualization.Series CreateExternalObject()
        {
            return null;
        }

        /// <summary>Called after a property of the series changed.</summary>
        protected virtual void PropertyUpdated(string propertyName) { }

        protected override void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            PropertyUpdated(propertyName);
        }

        internal static Axis Unwrap(object axis)
        {
            return WidgetUtilities.ToInternalObject(axis) as Axis;
        }
    }

    public abstract class CategorySeries : Series { }
    public abstract class AnchoredCategorySeries : CategorySeries { }

    public abstract class VerticalAnchoredCategorySeries : AnchoredCategorySeries
    {
        public NumericXAxis XAxis { get; set; }
        public CategoryYAxis YAxis { get; set; }

        public bool CanUseAsXAxis(object axis) => Unwrap(axis) is NumericXAxis;
        public bool CanUseAsYAxis(object axis) => Unwrap(axis) is CategoryYAxis;
    }

    public abstract class HorizontalAnchoredCategorySeries : AnchoredCategorySeries
    {
        public CategoryAxisBase XAxis { get; set; }
        public NumericYAxis YAxis { get; set; }

        public bool CanUseAsXAxis(object axis) => Unwrap(axis) is CategoryAxisBase;
        public bool CanUseAsYAxis(object axis) => Unwrap(axis) is NumericYAxis;
    }

    /// <summary>A series over price records: each column is read from the items by a member path.</summary>
    public abstract class FinancialSeries : Series
    {
        private IEnumerable _itemsSource;
        private string _open, _high, _low, _close, _volume;

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged oldList) oldList.CollectionChanged -= ItemsChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged newList) newList.CollectionChanged += ItemsChanged;
                PropertyUpdated(nameof(ItemsSource));
            }
        }

        public string OpenMemberPath { get => _open; set { _open = value; PropertyUpdated(nameof(OpenMemberPath)); } }
        public string HighMemberPath { get => _high; set { _high = value; PropertyUpdated(nameof(HighMemberPath)); } }
        public string LowMemberPath { get => _low; set { _low = value; PropertyUpdated(nameof(LowMemberPath)); } }
        public string CloseMemberPath { get => _close; set { _close = value; PropertyUpdated(nameof(CloseMemberPath)); } }
        public string VolumeMemberPath { get => _volume; set { _volume = value; PropertyUpdated(nameof(VolumeMemberPath)); } }

        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropertyUpdated(nameof(ItemsSource));
        }

        /// <summary>The values at the member path of each item; an unreadable value is NaN.</summary>
        protected IList<double> ReadColumn(string memberPath)
        {
            var column = new List<double>();
            if (_itemsSource == null) return column;
            foreach (var item in _itemsSource)
                column.Add(ReadValue(item, memberPath));
            return column;
        }

        private static double ReadValue(object item, string memberPath)
        {
            if (item == null || string.IsNullOrEmpty(memberPath)) return double.NaN;
            object value = item;
            foreach (var name in memberPath.Split('.'))
            {
                if (value == null) return double.NaN;
                if (value is IDictionary dict) { value = dict.Contains(name) ? dict[name] : null; continue; }
                var prop = value.GetType().GetProperty(name);
                if (prop == null) return double.NaN;
                value = prop.GetValue(value);
            }
            if (value == null) return double.NaN;
            try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { return double.NaN; }
        }
    }

    public abstract class FinancialIndicator : FinancialSeries
    {
        /// <summary>The indicator's value for each item of ItemsSource.</summary>
        public IList<double> IndicatorValues { get; protected set; } = new List<double>();
    }

    /// <summary>Implemented by indicators that take a short and a long period.</summary>
    public interface IShortPeriodLongPeriod
    {
        int ShortPeriod { get; set; }
        int LongPeriod { get; set; }
    }

    /// <summary>
    /// An indicator whose values a calculation strategy works out from the price and volume columns;
    /// they are worked out again whenever the data, a member path or a period changes.
    /// </summary>
    public abstract class StrategyBasedIndicator : FinancialIndicator
    {
        protected abstract IndicatorCalculationStrategy CalculationStrategy { get; }

        protected abstract Type StyleKeyType { get; }

        protected virtual int PeriodOverride() => 0;
        protected virtual int ShortPeriodOverride() => 0;
        protected virtual int LongPeriodOverride() => 0;

        protected static DependencyProperty CreateShortPeriodProperty(int defaultValue, Type ownerType)
        {
            return DependencyProperty.Register("ShortPeriod", typeof(int), ownerType, defaultValue);
        }

        protected static DependencyProperty CreateLongPeriodProperty(int defaultValue, Type ownerType)
        {
            return DependencyProperty.Register("LongPeriod", typeof(int), ownerType, defaultValue);
        }

        protected static DependencyProperty CreatePeriodProperty(int defaultValue, Type ownerType)
        {
            return DependencyProperty.Register("Period", typeof(int), ownerType, defaultValue);
        }

        protected override void PropertyUpdated(string propertyName)
        {
            if (ItemsSource != null) UpdateIndicator();
        }

        /// <summary>Works the indicator's values out from the current data.</summary>
        public void UpdateIndicator()
        {
            var data = new FinancialCalculationDataSource
            {
                OpenColumn = ReadColumn(OpenMemberPath),
                HighColumn = ReadColumn(HighMemberPath),
                LowColumn = ReadColumn(LowMemberPath),
                CloseColumn = ReadColumn(CloseMemberPath),
                VolumeColumn = ReadColumn(VolumeMemberPath),
                Period = PeriodOverride(),
                ShortPeriod = ShortPeriodOverride(),
                LongPeriod = LongPeriodOverride(),
            };
            data.Count = data.VolumeColumn.Count;
            data.IndicatorColumn = new double[data.Count];
            IndicatorValues = CalculationStrategy.CalculateIndicator(data) ? data.IndicatorColumn : new List<double>();
        }
    }
}

namespace Infragistics.Controls.Charts.CalculationStrategies
{
    /// <summary>The columns and periods an indicator strategy works on, and the column it fills.</summary>
    public class FinancialCalculationDataSource
    {
        public IList<double> OpenColumn { get; set; }
        public IList<double> HighColumn { get; set; }
        public IList<double> LowColumn { get; set; }
        public IList<double> CloseColumn { get; set; }
        public IList<double> VolumeColumn { get; set; }
        public IList<double> IndicatorColumn { get; set; }
        public int Period { get; set; }
        public int ShortPeriod { get; set; }
        public int LongPeriod { get; set; }
        public int Count { get; set; }
    }

    public abstract class IndicatorCalculationStrategy
    {
        /// <summary>Fills dataSource.IndicatorColumn; false when the data does not allow it.</summary>
        public abstract bool CalculateIndicator(FinancialCalculationDataSource dataSource);

        /// <summary>
        /// Simple moving average of each point over the last <paramref name="period"/> points;
        /// the first points average over the points there are so far.
        /// </summary>
        protected static double[] MovingAverage(IList<double> values, int period)
        {
            var result = new double[values.Count];
            double sum = 0;
            for (int i = 0; i < values.Count; i++)
            {
                sum += values[i];
                if (i >= period) sum -= values[i - period];
                result[i] = sum / Math.Min(i + 1, period);
            }
            return result;
        }
    }

    /// <summary>Absolute volume oscillator: short moving average of volume less the long one.</summary>
    public class AbsoluteVolumeOscillatorIndicatorStrategy : IndicatorCalculationStrategy
    {
        public override bool CalculateIndicator(FinancialCalculationDataSource dataSource)
        {
            if (dataSource.ShortPeriod < 1 || dataSource.LongPeriod < 1) return false;
            var shortAverage = MovingAverage(dataSource.VolumeColumn, dataSource.ShortPeriod);
            var longAverage = MovingAverage(dataSource.VolumeColumn, dataSource.LongPeriod);
            for (int i = 0; i < dataSource.Count; i++)
                dataSource.IndicatorColumn[i] = shortAverage[i] - longAverage[i];
            return true;
        }
    }

    /// <summary>
    /// Accumulation/distribution: running total of volume weighted by the money flow multiplier
    /// ((Close - Low) - (High - Close)) / (High - Low), which is 0 for a bar whose High equals its Low.
    /// </summary>
    public class AccumulationDistributionIndicatorStrategy : IndicatorCalculationStrategy
    {
        public override bool CalculateIndicator(FinancialCalculationDataSource dataSource)
        {
            if (dataSource.HighColumn.Count != dataSource.Count || dataSource.LowColumn.Count != dataSource.Count
                || dataSource.CloseColumn.Count != dataSource.Count)
                return false;
            double total = 0;
            for (int i = 0; i < dataSource.Count; i++)
            {
                double high = dataSource.HighColumn[i], low = dataSource.LowColumn[i], close = dataSource.CloseColumn[i];
                double range = high - low;
                double multiplier = range == 0 ? 0 : ((close - low) - (high - close)) / range;
                total += multiplier * dataSource.VolumeColumn[i];
                dataSource.IndicatorColumn[i] = total;
            }
            return true;
        }
    }
}
