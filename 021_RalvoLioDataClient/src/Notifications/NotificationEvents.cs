using RalvoLio.DataClient.Orders;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Notifications
{
    /// <summary>
    /// Some windows name the kinds in other forms (LOCATE, OrderEvent); those share the value.
    /// </summary>
    public enum EventTypeEnum
    {
        Market,
        Order,
        Locate,
        Alarm,
        LOCATE = Locate,
        OrderEvent = Order
    }

    public enum MarketEventKindEnum
    {
        Open,
        Close,
        Closed = Close
    }

    public enum AlarmEventKindEnum
    {
        High,
        Low
    }

    /// <summary>
    /// One notification: what kind it is, its text and when it happened.
    /// </summary>
    public interface INotificationEvent
    {
        EventTypeEnum EventType { get; }
        string NotificationText { get; }
        DateTime EventTime { get; }
    }

    public interface IMarketEvent : INotificationEvent
    {
        MarketEventKindEnum MarketEventKind { get; }
    }

    public interface IAlarmEvent : INotificationEvent
    {
        AlarmEventKindEnum AlarmEventKind { get; }
        string Symbol { get; }
        decimal AlarmPrice { get; }
    }

    /// <summary>
    /// A locate request's new state; LocateShares are the shares asked for, Shares those located so far.
    /// </summary>
    public interface ILocateEvent : INotificationEvent
    {
        FixOrderStatus OrderStatus { get; }
        string Symbol { get; }
        long Shares { get; }
        long LocateShares { get; }
    }

    /// <summary>
    /// An order's new state: the shares ordered, executed and still open.
    /// </summary>
    public interface IOrderEvent : INotificationEvent
    {
        ClientOrderId OrderId { get; }
        FixOrderStatus OrderStatus { get; }
        string Symbol { get; }
        FixSide Side { get; }
        FixOrderType OrderType { get; }
        decimal Shares { get; }
        decimal Executed { get; }
        decimal Remaining { get; }
        decimal AvgPx { get; }
    }
}
