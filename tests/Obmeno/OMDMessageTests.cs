/*
 * Builds OMD binary messages byte by byte and checks what the message classes read back: an order
 * book update whose entry count is clamped to the bytes present, a broker queue turned into bid
 * order-depth items, a trade ticker and a security status. Each test fills a zeroed buffer with
 * put at fixed offsets, hands it to loadFromByteArray and asserts the decoded fields.
 */
using System.Collections;
using obmeno.hkex.omd;
using obmeno.pricefeed;

namespace DalmeTix.Tests.Obmeno;

public class OMDMessageTests
{
    /// <summary>
    /// Writes the lowest a_size bytes of a_value, least significant first; a negative value keeps
    /// its two's-complement bytes, so -1 in four bytes is FF FF FF FF.
    /// </summary>
    private static void put(byte[] a_buf, int a_offset, long a_value, int a_size)
    {
        for (int i = 0; i < a_size; i++) a_buf[a_offset + i] = (byte)(a_value >> (8 * i));
    }

    [Fact]
    public void OrderBookUpdateIsReadAndClampedToTheMessage()
    {
        // Header, security 700, count 3 claimed but only two 24-byte entries in the message.
        var raw = new byte[12 + 2 * 24];
        put(raw, 4, 700, 4);
        // Three entries are claimed, but 60 bytes hold the 12-byte header and only (60 - 12) / 24
        // = 2 whole entries, which is the count noEntries must report.
        put(raw, 11, 3, 1);
        put(raw, 12, 5000, 8); put(raw, 20, 388200, 4); put(raw, 24, 7, 4); put(raw, 28, 1, 2); put(raw, 30, 1, 1);
        // The second entry's price is -1; prices are read in thousandths, so 388200 above becomes
        // 388.2 and this one -0.001.
        put(raw, 36, 1200, 8); put(raw, 44, -1, 4); put(raw, 52, 2, 2); put(raw, 54, 2, 1); put(raw, 55, 2, 1);

        var msg = new OMDAggregateOrderBookUpdateMessage();
        msg.loadFromByteArray(9, raw.Length, 53, raw, 0);

        // The numeric security code is left-padded with zeros to five digits.
        Assert.Equal("00700", msg.securityCode);
        Assert.Equal(2, msg.noEntries);
        Assert.Equal(5000ul, msg.aggregateQty[0]);
        Assert.Equal(388.2m, msg.price[0]);
        Assert.Equal(7u, msg.numOfOrder[0]);
        Assert.Equal(-0.001m, msg.price[1]);
        Assert.Equal(2, msg.updateAction[1]);
    }

    [Fact]
    public void BrokerQueueGoesToTheBidOrderDepthList()
    {
        var raw = new byte[12 + 3 * 4];
        put(raw, 4, 5, 4);
        put(raw, 8, 3, 1);
        put(raw, 9, 1, 2);
        raw[11] = (byte)'Y';
        // Each 4-byte item is a 2-byte number and a type byte: 12 with 'B' reads as "0012", 3 with
        // 'S' as "-3s", and 0 with 'S' as an empty broker.
        put(raw, 12, 12, 2); raw[14] = (byte)'B';
        put(raw, 16, 3, 2); raw[18] = (byte)'S';
        put(raw, 20, 0, 2); raw[22] = (byte)'S';

        var msg = new OMDBrokerQueueMessage();
        msg.loadFromByteArray(1, raw.Length, 54, raw, 0);
        var quote = msg.getPriceQuoteData();

        Assert.Equal("HKEX:00005", quote.product_id);
        Assert.Null(quote.getValueList(PQFieldList.OD_ask));
        IList items = quote.getValueList(PQFieldList.OD_bid);
        Assert.Equal(new[] { "0012", "-3s", "" }, items.Cast<PriceQuoteData>().Select(i => i.getValue(PQField.OD_item_broker)));

        // The round trip through toRawString keeps the leading zeros of "0012".
        var parsed = PriceQuoteData.toPriceQuoteData(quote.toRawString());
        Assert.Equal("0012", ((PriceQuoteData)parsed.getValueList(PQFieldList.OD_bid)[0]).getValue(PQField.OD_item_broker));
    }

    [Fact]
    public void TradeTickerAndStatusMessagesReadTheirFields()
    {
        var raw = new byte[40];
        put(raw, 4, 388, 4);
        put(raw, 8, 77, 4);
        put(raw, 12, 24650, 4);
        put(raw, 16, 4000, 8);
        // Read as nanoseconds since the Unix epoch; the assertion shows the extra half second is
        // dropped, leaving 1_700_000_000 whole seconds.
        put(raw, 24, 1_700_000_000_500_000_000, 8);
        put(raw, 32, 4, 2);
        raw[34] = (byte)'Y';
        var ticker = new OMDTradeTickerMessage();
        ticker.loadFromByteArray(2, 40, 52, raw, 0);
        Assert.Equal("00388", ticker.securityCode);
        Assert.Equal(24.65m, ticker.price);
        Assert.Equal("P", ticker.tradeType);
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1_700_000_000).UtcDateTime, ticker.tradeTime.ToUniversalTime());
        Assert.EndsWith("CAN", ticker.getDisplayTradeTime());

        var status = new byte[12];
        put(status, 4, 1, 4);
        // A status byte of 2 maps to TradingHalt.
        put(status, 8, 2, 1);
        var halt = new OMDSecurityStatusMessage();
        halt.loadFromByteArray(3, 12, 21, status, 0);
        Assert.Equal(OMDSecurityTradingStatus.TradingHalt, halt.securityTradingStatus);
    }
}
