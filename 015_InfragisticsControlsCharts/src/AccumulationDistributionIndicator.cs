using System;
using Infragistics.Controls.Charts.CalculationStrategies;
using extern_Indicator = Infragistics.Win.DataVisualization.AccumulationDistributionIndicator;
using declared_type = Infragistics.Controls.Charts.AccumulationDistributionIndicator;

namespace Infragistics.Controls.Charts
{
    /// <summary>
    /// Uses the High, Low, Close and Volume prices to calculate a series that represents the overall levels of accumulation or distribution.
    /// </summary>
    /// <remarks>
    /// The formulas used are:
    /// <ul>
    /// <li>Money Flow Multiplier (MFM)
    /// MFM = ((Close - Low) - (High - Close)) / (High - Low) </li>
    /// <li>Accumulation Distribution
    /// Accumulation/Distribution = ((Previous) Accumulation/Distribution) + (MFM * Volume)</li>
    /// </ul>
    /// </remarks>
    internal sealed class AccumulationDistributionIndicator : StrategyBasedIndicator
    {
        #region StrategyBasedIndicator Overrides
        internal override Win.DataVisualization.Series CreateExternalObject()
        {
            // Each indicator gets its own control-side series that wraps this instance.
            return new extern_Indicator(this);
        }

        /// <summary>
        /// Returns the calculation strategy associated with this indicator.
        /// </summary>
        protected override IndicatorCalculationStrategy CalculationStrategy
        {
            get
            {
                // A fresh strategy per read keeps the running accumulation total from carrying
                // over between calculations.
                return new AccumulationDistributionIndicatorStrategy();
            }
        }

        /// <summary>
        /// Returns the type name associated with this object.
        /// </summary>
        protected override Type StyleKeyType
        {
            get
            {
                // Style lookup uses this sealed class itself, since the alias names the same type.
                return typeof(declared_type);
            }
        }

        #endregion // StrategyBasedIndicator Overrides

    }
}
