namespace caltaVan.UI.Level2View;

public enum ColorBand
{
    /// <summary>
    /// LULD is -1 so it stays apart from the depth bands, which count up from zero.
    /// </summary>
    First, Second, Third, Fourth, Fifth, Sixth, LULD = -1,
    /// <summary>
    /// Negative tiers; no band colour matches it, so the row takes the default colour.
    /// </summary>
    Default = -2
}
