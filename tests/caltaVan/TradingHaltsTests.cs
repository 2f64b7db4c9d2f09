/*
 * Drives the halts list against a loopback data server. The list asks for halts once with an
 * operation flag, then takes halt messages until a Loading-Complete message ends loading. Repeats
 * of a symbol fold into one row that carries a count. The second test drops the line and checks
 * three things: the recovery logs on again, the new line is asked for halts again, and a resent
 * halt is not counted twice.
 */
using System.Net;
using System.Net.Sockets;
using caltaVan.UI.Halts;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.DataClient;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.Subscriptions;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVan;

// The Trading Halts window's list, as the window makes it on the data client's subscription
// manager (the window, a WinForms control, cannot be made here; with no UI thread the list takes
// each halt at once). The services are process-wide: runs alone.
[Collection(nameof(ConnectTestSettings))]
public class TradingHaltsTests
{
    /// <summary>
    /// Sets the wire message's fields through their Value wrappers. An empty symbol with the status
    /// Loading-Complete marks the end of a load.
    /// </summary>
    private static SymbolHalt Halt(string symbol, string status, string reason) =>
        new() { symbol = { Value = symbol }, haltStatus = { Value = status }, reason = { Value = reason } };

    [Fact]
    public Task The_halts_asked_for_once_give_one_row_a_symbol_with_its_count() => Level2BookTests.OnDataServer(async (manager, stream) =>
    {
        // The request read next follows from creating the list, since nothing else is sent in
        // between.
        var halts = new HaltsList(manager, null);

        var request = await ReadMessage<UpdateClientSubscriptionParam>(stream);
        Assert.Equal(((uint)ClientSubscriptionParamType.OperationFlags, 1UL), (request.ParamType, request.Value));
        await Write(stream, Halt("MSFT", "Halted", "News pending"));
        await Write(stream, Halt("IBM", "Halted", "Volatility"));
        await Write(stream, Halt("MSFT", "Resumed", ""));
        await Write(stream, Halt("", "Loading-Complete", ""));
        await PortfolioAccountTotalsTests.Until(() => !manager.LoadingHalts);

        // MSFT, halted and then resumed, keeps one row with the latest status and reason and a
        // count of 2. It stays ahead of IBM, in arrival order.
        Assert.Equal([("MSFT", "Resumed", "", 2), ("IBM", "Halted", "Volatility", 1)], halts.Select(h => (h.Symbol, h.Status, h.Reason, h.HaltCount)));
        Assert.False(stream.DataAvailable);
    });

    // A lost line is logged on again by the recovery; the new line is asked for the halts again,
    // and a halt it sends again counts once.
    [Fact]
    public async Task After_a_lost_line_the_re_logon_asks_for_the_halts_again()
    {
        var services = ConnectTestSettings.DataClientServices();
        var manager = services.GetRequiredService<SubscriptionManager>();
        manager.UseLegacyForOrders = true;
        var recovery = services.GetRequiredService<IConnectionRecoveryCoordinator>();
        // Marks the connection as not deliberately idle, so a lost line starts recovery. The
        // finally block sets it back to idle so that retrying stops.
        recovery.SetIntentionallyIdle(false);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            HaltsList halts;
            // Disposing the first client closes its socket, which the manager sees as a lost line.
            using (var first = await LogOn(manager, listener))
            {
                halts = new HaltsList(manager, null);
                await ReadMessage<UpdateClientSubscriptionParam>(first.GetStream());
                await Write(first.GetStream(), Halt("MSFT", "Halted", "News pending"));
                await PortfolioAccountTotalsTests.Until(() => halts.Count == 1);
            }

            // The same listener accepts the recovery's new connection. The test then plays the
            // server side of the logon: it reads Authentication, then sends Welcome and a SYSMSG
            // symbol.
            using var second = await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
            await ReadMessage<Authentication>(second.GetStream());
            await Write(second.GetStream(), new Welcome { ServerVersion = 3, UserId = 42 });
            await Write(second.GetStream(), new Symbol { SymbolTicker = "SYSMSG" });

            var request = await ReadMessage<UpdateClientSubscriptionParam>(second.GetStream());
            Assert.Equal(((uint)ClientSubscriptionParamType.OperationFlags, 1UL), (request.ParamType, request.Value));
            await Write(second.GetStream(), Halt("MSFT", "Halted", "News pending"));
            await Write(second.GetStream(), Halt("", "Loading-Complete", ""));
            await PortfolioAccountTotalsTests.Until(() => !manager.LoadingHalts);
            // MSFT was halted once on each line, but the count stays 1, so a halt resent after the
            // re-logon is not counted again.
            Assert.Equal(1, halts.Single().HaltCount);
        }
        finally
        {
            recovery.SetIntentionallyIdle(true);
            manager.StandardQuotes?.Disconnect();
            listener.Stop();
        }
    }
}
