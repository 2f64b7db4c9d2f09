using System;
using RalvoLio.DataClient.ShortLocates;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.Locator;

/// <summary>
/// The symbol a locate is for.
/// </summary>
public readonly record struct LocateInstrument(string Instrument)
{
    public override string ToString() => Instrument;
}

/// <summary>
/// A number of located shares.
/// </summary>
public readonly record struct LocateQuantity(int Quantity)
{
    public static LocateQuantity operator +(LocateQuantity a, LocateQuantity b) => new(a.Quantity + b.Quantity);

    public static explicit operator int(LocateQuantity quantity) => quantity.Quantity;

    public override string ToString() => Quantity.ToString();
}

/// <summary>
/// The account a locate record belongs to: its name and its legacy numeric id.
/// </summary>
public readonly record struct LocateAccount(string Account, uint LegacyAccountId);

/// <summary>
/// One inventory row per symbol and locate type.
/// </summary>
public readonly record struct LocateInventoryItemId(LocateInstrument Instrument, LocateType Type);

public record LocateInventoryItem(
    LocateInventoryItemId Id,
    LocateAccount Account,
    LocateQuantity Available,
    LocateQuantity Unavailable,
    LocateQuantity Used,
    LocateQuantity ToBeSold,
    LocateQuantity Sold,
    decimal Price,
    bool IsSellable,
    LocateStatusInfo Locate)
{
    public string Symbol => Id.Instrument.Instrument;
    public LocateType Type => Id.Type;

    /// <summary>
    /// The located shares sold back for credit.
    /// </summary>
    public LocateQuantity TotalCredited => Sold;

    /// <summary>
    /// What the credited shares brought: the price per share times the shares sold back.
    /// </summary>
    public decimal TotalCreditAmount => Price * Sold.Quantity;
}

/// <summary>
/// One watch-list row per symbol.
/// </summary>
public readonly record struct LocateWatchListItemId(string Symbol);

public record LocateWatchListItem(
    LocateWatchListItemId Id,
    decimal? LastPrice,
    DateTime? LastUpdate,
    int? Available,
    int? MaxLocatable,
    LocateStatusInfo Locate)
{
    public string Symbol => Id.Symbol;
}

/// <summary>
/// A pending locate is known by its short list id.
/// </summary>
public readonly record struct LocatePendingItemId(long ShortListId);

/// <summary>
/// Shares are the shares asked for (a locate's LocateShares, negative for a sale), LocateShares
/// those located so far (its Shares), as the legacy pending row keeps them.
/// </summary>
public record LocatePendingItem(
    LocatePendingItemId Id,
    string Symbol,
    LocateType Type,
    decimal? LocatePrice,
    int Shares,
    int LocateShares,
    DateTime Time,
    FixOrderStatus Status,
    bool IsAsk,
    long BranchId,
    uint RequestId,
    string QuoteReqId,
    int FirmId)
{
    public long ShortListId => Id.ShortListId;
    public int AbsShares => Math.Abs(Shares);

    /// <summary>
    /// Of the shares asked for, those not yet located.
    /// </summary>
    public int RemainingShares => AbsShares - Math.Abs(LocateShares);

    /// <summary>
    /// The price of the whole request: the price per located share times the shares.
    /// </summary>
    public decimal? Total => LocatePrice * AbsShares;

    /// <summary>
    /// What the row offers: a quote waiting for the user's accept (PendingNew) is to confirm; a
    /// request still being located shows as locating; anything else has no action.
    /// </summary>
    public LocateStatusInfo Action => new(Status switch
    {
        FixOrderStatus.PendingNew => LocateViewType.CONFIRM,
        FixOrderStatus.New or FixOrderStatus.Quoting or FixOrderStatus.InProcess or FixOrderStatus.PendingFill => LocateViewType.Locate,
        _ => LocateViewType.Default,
    }) { Value = AbsShares };
}

/// <summary>
/// One history row per short list id and status.
/// </summary>
public readonly record struct LocateHistoryItemId(string Id);

public record LocateHistoryItem(
    LocateHistoryItemId Id,
    string Symbol,
    LocateType Type,
    DateTime Time,
    FixOrderStatus Status,
    LocateQuantity LocateShares,
    LocateQuantity Filled,
    decimal? Price,
    string Description,
    string Text,
    long AccountId,
    long ShortListId)
{
    /// <summary>
    /// The price of the row: the price per share times the located (filled) shares, or the shares
    /// asked for while none are located, as the legacy history row.
    /// </summary>
    public decimal? Total => Price * (Filled.Quantity == 0 ? LocateShares.Quantity : Filled.Quantity);
}
