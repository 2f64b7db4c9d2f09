namespace caltaVan.UI.PortfolioWatch.Models;

public static class NullIfDefaultExtensions
{
    /// <summary>
    /// Null for the value that means "none" (the type's default unless given), so the grid shows an
    /// empty cell instead of 0 or None.
    /// </summary>
    public static T? NullIfDefault<T>(this T value, T noneValue = default) where T : struct =>
        EqualityComparer<T>.Default.Equals(value, noneValue) ? null : value;

    /// <summary>
    /// A value that is already missing stays null; otherwise as above.
    /// </summary>
    public static T? NullIfDefault<T>(this T? value, T noneValue = default) where T : struct =>
        value is { } present ? present.NullIfDefault(noneValue) : null;
}
