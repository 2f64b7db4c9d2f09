/*
 * Wires the toast hosted service into the data client's services, with a recording UI service and
 * an inline synchronization context, and starts it. It then dispatches a rejected execution report
 * and counts the toasts. The account is registered with the portfolio and made current first,
 * matching the report's Account.
 */
using caltaVan.UI.Notifications;
using DalmeTix.Tests.caltaVanConnect;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Notifications;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;

namespace DalmeTix.Tests.caltaVan;

// The toast service started with the program shows the data client's notifications only when the
// classic window is told to (ToastNotifications.ShowInClassic); the toast window is WPF, so what it
// is handed is recorded.
[Collection(nameof(ConnectTestSettings))]
public class NotificationToastTests
{
    /// <summary>
    /// Stands in for the WPF toast window by keeping every notification it is asked to show, in
    /// order.
    /// </summary>
    private sealed class Toasts : INotificationUIService
    {
        public List<INotificationEvent> Shown { get; } = [];

        public void Show(INotificationEvent notification) => Shown.Add(notification);
    }

    /// <summary>
    /// Runs each posted callback at once on the caller's thread. Work the service posts through
    /// this registered context is therefore done before Dispatch returns, and the count can be
    /// checked without waiting.
    /// </summary>
    private sealed class Inline : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state) => callback(state);
    }

    [Theory]
    [InlineData("true", 1)]
    [InlineData("false", 0)]
    public async Task AnOrderRejectionBecomesAToastWhenTheClassicWindowShowsThem(string showInClassic, int toasts)
    {
        ConnectTestSettings.Set("ToastNotifications.ShowInClassic", showInClassic);
        var shown = new Toasts();
        var services = ConnectTestSettings.DataClientServices(add => add
            .AddSingleton<SynchronizationContext>(new Inline())
            .AddSingleton<INotificationUIService>(shown)
            .AddSingleton<INotificationPreferencesProvider, NotificationPreferencesProvider>()
            .AddHostedService<NotificationToastHostedService>()
            .AddSingleton(new PortfolioManager()));
        var portfolio = services.GetRequiredService<PortfolioManager>();
        portfolio.ProcessAccount(new Account { AccountId = "ACC1" });
        portfolio.ChangeCurrentAccount("ACC1");
        // Started by hand because the provider is not run inside a host; the report is dispatched
        // only after StartAsync completes.
        await services.GetServices<IHostedService>().OfType<NotificationToastHostedService>().Single().StartAsync(default);

        ((AccountApiDataService)services.GetRequiredService<IAccountApiDataService>()).Dispatch(
            new ExecutionReportDto { Account = "ACC1", UserOrderId = "B2", Symbol = "AAPL", ExecType = FixExecutionReport.Rejected, Text = "No buying power" });

        Assert.Equal(toasts, shown.Shown.Count);
        // With the setting off the list is empty and Assert.All passes with nothing to check. With
        // it on, the single toast carries the report's Text.
        Assert.All(shown.Shown, toast => Assert.Equal("No buying power", toast.NotificationText));
    }
}
