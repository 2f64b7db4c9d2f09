using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using caltaVan.UI.Notifications;
using CybeVio.ChartControl;
using CybeVio.Configuration;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Notifications;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.SessionManager;
using RalvoLio.DataClient.SignalR;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using Sessions;

using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.DataClient;

// The data client's notification service as the start registers it: what the toasts, the sounds
// and the locate window hear of orders, locates, price alarms and the market session. It sets the
// process-wide service provider and settings: runs alone.
[Collection(nameof(ConnectTestSettings))]
public class NotificationTests
{
    [Fact]
    public void Fills_and_rejects_of_the_accounts_feed_become_order_notifications()
    {
        var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var portfolio = services.GetRequiredService<PortfolioManager>();
        portfolio.ProcessAccount(new Account { AccountId = "ACC1" });
        portfolio.ProcessAccount(new Account { AccountId = "ACC2" });
        portfolio.ChangeCurrentAccount("ACC1");
        var feed = services.GetRequiredService<IAccountApiDataService>();
        var events = new List<INotificationEvent>();
        using var sub = services.GetRequiredService<INotificationService>().NotificationsObservable.Subscribe(events.Add);

        // A fill of another of the user's accounts (not in the order windows, no order sound) tells nothing.
        feed.Dispatch(new ExecutionReportDto { Account = "ACC2", UserOrderId = "Z9", Symbol = "MSFT", ExecType = FixExecutionReport.Fill, OrderQty = 100, CumQty = 100 });
        feed.Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = "A1", Symbol = "MSFT", ExecType = FixExecutionReport.New, OrderQty = 100 });
        feed.Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = "A1", Symbol = "MSFT", ExecType = FixExecutionReport.PartialFill, OrderQty = 100, CumQty = 40, LeavesQty = 60, AvgPx = 10.5m,
            EventTime = new DateTime(2026, 3, 10, 14, 30, 0, DateTimeKind.Utc) });
        feed.Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = "A0", Symbol = "MSFT", ExecType = FixExecutionReport.Fill, IsHistoric = true });
        feed.Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = "L1", Symbol = "SPY", ExecType = FixExecutionReport.Fill, IsLegOrder = true });
        feed.Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = "B2", Symbol = "AAPL", ExecType = FixExecutionReport.Rejected, Text = "No buying power" });

        Assert.Equal(2, events.Count);
        var partial = Assert.IsAssignableFrom<IOrderEvent>(events[0]);
        Assert.Equal(EventTypeEnum.Order, partial.EventType);
        Assert.Equal(FixOrderStatus.PartiallyFilled, partial.OrderStatus);
        // The toast's title (OrderNotificationToastViewModel, which holds a WPF image) reads the status so.
        Assert.Equal("Part. Filled", BaseUtils.EnumUtils.GetDescription(partial.OrderStatus));
        Assert.Equal("A1", partial.OrderId.Id);
        Assert.Equal(40m, partial.Executed);
        Assert.Equal(60m, partial.Remaining);
        // The report's UTC time is told in New York time (EDT), as the toast shows its clock.
        Assert.Equal(new DateTime(2026, 3, 10, 10, 30, 0), partial.EventTime);
        var rejected = Assert.IsAssignableFrom<IOrderEvent>(events[1]);
        Assert.Equal(FixOrderStatus.Rejected, rejected.OrderStatus);
        Assert.Equal("No buying power", rejected.NotificationText);

        // A fill names the symbol the ticket shows: a stock's symbol (BRK.B, traded as BRK/B), an
        // option's traded (OSI) symbol; the BRK.B ticket tells of its fill (TicketViewModel.OnOrderExecuted).
        feed.Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = "C3", Symbol = "BRK.B", TradedSymbol = "BRK/B", SecurityType = BaseUtils.Markets.SecurityType.CommonStock, OrderType = FixOrderType.Market, ExecType = FixExecutionReport.Fill, OrderQty = 10, CumQty = 10 });
        feed.Dispatch(new ExecutionReportDto { Account = "ACC1", UserOrderId = "D4", Symbol = "IBM", TradedSymbol = "IBM   260320C00150000", SecurityType = BaseUtils.Markets.SecurityType.Option, ExecType = FixExecutionReport.Fill, OrderQty = 1, CumQty = 1 });
        Assert.Equal(new[] { "BRK.B", "IBM   260320C00150000" }, events.Skip(2).Cast<IOrderEvent>().Select(e => e.Symbol));
        var ticket = caltaVanUI.TicketOrderTests.Ticket(services, 10, confirm: false);
        ticket.Symbol = "BRK.B";
        typeof(global::caltaVan.UI.Ticket.TicketViewModel).GetMethod("OnOrderExecuted", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(ticket, [events[2]]);
        Assert.Equal("Order: C3 Executed 10 BRK.B MKT", ticket.MsgPayload?.Message);
    }

    // A locate toast's text, from the toast's own builder: the toast holds a WPF image, so it is
    // taken unconstructed with the symbol its constructor sets.
    private static string ToastText(ILocateEvent locate)
    {
        var toast = LinkGroupTests.Uninitialized<LocateNotificationToastViewModel>();
        toast.Symbol = locate.Symbol;
        return (string)typeof(LocateNotificationToastViewModel).GetMethod("BuildDetailsText", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(toast, [locate]);
    }

    [Fact]
    public async Task Locate_replies_of_the_accounts_hub_become_locate_notifications_and_their_toasts()
    {
        using var hub = new LocalSignalRHub();
        ConnectTestSettings.Set("FeatureFlagsUrl", hub.Url);
        ConnectTestSettings.Set("AccountsUrl", hub.Url);
        var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton(new PortfolioManager()));
        var portfolio = services.GetRequiredService<PortfolioManager>();
        portfolio.ProcessAccount(new Account { AccountId = "ACC1", LegacyAccountId = 7 });
        portfolio.ChangeCurrentAccount("ACC1");
        var locates = services.GetRequiredService<INotificationService>().NotificationsObservable
            .Where(n => n.EventType == EventTypeEnum.Locate).Cast<ILocateEvent>()
            .Take(4).ToList().Timeout(TimeSpan.FromSeconds(10)).ToTask();

        using var accounts = new SRAccountsManager(services.GetRequiredService<SubscriptionManager>(), portfolio, hub.Url + "/accountsHub");
        await accounts.Connect().WaitAsync(TimeSpan.FromSeconds(10));
        DateTime before = BaseUtils.TimeConstants.ConvertToESTByOS(DateTime.UtcNow);
        // A list replay and another account's locate tell the user nothing; a partial fill, a fill,
        // a sale of located shares (filled, no shares) and a reject of the account's own locates do.
        await hub.Invoke("ReceiveLocateUpdate", """[{"Symbol":"GME","ShortListID":55,"AccountID":7,"Shares":200,"LocateStatus":50,"ActionType":"SELECT_ALL"}]""");
        await hub.Invoke("ReceiveLocateUpdate", """[{"Symbol":"AMC","ShortListID":56,"AccountID":8,"Shares":100,"LocateStatus":50,"ActionType":"QUOTE"}]""");
        await hub.Invoke("ReceiveLocateUpdate", """[{"Symbol":"GME","ShortListID":55,"AccountID":7,"Shares":200,"LocateShares":500,"LocateStatus":49,"ActionType":"QUOTE"}]""");
        await hub.Invoke("ReceiveLocateUpdate", """[{"Symbol":"GME","ShortListID":55,"AccountID":7,"Shares":500,"LocateShares":500,"LocateStatus":50,"ActionType":"QUOTE"}]""");
        await hub.Invoke("ReceiveLocateUpdate", """[{"Symbol":"AMC","ShortListID":58,"AccountID":7,"LocateShares":-300,"LocateStatus":50,"ActionType":"QUOTE"}]""");
        await hub.Invoke("ReceiveLocateUpdate", """[{"Symbol":"TSLA","ShortListID":57,"AccountID":7,"LocateShares":300,"LocateStatus":56,"ActionType":"QUOTE","Text":"No inventory"}]""");

        var replies = await locates;
        Assert.Equal(new[] { ("GME", FixOrderStatus.PartiallyFilled, 200L, 500L, ""), ("GME", FixOrderStatus.Filled, 500L, 500L, ""),
                ("AMC", FixOrderStatus.Filled, 0L, -300L, ""), ("TSLA", FixOrderStatus.Rejected, 0L, 300L, "No inventory") },
            replies.Select(e => (e.Symbol, e.OrderStatus, e.Shares, e.LocateShares, e.NotificationText)));
        Assert.Equal(new[] { "Located 200 of 500 GME shares.", "Located 500 GME shares.", "Sold 300 located AMC shares.", "TSLA, 300 shares." },
            replies.Select(ToastText));
        // Stamped in New York time, as the order toasts beside them are (not the machine's zone).
        Assert.All(replies, e => Assert.InRange(e.EventTime, before, BaseUtils.TimeConstants.ConvertToESTByOS(DateTime.UtcNow)));
    }

    [Fact]
    public async Task The_data_servers_clock_passing_the_open_and_the_close_gives_market_notifications()
    {
        var services = ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        var markets = services.GetRequiredService<INotificationService>().NotificationsObservable
            .Where(n => n.EventType == EventTypeEnum.Market).Cast<IMarketEvent>().Replay();
        using var connection = markets.Connect();
        var sessions = services.GetRequiredService<ISessionManagerService>();
        var preMarket = sessions.SessionTimeDataObservable
            .FirstAsync(t => t.Connected && t.CurrentSession == SessionType.PreSession).Timeout(TimeSpan.FromSeconds(10)).ToTask();
        // A new one-minute chart (last bar 10:59, 8 Dec), made after the charts' configuration that the
        // program's start runs (GlobalSettings put back after, for the other tests), takes the stream as both
        // chart hosts do (CybeVioWpfComponent / CybeVioWpfForm.OnSessionTimeUpdate, WinForms
        // controls, can't be built here).
        var settings = GlobalSettings.Settings;
        GlobalSettings.Settings = new Dictionary<GlobalParameter, object>(settings);
        ChartModel chart;
        try
        {
            ConfigureEnvironments.Configure();
            chart = Chart.ChartModelTests.ModelWithBars();
        }
        finally
        {
            GlobalSettings.Settings = settings;
        }
        using var chartWindow = sessions.ThrottledSessionTimeObservable.Subscribe(t => ((Chart.ChartModelTests.Surface)chart.Control).SessionTimeData = t);

        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using TcpClient server = await LogOn(manager, listener);
            NetworkStream stream = server.GetStream();
            var tuesday = new DateTime(2026, 3, 10);
            await Write(stream, new TimeEx { Ticks = tuesday.AddHours(9.5).AddSeconds(-2).Ticks });
            await preMarket;
            await Write(stream, new TimeEx { Ticks = tuesday.AddHours(9.5).Ticks });
            var open = await markets.FirstAsync().Timeout(TimeSpan.FromSeconds(10));
            await Write(stream, new TimeEx { Ticks = tuesday.AddHours(16).Ticks });
            var close = await markets.Skip(1).FirstAsync().Timeout(TimeSpan.FromSeconds(10));
            // The candle countdown counts down with each server second, not only at a session change,
            // and is drawn on the price axis without its location picked by hand.
            foreach (var (second, left) in new[] { (30, "00:30"), (45, "00:15") })
            {
                await Write(stream, new TimeEx { Ticks = new DateTime(2026, 12, 8, 10, 59, second).Ticks });
                await Locates.LocatorFlowTests.WaitUntil(() => Chart.ChartWindowTests.Draw(chart).Contains(left));
            }

            Assert.Equal((MarketEventKindEnum.Open, tuesday.AddHours(9.5)), (open.MarketEventKind, open.EventTime));
            Assert.Equal((MarketEventKindEnum.Close, tuesday.AddHours(16)), (close.MarketEventKind, close.EventTime));
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            manager.ResetServerTimeAndBufferPct();
            listener.Stop();
        }
    }

    // A data server's clock in seconds of its (Eastern) day is dated by the Eastern day, not the
    // user's: run in a time zone whose date now differs from New York's.
    [Fact]
    public async Task The_data_servers_seconds_of_day_fall_on_New_Yorks_date_wherever_the_user_is()
    {
        var services = ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        var sessions = services.GetRequiredService<ISessionManagerService>();
        string zone = Environment.GetEnvironmentVariable("TZ");
        DateTime newYork = BaseUtils.TimeConstants.ConvertToESTByOS(DateTime.UtcNow);
        Environment.SetEnvironmentVariable("TZ", newYork.Hour >= 6 ? "Pacific/Kiritimati" : "Etc/GMT+12");
        TimeZoneInfo.ClearCachedData();
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            Assert.NotEqual(newYork.Date, DateTime.Today);
            using TcpClient server = await LogOn(manager, listener);
            await Write(server.GetStream(), new Time { Seconds = 10 * 3600 });
            await Locates.LocatorFlowTests.WaitUntil(() => sessions.CalculateSessionTime().CurrentTime != DateTime.MinValue);

            Assert.Equal(newYork.Date.AddHours(10), sessions.CalculateSessionTime().CurrentTime);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
            manager.StandardQuotes?.Disconnect();
            manager.ResetServerTimeAndBufferPct();
            listener.Stop();
        }
    }
}
