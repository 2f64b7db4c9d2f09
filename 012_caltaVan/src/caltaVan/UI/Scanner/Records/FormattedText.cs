namespace caltaVan.UI.Scanner.Records;

/// <summary>
/// One run of a request summary ("Filters: ", a filter name, its value); values are shown in
/// italics.
/// </summary>
public sealed record FormattedText(string Text, bool IsItalic = false);
