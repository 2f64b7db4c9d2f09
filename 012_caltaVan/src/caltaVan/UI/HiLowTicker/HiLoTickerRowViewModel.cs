using System;
using System.ComponentModel;
using System.Reflection;
using caltaVan.Core.Columns;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.UI.HiLowTicker;

/// <summary>
/// One hi/low ticker row: a research or alarm hit (a new day or 52-week high or low, in or out of
/// regular hours) as the grid shows it. The row is a snapshot; it never changes once made.
/// </summary>
[ColumnGroup("General")]
public sealed class HiLoTickerRowViewModel
{
    public HiLoTickerRowViewModel(ResearchOrAlarm item)
    {
        ArgumentNullException.ThrowIfNull(item);
        Symbol = item.Symbol;
        Price = item.Price;
        NetChg = item.NetChg;
        PrcNetChg = item.PercNetCh;
        Volume = item.Volume;
        Time = item.Time;
        AlarmType = (AlarmType)item.Type;
        bool known = Enum.IsDefined(typeof(AlarmType), AlarmType);
        // A kind outside AlarmType is shown by its code.
        Text = known ? DescriptionOf(AlarmType) : item.Type.ToString();
        Note = AlarmType switch
        {
            AlarmType.PreMarketHigh or AlarmType.PreMarketLow => "Pre-Market",
            AlarmType.PostMarketHigh or AlarmType.PostMarketLow => "Post-Market",
            _ => string.Empty
        };
    }

    [ColumnDefinition("Symbol", Width = HiLoTickerColumnProperties.SymbolWidth, ColumnType = ColumnType.Symbol, Alignment = ColumnContentAlignment.Left)]
    public string Symbol { get; }

    [ColumnDefinition("Price", Width = HiLoTickerColumnProperties.PriceWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00##")]
    public double Price { get; }

    /// <summary>
    /// The kind of hit as its display label, e.g. "52 Week High".
    /// </summary>
    [ColumnDefinition("Text", Width = HiLoTickerColumnProperties.TextWidth, Alignment = ColumnContentAlignment.Left)]
    public string Text { get; }

    [ColumnDefinition("Time", Width = HiLoTickerColumnProperties.TimeWidth, ColumnType = ColumnType.Time, Alignment = ColumnContentAlignment.Right, Format = "HH:mm:ss")]
    public DateTime Time { get; }

    /// <summary>
    /// The session of an out-of-hours hit ("Pre-Market", "Post-Market"); empty in regular hours.
    /// </summary>
    [ColumnDefinition("Note", Width = HiLoTickerColumnProperties.NoteWidth, Alignment = ColumnContentAlignment.Left)]
    public string Note { get; }

    [ColumnDefinition("Net Chg", Width = HiLoTickerColumnProperties.NetChgWidth, ColumnType = ColumnType.NumericChange, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00")]
    public double NetChg { get; }

    [ColumnDefinition("% Chg", Width = HiLoTickerColumnProperties.PrcNetChgWidth, ColumnType = ColumnType.NumericPctChange, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00")]
    public double PrcNetChg { get; }

    [ColumnDefinition("Volume", Width = HiLoTickerColumnProperties.VolumeWidth, Alignment = ColumnContentAlignment.Right, Format = "#,##0")]
    public long Volume { get; }

    /// <summary>
    /// The kind of hit; the grid colours the row by it.
    /// </summary>
    public AlarmType AlarmType { get; }

    private static string DescriptionOf(AlarmType type) =>
        typeof(AlarmType).GetField(type.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? type.ToString();
}
