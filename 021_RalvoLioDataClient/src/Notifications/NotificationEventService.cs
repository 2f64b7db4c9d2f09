using System.Reactive.Linq;
using System.Reactive.Subjects;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Orders;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Notifications
{
    /// <summary>
    /// Turns the execution reports of the accounts feed into order notifications: a fill, a
    /// partial fill or a reject of an order placed by the user. Reports replayed from history and
    /// reports of single legs tell nothing new and are left out, as for the order sounds.
    /// </summary>
    public sealed class NotificationEventService : INotificationService, IDisposable
    {
        private readonly Subject<INotificationEvent> _notifications = new();
        private readonly IDisposable _reportSubscription;

        public NotificationEventService(IAccountApiDataService accountApiDataService)
        {
            ArgumentNullException.ThrowIfNull(accountApiDataService);
            _reportSubscription = accountApiDataService.MessageStreamFor<ExecutionReportDto>().Subscribe(OnReport);
        }

        public IObservable<INotificationEvent> NotificationsObservable => _notifications.AsObservable();

        private void OnReport(ExecutionReportDto report)
        {
            if (report.IsHistoric || report.IsLegOrder)
                return;

            FixOrderStatus? status = report.ExecType switch
            {
                FixExecutionReport.Fill => FixOrderStatus.Filled,
                FixExecutionReport.PartialFill => FixOrderStatus.PartiallyFilled,
                FixExecutionReport.Rejected => FixOrderStatus.Rejected,
                _ => null
            };
            if (status == null)
                return;

            _notifications.OnNext(new OrderEvent(
                new ClientOrderId(report.UserOrderId),
                status.Value,
                report.TradedSymbol ?? report.Symbol,
                report.Side,
                report.OrderType,
                report.OrderQty,
                report.CumQty,
                report.LeavesQty,
                report.AvgPx,
                report.Text ?? string.Empty,
                report.EventTime));
        }

        public void Dispose()
        {
            _reportSubscription.Dispose();
            _notifications.Dispose();
        }

        private sealed record OrderEvent(
            ClientOrderId OrderId,
            FixOrderStatus OrderStatus,
            string Symbol,
            FixSide Side,
            FixOrderType OrderType,
            decimal Shares,
            decimal Executed,
            decimal Remaining,
            decimal AvgPx,
            string NotificationText,
            DateTime EventTime) : IOrderEvent
        {
            public EventTypeEnum EventType => EventTypeEnum.Order;
        }
    }
}
