using System.Reflection;
using caltaVan.Components;
using caltaVan.Core.Component;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.OrdersPositions;
using caltaVan.UI.OrdersPositions.NewUserControls;
using caltaVan.UI.PortfolioWatch.Services;
using caltaVan.UI.PortfolioWatch.ViewModels;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.ViewModels;
using DalmeTix.Tests.caltaVan;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.PortfolioWatch;

// The windows of the toolbar's "Portfolio" drop-down (UI/OrdersPositions), each hosting one of
// Portfolio Watch's panes on the portfolio's current account. No WinForms control can be made here
// (Control's static constructor calls user32): the toolbar's keys are resolved to the definitions
// that make the windows, and a grid control's pane is driven as the control makes it.
[Collection(nameof(ConnectTestSettings))]
public class PortfolioWindowsTests
{
    [Fact]
    public void Each_portfolio_item_resolves_to_the_definition_of_its_window()
    {
        // The registry ConfigureTraderCommon hands the definition provider, asked as the toolbar's
        // tool asks (BaseMain.OpenNewWindow of the resolved key).
        var definitions = new ComponentDefinitionProvider([new PortfolioWindowsRegistry()]);
        var items = ComponentRegistrations.GetRegistrations().First(e => e.Key == "Portfolio").Items;

        var kinds = items.ToDictionary(i => i.Key, i => definitions.GetComponent(WpfShellRibbonKeys.Resolve(i.Key))?.ComponentOptions.FormType);

        Assert.Equal(new Dictionary<string, FormTypeEnum?>
        {
            ["OpenOrders"] = FormTypeEnum.OpenOrdersForm, ["OpenPositions"] = FormTypeEnum.OpenPositionsForm,
            ["OpenPairedPositions"] = FormTypeEnum.OpenPositionsForm, ["ClosedPositions"] = FormTypeEnum.ClosedPositionsForm,
            ["OrderHistory"] = FormTypeEnum.OrderHistoryForm, ["TradeAggregator"] = FormTypeEnum.TradeAggregatorForm,
        }, kinds);
        Assert.NotSame(definitions.GetComponent("OpenPositions"), definitions.GetComponent("OpenPairedPositions"));
    }

    [Fact]
    public void A_windows_settings_open_its_grids_column_chooser_and_a_column_unticked_there_is_saved_with_the_window()
    {
        // The grid's view shows its column chooser while the pane's IsColumnChooserOpen is set (and
        // clears it when closed); each column's Visible follows its column definition both ways.
        var view = SourceMarkup.Read("012_caltaVan/src/caltaVan/UI/PortfolioWatch/Views/WatchGridView.xaml").Descendants().ToList();
        var (tree, column) = (view.Single(e => e.Name.LocalName == "TreeListView"), view.Single(e => e.Name.LocalName == "GridColumn"));
        Assert.Equal(("IsColumnChooserOpen", "Visible"), (SourceMarkup.BindingPath(tree, "IsColumnChooserVisible"), SourceMarkup.BindingPath(column, "Visible")));
        Assert.All(new[] { tree.Attribute("IsColumnChooserVisible")!, column.Attribute("Visible")! }, a => Assert.Contains("Mode=TwoWay", a.Value));

        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton<IUIThreadScheduler>(new ImmediateUi()));
        // The Open Positions window's grid as its control makes it; the window's Settings button
        // (OnShowWindowSettings, the control's OpenPreferences) runs the pane's column editing.
        using var grid = NewOpenPositionsUserControl.Positions(PositionsPaneKind.Open);
        grid.EditColumns();
        Assert.True(grid.Pane.IsColumnChooserOpen);

        // The Bid column switched off is saved with the window and comes back so in a window restored
        // from it; ticked again in that restored window, it is saved with it too.
        PortfolioPane<PositionsPaneViewModel> SavedAndReopened(PortfolioPane<PositionsPaneViewModel> window, bool visible)
        {
            window.Pane.ColumnDefinition.Columns.Single(c => c.Binding == "MarketData.Bid").Visible = visible;
            var settings = new Settings(FormTypeEnum.OpenPositionsForm, false);
            window.SaveSettings(settings);
            var reopened = NewOpenPositionsUserControl.Positions(PositionsPaneKind.Open);
            reopened.ApplySettings(settings);
            Assert.Equal(visible, reopened.Pane.ColumnDefinition.Columns.Single(c => c.Binding == "MarketData.Bid").Visible);
            return reopened;
        }
        using var reopened = SavedAndReopened(grid, false);
        using var again = SavedAndReopened(reopened, true);
    }

    // An Open Positions window, paired or not, as its constructors make it (they need user32): its
    // grid control showing the open (or paired) pane.
    private static OpenPositionsForm PositionsWindow(bool isPaired)
    {
        var control = LinkGroupTests.Uninitialized<NewOpenPositionsUserControl>();
        typeof(PortfolioPaneUserControl<PositionsPaneViewModel>).GetField("_pane", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(control, NewOpenPositionsUserControl.Positions(PositionsPaneKind.Open));
        var window = LinkGroupTests.Uninitialized<OpenPositionsForm>();
        typeof(OpenPositionsForm).GetField("openPositionsControl", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(window, control);
        window.IsPaired = control.IsPaired = isPaired;
        return window;
    }

    // A paired window's layout entry has the open positions window's kind, which the layout's load
    // resolves to the unpaired Open Positions entry; the window made there takes its pairing back
    // from its saved settings (its caption follows after the settings are applied).
    [Fact]
    public void An_open_paired_positions_window_saved_with_the_layout_comes_back_paired()
    {
        using var services = ConnectTestSettings.DataClientServices(s => s.AddSingleton<IUIThreadScheduler>(new ImmediateUi()));
        var definitions = new ComponentDefinitionProvider([new PortfolioWindowsRegistry()]);
        Assert.Same(definitions.GetComponent("OpenPositions"), definitions.GetComponent(nameof(FormTypeEnum.OpenPositionsForm)));
        var settings = new Settings(FormTypeEnum.OpenPositionsForm, false);
        typeof(OpenPositionsForm).GetMethod("DoSavePreferencesSettings", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(PositionsWindow(isPaired: true), [settings]);

        var reopened = PositionsWindow(isPaired: false);
        typeof(OpenPositionsForm).GetMethod("DoApplyPreferencesSettings", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(reopened, [settings]);

        var grid = (NewOpenPositionsUserControl)typeof(OpenPositionsForm).GetField("openPositionsControl", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(reopened)!;
        Assert.True(reopened.IsPaired && grid.IsPaired);
        Assert.False(grid.Pane.AllowAggregated);
    }
}
