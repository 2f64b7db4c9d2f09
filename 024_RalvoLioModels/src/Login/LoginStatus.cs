namespace RalvoLio.Models.Login
{
    /// <summary>
    /// Outcome of a login step. The login window, the connection form and the data client name
    /// the same outcomes differently, so those names share one value: a login that went through is
    /// Success (Successful, Authenticated), one that waits for a code sent to the user is
    /// MultiFactor (Mfa, MultiFactorCode), and a refused one is LoginFailed (Error).
    /// </summary>
    public enum LoginStatus
    {
        Pending = 0,
        Success = 1,
        Successful = Success,
        Authenticated = Success,
        LoginFailed = 2,
        Error = LoginFailed,
        MultiFactor = 3,
        Mfa = MultiFactor,
        MultiFactorCode = MultiFactor,
        IpValidation = 4,
        UnauthorizedStaff = 5,
    }

    /// <summary>
    /// A login outcome with the message to show for it.
    /// </summary>
    public record LoginStatusInfo(LoginStatus Status, string Message);
}
