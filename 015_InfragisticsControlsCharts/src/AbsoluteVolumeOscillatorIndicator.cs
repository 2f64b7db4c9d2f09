using System;
using Infragistics.Controls.Charts.CalculationStrategies;
using extern_Series = Infragistics.Win.DataVisualization.AbsoluteVolumeOscillatorIndicator;
using declared_type = Infragistics.Controls.Charts.AbsoluteVolumeOscillatorIndicator;

namespace Infragistics.Controls.Charts
{
    /// <summary>
    /// Calculates the Absolute Volume Oscillator (AVO) which serves to overlay the data to a larger chart from a column, area or line chart.
    /// </summary>
    internal class AbsoluteVolumeOscillatorIndicator : StrategyBasedIndicator, IShortPeriodLongPeriod
    {
        #region Member Variables

        /// <summary>
        /// Registered once for the type with a default of 10, so an indicator whose ShortPeriod is
        /// never set still reports 10 through GetValue.
        /// </summary>
        public static readonly Portable.Components.DependencyProperty ShortPeriodProperty =
            StrategyBasedIndicator.CreateShortPeriodProperty(10, typeof(AbsoluteVolumeOscillatorIndicator));

        /// <summary>
        /// Default of 30 is three times the short default; nothing here checks that a set value
        /// stays above ShortPeriod.
        /// </summary>
        public static readonly Portable.Components.DependencyProperty LongPeriodProperty =
            StrategyBasedIndicator.CreateLongPeriodProperty(30, typeof(AbsoluteVolumeOscillatorIndicator));
        #endregion // Member Variables

        #region StrategyBasedIndicator Overrides
        internal override Win.DataVisualization.Series CreateExternalObject()
        {
            // The control-side series is built around this instance, so each indicator owns
            // exactly one matching series object.
            return new extern_Series(this);
        }

        /// <summary>
        /// Returns the calculation strategy associated with this indicator.
        /// </summary>
        protected override IndicatorCalculationStrategy CalculationStrategy
        {
            get
            {
                // A new strategy is returned on every read, so no calculation state is carried
                // between reads.
                return new AbsoluteVolumeOscillatorIndicatorStrategy();
            }
        }

        /// <summary>
        /// Returns the type name associated with this object.
        /// </summary>
        protected override Type StyleKeyType
        {
            get
            {
                // The alias resolves to this same class, so styles are looked up under this
                // indicator's own type.
                return typeof(declared_type);
            }
        }

        #endregion // StrategyBasedIndicator Overrides

        #region Properties

        #region ShortPeriod
        /// <summary>
        /// Shorter (fast) moving average time period.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Default is 10 periods.
        /// </para>
        /// </remarks>
        [Portable.Runtime.WidgetDefaultNumberAttribute(10d)]
        [Portable.Runtime.WFWidgetCategoryAttribute("Behavior")]
        public int ShortPeriod
        {
            get
            {
                // The stored value is unboxed to int, so the property must only ever hold an int.
                return (int)this.GetValue(AbsoluteVolumeOscillatorIndicator.ShortPeriodProperty);
            }
            set
            {
                this.SetValue(AbsoluteVolumeOscillatorIndicator.ShortPeriodProperty, value);
            }
        }

        /// <summary>
        /// The base class reads the period through this override rather than the property, so the
        /// value set here is what the calculation uses.
        /// </summary>
        protected override int ShortPeriodOverride()
        {
            return this.ShortPeriod;
        }

        #endregion // ShortPeriod

        #region LongPeriod
        /// <summary>
        /// Longer (slow) moving average time period.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Default is 30 periods
        /// </para>
        /// </remarks>
        [Portable.Runtime.WidgetDefaultNumberAttribute(30d)]
        [Portable.Runtime.WFWidgetCategoryAttribute("Behavior")]
        public int LongPeriod
        {
            get
            {
                return (int)this.GetValue(AbsoluteVolumeOscillatorIndicator.LongPeriodProperty);
            }
            set
            {
                this.SetValue(AbsoluteVolumeOscillatorIndicator.LongPeriodProperty, value);
            }
        }

        /// <summary>
        /// Mirrors ShortPeriodOverride; the base class takes the long period from here.
        /// </summary>
        protected override int LongPeriodOverride()
        {
            return this.LongPeriod;
        }

        #endregion // LongPeriod
        #endregion // Properties
    }
}
