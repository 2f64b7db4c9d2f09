/*
 * Declares the dispatcher for short locates and short quotes. Dispatch methods take incoming
 * locates, quotes and availability records, three IObservable streams carry each kind, and Send
 * methods issue requests. Quote requests return bool directly, while locate requests and the
 * maximum-locatable query are asynchronous.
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

/// <summary>
/// Sends short-locate and short-quote requests and hands out what comes back.
/// </summary>
public interface ILocateDispatcher
{
    IObservable<ShortLocateProxy> ShortLocateDataStream { get; }
    IObservable<Models.Accounts.LocatesAvailabilityDTO> ShortLocatesInventoryDataStream { get; }
    IObservable<ClientShortQuoteResponse> ShortQuoteDataStream { get; }
    /// <summary>
    /// Settable and nullable, so users of it must handle null.
    /// </summary>
    ISubscriptionClient? StandardQuotes { get; set; }

    void DispatchLocate(IShortLocate locate);
    void DispatchQuote(IShortQuoteResponse shortQuote);
    void DispatchLocateAvailability(Models.Accounts.LocatesAvailabilityDTO locate);
    bool SendShortQuoteRequest(string symbol, bool isBackoffice = false);
    bool SendShortQuoteRequest(ShortQuoteRequestProxy request);
    Task<bool> SendShortLocateRequest(IShortLocate shortLocate, bool isBackOffice = false);
    Task<bool> SendShortLocateRequest(ShortLocateProxy shortLocate);
    /// <summary>
    /// Nullable result, so callers must allow for no value.
    /// </summary>
    Task<int?> GetMaxLocatableShares(string symbol);
}
