/*
 * Backs the login window: it holds the input fields, loads them from the saved global
 * configuration, and saves them again when a connection is started. On Connect it checks the
 * fields, gives the authentication service a quotes connection config, and logs in. Multi-factor
 * and e-mail (IP) checks go through the injected presenter's dialogs. The constructor moves the
 * market data service's phase, system-message, symbol and text streams, and the LoginRequired
 * event, onto the dispatcher. Those handlers update the button text and status, show or hide the
 * window, or disconnect. SetPresenter should come before any connect, because without a presenter
 * both prompts count as cancelled and show/hide requests do nothing. Dispose ends every
 * subscription.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Core;
using caltaVan.DataManager;
using caltaVan.DeviceId;
using caltaVan.Entities;
using RalvoLio.DataClient.Authentication;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.Login;
using ConfigUtils = BaseUtils.ConfigUtils;
using Logging = BaseUtils.Logging;
using MessageBox = System.Windows.MessageBox;

namespace caltaVan.UI.Connection;

using DataManager = caltaVan.DataManager.DataManager;

/// <summary>
/// UI-state ViewModel backing the login screen.
/// Owns connect/disconnect/cancel commands, input field state, and reactive wiring to
/// the market data service.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming")]
public partial class ConnectionWindowViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Holds every subscription made in the constructor, so Dispose can release them together.
    /// </summary>
    private readonly CompositeDisposable _disposables = new();
    private readonly IAuthenticationService _authenticationService;
    private readonly IMarketDataService _marketDataService;
    private readonly IConnectionRecoveryCoordinator _recoveryCoordinator;
    private readonly ConnectionOptions _options;
    /// <summary>
    /// Stays null until SetPresenter is called. Every use is null-checked, so without a presenter,
    /// show and hide do nothing and both prompts behave as cancelled.
    /// </summary>
    private IConnectionUiPresenter? _presenter;
    /// <summary>
    /// True while values are written from configuration or reverted. The FreeFloatingWindows setter
    /// then stores the value without asking for a restart or saving.
    /// </summary>
    private bool _isUpdatingSettings;
    // A cancelled two-factor or e-mail prompt keeps its text over the Idle phase its Disconnect queues.
    private bool _promptCancelled;

    /// <summary>
    /// The subscriptions are set up before LoadSavedCredentials fills the fields, and each handler
    /// runs on the WPF dispatcher.
    /// </summary>
    public ConnectionWindowViewModel(
        IAuthenticationService authenticationService,
        IMarketDataService marketDataService,
        IConnectionRecoveryCoordinator recoveryCoordinator,
        ConnectionOptions options,
        WpfApp wpfApp)
    {
        _authenticationService = authenticationService;
        _marketDataService = marketDataService;
        _recoveryCoordinator = recoveryCoordinator;
        _options = options;

        // Bridge service observables onto the UI thread once so every downstream
        // handler is UI-safe and no raw IScheduler plumbing leaks into the VM.
        var dispatcher = wpfApp.Dispatcher;
        // Connection phase changes drive the Connect/Disconnect text, the status line and hiding
        // the window once connected.
        _disposables.Add(
            _marketDataService.ConnectionPhaseObservable
                .ObserveOn(dispatcher)
                .Subscribe(OnConnectionPhase));
        _disposables.Add(
            _marketDataService.SysMessageObservable
                .ObserveOn(dispatcher)
                .Subscribe(OnSysMessage));
        // Symbol messages are only checked for system messages, which hide the window while an
        // attempt or session is active.
        _disposables.Add(
            _marketDataService.MessageStreamFor<RalvoLio.Models.DataClient.Interfaces.ISymbol>()
                .ObserveOn(dispatcher)
                .Subscribe(OnSymbol));
        // The connection's status messages (a data-server logon that failed) are shown as they come.
        _disposables.Add(
            _marketDataService.MessageStreamFor<string>()
                .ObserveOn(dispatcher)
                .Subscribe(message => StatusMessage = message));
        // A token that can no longer be refreshed has closed the line: the window comes up for a new login.
        _disposables.Add(
            Observable.FromEventPattern(h => _authenticationService.LoginRequired += h, h => _authenticationService.LoginRequired -= h)
                .ObserveOn(dispatcher)
                .Subscribe(_ => _presenter?.RequestShow()));

        // Runs after the subscriptions exist. It sets _isUpdatingSettings, so loading
        // FreeFloatingWindows here never prompts for a restart.
        LoadSavedCredentials();
    }

    /// <summary>Injects the dialog-presentation strategy used when 2FA/IP validation is required.</summary>
    public void SetPresenter(IConnectionUiPresenter presenter) => _presenter = presenter;

    #region Observable Properties

    [ObservableProperty] private string _userName = string.Empty;
    [ObservableProperty] private string _password = string.Empty;
    [ObservableProperty] private bool _savePassword;
    [ObservableProperty] private string _quotesServer = string.Empty;
    /// <summary>
    /// Overwritten by input checks, login results, phase changes and the service's string messages,
    /// whichever comes last.
    /// </summary>
    [ObservableProperty] private string _statusMessage = "Disconnected";
    /// <summary>
    /// Cleared for the whole of ConnectInternalAsync, so CanConnect blocks a second login attempt
    /// from starting while one is running.
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(ConnectCommand))]
    private bool _isConnectEnabled = true;
    [ObservableProperty] private string _connectButtonText = "Connect";

    partial void OnIsConnectEnabledChanged(bool value) => ConnectCommand.NotifyCanExecuteChanged();

    #endregion

    #region Connectivity Flags

    /// <summary>
    /// True while a connection attempt is in flight or already established.
    /// Drives the Connect/Disconnect toggle of the connect command.
    /// </summary>
    public bool IsConnectingOrConnected => _marketDataService.ConnectionPhase
        is ConnectionPhase.Connecting or ConnectionPhase.Connected or ConnectionPhase.Reconnecting;

    #endregion

    #region Window Mode

    /// <summary>
    /// Backing field for FreeFloatingWindows; the setter below decides whether a change asks for
    /// confirmation.
    /// </summary>
    private bool _freeFloatingWindows;
    /// <summary>
    /// Persisted to <see cref="ApplicationConfigData.IsNonMdi"/>.
    /// </summary>
    public bool FreeFloatingWindows
    {
        get => _freeFloatingWindows;
        set
        {
            // An unchanged value returns here, with no notification and no prompt.
            if (_freeFloatingWindows == value) return;
            // During a load or revert, the value is only stored and notified. A user change also
            // goes to OnFreeFloatingWindowsChanged, which may save or undo it.
            if (_isUpdatingSettings)
            {
                SetProperty(ref _freeFloatingWindows, value);
            }
            else
            {
                SetProperty(ref _freeFloatingWindows, value);
                OnFreeFloatingWindowsChanged(value);
            }
        }
    }

    #endregion

    #region Commands

    /// <summary>
    /// A single command toggles the connection. In Connecting, Connected or Reconnecting it
    /// disconnects; in any other phase it starts a login. For example, pressing it while
    /// Reconnecting calls Disconnect, which marks the coordinator intentionally idle.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanConnect))]
    private async Task ConnectAsync()
    {
        if (IsConnectingOrConnected)
        {
            Disconnect();
            return;
        }
        // ConfigureAwait(true) keeps the continuation on the UI thread, so the property changes
        // that follow still happen there.
        await ConnectInternalAsync().ConfigureAwait(true);
    }

    [RelayCommand]
    private void Cancel()
    {
        // Only an attempt still in progress is stopped. An established Connected session stays up,
        // and the window is just hidden.
        if (_marketDataService.ConnectionPhase is ConnectionPhase.Connecting or ConnectionPhase.Reconnecting)
            Disconnect();
        _presenter?.RequestHide();
    }

    private bool CanConnect() => IsConnectEnabled;

    #endregion

    /// <summary>
    /// Sets the user name and password fields.
    /// </summary>
    public void SetCredentials(string username, string password)
    {
        UserName = username;
        Password = password;
    }

    #region Load / Save Credentials

    private void LoadSavedCredentials()
    {
        var config = ApplicationUtils.GlobalConfiguration;
        // With no configuration, every field keeps its initializer value.
        if (config == null) return;

        try
        {
            _isUpdatingSettings = true;
            // The configured DevQuotesServer wins; otherwise the "QuotesServer" app setting is
            // used, with null as its default.
            QuotesServer = config.DevQuotesServer ?? ConfigUtils.GetConfigString("QuotesServer", null);
            FreeFloatingWindows = config.IsNonMdi;
            SavePassword = config.SavePassword;
            UserName = config.UserName ?? string.Empty;

            // The stored password is decrypted only when one exists. If decryption throws, the
            // catch clears Password, but fields set earlier in the try keep their loaded values.
            if (!string.IsNullOrEmpty(config.Password))
                Password = ConnectionCredentialsCrypto.Decrypt(config.Password);

            // An empty or missing language falls back to a fixed culture name; otherwise the
            // trimmed stored value is resolved.
            if (string.IsNullOrEmpty(config.Language))
                DataManager.CurrentLang_CultName = DataManager.GetLanguage_FromCulture("en-029");
            else
                DataManager.CurrentLang_CultName = DataManager.GetLanguage_FromCulture(config.Language.Trim());
        }
        catch (Exception exc)
        {
            Password = string.Empty;
            Logging.LogException(exc);
        }
        finally
        {
            // Cleared in finally, so a failed load cannot leave later FreeFloatingWindows changes
            // silently unconfirmed.
            _isUpdatingSettings = false;
        }
    }

    #endregion

    #region Connection Logic

    /// <summary>
    /// Performs the actual authentication + connection handshake, handling the 2FA
    /// and IP-validation pivots by prompting through <see cref="IConnectionUiPresenter"/>.
    /// </summary>
    private async Task ConnectInternalAsync()
    {
        // Agreement values from an earlier system message are cleared, so they cannot carry over
        // into this attempt.
        DataManager.AgreementWebPage = string.Empty;
        DataManager.AgreementWebPageToken = string.Empty;

        // Undoes the intentional-idle mark left by any earlier Disconnect before a new attempt
        // begins.
        _recoveryCoordinator.SetIntentionallyIdle(false);
        // Reset so the Idle/Dropped phase shows "Disconnected!" again unless this attempt's own
        // prompt gets cancelled.
        _promptCancelled = false;

        // The checks and the login use the trimmed values. The Password field keeps its untrimmed
        // text, and that untrimmed text is what SaveConnectionParameters encrypts.
        var username = UserName.Trim();
        var password = Password.Trim();

        try
        {
            // Disabled before the checks; the finally re-enables it on every exit, including the
            // two early returns below.
            IsConnectEnabled = false;

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                StatusMessage = "User name or Password is missing!";
                return;
            }

            // Any '@' in the trimmed user name rejects the attempt before anything is saved or
            // sent.
            if (username.Contains('@'))
            {
                StatusMessage = "User name requires Customer ID. E-mail is not allowed!";
                return;
            }

            // Settings are saved and the connection config is set before PerformLogin, so they
            // persist even if the login then fails.
            SetupAndSaveSettings(username, password);

            // LogLoginFailure is passed as the service's failure callback, the same routine the
            // catch below uses.
            var loginResult = await _authenticationService
                .PerformLogin(username, password, DeviceIdHelper.GenerateDeviceId(), LogLoginFailure)
                .ConfigureAwait(true);

            Logging.Log("Info", nameof(ConnectionWindowViewModel), $"Login Returned: {loginResult.result}");

            // The MFA result is replaced by the result of sending the code. That result can itself
            // be IpValidation, which is why the IP check comes after this block.
            if (loginResult.result == LoginStatus.Mfa)
            {
                StatusMessage = "Requesting Multi-Factor Code";
                var codeResult = await PromptTwoFactorAsync().ConfigureAwait(true);
                // A missing presenter (null result) and a cancelled dialog both become an Error
                // result with "Multi-Factor Cancelled", and the attempt is stopped as Cancel does.
                loginResult = codeResult?.CodeEntered == true
                    ? await _authenticationService.SendMultiFactorCode(codeResult.Code, codeResult.RememberDevice).ConfigureAwait(true)
                    : (LoginStatus.Error, "Multi-Factor Cancelled");
                // _promptCancelled is set before Disconnect, so the Idle phase it triggers leaves
                // "Multi-Factor Cancelled" on screen instead of "Disconnected!".
                if (codeResult?.CodeEntered != true)
                {
                    _promptCancelled = true;
                    Disconnect();
                }
            }

            if (loginResult.result == LoginStatus.IpValidation)
            {
                StatusMessage = "Requesting email verification code";
                loginResult = await PromptIpValidationAsync().ConfigureAwait(true);

                if (loginResult.result == LoginStatus.Authenticated)
                {
                    // A confirmed IP check swaps in the service's last known login result, and the
                    // final check below judges that value.
                    loginResult = _authenticationService.LastKnownLoginResult;
                    StatusMessage = "New IP address confirmed. Now connecting...";
                }
                else
                {
                    // The check was cancelled: the attempt is stopped as Cancel does.
                    _promptCancelled = true;
                    Disconnect();
                }
            }

            // Only failures write their message here. A successful login leaves the status to the
            // phase handler, so any non-Authenticated result from LastKnownLoginResult overwrites
            // the confirmation text.
            if (loginResult.result != LoginStatus.Authenticated)
            {
                Logging.Log("Info", nameof(ConnectionWindowViewModel), "Login Error Message: " + loginResult.StatusMessage);
                StatusMessage = loginResult.StatusMessage;
            }
        }
        catch (Exception ex)
        {
            // Any exception in the login chain is logged the same way as service-reported failures
            // and shown as unreachable.
            LogLoginFailure(ex);
            StatusMessage = "Server Unreachable";
        }
        finally
        {
            // Sole re-enable site: failure paths need it, and double-enable in the
            // connected path is harmless (phase handler hides the window anyway).
            IsConnectEnabled = true;
        }
    }

    /// <summary>
    /// Copies the trimmed credentials into DataManager, saves the settings, then builds the quotes
    /// config the authentication service logs in with.
    /// </summary>
    private void SetupAndSaveSettings(string userName, string password)
    {
        DataManager.UserName = userName;
        DataManager.Password = password;
        SaveConnectionParameters();

        // The version comes from the options; otherwise from the entry assembly's version, which
        // may be null.
        var appVersion = _options.ApplicationVersion
                         ?? System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString();

        // HostName comes from the QuotesServer field. The first server IP and the port come from
        // app settings, with defaults of empty and 4527, and the port is narrowed to ushort.
        var connectionParams = new MktDataProtocol.LegacyQuotesProtocol.QuotesConfig
        {
            HostName = QuotesServer,
            DataServerIp1 = ConfigUtils.GetConfigString("QuotesServer1", string.Empty),
            DataServerPort1 = (ushort)ConfigUtils.GetConfigInteger("PortOverride", 4527),
            Username = DataManager.UserName,
            Password = DataManager.Password,
            UseCompression = true,
            ApplicationName = _options.ApplicationName,
            ApplicationVersion = appVersion
        };

        _authenticationService.SetConnectionConfig(connectionParams);
        Logging.Log("Info", nameof(ConnectionWindowViewModel), "Starting Login for " + connectionParams.Username);
        StatusMessage = "Connecting to RalvoLio";
    }

    private void SaveConnectionParameters()
    {
        // A null global configuration throws on the first assignment and is only logged, so
        // nothing is saved.
        try
        {
            var config = ApplicationUtils.GlobalConfiguration;

            config.DevQuotesServer = QuotesServer;
            config.IsNonMdi = FreeFloatingWindows;
            config.SavePassword = SavePassword;
            config.UserName = UserName;
            config.Language = DataManager.CurrentLang_CultName;
            // Without SavePassword the stored password is set to empty, which removes any
            // previously saved one.
            config.Password = SavePassword
                ? ConnectionCredentialsCrypto.Encrypt(Password)
                : string.Empty;

            ApplicationUtils.SaveGlobalConfiguration();
        }
        catch (Exception exc)
        {
            Logging.LogException(exc);
        }
    }

    #endregion

    #region 2FA / IP Validation

    private async Task<TwoFactorReturn?> PromptTwoFactorAsync()
    {
        // A null result here is read by ConnectInternalAsync as a cancelled prompt.
        if (_presenter == null) return null;
        return await _presenter.PromptTwoFactorAsync().ConfigureAwait(true);
    }

    private async Task<(LoginStatus result, string StatusMessage)> PromptIpValidationAsync()
    {
        if (_presenter == null)
            return (LoginStatus.Error, "Email verification cancelled");

        // The dialog gets SendIpValidationCode so it can submit codes itself and return the final
        // status.
        return await _presenter.PromptIpValidationAsync(_authenticationService.SendIpValidationCode).ConfigureAwait(true);
    }

    #endregion

    #region Disconnect

    public void Disconnect()
    {
        try
        {
            // The coordinator is marked intentionally idle before the disconnect, and any
            // exception is logged rather than rethrown, so callers in event handlers carry on.
            _recoveryCoordinator.SetIntentionallyIdle(true);
            _authenticationService.Disconnect();
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    public void SafeDisconnect()
    {
        // The window is shown first so the user can log in again once the disconnect completes.
        _presenter?.RequestShow();
        Disconnect();
    }

    #endregion

    #region Reactive Handlers

    private void OnFreeFloatingWindowsChanged(bool newValue)
    {
        // If confirmed, the settings are saved, and unless the "IsWpfHost" setting is true, the
        // main form is reset to its default size and closed.
        if (_presenter?.ConfirmFreeFloatingRestart() == true)
        {
            SaveConnectionParameters();
            if (!ConfigUtils.GetConfigBoolean("IsWpfHost", false))
            {
                var mainForm = DataManager.MainForm;
                mainForm?.ResetToDefaultSize();
                mainForm?.Close();
            }
        }
        else
        {
            // A declined or unavailable confirmation puts the old value back. The guard flag keeps
            // that assignment from re-entering this method.
            _isUpdatingSettings = true;
            FreeFloatingWindows = !newValue;
            _isUpdatingSettings = false;
        }
    }

    /// <summary>
    /// Maps each phase to the button text and status. Connected also hides the window.
    /// </summary>
    private void OnConnectionPhase(ConnectionPhase connectionPhase)
    {
        // Already bridged to the UI thread at subscription time (see ctor).
        switch (connectionPhase)
        {
            case ConnectionPhase.Connecting:
                ConnectButtonText = "Disconnect";
                StatusMessage = "Connecting...";
                break;
            case ConnectionPhase.Reconnecting:
                ConnectButtonText = "Disconnect";
                StatusMessage = "Reconnecting...";
                break;
            case ConnectionPhase.Connected:
                ConnectButtonText = "Disconnect";
                StatusMessage = "Connected!";
                _presenter?.RequestHide();
                break;
            // Every other phase value lands here, including Idle and Dropped.
            default: // Idle, Dropped
                ConnectButtonText = "Connect";
                // While _promptCancelled is set, the cancel message stays; the flag lasts until
                // the next ConnectInternalAsync clears it.
                if (!_promptCancelled)
                    StatusMessage = "Disconnected!";
                break;
        }

        // The phase feeds IsConnectingOrConnected, so the command's state is re-evaluated after
        // every change.
        ConnectCommand.NotifyCanExecuteChanged();
    }

    private void OnSysMessage(RalvoLio.Models.DataClient.Interfaces.ISystemMessage message)
    {
        // System messages are ignored while the application is closing.
        if (DataManager.IsClosing) return;

        if (message.MsgCode == MessageCodeEnum.ACK_STOP_REQUEST)
        {
            // A stop acknowledgement shows the window and ends the session.
            SafeDisconnect();
        }
        else if (message.MsgCode == MessageCodeEnum.ACK_AGREEMENT_EXPIRED && !string.IsNullOrEmpty(message.Remark))
        {
            // An expired agreement with a non-empty Remark disconnects, stores Remark as the page
            // base and Remark2 as its token, then asks the user; Yes is the default button and
            // opens the page.
            SafeDisconnect();
            DataManager.AgreementWebPage = message.Remark;
            DataManager.AgreementWebPageToken = message.Remark2;
            if (MessageBox.Show(
                    "In order to access the platform, you will first need to fill out the real-time exchange agreements.\nYou can login using your username and password.\nClick Yes to Continue.",
                    "Urgent", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes) == MessageBoxResult.Yes)
            {
                LaunchAgreementPage();
            }
        }
        else if (message.MsgCode == MessageCodeEnum.REDIRECT_TO_URL && !string.IsNullOrEmpty(message.Remark))
        {
            // A redirect only stores the page and token; on this path nothing here disconnects or
            // opens them.
            DataManager.AgreementWebPage = message.Remark;
            DataManager.AgreementWebPageToken = message.Remark2;
        }
        else if(message.MsgCode == MessageCodeEnum.USER_ALREADY_CONNECTED)
        {
            // The user-already-connected code shows the window and disconnects, the same as a stop
            // acknowledgement.
            SafeDisconnect();
        }
    }

    /// <summary>
    /// Launches the exchange-agreement page in the user's default browser.
    /// </summary>
    private static void LaunchAgreementPage()
    {
        var agreementUrl = DataManager.AgreementWebPage;
        // When both the token and user name are non-null, a login path and escaped username, tk,
        // spl and returl query values are appended to the stored base.
        if (DataManager.AgreementWebPageToken != null && DataManager.UserName != null)
        {
            agreementUrl += "Account/Logintk";
            agreementUrl += "?username=" + Uri.EscapeDataString(DataManager.UserName);
            agreementUrl += "&tk=" + Uri.EscapeDataString(DataManager.AgreementWebPageToken);
            agreementUrl += "&spl=D";
            agreementUrl += "&returl=-";
        }

        // Anything that is not an absolute http or https address is dropped silently, with no log
        // entry.
        if (!Uri.TryCreate(agreementUrl, UriKind.Absolute, out var agreementUri) ||
            (agreementUri.Scheme != Uri.UriSchemeHttp && agreementUri.Scheme != Uri.UriSchemeHttps))
        {
            return;
        }

        try
        {
            // UseShellExecute lets the shell open the address in the default handler instead of
            // treating it as an executable.
            var startInfo = new System.Diagnostics.ProcessStartInfo(agreementUrl) { UseShellExecute = true };
            System.Diagnostics.Process.Start(startInfo);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex, "Error launching process: " + DataManager.AgreementWebPage);
        }
    }

    private void OnSymbol(RalvoLio.Models.DataClient.Interfaces.ISymbol symbol)
    {
        // A system-message symbol hides the window only while the phase is Connected, Connecting
        // or Reconnecting.
        if (!DataManager.IsClosing && symbol.IsSysMessage() &&
            _marketDataService.ConnectionPhase is ConnectionPhase.Connected or ConnectionPhase.Connecting or ConnectionPhase.Reconnecting)
        {
            _presenter?.RequestHide();
        }
    }

    /// <summary>
    /// Logs a failure raised while processing the login.
    /// </summary>
    private static void LogLoginFailure(Exception ex)
    {
        Logging.LogException(ex);
    }

    #endregion

    #region IDisposable

    public void Dispose()
    {
        // Only the subscriptions are released; the injected services and presenter are left
        // untouched.
        _disposables.Dispose();
    }

    #endregion
}
