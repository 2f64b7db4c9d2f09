/*
 * Exposes one instrument's level-1 quote as grid columns under the Live Pricing group. Each
 * property reads straight from the held snapshot, so a cell shows whatever the snapshot holds when
 * it is read. The snapshot arrives through the constructor or through SetLevel1, and while none is
 * held every column yields null. The ColumnDefinition attributes give each column its header,
 * width, alignment, display format and flash flag.
 */
using System;
using RalvoLio.Models.DataClient.Interfaces;
using caltaVan.Core.Columns;
using caltaVan.UI.MarketWatch;

namespace caltaVan.UI.MarketWatch
{
    [ColumnGroup("Live Pricing")]
    public class InstrumentLivePricingDataRow : AbstractPricingElement
    {
        /// <summary>
        /// Null until a snapshot arrives; the owning MarketWatchDataRow builds this row with none
        /// and supplies it later through SetLevel1.
        /// </summary>
        private ILevel1DataEx? _level1Data;

        public InstrumentLivePricingDataRow(ILevel1DataEx? level1Data = null)
        {
            _level1Data = level1Data;
        }

        /// <summary>
        /// This is a three-section .NET format (positive; negative; zero), and the zero section is
        /// an empty literal. So 1234.5 shows as 1,234.500, -2 as -2.000 and 0 as a blank cell.
        /// </summary>
        [ColumnDefinition("Last", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''", IsFlashEnabled = true)]
        public double? LastPrice => _level1Data?.Last;

        [ColumnDefinition("Last Size", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public int? LastSize => _level1Data?.LastSize;

        /// <summary>
        /// HH is a 24-hour clock, so 3:05:09 PM shows as 15:05:09, and the date part is not shown.
        /// </summary>
        [ColumnDefinition("Last Time", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "HH:mm:ss")]
        public DateTime? LastTime => _level1Data?.LastTime;

        [ColumnDefinition("Bid", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''", IsFlashEnabled = true)]
        public double? BidPrice => _level1Data?.Bid;

        /// <summary>
        /// BidSize is a double under a whole-number format, so a fractional value is rounded for
        /// display: 150.6 shows as 151.
        /// </summary>
        [ColumnDefinition("Bid Size", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public double? BidSize => _level1Data?.BidSize;

        [ColumnDefinition("Bid Exchange", Width = 50, Alignment = ColumnContentAlignment.Right, IsFlashEnabled = true)]
        public string? BidExchange => _level1Data?.BidExchange;

        [ColumnDefinition("Bid Time", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "HH:mm:ss")]
        public DateTime? BidTime => _level1Data?.BidTime;

        [ColumnDefinition("Ask", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''", IsFlashEnabled = true)]
        public double? AskPrice => _level1Data?.Ask;

        [ColumnDefinition("Ask Size", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public double? AskSize => _level1Data?.AskSize;

        [ColumnDefinition("Ask Time", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "HH:mm:ss", IsFlashEnabled = true)]
        public DateTime? AskTime => _level1Data?.AskTime;

        [ColumnDefinition("Ask Exchange", Width = 50)]
        public string? AskExchange => _level1Data?.AskExchange;

        /// <summary>
        /// The leading + in the positive section marks gains explicitly: 0.25 shows as +0.250,
        /// -0.25 as -0.250, and zero is blank.
        /// </summary>
        [ColumnDefinition("Net", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "+#,##0.000;-#,##0.000;''", IsFlashEnabled = true)]
        public double? DayChanged => _level1Data?.DayChanged;

        /// <summary>
        /// The escaped \% is a literal percent sign, so the value is not multiplied by 100: 1.5
        /// shows as +1.50%. With only two sections, zero falls into the positive one and shows as
        /// +0.00% rather than blank.
        /// </summary>
        [ColumnDefinition("Net %", Width = 70, Alignment = ColumnContentAlignment.Right, Format = @"+#,##0.00\%;-#,##0.00\%", IsFlashEnabled = true)]
        public double? DayPctChanged => _level1Data?.DayPercentageChanged;

        [ColumnDefinition("Open", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
        public double? Open => _level1Data?.Open;

        [ColumnDefinition("High", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
        public double? High => _level1Data?.High;

        [ColumnDefinition("Low", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''", IsFlashEnabled = true)]
        public double? Low => _level1Data?.Low;

        [ColumnDefinition("Close", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''", IsFlashEnabled = true)]
        public double? Close => _level1Data?.Close;

        [ColumnDefinition("Prev Close", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
        public double? PrevClose => _level1Data?.PrevClose;

        [ColumnDefinition("VWAP", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''", IsFlashEnabled = true)]
        public double? VWAP => _level1Data?.VWAP;

        [ColumnDefinition("Volume", Width = 60, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
        public long? Volume => _level1Data?.Volume;

        /// <summary>
        /// Every column reads the snapshot, so a change of all of them is raised for the cells bound
        /// to them; callers also publish the row's update through the list.
        /// </summary>
        public void SetLevel1(ILevel1DataEx? level1Data)
        {
            _level1Data = level1Data;
            OnPropertyChanged(string.Empty);
        }
    }
}
