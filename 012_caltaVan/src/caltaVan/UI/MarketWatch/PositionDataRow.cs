/*
 * Shows a portfolio position for an instrument as grid columns under the Position group. Each
 * column reads the held position on access and is null while no position is held.
 */
using RalvoLio.DataClient.Portfolio.Interfaces;
using caltaVan.Core.Columns;
using caltaVan.UI.MarketWatch;

namespace caltaVan.UI.MarketWatch
{
    [ColumnGroup("Position")]
    public class PositionDataRow : AbstractPricingElement
    {
        /// <summary>
        /// Replaced through SetPosition, which MarketWatchDataRow calls.
        /// </summary>
        private IPortfolioPosition? _position;

        public PositionDataRow(IPortfolioPosition? position = null)
        {
            _position = position;
        }

        /// <summary>
        /// Shares are shown as a whole number: 1500 becomes 1,500, and a flat position of 0 shows
        /// blank.
        /// </summary>
        [ColumnDefinition("Position Size", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''", IsFlashEnabled = true)]
        public decimal? PositionSize => _position?.Shares;

        [ColumnDefinition("Cost", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
        public decimal? Cost => _position?.PriceAvg;

        [ColumnDefinition("Position Value", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''", IsFlashEnabled = true)]
        public decimal? PositionValue => _position?.MarketValue;

        /// <summary>
        /// Accounting style: negatives are wrapped in parentheses without a minus sign, so -12.5
        /// shows as (12.50) and 12.5 as 12.50, while zero is blank.
        /// </summary>
        [ColumnDefinition("Unrealized P/L", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;(#,##0.00);''", IsFlashEnabled = true)]
        public decimal? Unrealized => _position?.Unrealized;

        [ColumnDefinition("Realized P/L", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;(#,##0.00);''")]
        public decimal? Realized => _position?.Realized;

        /// <summary>
        /// Passing null clears the position so the columns go blank, for instance after the
        /// position is closed. Swapping it raises a change of every column, as the pricing rows do.
        /// </summary>
        public void SetPosition(IPortfolioPosition? position)
        {
            _position = position;
            OnPropertyChanged(string.Empty);
        }
    }
}
