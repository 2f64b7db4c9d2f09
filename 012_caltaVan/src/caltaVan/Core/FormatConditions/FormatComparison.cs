namespace caltaVan.Core.FormatConditions;

/// <summary>How a format condition compares a field against its value.</summary>
public enum FormatComparison
{
    Equal,
    Greater,
    Less,
}
