namespace caltaVan.UI.Dialogs;

// Do not change the ordering of the items below.
public enum MBDontShowAgainType
{
    /// <summary>
    /// Stored as an ordinal, so the order must stay fixed.
    /// </summary>
    None,
    FromTimeToTime,
    ForTime
}
