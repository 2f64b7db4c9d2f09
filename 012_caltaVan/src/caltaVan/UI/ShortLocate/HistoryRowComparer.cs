/*
 * Orders two cells of the history grid during a sort. When the owning form reports no sort
 * indicator, it reverses row-index order. Otherwise it compares cell values according to the
 * column's data type, with null ranking below any non-null value. Cells from different columns,
 * and columns whose type is not one of the handled ones, compare as equal.
 */
using Infragistics.Win.UltraWinGrid;

using System;
using System.Collections;

using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;

namespace caltaVan.UI.ShortLocate;

internal class HistoryRowComparer( ShortLocateForm form ) : IComparer
{
    private ShortLocateForm Form { get; } = form;

    public int Compare( object x, object y )
    {
        // A missing form or non-cell arguments return 0, leaving the two items unordered.
        if ( Form is null ||
             x is not UltraGridCell cell1 || y is not UltraGridCell cell2 )
            return 0;

        // Negating the index comparison puts later rows first, e.g. row 5 ranks ahead of row 2.
        if ( Form.HistorySortingIndicator is SortIndicator.None )
            return -cell1.Row.Index.CompareTo( cell2.Row.Index );

        var comparison = 0;
        object value1 = cell1.Value, value2 = cell2.Value;

        // Null checks come before the type dispatch so the casts below never unbox a null.
        if ( value1 is null )
        {
            if ( value2 is null )
                return comparison = 0;
            return comparison = -1;
        }

        if ( value2 is null )
            return comparison = 1;

        // Cells from different columns are treated as equal rather than being cast to mismatched
        // types.
        if ( cell1.Column.Index != cell2.Column.Index )
            return 0;

        // Column types outside this list keep comparison at 0
        // and so never reorder.
        if ( cell1.Column.DataType.Equals( typeof( double ) ) )
            comparison = ( (double)value1 ).CompareTo( (double)value2 );

        if ( cell1.Column.DataType.Equals( typeof( int ) ) )
            comparison = ( (int)value1 ).CompareTo( (int)value2 );

        if ( cell1.Column.DataType.Equals( typeof( long ) ) )
            comparison = ( (long)value1 ).CompareTo( (long)value2 );

        if ( cell1.Column.DataType.Equals( typeof( string ) ) )
            comparison = ( (string)value1 ).CompareTo( (string)value2 );

        if ( cell1.Column.DataType.Equals( typeof( DateTime ) ) )
            comparison = ( (DateTime)value1 ).CompareTo( (DateTime)value2 );

        if ( cell1.Column.DataType.Equals( typeof( FixOrderStatus ) ) )
            comparison =
                ( (FixOrderStatus)value1 ).CompareTo( (FixOrderStatus)value2 );

        if ( cell1.Column.DataType.Equals( typeof( LocateType ) ) )
            comparison = ( (LocateType)value1 ).CompareTo( (LocateType)value2 );

        // At most one type branch matches, because the column has a single DataType.
        return comparison;
    }
}
