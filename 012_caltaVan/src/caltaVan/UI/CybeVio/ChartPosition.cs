/*
 * Mutable value type carrying a position's average price, quantity and overnight flag for the
 * chart.
 */
using CybeVio.Interfaces;

namespace caltaVan.UI.CybeVio
{
    public struct ChartPosition : IPositionOnChart
    {
        public double AveragePrice { get; set; }               
        public decimal Quantity { get; set; }

        public bool Overnight { get; set; }
    }
}
