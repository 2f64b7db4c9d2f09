using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Notifications
{
    /// <summary>
    /// Two notifications are equal when they tell the same thing: the same kind, time and text,
    /// and for a market event the same kind of change, for an order the same order in the same
    /// state and fill, for a locate the same request in the same state.
    /// </summary>
    public sealed class NotificationEqualityComparer : IEqualityComparer<INotificationEvent>
    {
        public bool Equals(INotificationEvent x, INotificationEvent y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            if (x.EventType != y.EventType || x.EventTime != y.EventTime || x.NotificationText != y.NotificationText)
                return false;

            return (x, y) switch
            {
                (IMarketEvent a, IMarketEvent b) => a.MarketEventKind == b.MarketEventKind,
                (IOrderEvent a, IOrderEvent b) => Equals(a.OrderId, b.OrderId) && a.OrderStatus == b.OrderStatus
                                                  && a.Executed == b.Executed && a.Remaining == b.Remaining,
                (ILocateEvent a, ILocateEvent b) => a.Symbol == b.Symbol && a.OrderStatus == b.OrderStatus
                                                    && a.Shares == b.Shares && a.LocateShares == b.LocateShares,
                (IAlarmEvent a, IAlarmEvent b) => a.AlarmEventKind == b.AlarmEventKind && a.Symbol == b.Symbol
                                                  && a.AlarmPrice == b.AlarmPrice,
                _ => x.GetType() == y.GetType()
            };
        }

        public int GetHashCode(INotificationEvent obj) =>
            obj == null ? 0 : HashCode.Combine(obj.EventType, obj.EventTime, obj.NotificationText);
    }
}
