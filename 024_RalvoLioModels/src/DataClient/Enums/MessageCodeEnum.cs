namespace RalvoLio.Models.DataClient.Enums
{
    /// <summary>
    /// Disconnect and the members after it continue from 1, so they are 2, 3 and 4.
    /// </summary>
    public enum MessageCodeEnum
    {
        None = 0,
        BadCredentials = 1,
        Disconnect,
        PendingActionAgreementMandatory,
        PendingActionAgreementOptional
    }
}
