/*
 * Older value types for scanner queries: a field name, a sort order, a filter item, a page number
 * and a page size. The JsonConverter attributes make ScannerField, ScannerPage and ScannerLimit
 * serialize as bare scalars instead of objects. The two enum properties are written by name
 * through StringEnumConverter.
 */
using System.Text;
using Newtonsoft.Json;

namespace caltaVan.UI.Scanner.Service;

[JsonConverter(typeof(ScannerFieldJsonConverter))]
[Obsolete]
public readonly record struct ScannerField(string FieldName)
{
    public static ScannerField Empty = new(string.Empty);

    public static implicit operator ScannerField(string fieldName) => new(fieldName);

    /// <summary>
    /// Lowercases only the first character, so "PriceChange" becomes "priceChange". The name must
    /// be non-null and at least one character long.
    /// </summary>
    public string ToCamelCase() => char.ToLowerInvariant(FieldName[0]) + FieldName[1..];
}

[Obsolete("Use ScannerSearchOrderBy in Models")]
public readonly record struct ScannerOrderBy(ScannerField FieldName, [property: JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
                                             FilterSortDirection Direction)
{
    public static readonly ScannerOrderBy Empty = new(ScannerField.Empty, FilterSortDirection.Asc);

    /// <summary>
    /// "Industry" becomes a ScannerField through the implicit string conversion above.
    /// </summary>
    public static readonly ScannerOrderBy Default = new("Industry", FilterSortDirection.Asc);
}

[Obsolete("Use ScannerSearchFilter in Models")]
public record ScannerFilterItem(ScannerField FieldName, [property: JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
                                FilterOperator Operator, string Value);

[JsonConverter(typeof(ScannerPageJsonConverter))]
[Obsolete]
public readonly record struct ScannerPage(int Page)
{
    public static readonly ScannerPage Empty = new(0);

    /// <summary>
    /// Uses the same "Name { Member = value }" layout as compiler-generated record output, for
    /// example "ScannerPage { Page = 3 }".
    /// </summary>
    public override string ToString()
    {
        var result = new StringBuilder();
        result.Append(nameof(ScannerPage));
        result.Append(" { ");
        if (PrintMembers(result)) { result.Append(' '); }
        result.Append('}');
        return result.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Page = ");
        builder.Append(Page.ToString());
        return true;
    }
}

[JsonConverter(typeof(ScannerLimitJsonConverter))]
[Obsolete]
public readonly record struct ScannerLimit(int Limit)
{
    public static readonly ScannerLimit Empty = new(0);
    
    /// <summary>
    /// Default of 25 is the normal page size. Empty, which is 0, is what the converter returns for
    /// unreadable input.
    /// </summary>
    public static readonly ScannerLimit Default = new(25);

    /// <summary>
    /// Produces "ScannerLimit { Limit = 25 }" for the default value.
    /// </summary>
    public override string ToString()
    {
        var result = new StringBuilder();
        result.Append(nameof(ScannerLimit));
        result.Append(" { ");
        if (PrintMembers(result)) { result.Append(' '); }
        result.Append('}');
        return result.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Limit = ");
        builder.Append(Limit.ToString());
        return true;
    }
}
