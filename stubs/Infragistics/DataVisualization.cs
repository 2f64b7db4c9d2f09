// Stands in for the Infragistics library: Infragistics.Win.DataVisualization, the WinForms-side
// wrappers of the chart engine objects (series, axes, sparkline event data).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Infragistics.Portable.Runtime;

namespace Infragistics.Win.DataVisualization
{
    /// <summary>WinForms-side axis; it wraps one engine axis.</summary>
    public abstract class Axis : IWidgetExternalObject
    {
        internal readonly Infragistics.Controls.Charts.Axis _implementation;

        internal Axis(Infragistics.Controls.Charts.Axis impl)
        {
            _implementation = impl;
            impl.ExternalObject = this;
        }

        internal Infragistics.Controls.Charts.Axis Implementation => _implementation;

        object IWidgetExternalObject.InternalObject => _implementation;

        /// <summary>Identifies the axis in saved chart settings.</summary>
        public Guid Id { get; set; } = Guid.NewGuid();
    }

    public class NumericXAxis : Axis
    {
        public NumericXAxis() : base(new Infragistics.Controls.Charts.NumericXAxis()) { }
        internal new Infragistics.Controls.Charts.NumericXAxis Implementation => (Infragistics.Controls.Charts.NumericXAxis)_implementation;
    }

    public class NumericYAxis : Axis
    {
        public NumericYAxis() : base(new Infragistics.Controls.Charts.NumericYAxis()) { }
        internal new Infragistics.Controls.Charts.NumericYAxis Implementation => (Infragistics.Controls.Charts.NumericYAxis)_implementation;
    }

    public abstract class CategoryAxisBase : Axis
    {
        internal CategoryAxisBase(Infragistics.Controls.Charts.CategoryAxisBase impl) : base(impl) { }
        internal new Infragistics.Controls.Charts.CategoryAxisBase Implementation => (Infragistics.Controls.Charts.CategoryAxisBase)_implementation;
    }

    public class CategoryYAxis : CategoryAxisBase
    {
        public CategoryYAxis() : base(new Infragistics.Controls.Charts.CategoryYAxis()) { }
        internal new Infragistics.Controls.Charts.CategoryYAxis Implementation => (Infragistics.Controls.Charts.CategoryYAxis)_implementation;
    }

    public class AxesCollection : Collection<Axis> { }

    /// <summary>WinForms-side series; it wraps one engine series.</summary>
    public abstract class Series : IWidgetExternalObject
    {
        internal readonly Infragistics.Controls.Charts.Series _implementation;

        internal Series(Infragistics.Controls.Charts.Series impl)
        {
            _implementation = impl;
            impl.ExternalObject = this;
        }

        internal Infragistics.Controls.Charts.Series Implementation => _implementation;

        object IWidgetExternalObject.InternalObject => _implementation;

        /// <summary>Puts the series' settings back to their defaults.</summary>
        public virtual void Reset() { }

        /// <summary>Connects the axes named by saved ids once the chart's axes are loaded.</summary>
        internal virtual void FixupAxisReferences(AxesCollection axes) { }

        internal virtual void SetAxisProperty(string propName, Axis result, bool setId = true) { }

        /// <summary>The axis of <paramref name="axes"/> with the id; <paramref name="current"/> when none has it.</summary>
        internal static Axis AxisFromId(AxesCollection axes, Guid id, Axis current)
        {
            return axes?.FirstOrDefault(a => a.Id == id) ?? current;
        }
    }

    public abstract class CategorySeries : Series
    {
        internal CategorySeries(Infragistics.Controls.Charts.CategorySeries impl) : base(impl) { }
    }

    public abstract class AnchoredCategorySeries : CategorySeries
    {
        internal AnchoredCategorySeries(Infragistics.Controls.Charts.AnchoredCategorySeries impl) : base(impl) { }
    }

    public abstract class FinancialSeries : Series
    {
        internal FinancialSeries(Infragistics.Controls.Charts.FinancialSeries impl) : base(impl) { }
    }

    public abstract class FinancialIndicator : FinancialSeries
    {
        internal FinancialIndicator(Infragistics.Controls.Charts.FinancialIndicator impl) : base(impl) { }
    }

    public abstract class StrategyBasedIndicator : FinancialIndicator
    {
        internal StrategyBasedIndicator(Infragistics.Controls.Charts.StrategyBasedIndicator impl) : base(impl) { }
    }

    public class AbsoluteVolumeOscillatorIndicator : StrategyBasedIndicator
    {
        internal AbsoluteVolumeOscillatorIndicator(Infragistics.Controls.Charts.StrategyBasedIndicator impl) : base(impl) { }
    }

    public class AccumulationDistributionIndicator : StrategyBasedIndicator
    {
        internal AccumulationDistributionIndicator(Infragistics.Controls.Charts.StrategyBasedIndicator impl) : base(impl) { }
    }

    /// <summary>WinForms-side data of a sparkline label being formatted.</summary>
    public class SparklineFormatLabelEventArgs : EventArgs, IWidgetExternalObject
    {
        private readonly IWidgetInternalObject _implementation;

        internal SparklineFormatLabelEventArgs(IWidgetInternalObject impl) { _implementation = impl; }

        object IWidgetExternalObject.InternalObject => _implementation;
    }

    /// <summary>WinForms-side context of the sparkline tooltip.</summary>
    public class SparklineToolTipContext : EventArgs, IWidgetExternalObject
    {
        private readonly IWidgetInternalObject _implementation;

        internal SparklineToolTipContext(IWidgetInternalObject impl) { _implementation = impl; }

        object IWidgetExternalObject.InternalObject => _implementation;
    }
}

namespace Infragistics.Win.DataVisualization.Design
{
    /// <summary>Description of a member, looked up by resource key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// The description here is the resource key itself, unlike the Infragistics attribute,
        /// which looks the key up and reports the localized text.
        /// </summary>
        public LocalizedDescriptionAttribute(string resourceKey) : base(resourceKey) { }
    }

    /// <summary>Category of a member, looked up by resource key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// The category here is the resource key itself, unlike the Infragistics attribute, which
        /// reports the localized text found under the key.
        /// </summary>
        public LocalizedCategoryAttribute(string resourceKey) : base(resourceKey) { }
    }
}

namespace Infragistics.Win.DataVisualization.UltraWinDataChart.Design
{
    /// <summary>Shows an axis property as the axis' type name in a property grid.</summary>
    public class AxisConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string)) return value == null ? string.Empty : value.GetType().Name;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
