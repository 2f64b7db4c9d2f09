/*
 * Extends the base toast for order events by adding status, symbol, side and order type, using the
 * trade icon, and replacing the title with the order status description. Side and order type are
 * kept only when they hold a real value, and fill statuses drop the event message. DetailsText
 * summarises the order from the values set before it.
 */
namespace caltaVan.UI.Notifications
{
    using BaseUtils;
    using CommunityToolkit.Mvvm.ComponentModel;
    using caltaVan.Components;
    using RalvoLio.DataClient.Notifications;
    using RalvoLio.FixAPI.Enums;

    public partial class OrderNotificationToastViewModel : NotificationToastViewModel
    {
        [ObservableProperty]
        private FixOrderStatus _orderStatus;

        [ObservableProperty]
        private string _symbol = string.Empty;

        [ObservableProperty]
        private string _sideText = string.Empty;

        [ObservableProperty]
        private string _orderTypeText = string.Empty;

        public OrderNotificationToastViewModel(IOrderEvent notification)
            : base(notification)
        {
            OrderStatus = notification.OrderStatus;
            Symbol = notification.Symbol ?? string.Empty;
            Icon = ComponentImages.LoadImageSource("Light.Trade");
            // Overrides the title that the base constructor set from the event type.
            Title = notification.OrderStatus.GetDescription();

            if (notification.Side is not FixSide.Unknown and not FixSide.None)
                SideText = notification.Side.GetDescription();

            if (notification.OrderType is not FixOrderType.Undefined and not FixOrderType.None)
                OrderTypeText = notification.OrderType.GetDescription();

            // Filled and partially filled toasts show only the details line, not the event text.
            if (notification.OrderStatus is FixOrderStatus.Filled or FixOrderStatus.PartiallyFilled)
                Message = string.Empty;

            // Must run last, because BuildDetailsText reads Symbol, SideText and OrderTypeText,
            // which are set above.
            DetailsText = BuildDetailsText(notification);
        }

        private string BuildDetailsText(IOrderEvent notification)
        {
            // Without a symbol no details line is shown, even when the side or type is known.
            if (string.IsNullOrWhiteSpace(Symbol))
                return string.Empty;

            string sidePrefix = string.IsNullOrEmpty(SideText) ? string.Empty : $"{SideText} ";
            string orderTypePrefix = string.IsNullOrEmpty(OrderTypeText) ? string.Empty : $"{OrderTypeText} ";
            // With neither side nor type this reads "Order"; example: Buy Limit, 100 shares of X,
            // 40 left gives "Buy LMT order for 100 X shares, 40 remaining."
            string orderType = sidePrefix.Length == 0 && orderTypePrefix.Length == 0 ? "Order" : $"{sidePrefix}{orderTypePrefix}order";
            // The 0.#### format prints up to four decimals without trailing zeros, so 100.50 shows
            // as 100.5 and 100 as 100.
            return $"{orderType} for {notification.Shares:0.####} {Symbol} shares, {notification.Remaining:0.####} remaining.";
        }
    }
}
