namespace RalvoLio.Models.Risk.Pagination.Filters;

public class RiskGridFilter<T> where T : Enum
{
    public RiskGridFilter(T columnType)
    {
    }
    /// <summary>
    /// The constructor argument is never stored, so this stays at the enum's default until
    /// assigned.
    /// </summary>
    public T ColumnType { get; set; }
}
