/*
 * Turns a locate event into a toast row. It copies the status, the trimmed symbol and both share
 * counts, and titles the row from the status through LocateUtils. The server's sentence goes into
 * Message, and DetailsText is composed separately from the structured fields. BuildDetailsText
 * chooses one of three formatters: a sale line for filled statuses with non-positive Shares, a
 * located line for other filled statuses, and a request line for every other status.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Components;
using caltaVan.UI.Locates;
using RalvoLio.DataClient.Notifications;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.Notifications
{
    /// <summary>
    /// Toast row for locate status notifications (text from server notification payload).
    /// </summary>
    public partial class LocateNotificationToastViewModel : NotificationToastViewModel
    {
        [ObservableProperty]
        private FixOrderStatus _orderStatus;

        [ObservableProperty]
        private string _symbol = string.Empty;

        [ObservableProperty]
        private long _shares;

        [ObservableProperty]
        private long _locateShares;

        public LocateNotificationToastViewModel(ILocateEvent notification)
            : base(notification)
        {
            OrderStatus = notification.OrderStatus;
            // The symbol is trimmed here because every formatter builds its text from this
            // property.
            Symbol = notification.Symbol?.Trim() ?? string.Empty;
            Shares = notification.Shares;
            LocateShares = notification.LocateShares;
            Icon = ComponentImages.LoadImageSource("Light.Locates");
            Title = LocateUtils.LocateStatusToString(notification.OrderStatus);
            // Whitespace-only server text is treated as absent and becomes empty.
            Message = string.IsNullOrWhiteSpace(notification.NotificationText)
                ? string.Empty
                : notification.NotificationText.Trim();
            // This must run after Symbol is assigned, since the formatters receive the trimmed
            // Symbol property rather than the raw event field.
            DetailsText = BuildDetailsText(notification);
        }

        /// <summary>
        /// Builds the detail text from structured locate fields (not the server notification sentence).
        /// </summary>
        private string BuildDetailsText(ILocateEvent notification)
        {
            // A filled or partially filled status with Shares zero or negative is read as a sale
            // of located shares.
            if (notification.OrderStatus is FixOrderStatus.Filled or FixOrderStatus.PartiallyFilled
                && notification.Shares <= 0)
            {
                // LocateShares is preferred, with a fallback to Shares, and the sign is dropped.
                // For example, LocateShares 0 and Shares -300 gives 300. If both are zero, sold is
                // 0 and FormatSale uses its wording without a count.
                long sold = notification.LocateShares != 0
                    ? Math.Abs(notification.LocateShares)
                    : Math.Abs(notification.Shares);
                return FormatSale(Symbol, sold);
            }

            // Filled cases that reach here have positive Shares, passed as the filled count, with
            // LocateShares as the requested count. Other statuses show LocateShares when it is
            // nonzero, otherwise Shares.
            return notification.OrderStatus is FixOrderStatus.Filled or FixOrderStatus.PartiallyFilled
                ? FormatLocated(Symbol, notification.Shares, notification.LocateShares)
                : FormatRequest(Symbol, notification.LocateShares != 0 ? notification.LocateShares : notification.Shares);
        }

        private static string FormatLocated(string symbol, long filled, long requested)
        {
            string sharesLabel = string.IsNullOrEmpty(symbol) ? "shares" : symbol + " shares";
            // The "of" wording appears only when both counts are positive and differ. Filled 200
            // and requested 500 for ABC gives "Located 200 of 500 ABC shares.", with group
            // separators from the current culture.
            if (requested > 0 && filled > 0 && requested != filled)
            {
                return $"Located {filled:N0} of {requested:N0} {sharesLabel}.";
            }

            // Otherwise the filled count is preferred, then the requested count. If neither is
            // positive, the bare symbol is returned, which may be empty.
            long amount = filled > 0 ? filled : requested;
            return amount > 0 ? $"Located {amount:N0} {sharesLabel}." : symbol;
        }

        private static string FormatSale(string symbol, long sold)
        {
            // A sold count of zero produces the wording without a number.
            if (sold <= 0)
            {
                return string.IsNullOrEmpty(symbol)
                    ? "Sold located shares."
                    : "Sold located " + symbol + " shares.";
            }

            return string.IsNullOrEmpty(symbol)
                ? $"Sold {sold:N0} located shares."
                : $"Sold {sold:N0} located {symbol} shares.";
        }

        private static string FormatRequest(string symbol, long quantity)
        {
            // The sign is dropped, so -1000 for XYZ gives "XYZ, 1,000 shares.". With no symbol and
            // a zero amount, the result is empty.
            long amount = Math.Abs(quantity);
            if (string.IsNullOrEmpty(symbol))
            {
                return amount > 0 ? $"{amount:N0} shares." : string.Empty;
            }

            return amount > 0 ? $"{symbol}, {amount:N0} shares." : symbol;
        }
    }
}
