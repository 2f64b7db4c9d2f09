namespace RalvoLio.Models.Risk.Pagination.Filters;

public class RiskGridFilter<T> where T : Enum
{
    public RiskGridFilter(T columnType)
    {
        ColumnType = columnType;
    }
    /// <summary>
    /// The column type passed to the constructor.
    /// </summary>
    public T ColumnType { get; set; }
}
