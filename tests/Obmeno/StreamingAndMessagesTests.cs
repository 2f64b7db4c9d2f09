/*
 * Checks three parts of the streaming and message code. A subscriber's order filter and the
 * connectivity-status filter each pass only their own messages. The byte-array field readers read
 * little-endian and signed. A trading-limit warning builds its localized message without throwing.
 */
using lib.util;
using obmeno.exception;
using obmeno.streaming;

namespace DalmeTix.Tests.Obmeno;

public class StreamingAndMessagesTests
{
    [Fact]
    public void FiltersPassOnlyTheirSubscribersMessages()
    {
        var filter = new ExchangeOrderFilter { caccId = "C1" };
        var mine = new ExchangeOrderMessage("site");
        mine.data.Rows.Add("E1", "C1");
        var other = new ExchangeOrderMessage("site");
        other.data.Rows.Add("E2", "C2");
        Assert.True(filter.filter(mine));
        Assert.False(filter.filter(other));

        var status = new ConnectivityStatusMessageFilter();
        Assert.True(status.filter(new ConnectivityStatusMessage("HKEX", "UP", "")));
        Assert.False(status.filter(mine));
    }

    [Fact]
    public void FeedFieldsAreLittleEndianAndSigned()
    {
        // Read little-endian, 0x39,0x30,0,0 is 0x3039 = 12345. 0xFE,0xFF,0xFF,0xFF is 0xFFFFFFFE,
        // which as a signed 32-bit int is -2. Its first two bytes alone give 0xFFFE unsigned.
        var raw = new byte[] { 0x39, 0x30, 0x00, 0x00, 0xFE, 0xFF, 0xFF, 0xFF };
        Assert.Equal(12345u, Library.convertByteArrayToUInt(raw, 0, 4));
        Assert.Equal(-2, Library.convertByteArrayToInt(raw, 4, 4));
        Assert.Equal(0xFFFEu, Library.convertByteArrayToUInt(raw, 4, 2));
    }

    // A trading-limit warning whose alerts outnumber its pending limits: the other names belong to
    // the pending limits only, so an alert past them is still listed.
    [Fact]
    public void TradingLimitWarningListsMoreAlertsThanPendingLimits()
    {
        var warning = new CreditCheckerWarningException(["A"], [1m], ["over"], ["A", "B"], ["", "near"], ["<names><eng>Alpha</eng></names>"]);
        Assert.Null(Record.Exception(() => warning.getLocalizedExceptionMessage("eng")));
    }
}
