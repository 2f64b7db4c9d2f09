using System;
using System.Threading.Tasks;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Login;

namespace RalvoLio.DataClient.Authentication;

/// <summary>
/// The login steps the connection window takes: the data server's settings, the login with its
/// second-factor and new-address confirmations, and the disconnect. Each step answers its outcome
/// and the message to show for it.
/// </summary>
public interface IAuthenticationService
{
    (LoginStatus result, string StatusMessage) LastKnownLoginResult { get; }

    void SetConnectionConfig(IConnectionConfig config);

    Task<(LoginStatus result, string StatusMessage)> PerformLogin(string user, string password, string deviceId, Action<Exception>? logException = null);

    Task<(LoginStatus result, string StatusMessage)> SendMultiFactorCode(string code, bool rememberDevice);

    Task<(LoginStatus, string?)> SendIpValidationCode(string? code);

    void Disconnect();

    /// <summary>
    /// Raised when the token can no longer be refreshed: the line is closed and the user has to
    /// log in again.
    /// </summary>
    event EventHandler? LoginRequired;
}
