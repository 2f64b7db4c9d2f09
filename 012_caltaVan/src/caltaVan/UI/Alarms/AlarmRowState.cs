namespace caltaVan.UI.Alarms;

// Visual state for an alarm row.
public enum AlarmRowState
{
    /// <summary>
    /// Triggered states are split into high and low so the row can show which bound was hit.
    /// </summary>
    Inactive = 0,
    Active = 1,
    TriggeredHigh = 2,
    TriggeredLow = 3,
}
