/*
 * Routes short-locate traffic in both directions. Incoming locates, quote responses and locate
 * availability are pushed into Rx subjects, which are exposed as streams. Locates and quote
 * responses can also raise the older events first. Outgoing quote requests go to StandardQuotes.
 * Locate requests go either to StandardQuotes or to the AccountApi service, depending on the
 * legacy locator feature flag, and are sent under the current portfolio account. Quote requests
 * depend on StandardQuotes being assigned first.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using BaseUtils;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.FeatureFlags;
using RalvoLio.DataClient.Interfaces;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.RESTApis.Account;
using RalvoLio.DataClient.ShortLocates;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;

namespace RalvoLio.DataClient.Locator;

public class LocateDispatcher : ILocateDispatcher
{
    /// <summary>
    /// Each subject is hot, so subscribers only receive messages dispatched after they subscribe.
    /// </summary>
    private readonly Subject<ShortLocateProxy> _shortLocateSubject
        = new();

    private readonly Subject<Models.Accounts.LocatesAvailabilityDTO> _shortLocateInventorySubject
        = new();

    private readonly Subject<ClientShortQuoteResponse> _shortQuoteSubject
        = new();

    public LocateDispatcher(
        IFeatureFlagProvider featureFlagManager,
        PortfolioManager portfolioManager)
    {
        FeatureFlagManager = featureFlagManager ?? throw new ArgumentNullException(nameof(featureFlagManager));
        PortfolioManager = portfolioManager ?? throw new ArgumentNullException(nameof(portfolioManager));
    }

    public IObservable<ShortLocateProxy> ShortLocateDataStream
        => _shortLocateSubject;

    public IObservable<Models.Accounts.LocatesAvailabilityDTO> ShortLocatesInventoryDataStream
        => _shortLocateInventorySubject;

    public IObservable<ClientShortQuoteResponse> ShortQuoteDataStream
        => _shortQuoteSubject;

    /// <summary>
    /// Stays null until assigned, and while it is null the request methods that route through it
    /// return false instead of sending.
    /// </summary>
    public ISubscriptionClient? StandardQuotes { get; set; } = null;
    public IFeatureFlagProvider FeatureFlagManager { get; }
    public PortfolioManager PortfolioManager { get; }

    /// <summary>
    /// Defaults to true, so each locate and quote is delivered twice, once through the event and
    /// once through the stream.
    /// </summary>
    public bool SendOldProtocolEvents { get; set; } = true;

    public bool UseLegacyForLocates
        => FeatureFlagManager.IsLegacyLocatorFlowEnabled();

    /// <summary>
    /// Falls back to an empty string when no account is selected, and that value is still passed on
    /// to AccountApi calls.
    /// </summary>
    public string CurrentAccount
        => PortfolioManager.CurrentAccount?.Account ?? string.Empty;

    public void DispatchLocate(IShortLocate locate)
    {
        // The stream receives this wrapper, while the legacy event below receives the original
        // locate object.
        var shortLocate = new ShortLocateProxy(locate);
        // The legacy event is raised synchronously before the stream is notified, so event
        // handlers run before stream subscribers.
        if (SendOldProtocolEvents == true)
        {
            OnShortLocateMessage?.Invoke(this, locate);
        }

        _shortLocateSubject.OnNext(shortLocate);
    }

    public void DispatchQuote(IShortQuoteResponse shortQuote)
    {
        if (SendOldProtocolEvents == true)
        {
            OnShortQuoteResponseMessage?.Invoke(this, shortQuote);
        }

        _shortQuoteSubject.OnNext(new ClientShortQuoteResponse(shortQuote));
    }

    public void DispatchLocateAvailability(Models.Accounts.LocatesAvailabilityDTO locate)
    {
        _shortLocateInventorySubject.OnNext(locate);
    }

    public event EventHandler<IShortLocate>? OnShortLocateMessage;

    public event EventHandler<IShortQuoteResponse>? OnShortQuoteResponseMessage;

    public bool SendShortQuoteRequest(string symbol, bool isBackoffice = false)
    {
        var request = new ShortQuoteRequestProxy
        {
            symbol = symbol,
            isBackOffice = isBackoffice
        };
        return SendShortQuoteRequest(request);
    }

    public bool SendShortQuoteRequest(ShortQuoteRequestProxy request)
    {
        // Returns false both when StandardQuotes is unassigned and when the client reports a
        // failed send.
        return StandardQuotes?.ShortQuoteRequest(request.symbol, request.isBackOffice) ?? false;
    }

    public async Task<bool> SendShortLocateRequest(IShortLocate shortLocate, bool isBackOffice = false)
    {
        // The back-office choice travels on the proxy so the overload below can forward it to
        // either route.
        var proxy = new ShortLocateProxy(shortLocate)
        {
            IsBackOffice = isBackOffice
        };

        return await SendShortLocateRequest(proxy);
    }

    public async Task<bool> SendShortLocateRequest(ShortLocateProxy shortLocate)
    {
        // The feature flag is read on each call, so switching it takes effect on the next request
        // without recreating the dispatcher.
        if (UseLegacyForLocates == true)
        {
            return StandardQuotes?.RequestShortLocate(shortLocate) ?? false;
        }

        // Resolves AccountApi through Service<T> at call time and sends the request under
        // CurrentAccount.
        return await this.Service<AccountApi>().HandleLocateRequest(CurrentAccount, shortLocate);
    }

    public async Task<int?> GetMaxLocatableShares(string symbol)
    {
        var shares = await this.Service<AccountApi>().GetMaxLocatableShares(CurrentAccount, symbol);
        // Yields null when the API returns no response object.
        return (int?)shares?.MaxTradableShares;
    }
}
