/*
 * Presents longer-horizon statistics and ratios from the same level-1 snapshot type as grid
 * columns in the Metrics group. Each property is a null-propagating read of the held snapshot, so
 * every column is null until a snapshot is set and changes as soon as a new one is swapped in.
 * Values are decimals, shaped by the ColumnDefinition format strings, and several volume and
 * revenue columns also carry the Humanize column type. The owning MarketWatchDataRow hands this
 * row the same snapshot it gives its live pricing row.
 */
using RalvoLio.Models.DataClient.Interfaces;
using caltaVan.Core.Columns;
using caltaVan.UI.MarketWatch;

namespace caltaVan.UI.MarketWatch
{
    [ColumnGroup("Metrics")]
    public class InstrumentMetricsDataRow : AbstractPricingElement
    {
        /// <summary>
        /// Read on every property access, so the columns reflect the snapshot's values at that
        /// moment rather than values captured when it was set.
        /// </summary>
        private ILevel1DataEx? _level1Data;

        /// <summary>
        /// The parameter defaults to null, which is how MarketWatchDataRow builds this row; all
        /// columns then stay null until SetLevel1.
        /// </summary>
        public InstrumentMetricsDataRow(ILevel1DataEx? level1Data = null)
        {
            _level1Data = level1Data;
        }

        /// <summary>
        /// Three-section format with three decimals: 98.1234 shows as 98.123, negatives keep a
        /// minus sign and zero is blank.
        /// </summary>
        [ColumnDefinition("52 Week High", Width = 86, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
        public double? YearHigh => _level1Data?.YearHigh;

        [ColumnDefinition("52 Week Low", Width = 84, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
        public double? YearLow => _level1Data?.YearLow;

        /// <summary>
        /// A whole-number format on a decimal, so 1234567.6 renders as 1,234,568 under it; these
        /// volume columns also carry the Humanize column type.
        /// </summary>
        [ColumnDefinition("10 Day Avg Daily Volume", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public decimal? TenDayAvgDailyVolume => _level1Data?.AverageDailyVolume10;

        [ColumnDefinition("20 Day Avg Daily Volume", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public decimal? TwentyDayAvgDailyVolume => _level1Data?.AverageDailyVolume20;

        [ColumnDefinition("30 Day Avg Daily Volume", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public decimal? ThirtyDayAvgDailyVolume => _level1Data?.AverageDailyVolume30;

        [ColumnDefinition("50 Day Avg Daily Volume", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public decimal? FiftyDayAvgDailyVolume => _level1Data?.AverageDailyVolume50;

        /// <summary>
        /// Two-decimal ratio format: 0.456 shows as 0.46, and 0 shows as an empty cell rather than
        /// 0.00.
        /// </summary>
        [ColumnDefinition("Alpha", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? Alpha => _level1Data?.Alpha;

        [ColumnDefinition("R²", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? R2 => _level1Data?.R2;

        /// <summary>
        /// Unlike the 3 and 5 year revenue columns, Revenue keeps two decimals in its format while
        /// also using the Humanize type.
        /// </summary>
        [ColumnDefinition("Revenue", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? Revenue => _level1Data?.Revenue;

        [ColumnDefinition("3 Year Revenue", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public decimal? Revenue3Years => _level1Data?.Revenue3Years;

        [ColumnDefinition("5 Year Revenue", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public decimal? Revenue5Years => _level1Data?.Revenue5Years;

        [ColumnDefinition("Revenue Per Share", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? RevenuePerShare => _level1Data?.RevenuePerShare;

        /// <summary>
        /// Quick Ratio keeps three decimals where the other ratios here keep two: 1.2344 shows as
        /// 1.234.
        /// </summary>
        [ColumnDefinition("Quick Ratio", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
        public decimal? QuickRatio => _level1Data?.QuickRatio;

        [ColumnDefinition("Return On Equity", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? ReturnOnEquity => _level1Data?.ReturnOnEquity;

        [ColumnDefinition("Return On Capital", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? ReturnOnCapital => _level1Data?.ReturnOnCapital;

        [ColumnDefinition("Return On Assets", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? ReturnOnAssets => _level1Data?.ReturnOnAssets;

        [ColumnDefinition("Price To Sales", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? PriceToSales => _level1Data?.PriceToSales;

        [ColumnDefinition("Price To Book", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? PriceToBook => _level1Data?.PriceToBook;

        [ColumnDefinition("Price To Tangible Book", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? PriceToTangibleBook => _level1Data?.PriceToTangibleBook;

        [ColumnDefinition("Price To Cash Flow", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? PriceToCashFlow => _level1Data?.PriceToCashFlow;

        [ColumnDefinition("Price To Free Cash", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? PriceToFreeCash => _level1Data?.PriceToFreeCash;

        [ColumnDefinition("Gross Margin", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? GrossMargin => _level1Data?.GrossMargin;

        [ColumnDefinition("Ebit Margin", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? EbitMargin => _level1Data?.EbitMargin;

        /// <summary>
        /// EbitdaMargin is the only margin column tagged Humanize; the two margins before it use
        /// the same two-decimal format with no ColumnType set.
        /// </summary>
        [ColumnDefinition("Ebitda Margin", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
        public decimal? EbitdaMargin => _level1Data?.EbitdaMargin;

        /// <summary>
        /// Swapping the snapshot raises a change of every column, as the live pricing row does.
        /// </summary>
        public void SetLevel1(ILevel1DataEx? level1Data)
        {
            _level1Data = level1Data;
            OnPropertyChanged(string.Empty);
        }
    }
}
