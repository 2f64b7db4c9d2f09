using BaseUtils;
using BaseUtils.Markets;
using RalvoLio.DataClient.Subscriptions;

using caltaVan.Core.Columns;

using System;

namespace caltaVan.UI.TimeSales;

internal class TimeAndSalesRowViewModel: IEquatable<TimeAndSalesRowViewModel>
{
    private readonly ITimeSaleData _underlying;

    public TimeAndSalesRowViewModel(ITimeSaleData data)
    {
        this._underlying = data;
        // Type is computed once here, so rows show the data type only for trading actions and the
        // tick kind for every other row. A later change to the data is not reflected in this
        // column.
        Type = DataType == TimeAndSaleDataType.TradingAction ? DataType.GetDescription() : TickType.GetDescription();
    }

    [ColumnDefinition("Price", Width = 54, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000")]
    public double Price => this._underlying.Price;

    [ColumnDefinition("Size", Width = 50, Format = "#,##0;-#,##0", Alignment = ColumnContentAlignment.Right)]
    public int Size => this._underlying.Size;

    [ColumnDefinition("Time", Width = 50, Format = "HH:mm:ss")]
    public DateTime Time => this._underlying.ActualTime;

    [ColumnDefinition("Exch", Width = 40)]
    public string Exchange => this._underlying.Exch;

    [ColumnDefinition("Type", Width = 40)]
    public string Type
    {
        get;
    }

    internal TimeAndSaleDataType DataType => this._underlying.DataType;
    internal TradeTickType TickType => this._underlying.TickType;

    /// <summary>
    /// Two rows are equal only when they wrap trades with the same Id, whatever their price, size
    /// or time.
    /// </summary>
    public bool Equals(TimeAndSalesRowViewModel other)
    {
        return other != null && other._underlying.Id == this._underlying.Id;
    }

    public override bool Equals(object obj)
    {
        return obj is TimeAndSalesRowViewModel model && Equals(model);
    }

    /// <summary>
    /// Hashes the same Id that Equals compares, so equal rows share a hash.
    /// </summary>
    public override int GetHashCode()
    {
        return this._underlying.Id.GetHashCode();
    }
}
