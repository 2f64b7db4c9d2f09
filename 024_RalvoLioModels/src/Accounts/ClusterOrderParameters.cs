namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// Error is the default value, zero.
    /// </summary>
    public enum InternalExecutionInstructions
    {
        Error,
        PerformManualRiskChecks,
        // Declared after its value's first name, so ToString() still sends "PerformManualRiskChecks".
        ManualRiskCheck = PerformManualRiskChecks
    }

    public enum LegPlaceSide
    {
        Buy,
        Sell
    }
}
