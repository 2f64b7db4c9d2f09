/*
 * Builds the Instrument Fundamentals view model with ActivatorUtilities, points it at a local HTTP
 * server that answers every request with one equity JSON, and checks the request path, the section
 * titles and their order, and the formatted values. It then saves one collapsed section to
 * settings and shows that a second window restored from those settings keeps that section
 * collapsed.
 */
using caltaVan.Context;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;
using caltaVan.UI.InstrumentFundamentals;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.DataClient;
using DalmeTix.Tests.RalvoLio;
using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Login;

namespace DalmeTix.Tests.Fundamentals;

// The Instrument Fundamentals window's view model, made from the data client's services as the
// window's host resolves it, against a fundamentals server of the test's own. Sets the process-wide
// service provider and the fundamentals URL: runs alone.
[Collection(nameof(ConnectTestSettings))]
public class FundamentalsWindowTests
{
    [Fact]
    public async Task The_window_shows_the_symbols_sections_with_the_servers_values_and_a_collapsed_section_stays_collapsed()
    {
        // Every path gets the same JSON, so the path is checked separately from the recorded
        // requests.
        using var server = new LocalHttpServer((_, _) => (200, """{"MarketCap":3000000000000,"Eps":6.42,"QuickRatio":0.83,"PriceToCashFlow":12.5,"PriceToFreeCash":30.1}"""));
        ConnectTestSettings.Set("FundamentalsUrl", server.Url);
        var services = ConnectTestSettings.DataClientServices();
        // A security token built from a test JWT is in place before the window is made.
        services.GetRequiredService<ISecurityTokenProvider>().SecurityToken = new DalmeTixToken(AuthenticationTests.Jwt("trader.one"), "enc", null);
        SectionViewModel Section(InstrumentFundamentalsViewModel window, FundamentalsSection section) => window.Sections.Single(s => s.Section == section);
        string Row(InstrumentFundamentalsViewModel window, FundamentalsSection section, string label) => Section(window, section).Elements.Single(e => e.Label == label).Content;

        var window = ActivatorUtilities.CreateInstance<InstrumentFundamentalsViewModel>(services);
        await window.ApplyContext(new SymbolContext("AAPL", GroupSymbolChangeStatus.NoChartsRequested, false));
        // Until polls until the EPS row shows the server's 6.42, which ends the wait once the data
        // has reached the sections.
        await PortfolioAccountTotalsTests.Until(() => Row(window, FundamentalsSection.Growth, "EPS (TTM)") == "6.42");

        // Take returns the first request the server recorded, and the symbol appears in its path.
        Assert.Equal("/api/rds/equity/AAPL", server.Requests.Take().PathAndQuery);
        Assert.Equal(["Share Structure and Ownership", "Growth and Profitability", "Valuation Ratios", "Return Metrics", "Liquidity", "Dividends"], window.Sections.Select(s => s.Title));
        // 3,000,000,000,000 shortens to 3.00T, while the ratios show as the JSON gives them.
        Assert.Equal(("3.00T", "0.83"), (Row(window, FundamentalsSection.Growth, "Market Cap"), Row(window, FundamentalsSection.Liquidity, "Quick Ratio")));
        Assert.Equal(("30.1", "12.5"), (Row(window, FundamentalsSection.Valuation, "P/FCF Ratio"), Row(window, FundamentalsSection.Valuation, "P/CF")));

        // Saved with the window and applied to the window restored from it, which then loads its symbol.
        Section(window, FundamentalsSection.Valuation).IsExpanded = false;
        var settings = new Settings();
        window.SaveExpandSettings(settings);
        var restored = ActivatorUtilities.CreateInstance<InstrumentFundamentalsViewModel>(services);
        // The restored window gets its symbol before the settings and loads it without
        // ApplyContext.
        restored.Symbol = "AAPL";
        restored.ApplyExpandSettings(settings);
        await PortfolioAccountTotalsTests.Until(() => Row(restored, FundamentalsSection.Growth, "EPS (TTM)") == "6.42");

        // Only Valuation, the third section, stays collapsed.
        Assert.Equal([true, true, false, true, true, true], restored.Sections.Select(s => s.IsExpanded));
    }
}
