// Stands in for the Infragistics library: the chart engine objects of Infragistics.Controls.Charts
// (series, axes, financial indicators and their calculation strategy types) that the project's own
// chart classes derive from. Their WinForms wrappers are in DataVisualization.cs.
using System;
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
    }

    public abstract class FinancialSeries : Series { }

    public abstract class FinancialIndicator : FinancialSeries { }

    /// <summary>Implemented by indicators that take a short and a long period.</summary>
    public interface IShortPeriodLongPeriod { }

    /// <summary>An indicator that names the calculation strategy of its values.</summary>
    public abstract class StrategyBasedIndicator : FinancialIndicator
    {
        protected abstract IndicatorCalculationStrategy CalculationStrategy { get; }

        protected abstract Type StyleKeyType { get; }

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
    }
}

namespace Infragistics.Controls.Charts.CalculationStrategies
{
    /// <summary>The calculation an indicator names as its CalculationStrategy.</summary>
    public abstract class IndicatorCalculationStrategy { }

    public class AbsoluteVolumeOscillatorIndicatorStrategy : IndicatorCalculationStrategy { }

    public class AccumulationDistributionIndicatorStrategy : IndicatorCalculationStrategy { }
}
