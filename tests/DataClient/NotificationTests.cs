using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Notifications;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

namespace DalmeTix.Tests.DataClient;

public class NotificationTests
{
    [Fact]
    public void Fills_and_rejects_of_the_accounts_feed_become_order_notifications()
    {
        var feed = new AccountApiDataService();
        using var service = new NotificationEventService(feed);
        var events = new List<INotificationEvent>();
        using var sub = service.NotificationsObservable.Subscribe(events.Add);

        feed.Dispatch(new ExecutionReportDto { UserOrderId = "A1", Symbol = "MSFT", ExecType = FixExecutionReport.New, OrderQty = 100 });
        feed.Dispatch(new ExecutionReportDto { UserOrderId = "A1", Symbol = "MSFT", ExecType = FixExecutionReport.PartialFill, OrderQty = 100, CumQty = 40, LeavesQty = 60, AvgPx = 10.5m });
        feed.Dispatch(new ExecutionReportDto { UserOrderId = "A0", Symbol = "MSFT", ExecType = FixExecutionReport.Fill, IsHistoric = true });
        feed.Dispatch(new ExecutionReportDto { UserOrderId = "L1", Symbol = "SPY", ExecType = FixExecutionReport.Fill, IsLegOrder = true });
        feed.Dispatch(new ExecutionReportDto { UserOrderId = "B2", Symbol = "AAPL", ExecType = FixExecutionReport.Rejected, Text = "No buying power" });

        Assert.Equal(2, events.Count);
        var partial = Assert.IsAssignableFrom<IOrderEvent>(events[0]);
        Assert.Equal(EventTypeEnum.Order, partial.EventType);
        Assert.Equal(FixOrderStatus.PartiallyFilled, partial.OrderStatus);
        Assert.Equal("A1", partial.OrderId.Id);
        Assert.Equal(40m, partial.Executed);
        Assert.Equal(60m, partial.Remaining);
        var rejected = Assert.IsAssignableFrom<IOrderEvent>(events[1]);
        Assert.Equal(FixOrderStatus.Rejected, rejected.OrderStatus);
        Assert.Equal("No buying power", rejected.NotificationText);
    }
}
