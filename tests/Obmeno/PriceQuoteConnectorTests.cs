/*
 * Runs a PriceQuoteConnector against a TcpListener in place of the price quote server and checks
 * the frames it writes and the quotes it hands to a PriceQuoteReceiver. The listener's port goes
 * into the system features. The first registration connects, logs in, asks for compression and
 * registers; the test then sends deflated quotes, closes the socket to raise Disconnected, and
 * calls ensureConnected to reconnect and replay the same frames. Without a connector,
 * registrations stay in the receiver alone.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections;
using lib.util;
using obmeno.info;
using obmeno.pricefeed;

namespace DalmeTix.Tests.Obmeno;

public class PriceQuoteConnectorTests
{
    // Frames as the connector writes them: a 4-byte little-endian length, then the bytes.
    private static string readFrame(Stream a_stream)
    {
        var header = new byte[4];
        a_stream.ReadExactly(header);
        // ReadExactly throws if the socket closes before the whole frame arrives, so a missing
        // frame fails the test instead of returning a short string.
        var body = new byte[BitConverter.ToInt32(header)];
        a_stream.ReadExactly(body);
        return Encoding.ASCII.GetString(body);
    }

    private static void writeFrame(Stream a_stream, byte[] a_body)
    {
        a_stream.Write(BitConverter.GetBytes(a_body.Length));
        a_stream.Write(a_body);
    }

    private static byte[] deflated(PriceQuoteData a_quote)
    {
        var output = new MemoryStream();
        using (var deflater = new DeflateStream(output, CompressionLevel.Fastest))
            deflater.Write(a_quote.toRawBytes());
        // Called after the deflater's using block ends, because disposing it writes the final
        // compressed block; MemoryStream still returns its bytes once closed.
        return output.ToArray();
    }

    [Fact]
    public void ReceiverGetsItsCompressedQuotesHearsTheFeedCloseAndIsReplayedOnReconnect()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The feed's address and options come from the system features, as for a "PF" connector.
        var feature = new OBMENOSystemFeature(new Hashtable
        {
            ["PriceQuoteServer"] = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port,
            ["CompressPriceQuoteData"] = "Y",
        });
        var setting = new OBMENOCommonClientSetting();
        setting.setServerSetting(new OBMENOCommonServerSetting { PriceQuoteLoginTokenKey = "key" });
        using var connector = new PriceQuoteConnector();
        connector.initConnector(new NameValuePairs(), PriceQuoteConnectorType.PriceFeed, setting, feature);
        using var receiver = new PriceQuoteReceiver { quoteConnector = connector };
        var quotes = new System.Collections.Concurrent.BlockingCollection<PriceQuoteData>();
        var closed = new ManualResetEventSlim();
        receiver.MessageReceived += (s, e) => quotes.Add(e.data);
        receiver.Disconnected += (s, e) => closed.Set();

        // Accepting starts before registerProductId because that first registration is what makes
        // the connector connect.
        var accepting = listener.AcceptTcpClientAsync();
        receiver.registerProductId("HKEX:00700");
        using var client = accepting.Result;
        var stream = client.GetStream();

        // A fresh connection logs in first, asks for compression, then registers what receivers want.
        Assert.StartsWith("LOGIN=", readFrame(stream));
        Assert.Equal("COMPRESS=Y", readFrame(stream));
        Assert.Equal("REGISTER=HKEX:00700", readFrame(stream));

        var other = new PriceQuoteData { exchange_code = "HKEX", product_code = "00005", command = PriceQuoteDataCommand.Quote };
        other.setValue(PQField.last, "50");
        var mine = new PriceQuoteData { exchange_code = "HKEX", product_code = "00700", command = PriceQuoteDataCommand.Quote };
        mine.setValue(PQField.last, "388.2");
        writeFrame(stream, deflated(other));
        writeFrame(stream, deflated(mine));

        // The 00005 quote is sent first, but no receiver registered it, so the first quote taken
        // is 00700; the 00005 one is still kept in the connector's cache.
        Assert.True(quotes.TryTake(out var got, 5000));
        Assert.Equal("HKEX:00700", got.product_id);
        Assert.Equal("388.2", got.getValue(PQField.last));
        Assert.Equal("50", connector.getPriceQuoteDataCache("HKEX:00005").getValue(PQField.last));

        client.Close();
        Assert.True(closed.Wait(5000));
        Assert.Empty(quotes);

        // The next use reconnects and replays the login and the receivers' registrations.
        var reconnected = new ManualResetEventSlim();
        receiver.Reconnected += (s, e) => reconnected.Set();
        accepting = listener.AcceptTcpClientAsync();
        // Returns true because it had to reconnect; the second call, made once the connection is
        // up, returns false.
        Assert.True(connector.ensureConnected());
        using var again = accepting.Result;
        stream = again.GetStream();
        Assert.StartsWith("LOGIN=", readFrame(stream));
        Assert.Equal("COMPRESS=Y", readFrame(stream));
        Assert.Equal("REGISTER=HKEX:00700", readFrame(stream));
        Assert.True(reconnected.Wait(5000));
        Assert.False(connector.ensureConnected());
        listener.Stop();
    }

    [Fact]
    public void ReceiverWithoutAConnectorUnregistersItsProducts()
    {
        using var receiver = new PriceQuoteReceiver();
        receiver.registerProductId("HKEX:00700", "HKEX:00005");
        receiver.unregisterProductId("HKEX:00700");
        Assert.Equal(new[] { "HKEX:00005" }, receiver.getRegisteredProducts().Keys.Cast<string>());
        receiver.unregisterAllProducts();
        Assert.Empty(receiver.getRegisteredProducts());
    }
}
