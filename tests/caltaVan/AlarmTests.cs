using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using caltaVan.Core;
using caltaVan.Context;
using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.UI.Enums;
using caltaVan.Core.Settings;
using caltaVan.Model;
using caltaVan.Services.Alarms;
using caltaVan.UI.Alarms;
using caltaVan.UI.Sounds;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.DataClient;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Notifications;
using RalvoLio.DataClient.Subscriptions;
using Alarms = global::caltaVan.AlarmManager;

using static DalmeTix.Tests.Locates.LocatorFlowTests;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVan;

// Price alarms: one fires once when the last price meets its condition and pops up; the list is
// saved to the user files folder and read back; the market data the start registers feeds each
// alarm's symbol; a fired alarm plays the alarm sound of its side.
[Collection(nameof(ConnectTestSettings))]
public class AlarmTests
{
    private sealed class Popups : Alarms.IAlarmPopupPresenter
    {
        public List<(AlarmSetupEntity Alarm, AlarmResult Result)> Shown { get; } = new();
        public void Show(AlarmSetupEntity alarm, AlarmResult result) => Shown.Add((alarm, result));
    }

    // The sound player's log lines: each sound file it is asked to play and finds missing.
    private sealed class PlayedSounds : TraceListener
    {
        public List<string> Missing { get; } = new();
        public override void Write(string message) { }
        public override void WriteLine(string message)
        {
            string[] line = message.Split((char)2);
            if (line is ["Sound", "PlaySoundFile", var text])
                lock (Missing) Missing.Add(text);
        }
    }

    [Fact]
    public void AlarmFiresOnceOnItsSideAndTheListRoundTrips()
    {
        var popups = new Popups();
        var manager = new Alarms.AlarmManager(popups);
        var low = new AlarmSetupEntity(Guid.NewGuid(), "AAPL", "alarmmanager", true, 100m, AlarmCondition.LessOrEqual) { ShowPopup = true };
        var high = new AlarmSetupEntity(Guid.NewGuid(), "MSFT", "charts", true, 200m, AlarmCondition.Greater) { ShowPopup = true };
        manager.Add(low);
        manager.Add(high);

        manager.OnQuote("AAPL", 101m, null, null);
        manager.OnQuote("MSFT", 200m, null, null);
        Assert.Empty(popups.Shown);
        manager.OnQuote("aapl", 100m, 105m, 99m);
        manager.OnQuote("AAPL", 98m, null, null);
        manager.OnQuote("MSFT", 200.5m, null, null);

        Assert.Equal(new[] { ("AAPL", 100m, AlarmTriggerType.Low), ("MSFT", 200.5m, AlarmTriggerType.High) },
            popups.Shown.Select(s => (s.Alarm.Symbol, s.Result.TriggerPrice, s.Result.AlarmType)));
        Assert.True(low.Triggered);
        Assert.Equal(100m, low.TriggeredPrice);
        Assert.Equal((AlarmRowState.TriggeredLow, AlarmRowState.TriggeredHigh), (new AlarmDataRow(low).State, new AlarmDataRow(high).State));

        var folder = new TempUserFiles();
        using (var service = new AlarmPersistenceService(manager, folder, new ImmediateUi()))
            service.Save();
        var restored = new Alarms.AlarmManager();
        using (var service = new AlarmPersistenceService(restored, folder, new ImmediateUi()))
            service.Load();

        Assert.Equal(manager.Select(a => (a.Id, a.Symbol, a.Source, a.Condition, a.AlarmPrice, a.Active, a.ShowPopup)),
            restored.Select(a => (a.Id, a.Symbol, a.Source, a.Condition, a.AlarmPrice, a.Active, a.ShowPopup)));
        Assert.False(restored[0].Triggered);
    }

    // A fired alarm stays quiet until armed again: Deactivate All then Activate All in the Alarm
    // Manager lets it fire once more.
    [Fact]
    public void AFiredAlarmArmedAgainInTheAlarmManagerFiresOnceMore()
    {
        var popups = new Popups();
        var manager = new Alarms.AlarmManager(popups);
        var marketData = ConnectTestSettings.DataClientServices().GetRequiredService<IMarketDataProvider>();
        using var window = new AlarmManagerViewModel(manager, marketData, new ImmediateUi(), new ComponentSettingsProvider().General);
        manager.Add(new AlarmSetupEntity(Guid.NewGuid(), "AAPL", "alarmmanager", true, 100m, AlarmCondition.Less) { ShowPopup = true });

        manager.OnQuote("AAPL", 99m, null, null);
        manager.OnQuote("AAPL", 98m, null, null);
        window.DeactivateAllCommand.Execute(null);
        window.ActivateAllCommand.Execute(null);
        manager.OnQuote("AAPL", 97m, null, null);

        Assert.Equal(new[] { 99m, 97m }, popups.Shown.Select(s => s.Result.TriggerPrice));
    }

    [Fact]
    public void AnAlarmsSymbolIsSubscribedWhileItHasAlarmsAndItsTradesFireTheAlarm()
    {
        var marketData = ConnectTestSettings.DataClientServices().GetRequiredService<IMarketDataProvider>();
        var popups = new Popups();
        var manager = new Alarms.AlarmManager(popups, marketData, new ImmediateUi());
        var alarm = new AlarmSetupEntity(Guid.NewGuid(), "AAPL", "alarmmanager", true, 100m, AlarmCondition.LessOrEqual) { ShowPopup = true };
        manager.Add(alarm);
        Assert.True(marketData.Level1Subscriptions.ContainsKey("AAPL"));

        Level1Data Traded(string symbol, double price)
        {
            var level1 = Level1DataTests.NewLevel1(symbol, []);
            level1.ProcessLimits(new Level1DataTests.Limits(0, 104, 99, 0, 0, 0, 0));
            if (price > 0)
                level1.ProcessTrade(new Level1DataTests.Trade(new TimeSpan(10, 0, 0), price, 100, 3, 0, 0));
            return level1;
        }
        marketData.PushL1Data(Traded("MSFT", 50));
        marketData.PushL1Data(Traded("AAPL", 0));
        Assert.Empty(popups.Shown);
        marketData.PushL1Data(Traded("AAPL", 99.5));

        Assert.Equal(99.5m, Assert.Single(popups.Shown).Result.TriggerPrice);
        Assert.Equal((104m, 99m), (alarm.DayHigh, alarm.DayLow));
        manager.Remove(alarm);
        Assert.False(marketData.Level1Subscriptions.ContainsKey("AAPL"));
    }

    [Fact]
    public async Task AnAlarmAddedAndArmedInTheAlarmManagerFiresOnTheDataServersTradesAndAgainOnItsEditedSymbol()
    {
        var marketData = ConnectTestSettings.DataClientServices().GetRequiredService<IMarketDataProvider>();
        var subscriptions = ServicesProvider.Services.GetRequiredService<SubscriptionManager>();
        var popups = new Popups();
        var manager = new Alarms.AlarmManager(popups, marketData, new ImmediateUi());
        using var window = new AlarmManagerViewModel(manager, marketData, new ImmediateUi(), new ComponentSettingsProvider().General);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using TcpClient server = await LogOn(subscriptions, listener);
            NetworkStream stream = server.GetStream();

            window.AddAlarmCommand.Execute(" aapl ");
            var row = Assert.Single(window.Rows);
            Assert.Same(row, window.SelectedRow);
            row.Active = true;   // no price yet: it cannot be armed
            Assert.False(row.Active);
            row.AlarmPrice = 100m;
            row.Active = true;
            Assert.Equal("AAPL", (await ReadMessage<ReqOrDelLevel1or2>(stream)).Symbol);
            await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "AAPL", Exchange = "NASDAQ" });
            await Write(stream, new Trade { symc = 7, price = 1_005_000, size = 100 });
            await WaitUntil(() => popups.Shown.Count == 1);

            // The edited alarm follows MSFT, and AAPL, alarmed no more, is dropped; the grid menu's
            // delete item names MSFT.
            var changed = new List<string>();
            window.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
            row.Symbol = "msft";
            Assert.Contains(nameof(window.DeleteRowHeader), changed);
            Assert.Equal("Delete Alarm for MSFT", window.DeleteRowHeader);
            Assert.Equal(new[] { "MSFT" }, marketData.Level1Subscriptions.Keys);
            Assert.Null(row.Last);   // not AAPL's last price under MSFT
            await Write(stream, new Symbol { SymbolCode = 8, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
            await Write(stream, new Trade { symc = 8, price = 1_010_000, size = 100 });
            await WaitUntil(() => popups.Shown.Count == 2);

            Assert.Equal(new[] { 100.5m, 101m }, popups.Shown.Select(s => s.Result.TriggerPrice));
            Assert.Equal(("MSFT", 101m), (row.Symbol, row.TriggeredPrice));
        }
        finally
        {
            subscriptions.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }

    // The Alarm Manager in the main form's window (its WpfComponent, never constructed here: it is
    // given the view model its handle makes) in link group A: a symbol typed into it adds an alarm,
    // a symbol another window of the group hands on only selects that symbol's alarm, as in the
    // shell. (The window's title, which a group's plain symbol also sets, needs Windows.)
    [Fact]
    public void InTheMainFormsWindowATypedSymbolAddsAnAlarmAndTheLinkGroupsSymbolOnlySelectsOne()
    {
        var manager = new Alarms.AlarmManager();
        var marketData = ConnectTestSettings.DataClientServices().GetRequiredService<IMarketDataProvider>();
        using var viewModel = new AlarmManagerViewModel(manager, marketData, new ImmediateUi(), new ComponentSettingsProvider().General);
        WpfComponent window = LinkGroupTests.Uninitialized<GenericWpfComponent>();
        window.DisableUpdateSymbolTitle = true;
        typeof(WpfComponent).GetProperty(nameof(WpfComponent.ViewModel))!.SetValue(window, viewModel);
        var (main, chart) = (LinkGroupTests.MainForm(), LinkGroupTests.Uninitialized<BaseForm>());
        window.GroupName = chart.GroupName = "A";

        LinkGroupTests.WithOpenForms([window, chart], () =>
        {
            window.OnSymbolChange("MSFT");
            window.OnSymbolChange("AAPL");
            main.OnContext(new SymbolContext("MSFT", GroupSymbolChangeStatus.NoChartsRequested, true), "A", chart);
            main.OnContext(new SymbolContext("IBM", GroupSymbolChangeStatus.NoChartsRequested, true), "A", chart);
        });

        Assert.Equal(new[] { "MSFT", "AAPL" }, manager.Select(a => a.Symbol));
        Assert.Equal("MSFT", viewModel.SelectedRow.Symbol);
    }

    [Fact]
    public void AFiredAlarmComesOutOfTheNotificationServiceAsAnAlarmNotification()
    {
        // The alarm list made from the data client's services (ConfigureAlarms, which registers it,
        // also names WPF views and cannot load here).
        var services = ConnectTestSettings.DataClientServices();
        var events = new List<INotificationEvent>();
        using var sub = services.GetRequiredService<INotificationService>().NotificationsObservable.Subscribe(events.Add);
        var manager = ActivatorUtilities.CreateInstance<Alarms.AlarmManager>(services);
        manager.Add(new AlarmSetupEntity(Guid.NewGuid(), "MSFT", "alarmmanager", true, 200m, AlarmCondition.Greater));

        manager.OnQuote("MSFT", 199m, null, null);
        manager.OnQuote("MSFT", 200.5m, null, null);

        var alarm = Assert.IsAssignableFrom<IAlarmEvent>(Assert.Single(events));
        Assert.Equal((EventTypeEnum.Alarm, AlarmEventKindEnum.High, "MSFT", 200m, "Last Price: 200.5"),
            (alarm.EventType, alarm.AlarmEventKind, alarm.Symbol, alarm.AlarmPrice, alarm.NotificationText));
    }

    // The WPF host's popup for a fired alarm (WpfAlarmPopupPresenter gives it an
    // AlarmTriggeredDialogModel, which holds a WPF brush and cannot be made here): its markup shows
    // the model's symbol, the limit hit in its side's colour, the alarm limit and the last price.
    [Fact]
    public void TheFiredAlarmsPopupShowsItsSymbolSideLimitAndLastPrice()
    {
        var dialog = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/Alarms/AlarmTriggeredDialog.xaml").Root!;
        var paths = dialog.Descendants().SelectMany(e => e.Attributes().Select(a => SourceMarkup.BindingPath(e, a.Name.LocalName))).OfType<string>().ToList();

        Assert.All(paths, path => Assert.NotNull(typeof(AlarmTriggeredDialogModel).GetProperty(path)));
        Assert.Equal(new[] { "AlarmLimit", "AlarmType", "AlarmTypeBrush", "LastPrice", "Symbol" }, paths.Distinct().Order());
    }

    // The sound player's constructor hears the notifications, then sets the wave device's volume
    // through winmm, which Linux lacks: it is run on a player taken unconstructed, up to that line.
    // No sound file ships with the tests, so the player logs each file it is asked to play as missing.
    [Fact]
    public async Task AnAlarmFiredOnTheDataServersTradePlaysTheAlarmSoundOfItsSide()
    {
        using var services = ConnectTestSettings.DataClientServices();
        var subscriptions = services.GetRequiredService<SubscriptionManager>();
        var sounds = (SoundPlayerProvider)RuntimeHelpers.GetUninitializedObject(typeof(SoundPlayerProvider));
        try
        {
            typeof(SoundPlayerProvider).GetConstructors().Single()
                .Invoke(sounds, [services.GetRequiredService<ISchedulerProvider>(), services.GetRequiredService<INotificationService>()]);
        }
        catch (TargetInvocationException winmm) when (winmm.InnerException is DllNotFoundException)
        {
        }
        (sounds.WatchlistHighAlarmSound, sounds.WatchlistLowAlarmSound) = ("beep-3.wav", "beep-8.wav");
        var manager = ActivatorUtilities.CreateInstance<Alarms.AlarmManager>(services);
        var played = new PlayedSounds();
        Trace.Listeners.Add(played);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using TcpClient server = await LogOn(subscriptions, listener);
            NetworkStream stream = server.GetStream();
            manager.Add(new AlarmSetupEntity(Guid.NewGuid(), "AAPL", "alarmmanager", true, 100m, AlarmCondition.LessOrEqual));
            manager.Add(new AlarmSetupEntity(Guid.NewGuid(), "MSFT", "alarmmanager", true, 200m, AlarmCondition.Greater));
            await Write(stream, new Symbol { SymbolCode = 7, SymbolTicker = "AAPL", Exchange = "NASDAQ" });
            await Write(stream, new Trade { symc = 7, price = 995_000, size = 100 });
            await WaitUntil(() => played.Missing.Count == 1);
            await Write(stream, new Symbol { SymbolCode = 8, SymbolTicker = "MSFT", Exchange = "NASDAQ" });
            await Write(stream, new Trade { symc = 8, price = 2_010_000, size = 100 });
            await WaitUntil(() => played.Missing.Count == 2);

            Assert.Equal(new[] { "beep-8.wav", "beep-3.wav" }.Select(f => "Cannot find " + Path.Combine(SoundSettingsControl.StockSoundDirectory, f)),
                played.Missing);
        }
        finally
        {
            Trace.Listeners.Remove(played);
            subscriptions.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }
}
