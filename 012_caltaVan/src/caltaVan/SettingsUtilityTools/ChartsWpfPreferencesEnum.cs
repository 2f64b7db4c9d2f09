namespace caltaVan.SettingsUtilityTools;

/// <summary>Keys of a chart window's saved preferences; the names are the keys read back by name.</summary>
public enum ChartsWpfPreferencesEnum
{
    ProfileColor,
    VWAP,
    ChartsFilterAfterHours,
    IndicatorSet,
    ChartAttributes,
    ShowTrades,
    BarSize,
    Periodicity,
    Range,
    ChartsSymbol,
}
