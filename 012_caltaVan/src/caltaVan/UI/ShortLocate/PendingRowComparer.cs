/*
 * Sorts pending locate rows with fixed precedence: non-ask rows before ask rows, then available
 * rows before unavailable ones. Only rows that tie on both rules fall back to the base
 * property-and-direction comparison.
 */
using caltaVan.UI.OrdersPositions.NewUserControls;

using System.ComponentModel;

namespace caltaVan.UI.ShortLocate;

internal class PendingRowComparer( string property, ListSortDirection direction ) :
    SortComparer< PendingLocateRowViewModel >( property, direction )
{
    public override int Compare( PendingLocateRowViewModel x, PendingLocateRowViewModel y )
    {
        if ( x == y )
            return 0;

        if ( x is null && y is null )
            return 0;

        if ( x is null || y is null )
            return -1;

        // These two rank checks ignore the sort direction, so ask rows stay after non-ask rows in
        // both ascending and descending sorts.
        if ( x.Item.IsAsk && !y.Item.IsAsk )
            return 1;

        if ( !x.Item.IsAsk && y.Item.IsAsk )
            return -1;

        // Unavailable means a PendingCancel or PendingReplace status, as tested by
        // LocateModelExtensions.IsUnavailable.
        if ( x.Item.IsUnavailable() && !y.Item.IsUnavailable() )
            return 1;

        if ( !x.Item.IsUnavailable() && y.Item.IsUnavailable() )
            return -1;

        return base.Compare( x, y );
    }
}
