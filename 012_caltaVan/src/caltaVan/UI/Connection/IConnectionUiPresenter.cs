namespace caltaVan.UI.Connection;

using System.Threading.Tasks;

using RalvoLio.Models.Login;

/// <summary>
/// Drives the connection UI without the connection logic having to know anything about
/// WinForms windows or commands. Either front end implements this so the connection code can
/// stay UI-tech-agnostic.
///
/// Each method is a question the connection code can ask the user.
/// </summary>
public interface IConnectionUiPresenter
{
    /// <summary>
    /// Asks the user for a two-factor code and returns the outcome.
    /// </summary>
    Task<RalvoLio.DataClient.Subscriptions.TwoFactorReturn> PromptTwoFactorAsync();

    /// <summary>
    /// Shows the reconnect/IP confirmation form and awaits user input.
    /// <paramref name="submitCode"/> is the call-back that performs the actual
    /// validation of the entered code.
    /// </summary>
    Task<(LoginStatus Status, string? Message)> PromptIpValidationAsync(
        System.Func<string?, Task<(LoginStatus, string?)>> submitCode);

    /// <summary>
    /// Returns true when the user agrees to restart.
    /// </summary>
    bool ConfirmFreeFloatingRestart();

    /// <summary>
    /// Hide and show requests are left to the front end so the connection code never touches
    /// windows directly.
    /// </summary>
    void RequestHide();

    void RequestShow();
}
