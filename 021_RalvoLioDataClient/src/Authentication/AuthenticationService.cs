using System;
using System.Threading.Tasks;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.Login;

namespace RalvoLio.DataClient.Authentication;

/// <summary>
/// Logs in through the subscription manager and hands what the connection does on to the market
/// data service: its phases (Connecting when a login starts, Connected when the data server
/// accepts it, Idle on disconnect, a failed data-server logon or a token that can no longer be
/// refreshed), its status messages (as text), its system messages and its symbols.
/// </summary>
public sealed class AuthenticationService : IAuthenticationService, IDisposable
{
    private readonly SubscriptionManager _subscriptionManager;
    private readonly IMarketDataService _marketDataService;

    public AuthenticationService(SubscriptionManager subscriptionManager, IMarketDataService marketDataService)
    {
        _subscriptionManager = subscriptionManager;
        _marketDataService = marketDataService;
        _subscriptionManager.ConnectedEvent += OnConnected;
        _subscriptionManager.OnSystemMessage += OnSystemMessage;
        _subscriptionManager.OnSymbolMessage += OnSymbolMessage;
        _subscriptionManager.OnConnectionStatus += OnConnectionStatus;
        _subscriptionManager.OnLoginRequired += OnLoginRequired;
    }

    public event EventHandler? LoginRequired;

    public (LoginStatus result, string StatusMessage) LastKnownLoginResult => AsTuple(_subscriptionManager.LastKnownLoginResult);

    public void SetConnectionConfig(IConnectionConfig config) => _subscriptionManager.SetConnectionConfig(config);

    public async Task<(LoginStatus result, string StatusMessage)> PerformLogin(string user, string password, string deviceId, Action<Exception>? logException = null)
    {
        _marketDataService.Dispatch(ConnectionPhase.Connecting);
        var result = await _subscriptionManager.PerformLogin(user, password, deviceId, logException).ConfigureAwait(false);
        return AfterStep(result);
    }

    public async Task<(LoginStatus result, string StatusMessage)> SendMultiFactorCode(string code, bool rememberDevice)
    {
        return AfterStep(await _subscriptionManager.SendMultiFactorCode(code, rememberDevice).ConfigureAwait(false));
    }

    public async Task<(LoginStatus, string?)> SendIpValidationCode(string? code)
    {
        return AfterStep(await _subscriptionManager.SendIpValidationCode(code?.Trim() ?? string.Empty).ConfigureAwait(false));
    }

    public void Disconnect()
    {
        _subscriptionManager.Disconnect();
        _marketDataService.Dispatch(ConnectionPhase.Idle);
    }

    /// <summary>
    /// A refused step leaves the connection idle; a login still waiting for a code stays connecting.
    /// </summary>
    private (LoginStatus result, string StatusMessage) AfterStep(LoginStatusInfo result)
    {
        if (result.Status is LoginStatus.LoginFailed or LoginStatus.UnauthorizedStaff && !_subscriptionManager.Connected)
            _marketDataService.Dispatch(ConnectionPhase.Idle);
        return AsTuple(result);
    }

    private static (LoginStatus result, string StatusMessage) AsTuple(LoginStatusInfo info) => (info.Status, info.Message);

    private void OnConnected(object? sender, EventArgs e) => _marketDataService.Dispatch(ConnectionPhase.Connected);

    private void OnSystemMessage(object? sender, ISystemMessage message) => _marketDataService.Dispatch(message);

    private void OnSymbolMessage(object? sender, ISymbol symbol) => _marketDataService.Dispatch(symbol);

    /// <summary>
    /// A login whose data-server line could not be opened ends as a disconnect does; a failed
    /// try of the recovery leaves its phase to the recovery.
    /// </summary>
    private void OnConnectionStatus(object? sender, string message)
    {
        if (_subscriptionManager.Connecting && !_subscriptionManager.ConnectingOrConnected)
            Disconnect();
        _marketDataService.Dispatch(message);
    }

    private void OnLoginRequired(object? sender, EventArgs e)
    {
        _marketDataService.Dispatch(ConnectionPhase.Idle);
        LoginRequired?.Invoke(this, EventArgs.Empty);
    }

    public void Dispose()
    {
        _subscriptionManager.ConnectedEvent -= OnConnected;
        _subscriptionManager.OnSystemMessage -= OnSystemMessage;
        _subscriptionManager.OnSymbolMessage -= OnSymbolMessage;
        _subscriptionManager.OnConnectionStatus -= OnConnectionStatus;
        _subscriptionManager.OnLoginRequired -= OnLoginRequired;
    }
}
