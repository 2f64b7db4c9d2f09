namespace RalvoLio.Models.Risk.Enums
{
    /// <summary>
    /// Kind of a risk alert. It travels as its number (RiskAlert.AlertTypeInt); no caller names a
    /// value.
    /// </summary>
    public enum RiskAlertType : int
    {
    }

    /// <summary>
    /// Handling state of a risk alert taken by a manager; no caller names a value.
    /// </summary>
    public enum RiskAlertOwnershipStatus : int
    {
    }

    /// <summary>
    /// Review state of an option position flagged by the risk desk; no caller names a value.
    /// </summary>
    public enum ReviewedStatusType : int
    {
    }
}
