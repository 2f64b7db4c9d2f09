namespace MktDataProtocol
{
    /// <summary>
    /// The header instructions a RiskAccountDetails message is sent with; None lets every detail
    /// through.
    /// </summary>
    public enum RiskAccountDetailsInstructions : byte
    {
        None = 0
    }
}
