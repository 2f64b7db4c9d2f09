namespace RalvoLio.Models.Risk.Pagination.Filters;

/// <summary>
/// The column a risk grid is sorted on. Unlike its base, the constructor keeps the column it is
/// given, so new RiskSortInfo&lt;T&gt;(column) starts sorted on that column.
/// </summary>
public class RiskSortInfo<T> : RiskGridFilter<T> where T : Enum
{
    public RiskSortInfo(T columnType) : base(columnType)
    {
        ColumnType = columnType;
    }
}
