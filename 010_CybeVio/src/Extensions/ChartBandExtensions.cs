using System.Linq;
using CybeVio.ChartControl;

namespace CybeVio.Extensions
{
    public static class ChartBandExtensions
    {
        /// <summary>
        /// A null band, or a band with no active indicator, is not rendered.
        /// </summary>
        public static bool CanRender(this ChartBand chartBand)
        {
            if (chartBand == null)
                return false;

            return chartBand.Indicators.Any(indicator => indicator.Active);
        }

        /// <summary>
        /// Even if displayed band has some indicators inside, we don't want to render it if there is no valid security
        /// because of SecurityIndicators, which can't be rendered without a valid security
        /// </summary>
        public static bool CanRenderWithoutSecurity(this ChartBand chartBand)
        {
            if (chartBand == null)
                return false;

            // Active security indicators are not counted, so a band holding only those returns
            // false.
            return chartBand.Indicators.Any(indicator => (indicator.IsSecurityIndicator == false) && indicator.Active);
        }
    }
}
