/*
 * Declares two contracts for short locates. The first exposes the account's locate data as keyed
 * observable caches plus a notification stream. The second extends it with the calls that send
 * requests, which return Task<bool>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using BaseUtils;
using DynamicData;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.ShortLocates;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.Locator;

/// <summary>
/// The short-locate inventory, watch list, history and pending requests of the current account.
/// </summary>
public interface ILocateDataProvider
{
    IObservableCache<LocateInventoryItem, LocateInventoryItemId> LocateInventory { get; }
    IObservableCache<LocateWatchListItem, LocateWatchListItemId> LocateWatchList { get; }
    IObservableCache<LocateHistoryItem, LocateHistoryItemId> LocateHistoryList { get; }
    IObservableCache<LocatePendingItem, LocatePendingItemId> PendingLocates { get; }
    /// <summary>
    /// Keyed by the instrument itself, so each instrument appears at most once.
    /// </summary>
    IObservableCache<LocateInstrument, LocateInstrument> EasyToBorrow { get; }
    /// <summary>
    /// Each notification is a named tuple carrying status, symbol, share counts, short-list id,
    /// message text and whether it was a self-locate.
    /// </summary>
    IObservable<(FixOrderStatus locateStatus, string symbol, long shares, long locateShares, long shortListId, string message, bool isSelfLocate)> Notifications { get; }

    LocateWatchListItemId AddToWatchList(string symbol, int quantity);
    void RemoveFromWatchList(string symbol);
    bool IsEasyToBorrow(string symbol);
    /// <summary>
    /// Nullable, so callers must handle a symbol that has no figure.
    /// </summary>
    int? GetAvailableForSymbol(string symbol);
}

/// <summary>
/// Sends locate requests, accepts, cancels and credits for the current account.
/// </summary>
public interface ILocatorRequestProvider : ILocateDataProvider
{
    Task<bool> RequestLocateList();
    Task<bool> AttemptLocate(string symbol, int quantity);
    Task<bool> AttemptAccept(long shortListId);
    Task<bool> AttemptCancel(long shortListId);
    Task<bool> AttemptCredit(string symbol, LocateType type, int quantity);
    /// <summary>
    /// Returns the count together with an error flag, so a null count can come with or without an
    /// error.
    /// </summary>
    Task<(int? maxLocatableShares, bool error)> RefreshMaxLocatableShares(string symbol);
    void SetSharesToMaxLocatable(string symbol);
}
