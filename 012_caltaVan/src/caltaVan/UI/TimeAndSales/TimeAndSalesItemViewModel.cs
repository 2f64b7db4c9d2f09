/*
 * Adapts one ITimeSaleData into a grid row. Each property reads the wrapped item live and carries
 * a column definition with its width, alignment and format, and sorting is turned off on all five
 * columns.
 */
using BaseUtils;
using BaseUtils.Markets;
using RalvoLio.DataClient.Subscriptions;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core.Columns;

namespace caltaVan.UI.TimeAndSales;

public sealed class TimeAndSalesItemViewModel : ObservableObject
{
    public TimeAndSalesItemViewModel(ITimeSaleData timeAndSale)
    {
        Underlying = timeAndSale;
    }

    public ITimeSaleData Underlying { get; }

    /// <summary>
    /// A price of 1234.5 shows as 1,234.500, and a negative price keeps its minus sign with three
    /// decimals.
    /// </summary>
    [ColumnDefinition("Price", Width = 64, ColumnType = ColumnType.Number, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000", AllowSorting = false)]
    public double Price => Underlying.Price;

    [ColumnDefinition("Size", Width = 50, ColumnType = ColumnType.Number, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0", AllowSorting = false)]
    public int Size => Underlying.Size;

    /// <summary>
    /// Only hours, minutes and seconds of ActualTime are shown, in 24-hour form such as 14:05:09,
    /// so milliseconds are dropped.
    /// </summary>
    [ColumnDefinition("Time", Width = 60, Alignment = ColumnContentAlignment.Right, AllowSorting = false)]
    public string Time => Underlying.ActualTime.ToString("HH:mm:ss");

    [ColumnDefinition("Exchange", Width = 45, AllowSorting = false)]
    public string Exchange => Underlying.Exch;

    /// <summary>
    /// A trade shows the description of its tick type, and any other data type shows the
    /// description of the data type itself.
    /// </summary>
    [ColumnDefinition("Type", Width = 65, AllowSorting = false)]
    public string Type => Underlying.DataType == TimeAndSaleDataType.Trade
        ? Underlying.TickType.GetDescription()
        : Underlying.DataType.GetDescription();
}
