/*
 * Runs FIX sessions two ways: a Trader logs on over a socket to the test's peer and passes decoded
 * messages to the recording application, and a bare session is fed parsed messages while a
 * capturing handler collects its replies. Together they cover logon fields, heartbeat answers,
 * rejoining a split message, sequence gaps, resend requests, checksum rejection and logout on a
 * too-low number.
 */
using RalvoLio.FixAPI;
using RalvoLio.FixAPI.Enums;

namespace DalmeTix.Tests.RalvoLio;

public class FixSessionTests
{
    private static FixSessionParameters Parameters() => new()
    {
        SenderCompId = "DESK", TargetCompId = "VENUE", UserName = "trader1", Password = "secret", HeartbeatInterval = 30,
    };

    [Fact]
    public void TraderLogsOnToAPeerAndHandsDecodedMessagesToTheApplication()
    {
        using var peer = new FixPeer();
        var app = new RecordingApplication();
        var sessions = new FixSessions(app);
        var session = (IFixSessionInitiator)sessions.CreateSession(FixSessionType.Initiator, Parameters());
        var trader = new global::RalvoLio.FixAPI.Trader("Venue1", session, app, "127.0.0.1", peer.Port);

        // Accept blocks, so it runs on another thread while Connect dials the peer.
        var accept = Task.Run(peer.Accept);
        Assert.True(trader.Connect());
        accept.Wait(5000);

        var logon = peer.Read();
        Assert.Equal("A", logon[35]);
        Assert.Equal(("DESK", "VENUE", "1"), (logon[49], logon[56], logon[34]));
        // Tags 553, 554 and 108 are Username, Password and HeartBtInt.
        Assert.Equal(("trader1", "secret", "30"), (logon[553], logon[554], logon[108]));

        // Logon answer and a test request in one write; then noise and an execution report cut in two.
        peer.Write(FixPeer.Frame("35=A|49=VENUE|56=DESK|34=1|52=20260102-14:30:00.000|98=0|108=30|")
                 + FixPeer.Frame("35=1|49=VENUE|56=DESK|34=2|52=20260102-14:30:00.000|112=T1|"));
        var heartbeat = peer.Read();
        // A TestRequest must be answered with a Heartbeat echoing TestReqID 112; its number is 2
        // because the logon was 1.
        Assert.Equal(("0", "T1", "2"), (heartbeat[35], heartbeat[112], heartbeat[34]));

        var report = FixPeer.Frame("35=8|49=VENUE|56=DESK|34=3|52=20260102-14:30:01.000|37=O1|11=C1|55=AAPL|54=1|39=2|32=100|31=187.25|");
        // The first 25 characters follow some noise and the rest come 50 ms later, so the trader
        // has to skip the noise and join the two reads.
        peer.Write("garbage" + report[..25]);
        Thread.Sleep(50);
        peer.Write(report[25..]);

        Assert.True(app.ApplicationMessages.TryTake(out var message, 5000));
        Assert.Equal(FixMsgType.ExecutionReport, message!.MsgType);
        Assert.True(message.ValidMessage);
        Assert.Equal("AAPL", message.GetStringField(FixField.Symbol));
        Assert.Equal(187.25, message.GetDoubleField(FixField.LastPx));
        Assert.Equal('2', message.GetCharField(FixField.OrdStatus));
        Assert.True(session.LoggedOn);
        // Messages 1, 2 and 3 were received, so 4 is expected next.
        Assert.Equal(4, session.IncomingSeqNum);
        // The venue is expected under the trader's name in upper case.
        Assert.Same(session, app.Venues["VENUE1"]);
        Assert.Same(session, sessions.GetSession("DESK", null, "VENUE", ""));
        Assert.Equal(30, trader.ContraHeartbeatInterval);

        trader.Disconnect();
        Assert.Equal("5", peer.Read()[35]);
        Assert.False(session.LoggedOn);
    }

    private static IFixMessage Incoming(IFixSession session, string body) => FixMessage.Parse(FixPeer.Frame(body), session);

    [Fact]
    public void SessionGuardsItsSequenceNumbersAndChecksums()
    {
        var app = new RecordingApplication();
        var session = new FixSession(FixSessionType.Initiator, Parameters(), app);
        var handler = new CapturingHandler();
        session.DoLogon(handler);
        Assert.True(session.ReceiveMessage(handler, Incoming(session, "35=A|49=VENUE|56=DESK|34=1|108=30|"), false));

        // A gap asks for the missing messages and goes on from the one received.
        Assert.True(session.ReceiveMessage(handler, Incoming(session, "35=8|49=VENUE|56=DESK|34=5|55=MSFT|"), false));
        // After 1, message 5 leaves 2 to 4 missing: the ResendRequest asks from 2 with EndSeqNo 0,
        // which in FIX means everything after.
        Assert.Equal(("2", "2", "0"), (handler.Sent[^1][35], handler.Sent[^1][7], handler.Sent[^1][16]));
        Assert.Equal(6, session.IncomingSeqNum);

        // A resend request is answered with a gap fill up to the next outgoing number.
        session.ReceiveMessage(handler, Incoming(session, "35=2|49=VENUE|56=DESK|34=6|7=1|16=0|"), false);
        var gapFill = handler.Sent[^1];
        // The reply is a SequenceReset with GapFillFlag Y numbered 1, and its NewSeqNo jumps to
        // the next outgoing number.
        Assert.Equal(("4", "Y", "1"), (gapFill[35], gapFill[123], gapFill[34]));
        Assert.Equal(session.OutgoingSeqNum.ToString(), gapFill[36]);

        // A broken checksum is dropped without reaching the application.
        var corrupt = FixPeer.Frame("35=8|49=VENUE|56=DESK|34=7|55=IBM|").Replace("IBM", "IBN");
        Assert.False(session.ReceiveMessage(handler, FixMessage.Parse(corrupt, session), false));
        Assert.Single(app.ApplicationMessages);

        // A number lower than expected without PossDup ends the session with a logout.
        Assert.False(session.ReceiveMessage(handler, Incoming(session, "35=0|49=VENUE|56=DESK|34=3|"), false));
        Assert.Equal("5", handler.Sent[^1][35]);
        Assert.False(session.LoggedOn);
    }
}
