/*
 * Splits an axis label into its price and P&L parts at a separator character, and places the P&L
 * column after the price column's measured width.
 */
namespace CybeVio.ChartControl
{
    /// <summary>
    /// The two-column (price and P&amp;L) label layout of the axis, shared with the canvases.
    /// </summary>
    public partial class ChartAxis
    {
        public const int SecondColumnSpacing = 5;
        public const int SecondColumnPositiveSpacing = 4;
        public const char PricePnlSeparator = '\x1f';

        public static int SecondColumnOffset(float firstColumnWidth, string secondColumn)
        {
            int offsetX = (int) firstColumnWidth + SecondColumnSpacing;
            // A P&L without a leading minus shifts right by 4 more pixels: a first column 40.7
            // wide gives 49 for "12.5" but 45 for "-12.5".
            if (!string.IsNullOrEmpty(secondColumn) && !secondColumn.StartsWith("-"))
            {
                offsetX += SecondColumnPositiveSpacing;
            }
            return offsetX;
        }

        public static bool TrySplitPricePnl(string text, out string price, out string pnl)
        {
            // Text that is empty or has no separator comes back whole as the price, with a null
            // P&L.
            price = text;
            pnl = null;

            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            var idx = text.IndexOf(PricePnlSeparator);
            if (idx < 0)
            {
                return false;
            }

            price = text.Substring(0, idx);
            pnl = text.Substring(idx + 1);
            return true;
        }
    }
}
