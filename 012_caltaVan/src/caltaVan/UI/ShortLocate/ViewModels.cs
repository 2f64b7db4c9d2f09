/*
 * Wraps locate items from the data client in row view models for the short-locate grids:
 * inventory, history, watchlist and pending locates. Each public property carries a
 * ColumnDefinition giving the header, width, alignment and number format. Each property reads
 * straight through to the wrapped item on every access, so values are never cached. Share
 * quantities are unwrapped from their Quantity members. Pending rows also expose their raw item,
 * hidden from binding, which PendingRowComparer reads together with the IsUnavailable extension
 * defined at the end.
 */
using caltaVan.Core.Columns;

using System;
using System.ComponentModel;
using System.Diagnostics;

using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.ShortLocates;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;

namespace caltaVan.UI.ShortLocate;

internal class InventoryRowViewModel( LocateInventoryItem item )
{
    [ ColumnDefinition( "Symbol", Width = 48 ) ]
    public string Symbol => item.Symbol;

    [ ColumnDefinition( "Type", Width = 64 ) ]
    public LocateType Type => item.Type;

    /// <summary>
    /// The two-section format covers positive and negative values, e.g. 12345 shows as "12,345" and
    /// -12345 as "-12,345".
    /// </summary>
    [ ColumnDefinition( "Available", Alignment = ColumnContentAlignment.Right, Width = 62, Format = "#,##0;-#,##0" ) ]
    public int Available => item.Available.Quantity;

    [ ColumnDefinition( "Unavailable", Alignment = ColumnContentAlignment.Right, Width = 62,
        Format = "#,##0;-#,##0" ) ]
    public int Unavailable => item.Unavailable.Quantity;

    [ ColumnDefinition( "Used", Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0" ) ]
    public int Used => item.Used.Quantity;

    [ ColumnDefinition( "Credited", Width = 55, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0;-#,##0" ) ]
    public int Credited => item.TotalCredited.Quantity;

    /// <summary>
    /// Two decimals for money, e.g. 1234.5 shows as "1,234.50".
    /// </summary>
    [ ColumnDefinition( "Credit", Width = 55, Alignment = ColumnContentAlignment.Right,
        Format = "#,##0.00;-#,##0.00" ) ]
    public decimal Credit => item.TotalCreditAmount;

    /// <summary>
    /// The column is headed "Quantity" but shows the item's Locate status. The empty setter
    /// discards any assigned value, so the getter still returns item.Locate afterwards.
    /// </summary>
    [ ColumnDefinition( "Quantity", Width = 125 ) ]
    public LocateStatusInfo Action
    {
        get => item.Locate;
        set { }
    }
}

internal class HistoryRowViewModel( LocateHistoryItem item )
{
    [ ColumnDefinition( "Time", Width = 60 ) ]
    public DateTime Time => item.Time;

    [ ColumnDefinition( "Type", Width = 60 ) ]
    public LocateType Type => item.Type;

    [ ColumnDefinition( "Symbol", Width = 48 ) ]
    public string Symbol => item.Symbol;

    [ ColumnDefinition( "Status", Width = 90 ) ]
    public FixOrderStatus Status => item.Status;

    [ ColumnDefinition( "Shares", Width = 62, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0" ) ]
    public int Shares => item.LocateShares.Quantity;

    [ ColumnDefinition( "Filled", Width = 62, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0" ) ]
    public int Filled => item.Filled.Quantity;


    /// <summary>
    /// Prices use four decimals, e.g. 2.5 shows as "2.5000".
    /// </summary>
    [ ColumnDefinition( "Price", Width = 45, Alignment = ColumnContentAlignment.Right, Format = "#,##0.0000;-#,##0.0000" ) ]
    public decimal? Price => item.Price;


    /// <summary>
    /// Total is nullable, like Price, and is passed through from the item unchanged.
    /// </summary>
    [ ColumnDefinition( "Total", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00" ) ]
    public decimal? Total => item.Total;

    [ ColumnDefinition( "Text", Width = 150 ) ]
    public string Text => item.Text;
}

internal class WatchlistRowViewModel( LocateWatchListItem item )
{
    [ ColumnDefinition( "Symbol", Width = 48 ) ]
    public string Symbol => item.Symbol;

    [ ColumnDefinition( "Last Px", Alignment = ColumnContentAlignment.Right, Width = 45,
        Format = "#,##0.0000;-#,##0.0000" ) ]
    public decimal? LastPrice => item.LastPrice;

    [ ColumnDefinition( "Available", Alignment = ColumnContentAlignment.Right, Width = 62,
        Format = "#,##0;-#,##0" ) ]
    public int? Available => item.Available;

    [ ColumnDefinition( "Max Locatable", Alignment = ColumnContentAlignment.Right, Width = 80,
        Format = "#,##0;-#,##0" ) ]
    public int? MaxLocatable => item.MaxLocatable;

    [ ColumnDefinition( "Locate", Width = 162 ) ]
    public LocateStatusInfo Locate
    {
        get => item.Locate;
        // The assigned value is ignored; the setter only writes a trace message.
        set => Trace.WriteLine( "Setter invoked on WatchlistRowViewModel.LocateStatusInfo" );
    }
}

internal class PendingLocateRowViewModel( LocatePendingItem item )
{
    [ ColumnDefinition( "Symbol", Width = 48 ) ]
    public string Symbol => item.Symbol;


    [ ColumnDefinition( "Type", Width = 64 ) ]
    public LocateType Type => item.Type;

    [ ColumnDefinition( "Price", Width = 45, Alignment = ColumnContentAlignment.Right, Format = "#,##0.0000;-#,##0.0000" ) ]
    public decimal? Price => item.LocatePrice;

    /// <summary>
    /// This property is private and carries no column attribute; it serves as a helper for the
    /// Shares text.
    /// </summary>
    private int AbsShares => Math.Abs( item.Shares );

    [ ColumnDefinition( "Shares", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0" ) ]
    public string Shares
    {
        // Unavailable is checked first, so a PendingCancel or PendingReplace row shows
        // "Unavailable" whatever its share count. A non-negative count shows as a grouped number,
        // e.g. 1500 gives "1,500". A negative count shows remaining over total, e.g. Shares -2000
        // with RemainingShares 500 gives "500/2,000".
        get
        {
            if ( item.IsUnavailable() )
                return "Unavailable";

            if ( item.Shares >= 0 )
                return $"{this.AbsShares:N0}";

            return $"{item.RemainingShares:N0}/{this.AbsShares:N0}";
        }
    }

    [ ColumnDefinition( "Total$", Width = 60, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00" ) ]
    public decimal? Total => item.Total;

    [ ColumnDefinition( "Action", Alignment = ColumnContentAlignment.Right, Width = 84 ) ]
    public LocateStatusInfo Action => item.Action;

    [ ColumnDefinition( "Time", Width = 60, Alignment = ColumnContentAlignment.Right ) ]
    public DateTime Time => item.Time;

    /// <summary>
    /// This property is hidden from grid columns and binding but gives PendingRowComparer access to
    /// IsAsk and the status.
    /// </summary>
    [ Browsable( false ), Bindable( false ) ]
    public LocatePendingItem Item => item;
}

internal static class LocateModelExtensions
{
    /// <summary>
    /// Only the PendingCancel and PendingReplace statuses count as unavailable.
    /// </summary>
    public static bool IsUnavailable( this LocatePendingItem item ) =>
        item.Status is FixOrderStatus.PendingCancel or FixOrderStatus.PendingReplace;
}
