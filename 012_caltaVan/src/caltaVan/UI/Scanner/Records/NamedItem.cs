namespace caltaVan.UI.Scanner.Records;

/// <summary>
/// A choice offered in a selector: the name shown and the value it stands for.
/// </summary>
public sealed record NamedItem<T>(string Name, T Value)
{
    /// <summary>
    /// The text a request summary shows for this choice.
    /// </summary>
    public string DisplayValue => Name;
}
