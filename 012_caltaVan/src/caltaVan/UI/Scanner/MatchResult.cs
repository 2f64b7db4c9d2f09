namespace caltaVan.UI.Scanner;

/// <summary>
/// How many symbols a scan returned (Matching) of all the scanner engine found for it (Total).
/// </summary>
public sealed record MatchResult(long Matching, long Total)
{
    /// <summary>
    /// Before any results.
    /// </summary>
    public static readonly MatchResult Default = new(0, 0);
}
