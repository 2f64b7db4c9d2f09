/*
 * Extension methods that map locate availability DTOs, short-locate proxies and short-quote
 * responses into the locate inventory, watchlist, pending and history view items, and answer small
 * questions about them such as account ownership and completeness. Most are plain mappings;
 * ToLocateWatchListItem for quote responses also logs date conversion failures, and
 * AreLocatesRequired reads configuration.
 */
using System;
using BaseUtils;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.ShortLocates;
using RalvoLio.DataClient.Utilities;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.Locator;

using Logging = BaseUtils.Logging;

internal static class LocatorTypeExtensions {
    public static LocateInventoryItem ToLocateInventoryItem(this LocatesAvailabilityDTO dto) {
        ArgumentNullException.ThrowIfNull(dto);

        // SaleReady needs both a sellable item and at least 100 available shares; 99 sellable
        // shares still show as Default.
        Models.Locates.Enums.LocateViewType LocateInventoryItemToLocateViewType(bool isSellable, int available) {
            if (!isSellable || available < 100)
                return Models.Locates.Enums.LocateViewType.Default;
            return Models.Locates.Enums.LocateViewType.SaleReady;
        }

        return new(
            new LocateInventoryItemId(
                new LocateInstrument(dto.Symbol),
                dto.Type
            ),
            new LocateAccount(
                dto.Account,
                dto.LegacyAccountId
            ),
            new LocateQuantity(dto.Available),
            new LocateQuantity(dto.Unavailable),
            new LocateQuantity(dto.Used),
            new LocateQuantity(dto.ToBeSold),
            new LocateQuantity(dto.Sold),
            0.0m,
            dto.IsSellable,
            new(LocateInventoryItemToLocateViewType(dto.IsSellable, dto.Available)) {
                Value = (int)(Math.Truncate((double)dto.Available / 100) * 100)
            }
        );
    }

    public static LocateWatchListItem ToLocateWatchlistItem(this ShortLocateProxy sl) {
        ArgumentNullException.ThrowIfNull(sl);

        // Only InProcess keeps the Default view; every other status, including filled or accepted
        // ones, is shown as Denied.
        LocateViewType currentLocateStatus = sl.LocateStatus == FixOrderStatus.InProcess ? LocateViewType.Default : LocateViewType.Denied;

        return new(
            new LocateWatchListItemId(sl.Symbol),
            sl.LocatePrice is not 0 ? (decimal)sl.LocatePrice : null,
            sl.UpdatedDateDT,
            null,
            null,
            new LocateStatusInfo(currentLocateStatus) { Value = Math.Max(Math.Abs(sl.LocateShares), 100) }
        );
    }

    public static LocateWatchListItem ToLocateWatchListItem(this ClientShortQuoteResponse sr) {
        ArgumentNullException.ThrowIfNull(sr);
        
        // Stays DateTime.MinValue if the epoch conversion or zone lookup throws; the exception is
        // logged and the item is still built.
        DateTime updatedDate = DateTime.MinValue;
        try {
            updatedDate = sr.UpdatedDate.ToDateTimeFromEpoch();
            // Shifts the converted time by the Eastern zone's UTC offset at that moment, so an
            // offset of -5 hours adds 5 hours.
            updatedDate = updatedDate.Subtract(TimeZoneInfoExtensions.EstTimeZoneInfo.GetUtcOffset(updatedDate));
        }
        catch (Exception e) {
            Logging.LogException(e);
        }

        return new(
            new LocateWatchListItemId(sr.Symbol),
            (decimal)sr.LocatePrice,
            updatedDate,
            null,
            null,
            new LocateStatusInfo(LocateViewType.Denied) { Value = 100 }
        );
    }

    public static LocatePendingItem ToLocatePendingItem(this ShortLocateProxy sl) {
        ArgumentNullException.ThrowIfNull(sl);

        // A negative share count marks an ask even when ActionType says otherwise.
        var isAsk = sl.LocateShares < 0 || sl.ActionType == ShortLocateActionTypeEnum.Ask;

        return new(
            new LocatePendingItemId(sl.ShortListID),
            sl.Symbol,
            sl.LocateType,
            (decimal)sl.LocatePrice,
            sl.LocateShares,
            sl.Shares,
            sl.ValidateDateTime(),
            sl.LocateStatus,
            isAsk,
            sl.BranchID,
            sl.RequestID,
            sl.QuoteReqID,
            sl.FirmID
        );
    }

    public static LocateHistoryItemId ToLocateHistoryItemId(this ShortLocateProxy sl) {
        // A trade correction whose filled Shares are nonzero and differ from LocateShares is keyed
        // as Accepted: ShortListID 42 with Shares 300 and LocateShares 500 gives "42_Accepted",
        // while equal counts give "42_TradeCorrect". Different statuses of one ShortListID
        // therefore yield separate history ids.
        var locateStatus = sl.LocateStatus == FixOrderStatus.TradeCorrect && sl.Shares != 0 && sl.Shares != sl.LocateShares
            ? FixOrderStatus.Accepted
            : sl.LocateStatus;

        return new($"{sl.ShortListID}_{locateStatus}");
    }

    public static LocateHistoryItem ToLocateHistoryItem(this ShortLocateProxy sl) {
        return new(
            sl.ToLocateHistoryItemId(),
            sl.Symbol,
            sl.LocateType,
            sl.ValidateDateTime(),
            sl.LocateStatus,
            new LocateQuantity(sl.LocateShares),
            new LocateQuantity(sl.Shares),
            (decimal)sl.LocatePrice,
            string.Empty,
            sl.Text,
            sl.AccountID,
            sl.ShortListID
        );
    }

    /// <summary>
    /// Accepted, CalculatedAccepted and Filled become OwnBorrow for buys but Removed for sells;
    /// Expired and HealthSystemRemove are always Removed; anything else is Default.
    /// </summary>
    public static LocateViewType ToLocateViewType(this FixOrderStatus locateStatus, bool isSell) {
        return locateStatus switch {
            FixOrderStatus.Accepted or FixOrderStatus.CalculatedAccepted or FixOrderStatus.Filled 
                => isSell ? LocateViewType.Removed : LocateViewType.OwnBorrow,
            FixOrderStatus.Expired or FixOrderStatus.HealthSystemRemove 
                => LocateViewType.Removed,
            _ 
                => LocateViewType.Default
        };
    }

    public static bool IsForCurrentAccount(this LocatesAvailabilityDTO dto, IPortfolioAccountProvider accountProvider) {
        ArgumentNullException.ThrowIfNull(dto);
        ArgumentNullException.ThrowIfNull(accountProvider);
        
        // With no current account the right side is null and the comparison is false.
        return (long)dto.LegacyAccountId == accountProvider.CurrentAccount?.InternalAccountId;
    }

    public static bool IsForCurrentAccount(this ShortLocateProxy sl, IPortfolioAccountProvider accountProvider) {
        ArgumentNullException.ThrowIfNull(sl);
        ArgumentNullException.ThrowIfNull(accountProvider);
        
        return sl.AccountID == accountProvider.CurrentAccount?.InternalAccountId;
    }

    public static bool IsComplete(this LocatesAvailabilityDTO dto) {
        ArgumentNullException.ThrowIfNull(dto);
        
        // Complete means nothing is left either available or unavailable; used or sold quantities
        // are not considered.
        return dto.Available == 0 && dto.Unavailable == 0;
    }
    
    /// <summary>
    /// The Locates.ByPassAccountCheck setting forces true for every account, including null;
    /// otherwise only an account with CheckShortList set requires locates.
    /// </summary>
    public static bool AreLocatesRequired(this IPortfolioAccount account) => 
        ConfigUtils.GetConfigBoolean("Locates.ByPassAccountCheck") || account?.CheckShortList == true;
}
