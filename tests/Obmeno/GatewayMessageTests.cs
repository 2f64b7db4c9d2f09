/*
 * Checks that PNSMessage splits raw bytes into fixed-width header fields and writes back identical
 * bytes, and that MsgIDInfo looks up the throttle and send destination for a message id, returning
 * null for an unknown id.
 */
using System.Text;
using obmeno.hkex.ams;
using obmeno.hkex.pns;

namespace DalmeTix.Tests.Obmeno;

public class GatewayMessageTests
{
    [Fact]
    public void PNSMessageReadsItsHeaderAndWritesItselfBack()
    {
        // The header is read by position: 4 characters of id, 10 of sender including trailing
        // spaces, then 8 of reference.
        var wire = Encoding.ASCII.GetBytes("1500BROKER01  REF00042\r\n2035B=700\r\n99191=B\r\n-");
        var msg = PNSMessage.create(wire);

        Assert.Equal("1500", msg.msgID);
        Assert.Equal("BROKER01  ", msg.senderID);
        Assert.Equal("REF00042", msg.msgRef);
        // Byte-for-byte equality shows that the body lines and the closing dash are kept exactly
        // as received.
        Assert.Equal(wire, msg.toByteArray());

        var info = MsgIDInfo.getInfo(msg.msgID);
        Assert.Equal(AMSConstants.Throttle.Rate, info.control);
        Assert.Equal(AMSConstants.SendDestination.Host, info.sendto);
        Assert.Null(MsgIDInfo.getInfo("a592"));
    }
}
