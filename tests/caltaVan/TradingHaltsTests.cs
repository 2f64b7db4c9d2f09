using caltaVan.UI.Halts;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.DataClient;
using MktDataProtocol;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVan;

// The Trading Halts window's list, as the window makes it on the data client's subscription
// manager (the window, a WinForms control, cannot be made here; with no UI thread the list takes
// each halt at once). The services are process-wide: runs alone.
[Collection(nameof(ConnectTestSettings))]
public class TradingHaltsTests
{
    private static SymbolHalt Halt(string symbol, string status, string reason) =>
        new() { symbol = { Value = symbol }, haltStatus = { Value = status }, reason = { Value = reason } };

    [Fact]
    public Task The_halts_asked_for_once_give_one_row_a_symbol_with_its_count() => Level2BookTests.OnDataServer(async (manager, stream) =>
    {
        var halts = new HaltsList(manager, null);

        var request = await ReadMessage<UpdateClientSubscriptionParam>(stream);
        Assert.Equal(((uint)ClientSubscriptionParamType.OperationFlags, 1UL), (request.ParamType, request.Value));
        await Write(stream, Halt("MSFT", "Halted", "News pending"));
        await Write(stream, Halt("IBM", "Halted", "Volatility"));
        await Write(stream, Halt("MSFT", "Resumed", ""));
        await Write(stream, Halt("", "Loading-Complete", ""));
        await PortfolioAccountTotalsTests.Until(() => !manager.LoadingHalts);

        Assert.Equal([("MSFT", "Resumed", "", 2), ("IBM", "Halted", "Volatility", 1)], halts.Select(h => (h.Symbol, h.Status, h.Reason, h.HaltCount)));
        Assert.False(stream.DataAvailable);
    });
}
