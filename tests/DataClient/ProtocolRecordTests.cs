/*
 * Round-trips two risk-account records through their byte form. Each record is written into a
 * buffer, then a fresh instance reads it back and every field is compared. The new record also has
 * its leading Header read on its own. The old record is additionally checked at fixed byte
 * offsets, pinning its declared field order.
 */
using BaseUtils;
using MktDataProtocol;
using RalvoLio.Models.DataClient.Types;

namespace DalmeTix.Tests.DataClient;

public class ProtocolRecordTests
{
    [Fact]
    public void Risk_account_record_written_to_bytes_reads_back_with_its_header()
    {
        var sent = new RiskAccountNew
        {
            RiskAccountID = 123456789UL,
            Status = "ACTIVE",
            Unrealized = -12.5,
            TotalPNL = 99.25,
            OpenShares = 300,
            TriggerAutoSellPnl = 1,
            TriggerAutoDone = 'Y',
            DayRealized = 7.75,
        };
        int size = IOReady.SizeOf(typeof(RiskAccountNew));
        // The buffer has eight spare bytes and the record is written at offset 4, so a write at a
        // nonzero offset with slack on both sides is exercised.
        var bytes = new byte[size + 8];

        // VirtualWriteData returns the number of bytes it wrote, which must match SizeOf for the
        // type.
        Assert.Equal(size, sent.VirtualWriteData(bytes, 4));

        // The frame's length field does not count its own two bytes.
        var header = new Header();
        header.VirtualReadData(bytes, 4);
        Assert.Equal(size - 2, header.Len);
        Assert.Equal(MessageType.NewRiskAccount, header.MsgType);
        Assert.Equal(14, header.PrDisplay);

        var received = new RiskAccountNew();
        // Reading starts at the same offset 4 the write used.
        Assert.Equal(size, received.VirtualReadData(bytes, 4));
        Assert.Equal(123456789UL, received.RiskAccountID);
        Assert.Equal("ACTIVE", received.Status);
        Assert.Equal(-12.5, received.Unrealized);
        Assert.Equal(99.25, received.TotalPNL);
        // OpenShares reads back as an unsigned long, so the expected value is written as 300UL.
        Assert.Equal(300UL, received.OpenShares);
        Assert.Equal(1, received.TriggerAutoSellPnl);
        Assert.Equal('Y', received.TriggerAutoDone);
        Assert.Equal(7.75, received.DayRealized);
    }

    [Fact]
    public void Old_risk_account_record_keeps_the_reserved_int_after_its_header()
    {
        var sent = new RiskAccountOld { reserved = 5, riskAccountID = 42UL, dayRealized = 7.75 };
        int size = IOReady.SizeOf(typeof(RiskAccountOld));
        // This buffer is exactly one record long and written at offset 0.
        var bytes = new byte[size];
        sent.VirtualWriteData(bytes, 0);

        // As declared: header, the reserved int, then the account id; the last field ends the record.
        Assert.Equal(42UL, BitConverter.ToUInt64(bytes, IOReady.SizeOf(typeof(Header)) + 4));
        // dayRealized is a double whose eight bytes close the record, so it sits at size - 8.
        Assert.Equal(7.75, BitConverter.ToDouble(bytes, size - 8));

        var received = new RiskAccountOld();
        received.VirtualReadData(bytes, 0);
        Assert.Equal(5, received.reserved);
        Assert.Equal(42UL, received.riskAccountID);
        Assert.Equal(7.75, received.dayRealized);
    }
}
