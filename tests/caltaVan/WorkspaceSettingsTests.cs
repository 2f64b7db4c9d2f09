using System.Reflection;
using caltaVan;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.TimeAndSales;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Subscriptions;

namespace DalmeTix.Tests.caltaVan;

// A window's settings as the workspace keeps them: written to the session file by the store and
// read back into a new settings tree at the next start.
public class WorkspaceSettingsTests
{
    // The WPF shell's own window comes back with its settings; a window of the main form open as
    // the session closes (a Time & Sales opened through the instance provider, given the scope its
    // constructor makes from the program's services, the shell's store among them) is not in the
    // shell's file: it comes back from the main form's layout only, so once.
    [Fact]
    public void WindowSettingsAreSavedAndRestored()
    {
        var folder = new TempUserFiles();
        var window = new ComponentInstanceId(ComponentId.FromFormType(FormTypeEnum.LevelIIForm), Guid.NewGuid());
        var saved = new ComponentSettingsProvider();
        var settings = saved.SettingsFor(window);
        settings.Set(SettingsKeys.Symbol, "MSFT");
        settings.Set(SettingsKeys.Zoom, 1.25);
        settings.Child(SettingsKeys.Columns).Child("Price").Set("Width", 80);
        saved.Shell.Set(SettingsKeys.WindowState, "Maximized");
        WpfComponent mainFormWindow = LinkGroupTests.Uninitialized<GenericWpfComponent>();
        typeof(WpfComponent).GetField("_serviceScope", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(mainFormWindow,
            new ServiceCollection().AddSingleton<IComponentSettingsProvider>(saved).AddScoped<ComponentSettingsBinder>().BuildServiceProvider().CreateScope());
        var definitions = new ComponentDefinitionProvider([new SimpleComponentRegistry([new ComponentDefinition(ComponentId.FromFormType(FormTypeEnum.TimeSalesForm),
            new DelegateComponentFactory(() => mainFormWindow), new ComponentOptions { FormType = FormTypeEnum.TimeSalesForm, Aliases = ["Time Sale"] })])]);
        new ComponentInstanceProvider(definitions).Create("Time Sale", new ComponentActivationRequest());
        mainFormWindow.ServiceProvider.GetRequiredService<ComponentSettingsBinder>().Node!.Set(SettingsKeys.Symbol, "AAPL");
        new WorkspaceSettingsStore(saved, folder).Save();

        var restored = new ComponentSettingsProvider();
        var store = new WorkspaceSettingsStore(restored, folder);
        store.Load();

        Assert.True(File.Exists(store.SessionFilePath));
        var (id, instanceId, node) = Assert.Single(restored.EnumerateInstances());
        Assert.Equal(window, new ComponentInstanceId(id, instanceId));
        Assert.Equal("MSFT", node.ValueOf<string>(SettingsKeys.Symbol));
        Assert.Equal(1.25, node.ValueOf<double>(SettingsKeys.Zoom));
        Assert.Equal(80, node.Child(SettingsKeys.Columns).Child("Price").ValueOf<int>("Width"));
        Assert.Equal("Maximized", restored.Shell.ValueOf<string>(SettingsKeys.WindowState));
    }

    [Fact]
    public void BrokenLayoutFileLeavesTheCurrentSettingsAndClosedWindowsDropTheirs()
    {
        var folder = new TempUserFiles();
        var provider = new ComponentSettingsProvider();
        var window = new ComponentInstanceId(ComponentId.FromName("Charts"), Guid.NewGuid());
        provider.SettingsFor(window).Set(SettingsKeys.Symbol, "AAPL");
        var store = new WorkspaceSettingsStore(provider, folder);
        File.WriteAllText(store.SessionFilePath, "{ \"instances\": ");

        Assert.ThrowsAny<Newtonsoft.Json.JsonException>(() => store.Load());
        Assert.Equal("AAPL", provider.SettingsFor(window).ValueOf<string>(SettingsKeys.Symbol));

        provider.Remove(window);
        Assert.Empty(provider.EnumerateInstances());
    }

    // A Time & Sales window's list filters (its settings view) come back with the saved workspace.
    [Fact]
    public void TimeAndSalesFiltersAreSavedAndRestored()
    {
        var folder = new TempUserFiles();
        var window = new ComponentInstanceId(ComponentId.FromName("TimeAndSales"), Guid.NewGuid());
        var market = OrderRecapTests.Fake<IMarketDataProvider>.Of((_, _) => null);
        var saved = new ComponentSettingsProvider();
        var timeAndSales = new NewTimeAndSales(market, new ImmediateUi(), saved.SettingsFor(window));
        timeAndSales.TimeSalesVm.TicketSettingsVm.MinSharesDisplayTimeAndSales = 500;
        timeAndSales.TimeSalesVm.TicketSettingsVm.ShowBestBidAskTimeAndSales = true;
        // As both hosts do before the layout is written.
        (timeAndSales as IComponentSettingsSnapshot)?.SnapshotSettings();
        new WorkspaceSettingsStore(saved, folder).Save();

        var restored = new ComponentSettingsProvider();
        new WorkspaceSettingsStore(restored, folder).Load();
        var reopened = new NewTimeAndSales(market, new ImmediateUi(), restored.SettingsFor(window)).TimeSalesVm.TicketSettingsVm;

        Assert.Equal((500, true), (reopened.MinSharesDisplayTimeAndSales, reopened.ShowBestBidAskTimeAndSales));
    }
}
