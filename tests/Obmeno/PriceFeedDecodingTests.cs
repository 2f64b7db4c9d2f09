/*
 * Tests turning price-feed input into PriceQuoteData and back. PRS Plus frames are built by hand
 * and decoded into quotes, and the quotes are round-tripped through their raw text form, written
 * as tracked changes into a caller's buffer, and encoded as FlatBuffers. The FlatBuffers are read
 * back with Google.FlatBuffers' Table accessors rather than a generated reader. The last test
 * checks that malformed PRS Plus and EMAPI frames throw AppException.
 */
using System.Collections;
using System.Text;
using Google.FlatBuffers;
using lib.exception;
using obmeno.hkex.prsplus;
using obmeno.hkmex.emapi;
using obmeno.pricefeed;

namespace DalmeTix.Tests.Obmeno;

public class PriceFeedDecodingTests
{
    // SOH, header (type, real-time flag, HHmmss), STX, series (commodity 5, instrument 3, expiry 4,
    // strike 7), body fields split on backslash, ETX.
    private static string frame(string a_type, string a_series, string a_body)
    {
        // Every frame gets the same real-time flag and time, so the tests differ only in type,
        // series and body.
        return "\u0001" + a_type + "1093000" + "\u0002" + a_series + a_body + "\u0003";
    }

    [Fact]
    public void BidQuotationBecomesQuoteThatSurvivesTheRawFormat()
    {
        var msg = PRSPlusMessage.create(frame("QD", "HSI  00403240000000",
            "\\1\\250005\\1500\\250000\\2\\249995\\3\\249990\\4\\249985\\2500000"));
        // The assertions show the bid price read with one implied decimal (250005 gives 25000.5)
        // and volumes abbreviated (1500 gives "1.5K", 2500000 gives "2.5M").
        var quote = msg.decodeQuotationMessageContent();

        Assert.Equal("HKF:HSIH4", quote.product_id);
        Assert.Equal("25000.5", quote.getValue(PQField.bid));
        Assert.Equal("1.5K", quote.getValue(PQField.bid_vol));

        // The raw text round trip must keep the nested bid depth list; its last of five levels,
        // 249985, reads back as 24998.5.
        var parsed = PriceQuoteData.toPriceQuoteData(quote.toRawString());
        IList levels = parsed.getValueList(PQFieldList.PD_bid);
        Assert.Equal(5, levels.Count);
        Assert.Equal("24998.5", ((PriceQuoteData)levels[4]).getValue(PQField.PD_item_price));
        Assert.Equal("2.5M", ((PriceQuoteData)levels[4]).getValue(PQField.PD_item_vol));

        // toPriceFeedData turns the display strings back into decimals, so "1.5K" becomes 1500.
        var feed = parsed.toPriceFeedData();
        Assert.Equal(25000.5m, feed.bid);
        Assert.Equal(1500m, feed.bid_vol);
    }

    [Fact]
    public void OrderActionsSurviveTheRawFormat()
    {
        // An order action is a nested PriceQuoteData in the OD_action list; the round trip must
        // keep the broker's leading zeros in "0012".
        var action = new PriceQuoteData();
        action.setValue(PQField.OD_item_bs, "B");
        action.setValue(PQField.OD_item_order_id, "7001");
        action.setValue(PQField.OD_item_broker, "0012");
        var quote = new PriceQuoteData { exchange_code = "HKEX", product_code = "700" };
        quote.setValueList(PQFieldList.OD_action, new ArrayList { action });

        var parsed = (PriceQuoteData)PriceQuoteData.toPriceQuoteData(quote.toRawString()).getValueList(PQFieldList.OD_action)[0];
        Assert.Equal("B", parsed.getValue(PQField.OD_item_bs));
        Assert.Equal("7001", parsed.getValue(PQField.OD_item_order_id));
        Assert.Equal("0012", parsed.getValue(PQField.OD_item_broker));
    }

    [Fact]
    public void TrackedChangeIsWrittenToTheCallersBuffer()
    {
        var quote = new PriceQuoteData { exchange_code = "HKEX", product_code = "700" };
        // Tracking starts before the set, so the bid change is the one written: exchange, product,
        // QUOTE and field number=value, each followed by a tab.
        quote.startTrackChange();
        quote.setValue(PQField.bid, "25000.5");

        var buffer = new PriceQuoteDataByteBufferStorage(256, 1).getFreeBuffer();
        quote.getTrackedChange(ref buffer);
        Assert.Equal("HKEX\t700\tQUOTE\t" + (int)PQField.bid + "=25000.5\t", buffer.getString(Encoding.UTF8));

        var action = new PriceQuoteData();
        action.setValue(PQField.OD_item_order_id, "7001");
        quote.setValueList(PQFieldList.OD_action, new ArrayList { action });
        // The same buffer is passed again by ref; the list is written with the action's fields
        // comma-joined, unset positions left empty.
        quote.getTrackedChange(ref buffer);
        Assert.Equal("HKEX\t700\tQUOTE\t" + (int)PQFieldList.OD_action + "=,,7001,,,\t", buffer.getString(Encoding.UTF8));
    }

    [Fact]
    public void HeaderOnlyMessageGivesItsCommand()
    {
        // A quote with a command and no fields still yields its command from the raw bytes.
        var raw = new PriceQuoteData { exchange_code = "HKEX", product_code = "700", command = "CLEAR" }.toRawBytes();
        Assert.Equal("CLEAR", PriceQuoteData.getCommand(raw));
    }

    [Fact]
    public void QuoteWrittenAsFlatBufferReadsBackItsFields()
    {
        var quote = new PriceQuoteData();
        quote.setValue(PQField.bid, "25000.5");

        // Field i sits in table slot i, whose vtable entry is at 4 + 2 * i.
        var bb = new ByteBuffer(quote.toFlatBufferBytes());
        // GetInt(0) is the root table's offset; __offset finds a field's slot and __string follows
        // it to the text.
        var table = new Table(bb.GetInt(0), bb);
        Assert.Equal("25000.5", table.__string(table.bb_pos + table.__offset(4 + 2 * (int)PQField.bid)));
    }

    [Fact]
    public void QuoteWithPriceLevelsWrittenAsFlatBufferKeepsEachLevel()
    {
        var level = new PriceQuoteData();
        level.setValue(PQField.PD_item_price, "24998.5");
        var quote = new PriceQuoteData();
        quote.setValue(PQField.ask_vol, "1500");
        quote.setValueList(PQFieldList.PD_bid, new ArrayList { level });

        var bb = new ByteBuffer(quote.toFlatBufferBytes());
        var table = new Table(bb.GetInt(0), bb);
        Assert.Equal("1500", table.__string(table.bb_pos + table.__offset(4 + 2 * (int)PQField.ask_vol)));
        // The vector's offset gives its length, and __indirect follows its first element to that
        // level's own table.
        int levels = table.__offset(4 + 2 * (int)PQFieldList.PD_bid);
        Assert.Equal(1, table.__vector_len(levels));
        var first = new Table(table.__indirect(table.__vector(levels)), bb);
        Assert.Equal("24998.5", first.__string(first.bb_pos + first.__offset(4 + 2 * (int)PQField.PD_item_price)));
    }

    [Fact]
    public void OptionSeriesAndBrokenFramesAreHandled()
    {
        // Fields given as "x" are skipped, and an option series yields its own product code.
        var stats = PRSPlusMessage.create(frame("SS", "HSI  0070324 250000",
            "\\0\\x\\x\\24900\\x\\x\\24800\\25100\\24700\\1234\\x\\88")).decodeSummaryStatisticMessageContent();
        Assert.Equal("HSI250000O4", stats.product_code);
        Assert.Equal("24800", stats.getValue(PQField.prev_close));
        Assert.Equal("88", stats.getValue(PQField.open_contract));

        // A frame without its closing ETX, and one without its opening SOH, are both refused.
        Assert.Throws<AppException>(() => PRSPlusMessage.create("\u0001QD1093000\u0002HSI  0040324000000\\1"));
        Assert.Throws<AppException>(() => PRSPlusMessage.create("QD1093000\u0002\u0003"));
        // An EMAPI header whose content length is no number fails the length check (toInt reads it as 0).
        Assert.Throws<AppException>(() => EMAPIMessage.create("XMMA1000001x0001AB CID=[A=1]"));
    }
}
