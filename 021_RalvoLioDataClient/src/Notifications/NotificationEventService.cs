using BaseUtils;
using BaseUtils.Markets;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.SessionManager;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using Sessions;

namespace RalvoLio.DataClient.Notifications
{
    /// <summary>
    /// Turns the execution reports of the accounts feed into order notifications: a fill, a
    /// partial fill or a reject of an order of the current account. Reports of other accounts and
    /// FX crosses, reports replayed from history and reports of single legs are left out, as for
    /// the order sounds (OrderDispatcher); the report's time (UTC) is told in New York time, as
    /// the order windows show it.
    /// The locate service's notifications become locate notifications, the session calendar's
    /// change from pre-market to the regular session (and from it to post-market) a market open
    /// (close), and the price alarm list hands each alarm that fires to <see cref="RaiseAlarm"/>.
    /// </summary>
    public sealed class NotificationEventService : INotificationService, IDisposable
    {
        private readonly Subject<INotificationEvent> _notifications = new();
        private readonly CompositeDisposable _subscriptions;
        private readonly IPortfolioAccountProvider _portfolioAccountProvider;
        private SessionType? _session;

        public NotificationEventService(IAccountApiDataService accountApiDataService, ILocateDataProvider locateDataProvider,
            ISessionManagerService sessionManagerService, IPortfolioAccountProvider portfolioAccountProvider)
        {
            ArgumentNullException.ThrowIfNull(accountApiDataService);
            ArgumentNullException.ThrowIfNull(locateDataProvider);
            ArgumentNullException.ThrowIfNull(sessionManagerService);
            _portfolioAccountProvider = portfolioAccountProvider ?? throw new ArgumentNullException(nameof(portfolioAccountProvider));
            _subscriptions = new CompositeDisposable(
                accountApiDataService.MessageStreamFor<ExecutionReportDto>().Subscribe(OnReport),
                locateDataProvider.Notifications.Subscribe(n => Raise(new LocateEvent(
                    n.locateStatus, n.symbol, n.shares, n.locateShares, n.message, DateTime.UtcNow.ToEasternTime()))),
                sessionManagerService.SessionTimeDataObservable.Where(data => data.Connected).Subscribe(OnSession));
        }

        public IObservable<INotificationEvent> NotificationsObservable => _notifications.AsObservable();

        /// <summary>
        /// A price alarm fired: High when the price rose to its level, Low when it fell to it.
        /// </summary>
        public void RaiseAlarm(AlarmEventKindEnum kind, string symbol, decimal alarmPrice, string text, DateTime time) =>
            Raise(new AlarmEvent(kind, symbol, alarmPrice, text, time));

        /// <summary>
        /// The feeds call from their own threads; one notification goes out at a time.
        /// </summary>
        private void Raise(INotificationEvent notification)
        {
            lock (_notifications)
                _notifications.OnNext(notification);
        }

        /// <summary>
        /// Only a change seen between two connected updates counts, never the first update, so
        /// starting in the middle of a session tells nothing.
        /// </summary>
        private void OnSession(SessionTimeData data)
        {
            MarketEventKindEnum? kind = (_session, data.CurrentSession) switch
            {
                (SessionType.PreSession, SessionType.SessionStart) => MarketEventKindEnum.Open,
                (SessionType.SessionStart, SessionType.PostSessionStart) => MarketEventKindEnum.Close,
                _ => null
            };
            _session = data.CurrentSession;
            if (kind != null)
                Raise(new MarketEvent(kind.Value,
                    kind == MarketEventKindEnum.Open ? "The regular session has opened." : "The regular session has closed.",
                    data.CurrentTime));
        }

        private void OnReport(ExecutionReportDto report)
        {
            if (!_portfolioAccountProvider.IsForCurrentAccount(report) || report.SecurityType == SecurityType.FxCross
                || report.IsHistoric || report.IsLegOrder)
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

            Raise(new OrderEvent(
                new ClientOrderId(report.UserOrderId),
                status.Value,
                report.SecurityType.IsOption() ? report.TradedSymbol ?? report.Symbol : report.Symbol,
                report.Side,
                report.OrderType,
                report.OrderQty,
                report.CumQty,
                report.LeavesQty,
                report.AvgPx,
                report.Text ?? string.Empty,
                report.EventTime.ToEasternTime()));
        }

        public void Dispose()
        {
            _subscriptions.Dispose();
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

        private sealed record LocateEvent(
            FixOrderStatus OrderStatus,
            string Symbol,
            long Shares,
            long LocateShares,
            string NotificationText,
            DateTime EventTime) : ILocateEvent
        {
            public EventTypeEnum EventType => EventTypeEnum.Locate;
        }

        private sealed record MarketEvent(MarketEventKindEnum MarketEventKind, string NotificationText, DateTime EventTime) : IMarketEvent
        {
            public EventTypeEnum EventType => EventTypeEnum.Market;
        }

        private sealed record AlarmEvent(
            AlarmEventKindEnum AlarmEventKind,
            string Symbol,
            decimal AlarmPrice,
            string NotificationText,
            DateTime EventTime) : IAlarmEvent
        {
            public EventTypeEnum EventType => EventTypeEnum.Alarm;
        }
    }
}
