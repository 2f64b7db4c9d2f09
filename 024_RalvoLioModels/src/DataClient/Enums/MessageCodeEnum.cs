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
        PendingActionAgreementOptional,

        /// <summary>
        /// The login window and the connection form handle the same notices under other names:
        /// a stop request disconnects, a mandatory agreement disconnects and offers the agreement
        /// page, an optional one only records the page, and a second login elsewhere disconnects.
        /// </summary>
        ACK_STOP_REQUEST = Disconnect,
        ForceLogout = Disconnect,
        ACK_AGREEMENT_EXPIRED = PendingActionAgreementMandatory,
        AgreementError = PendingActionAgreementMandatory,
        REDIRECT_TO_URL = PendingActionAgreementOptional,
        AgreementWebPage = PendingActionAgreementOptional,
        USER_ALREADY_CONNECTED = 5,
        Logout = USER_ALREADY_CONNECTED,
    }
}
