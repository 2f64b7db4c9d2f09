namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// Error is the default value, zero.
    /// </summary>
    public enum InternalExecutionInstructions
    {
        Error,
        PerformManualRiskChecks
    }

    public enum LegPlaceSide
    {
        Buy,
        Sell
    }
}
