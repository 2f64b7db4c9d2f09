using System.Windows;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;

namespace caltaVan.UI.Connection;

/// <summary>
/// The WPF front end of the connection: shows the login window and answers the
/// view model's questions with the two-factor and IP validation dialogs and a restart prompt.
/// Every call runs on the login window's thread.
/// </summary>
public sealed class ConnectionWindowHost : IConnectionUiPresenter
{
    private readonly ConnectionWindow _window;

    public ConnectionWindowHost(ConnectionWindow window, ConnectionWindowViewModel viewModel)
    {
        _window = window;
        // A modeless WPF window in the WinForms message loop gets its keys only through this.
        System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(window);
        viewModel.SetPresenter(this);
    }

    /// <summary>
    /// Shows the login window and brings it to the front. The window it is asked from is not made
    /// its Owner: WPF closes owned windows with their owner, and the login window outlives the shell.
    /// </summary>
    public void Show(Window owner)
    {
        _window.Dispatcher.Invoke(() =>
        {
            _window.Show();
            _window.Activate();
        });
    }

    public Task<TwoFactorReturn> PromptTwoFactorAsync()
    {
        return _window.Dispatcher.InvokeAsync(() =>
        {
            var dialog = new TwoFactorAuthenticationWindow { Owner = _window };
            // Closing the dialog any other way than Confirm or Cancel counts as cancelled.
            return dialog.ShowDialog() == true && dialog.Result != null
                ? dialog.Result
                : new TwoFactorReturn { CodeEntered = false, Code = string.Empty, RememberDevice = false };
        }).Task;
    }

    public Task<(LoginStatus Status, string? Message)> PromptIpValidationAsync(Func<string?, Task<(LoginStatus, string?)>> submitCode)
    {
        return _window.Dispatcher.InvokeAsync(() =>
        {
            var dialog = new IpValidationWindow(code => submitCode(code)) { Owner = _window };
            return dialog.ShowDialog() == true
                ? (LoginStatus.Success, (string?)null)
                : (LoginStatus.Error, "Email verification cancelled");
        }).Task;
    }

    public bool ConfirmFreeFloatingRestart()
    {
        return _window.Dispatcher.Invoke(() => MessageBox.Show(_window,
            "In order for this feature to take effect you have to restart the application. Are you sure you want to close it now?",
            "Restart application", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes);
    }

    public void RequestHide() => _window.Dispatcher.Invoke(_window.Hide);

    public void RequestShow() => _window.Dispatcher.Invoke(() =>
    {
        _window.Show();
        _window.Activate();
    });
}
