using System.Net;
using System.Net.Sockets;
using caltaVan.SystemMessage;
using DalmeTix.Tests.caltaVanConnect;
using DalmeTix.Tests.DataClient;
using Microsoft.Extensions.DependencyInjection;
using MktDataProtocol;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Enums;
using static DalmeTix.Tests.Protocol.QuotesProtocolTests;

namespace DalmeTix.Tests.caltaVan;

// The System Messages window's list, as the window makes it on the data client's subscription
// manager (the window, a WinForms control, cannot be made here; with no UI thread the list takes
// each message at once). The services are process-wide: runs alone.
[Collection(nameof(ConnectTestSettings))]
public class SystemMessagesTests
{
    [Fact]
    public async Task A_data_server_message_and_one_the_program_sets_reach_the_list_newest_first()
    {
        var manager = ConnectTestSettings.DataClientServices().GetRequiredService<SubscriptionManager>();
        var messages = new SystemMessagesList(manager, null);
        var dataServer = new TcpListener(IPAddress.Loopback, 0);
        try
        {
            using var server = await LogOn(manager, dataServer);
            await Write(server.GetStream(), new SysMsg { MsgCode = MessageCodeEnum.USER_ALREADY_CONNECTED, Remark = "elsewhere" });
            await PortfolioAccountTotalsTests.Until(() => messages.Count == 1);

            LinkGroupTests.MainForm().SetCustomSystemMessage("Cannot send cancel request to filled orders!");

            Assert.Equal(["Cannot send cancel request to filled orders!", "USER_ALREADY_CONNECTED: elsewhere"], messages.Select(m => m.Message));
        }
        finally
        {
            manager.StandardQuotes?.Disconnect();
            dataServer.Stop();
        }
    }
}
