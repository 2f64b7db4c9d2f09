namespace RalvoLio.Models.Risk.Pagination.Filters;

/// <summary>
/// The column a risk grid is sorted on. The constructor keeps the column it is given, so
/// new RiskSortInfo&lt;T&gt;(column) starts sorted on that column. Two sorts on the same
/// column are equal, so filter records holding them compare by value.
/// </summary>
public class RiskSortInfo<T> : RiskGridFilter<T> where T : Enum
{
    public RiskSortInfo(T columnType) : base(columnType)
    {
        ColumnType = columnType;
    }

    public override bool Equals(object obj) =>
        obj is RiskSortInfo<T> other && EqualityComparer<T>.Default.Equals(ColumnType, other.ColumnType);

    public override int GetHashCode() => ColumnType?.GetHashCode() ?? 0;
}
