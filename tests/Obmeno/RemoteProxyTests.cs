/*
 * Sends OMDController calls through the client proxy and then a proxy bound to a registered secure
 * service. They reach a server that unpacks the arguments and calls OMDControllerBridgeImpl, which
 * reaches a fake host. The compression, encryption and key settings in AppInfo are process-wide
 * and read at call time by both ends, so they are set before the calls and reset in finally.
 */
using System.Collections;
using lib.info;
using lib.proxy;
using lib.service;
using lib.util;
using obmeno.hkex.omd;
using obmeno.pricefeed;

namespace DalmeTix.Tests.Obmeno;

public class RemoteProxyTests
{
    /// <summary>
    /// The fake host records the quotes it gets and answers market status from fixed tables.
    /// </summary>
    private class Host : IOMDController
    {
        public readonly List<PriceQuoteData> quotes = new();
        public Hashtable getAllMarketStatus() => new Hashtable { ["MAIN"] = "O", ["GEM"] = "C" };
        public Hashtable getMarketStatus(string a_marketCode) => new Hashtable { [a_marketCode] = "O" };
        public void sendPriceQuoteData(PriceQuoteData a_data) => quotes.Add(a_data);
    }

    // The far end of the wire: unpacks the session and arguments and calls the bridge.
    private class Server : OMDControllerProxy
    {
        public IOMDController bridge;
        private object[] args(byte[] a_data) => (object[])Library.deserializeFromByteArray(a_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        private byte[] pack(object a_value) => Library.serializeToByteArray(a_value, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
        /// <summary>
        /// Argument 1 is the market code; the status table returned is packed the same way as the
        /// request.
        /// </summary>
        public override void adeb1fff1abb63a7a4270ed42e4d97e6c_1(byte[] a_data, out byte[] a_return_data) => a_return_data = pack(bridge.getMarketStatus((string)args(a_data)[1]));
        public override void a0c19a1c8e9dc4e44521ed5c1cc19f92d_1(byte[] a_data, out byte[] a_return_data)
        {
            bridge.sendPriceQuoteData((PriceQuoteData)args(a_data)[1]);
            a_return_data = null;
        }
    }

    [Fact]
    public void CallsCrossPackedCompressedAndEncryptedToTheHost()
    {
        var host = new Host();
        ObjectRepository.registerServerSecureService("Test.OMDController", new Server { bridge = new OMDControllerBridgeImpl(host) });
        var wire = new OMDControllerProxy();
        wire.setSecureServiceImpl("Test.OMDController");
        var client = new OMDControllerProxyImpl("OMDController", wire);

        AppInfo.isRemotingDataCompressed = true;
        AppInfo.isRemotingDataEncrypted = true;
        AppInfo.remotingDataKey = new byte[32];
        try
        {
            // "O" for GEM shows the call reached getMarketStatus and not the all-market table,
            // where GEM is "C".
            Assert.Equal("O", client.getMarketStatus("GEM")["GEM"]);

            var quote = new PriceQuoteData { exchange_code = "HKEX", product_code = "00700" };
            // The third argument scales the value: 12345 with 1000 arrives as 12.345.
            quote.setValue(PQField.last, "12345", 1000m);
            client.sendPriceQuoteData(quote);
            Assert.Equal("HKEX:00700", Assert.Single(host.quotes).product_id);
            Assert.Equal("12.345", host.quotes[0].getValue(PQField.last));

            // Data packed with one key fails to unpack under a key that differs in a single byte.
            var packed = Library.serializeToByteArray("x", true, true);
            AppInfo.remotingDataKey = new byte[32];
            AppInfo.remotingDataKey[0] = 1;
            Assert.ThrowsAny<Exception>(() => Library.deserializeFromByteArray(packed, true, true));
        }
        finally
        {
            AppInfo.isRemotingDataCompressed = false;
            AppInfo.isRemotingDataEncrypted = false;
            AppInfo.remotingDataKey = null;
        }
    }
}
