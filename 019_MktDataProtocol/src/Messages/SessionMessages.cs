/*
 * Defines the session-level frames of the data protocol. These cover logon in several forms
 * (password, session id, token, token with multi-factor code) and the server's welcome. They also
 * cover keep-alives, clocks, text and system notices, compressed chunks, server redirects, the
 * exchange list, traffic and server statistics, and console and load-balancer commands. As with
 * the other messages, each class derives from Header, sizes itself once with IOReady.SizeOf and
 * hands that size and its MessageType to the Header constructor. VirtualWriteData lays down the
 * header and then each field in declaration order; VirtualReadData reads them back in that order.
 * All but Compress return their fixed size; Compress returns the bytes it actually moved because
 * its payload length varies. RspServerStat2 builds on RspServerStat by chaining its read and write
 * through the base.
 */
using System;
using BaseUtils;
using RalvoLio.Models.DataClient.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    /// <summary>
    /// Logon sent first on a new connection: protocol version, user, password and the
    /// application that logs on.
    /// </summary>
    public class Authentication : Header
    {
        /// <summary>
        /// Computed once for this type. The constructor uses it, and both Virtual*Data methods
        /// return it.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Authentication));

        /// <summary>
        /// The Header is built first and Version is set afterwards. The parameterless constructor
        /// passes 1.
        /// </summary>
        public Authentication(uint version)
            : base(_IOSize, MessageType.AUTH)
        {
            Version = version;
        }

        public Authentication()
            : this(1u)
        {
        }

        /// <summary>
        /// Version comes right after the header. It is followed by userName, password, appName and
        /// appVersion in this order, in both directions.
        /// </summary>
        public uint Version;
        [IOSize(32)] public FastString userName = new FastString(32);
        [IOSize(32)] public FastString password = new FastString(32);
        [IOSize(32)] public FastString appName = new FastString(32);
        [IOSize(16)] public FastString appVersion = new FastString(16);

        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }
        public string Password { get => password.AsString; set => password.CopyFrom(value, true); }
        public string AppName { get => appName.AsString; set => appName.CopyFrom(value, true); }
        public string AppVersion { get => appVersion.AsString; set => appVersion.CopyFrom(value, true); }

        /// <summary>
        /// Each call returns the bytes it consumed, and that count moves offset to the next member.
        /// The four strings are read back to back after Version.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Version);
            offset += userName.VirtualReadData(buffer, offset);
            offset += password.VirtualReadData(buffer, offset);
            offset += appName.VirtualReadData(buffer, offset);
            offset += appVersion.VirtualReadData(buffer, offset);
            // The fixed size is returned, not the distance offset moved, so the caller steps by a
            // whole frame.
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Version);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += password.VirtualWriteData(buffer, offset);
            offset += appName.VirtualWriteData(buffer, offset);
            offset += appVersion.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Second logon form: the user and the session id the data server handed out, for a
    /// reconnect without the password.
    /// </summary>
    public class Auth : Header
    {
        /// <summary>
        /// Fixed size for Version, userName and SessionId.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Auth));

        public Auth()
            : base(_IOSize, MessageType.AUTH2)
        {
        }

        /// <summary>
        /// Version and userName sit in the same leading positions as in Authentication. SessionId
        /// then takes the place of the password and the application strings.
        /// </summary>
        public uint Version;
        [IOSize(32)] public FastString userName = new FastString(32);
        /// <summary>
        /// SessionId is an unsigned 64-bit value, read and written as such.
        /// </summary>
        public ulong SessionId;

        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Version);
            offset += userName.VirtualReadData(buffer, offset);
            // SessionId is the final member, after the 32-wide user name.
            offset += IOReady.ReadMember(buffer, offset, out SessionId);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Version);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, SessionId);
            return _IOSize;
        }
    }

    /// <summary>
    /// Logon with a security token in place of the password.
    /// </summary>
    public class AuthToken : Header
    {
        /// <summary>
        /// Fixed size for this token logon. It includes the 1024-wide token buffer.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(AuthToken));

        public AuthToken()
            : base(_IOSize, MessageType.AUTH_TOKEN)
        {
        }

        public uint Version;
        [IOSize(32)] public FastString userName = new FastString(32);
        [IOSize(32)] public FastString appName = new FastString(32);
        [IOSize(16)] public FastString appVersion = new FastString(16);
        /// <summary>
        /// The token's room is fixed at 1024 by the attribute and the constructor, not by the
        /// length of the token set.
        /// </summary>
        [IOSize(1024)] public FastString token = new FastString(1024);

        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }
        public string AppName { get => appName.AsString; set => appName.CopyFrom(value, true); }
        public string AppVersion { get => appVersion.AsString; set => appVersion.CopyFrom(value, true); }
        public string Token { get => token.AsString; set => token.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Version);
            offset += userName.VirtualReadData(buffer, offset);
            offset += appName.VirtualReadData(buffer, offset);
            offset += appVersion.VirtualReadData(buffer, offset);
            // The token is read last, after Version and the three shorter strings.
            offset += token.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Version);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += appName.VirtualWriteData(buffer, offset);
            offset += appVersion.VirtualWriteData(buffer, offset);
            offset += token.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Token logon with room for a long token and the multi-factor code.
    /// </summary>
    public class AuthToken2 : Header
    {
        /// <summary>
        /// Fixed size for the second token logon. It includes the 16-wide code buffer and the
        /// 4096-wide token buffer.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(AuthToken2));

        public AuthToken2()
            : base(_IOSize, MessageType.AUTH_TOKEN2)
        {
        }

        public uint Version;
        [IOSize(32)] public FastString userName = new FastString(32);
        [IOSize(32)] public FastString appName = new FastString(32);
        [IOSize(16)] public FastString appVersion = new FastString(16);
        /// <summary>
        /// mfaToken sits between appVersion and token. After appVersion, AuthToken and AuthToken2
        /// lay out differently, so one cannot be read as the other.
        /// </summary>
        [IOSize(16)] public FastString mfaToken = new FastString(16);
        /// <summary>
        /// The token has four times the room AuthToken gives it.
        /// </summary>
        [IOSize(4096)] public FastString token = new FastString(4096);

        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }
        public string AppName { get => appName.AsString; set => appName.CopyFrom(value, true); }
        public string AppVersion { get => appVersion.AsString; set => appVersion.CopyFrom(value, true); }
        public string MfaToken { get => mfaToken.AsString; set => mfaToken.CopyFrom(value, true); }
        public string Token { get => token.AsString; set => token.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Version);
            offset += userName.VirtualReadData(buffer, offset);
            offset += appName.VirtualReadData(buffer, offset);
            offset += appVersion.VirtualReadData(buffer, offset);
            // Read order after the header: Version, userName, appName, appVersion, mfaToken,
            // token. The write uses the same order.
            offset += mfaToken.VirtualReadData(buffer, offset);
            offset += token.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Version);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += appName.VirtualWriteData(buffer, offset);
            offset += appVersion.VirtualWriteData(buffer, offset);
            offset += mfaToken.VirtualWriteData(buffer, offset);
            offset += token.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// The data server's answer to a logon: its protocol version, the trader id and the
    /// connection flags (bit 1 throttle metrics, bit 2 dynamic throttling, bit 4 no delayed-read
    /// disconnect).
    /// </summary>
    public class Welcome : Header
    {
        /// <summary>
        /// Fixed size for the three numeric members.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Welcome));

        public Welcome()
            : base(_IOSize, MessageType.WELCOME)
        {
        }

        public uint ServerVersion;
        public long UserId;
        /// <summary>
        /// A set of bit flags tested with masks. For example, UserFlags 5 has the 1 and 4 bits set
        /// and the 2 bit clear.
        /// </summary>
        public uint UserFlags;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // ServerVersion, UserId, UserFlags is the order for both methods.
            offset += IOReady.ReadMember(buffer, offset, out ServerVersion);
            offset += IOReady.ReadMember(buffer, offset, out UserId);
            offset += IOReady.ReadMember(buffer, offset, out UserFlags);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ServerVersion);
            offset += IOReady.WriteMember(buffer, offset, UserId);
            offset += IOReady.WriteMember(buffer, offset, UserFlags);
            return _IOSize;
        }
    }

    /// <summary>
    /// Keep-alive both ways: the sender stamps its clock ticks, the other side answers with the
    /// same ticks so the sender can measure the round trip.
    /// </summary>
    public class Ping : Header
    {
        /// <summary>
        /// Fixed size for Ticks and Sequence.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Ping));

        public Ping()
            : base(_IOSize, MessageType.PING)
        {
        }

        /// <summary>
        /// Ticks is a long and Sequence a uint. Nothing in this class fills them, so the sender
        /// sets both before writing.
        /// </summary>
        public long Ticks;
        public uint Sequence;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // Ticks is read before Sequence, matching the write.
            offset += IOReady.ReadMember(buffer, offset, out Ticks);
            offset += IOReady.ReadMember(buffer, offset, out Sequence);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Ticks);
            offset += IOReady.WriteMember(buffer, offset, Sequence);
            return _IOSize;
        }
    }

    /// <summary>
    /// A message without a body that only shows the link is alive.
    /// </summary>
    public class NOP : Header
    {
        /// <summary>
        /// Fixed size for a frame with no body members.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(NOP));

        /// <summary>
        /// NOP, End, Text, InternalCommand and InternalPendingActions in this file all pass
        /// MessageType.NONE as their type tag.
        /// </summary>
        public NOP()
            : base(_IOSize, MessageType.NONE)
        {
        }


        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The count Header returns is dropped. The caller advances by the fixed _IOSize
            // instead.
            base.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // Only the header is written; there are no members after it.
            base.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Marks the end of a batch of answers; header only.
    /// </summary>
    public class End : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(End));

        public End()
            : base(_IOSize, MessageType.NONE)
        {
        }


        /// <summary>
        /// Same pattern as NOP: the header is read, then the fixed size is returned.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            base.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            base.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// The server clock: seconds since midnight, Eastern time.
    /// </summary>
    public class Time : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(Time));

        public Time()
            : base(_IOSize, MessageType.TIME)
        {
        }

        /// <summary>
        /// TimeOfDay turns this count into a TimeSpan. For example, 34200 gives 09:30:00. A value
        /// of 86400 or more gives a span longer than one day, since FromSeconds does not wrap.
        /// </summary>
        public uint Seconds;

        /// <summary>
        /// Recomputed on each access from Seconds; nothing is cached.
        /// </summary>
        public TimeSpan TimeOfDay => TimeSpan.FromSeconds(Seconds);

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // Seconds is the only member after the header.
            offset += IOReady.ReadMember(buffer, offset, out Seconds);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Seconds);
            return _IOSize;
        }
    }

    /// <summary>
    /// The server clock converted to Eastern time, as DateTime ticks.
    /// </summary>
    public class TimeEx : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(TimeEx));

        public TimeEx()
            : base(_IOSize, MessageType.TIMEEX)
        {
        }

        /// <summary>
        /// DateTime ticks, in 100-nanosecond units since the start of year 1.
        /// </summary>
        public long Ticks;

        /// <summary>
        /// Builds a DateTime of Kind Unspecified, so no zone is attached. A negative value, or one
        /// beyond DateTime.MaxValue.Ticks, throws ArgumentOutOfRangeException each time the
        /// property is read.
        /// </summary>
        public DateTime Time => new DateTime(Ticks);

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Ticks);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Ticks);
            return _IOSize;
        }
    }

    /// <summary>
    /// Free text from the server.
    /// </summary>
    public class Text : Header
    {
        internal static int _IOSize = IOReady.SizeOf(typeof(Text));

        public Text()
            : base(_IOSize, MessageType.NONE)
        {
        }

        /// <summary>
        /// Holds up to 256 characters of text.
        /// </summary>
        [IOSize(256)] public FastString text = new FastString(256);

        /// <summary>
        /// The Value property wraps the text field. Setting it copies into the existing buffer.
        /// </summary>
        public string Value { get => text.AsString; set => text.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += text.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += text.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// A system notice: its code and up to two remarks.
    /// </summary>
    public class SysMsg : Header, ISystemMessage
    {
        /// <summary>
        /// Fixed size for the code and the two 128-wide remarks.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(SysMsg));

        public SysMsg()
            : base(_IOSize, MessageType.SYSMSG)
        {
        }

        /// <summary>
        /// Stored as a ushort and exposed as MessageCodeEnum through MsgCode.
        /// </summary>
        public ushort msgCode;
        [IOSize(128)] public FastString remark = new FastString(128);
        [IOSize(128)] public FastString remark2 = new FastString(128);

        /// <summary>
        /// The cast is unchecked in both directions. A code with no enum member still comes
        /// through, as a bare number.
        /// </summary>
        public MessageCodeEnum MsgCode { get => (MessageCodeEnum)msgCode; set => msgCode = (ushort)value; }
        public string Remark { get => remark.AsString; set => remark.CopyFrom(value, true); }
        public string Remark2 { get => remark2.AsString; set => remark2.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // msgCode is read first, then remark, then remark2.
            offset += IOReady.ReadMember(buffer, offset, out msgCode);
            offset += remark.VirtualReadData(buffer, offset);
            offset += remark2.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, msgCode);
            offset += remark.VirtualWriteData(buffer, offset);
            offset += remark2.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// One chunk of a Snappy-compressed batch of frames: its place in the batch (Timing) and the
    /// payloadLen bytes that follow. The frame is as long as its payload.
    /// </summary>
    public class Compress : Header
    {
        /// <summary>
        /// The fixed part only: the header, timing and payloadLen. The payload bytes are added per
        /// frame.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(Compress));

        public Compress()
            : base(_IOSize, MessageType.COMPRESSED)
        {
        }

        /// <summary>
        /// Raw TimingEnum byte. It tells where this chunk falls in the batch.
        /// </summary>
        public byte timing;
        /// <summary>
        /// The number of payload bytes that follow this field, at most 65535.
        /// </summary>
        public ushort payloadLen;

        /// <summary>
        /// Sized for ushort.MaxValue, the largest payloadLen can express. It is allocated once per
        /// instance and reused for every chunk. The read and write methods copy it by hand after
        /// payloadLen.
        /// </summary>
        [IOExclude] public byte[] payload = new byte[ushort.MaxValue];

        public TimingEnum Timing { get => (TimingEnum)timing; set => timing = (byte)value; }

        /// <summary>
        /// Takes the next chunk of a batch and sets the frame length to match it.
        /// </summary>
        public void SetPayload(byte[] source, int offset, int count, TimingEnum timing)
        {
            // Sets timing and length before copying, so the frame describes exactly the bytes
            // copied.
            Timing = timing;
            payloadLen = (ushort)count;
            // count must not exceed 65535, the payload's length. A larger count makes BlockCopy
            // throw after Timing and payloadLen have already changed.
            Buffer.BlockCopy(source, offset, payload, 0, count);
            // The frame length follows the chunk. For example, a count of 1000 gives _IOSize +
            // 998. The ushort cast wraps in an unchecked context if the sum passes 65535.
            Len = (ushort)(_IOSize + count - 2);
        }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The start position is kept so the method can report the real bytes consumed, not a
            // fixed size.
            int start = offset;
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out timing);
            // payloadLen is read from the wire and then decides how many bytes follow.
            offset += IOReady.ReadMember(buffer, offset, out payloadLen);
            // Copies payloadLen bytes from just after the length field. BlockCopy throws if fewer
            // remain in buffer.
            Buffer.BlockCopy(buffer, offset, payload, 0, payloadLen);
            offset += payloadLen;
            // Returns the header bytes plus the timing and length fields plus payloadLen. This
            // varies per frame, unlike the other messages.
            return offset - start;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            int start = offset;
            // Captures the start so the returned count covers the variable payload.
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, timing);
            offset += IOReady.WriteMember(buffer, offset, payloadLen);
            // Only the first payloadLen bytes of payload are sent. The buffer must have room for
            // them after the length field.
            Buffer.BlockCopy(payload, 0, buffer, offset, payloadLen);
            offset += payloadLen;
            // The bytes actually written, which the caller uses to advance.
            return offset - start;
        }
    }

    /// <summary>
    /// Points the client at another data server (host and port).
    /// </summary>
    public class HostVector : Header
    {
        /// <summary>
        /// Fixed size for host, Port and Primary.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(HostVector));

        public HostVector()
            : base(_IOSize, MessageType.VEC)
        {
        }

        /// <summary>
        /// The host name has 64 characters of room.
        /// </summary>
        [IOSize(64)] public FastString host = new FastString(64);
        /// <summary>
        /// Port is a ushort, so it covers the full 0 to 65535 range. Primary is a raw byte flag.
        /// </summary>
        public ushort Port;
        public byte Primary;

        public string Host { get => host.AsString; set => host.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += host.VirtualReadData(buffer, offset);
            // Port and Primary follow the host string, in the same order as the write.
            offset += IOReady.ReadMember(buffer, offset, out Port);
            offset += IOReady.ReadMember(buffer, offset, out Primary);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += host.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Port);
            offset += IOReady.WriteMember(buffer, offset, Primary);
            return _IOSize;
        }
    }

    /// <summary>
    /// One exchange of the server's list: its id and name. Open or Current timing starts a fresh
    /// list.
    /// </summary>
    public class MktInfo : Header
    {
        /// <summary>
        /// Fixed size for timing, Id and name.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(MktInfo));

        public MktInfo()
            : base(_IOSize, MessageType.MKTINFO)
        {
        }

        /// <summary>
        /// timing comes first, so a reader can tell from it whether to begin a fresh list before
        /// taking Id and name.
        /// </summary>
        public byte timing;
        public uint Id;
        [IOSize(32)] public FastString name = new FastString(32);

        public TimingEnum Timing { get => (TimingEnum)timing; set => timing = (byte)value; }
        public string Name { get => name.AsString; set => name.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // The order is timing, Id, name, matching the write.
            offset += IOReady.ReadMember(buffer, offset, out timing);
            offset += IOReady.ReadMember(buffer, offset, out Id);
            offset += name.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, timing);
            offset += IOReady.WriteMember(buffer, offset, Id);
            offset += name.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// The client's traffic counters, sent to the server on request.
    /// </summary>
    public class ClientStats : Header
    {
        /// <summary>
        /// Fixed size for five long counters.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ClientStats));

        public ClientStats()
            : base(_IOSize, MessageType.CLIENT_STATS)
        {
        }

        /// <summary>
        /// The five counters go out in declaration order: RxBytes, TxBytes, RxPackets, TxPackets,
        /// Latency.
        /// </summary>
        public long RxBytes;
        public long TxBytes;
        public long RxPackets;
        public long TxPackets;
        public long Latency;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out RxBytes);
            offset += IOReady.ReadMember(buffer, offset, out TxBytes);
            offset += IOReady.ReadMember(buffer, offset, out RxPackets);
            offset += IOReady.ReadMember(buffer, offset, out TxPackets);
            offset += IOReady.ReadMember(buffer, offset, out Latency);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, RxBytes);
            offset += IOReady.WriteMember(buffer, offset, TxBytes);
            offset += IOReady.WriteMember(buffer, offset, RxPackets);
            offset += IOReady.WriteMember(buffer, offset, TxPackets);
            offset += IOReady.WriteMember(buffer, offset, Latency);
            return _IOSize;
        }
    }

    /// <summary>
    /// A short crash note sent by a client.
    /// </summary>
    public class CrashReport : Header
    {
        /// <summary>
        /// Fixed size for the user name and the 512-wide note.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(CrashReport));

        public CrashReport()
            : base(_IOSize, MessageType.CRASH_REPORT)
        {
        }

        [IOSize(32)] public FastString userName = new FastString(32);
        /// <summary>
        /// The note has 512 characters of room. The Value property reads and writes it.
        /// </summary>
        [IOSize(512)] public FastString text = new FastString(512);

        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }
        public string Value { get => text.AsString; set => text.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += userName.VirtualReadData(buffer, offset);
            // userName is read before text, matching the write order.
            offset += text.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += userName.VirtualWriteData(buffer, offset);
            offset += text.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// A command line for the data server's management console, and its answer text.
    /// </summary>
    public class ManagementCommand : Header
    {
        /// <summary>
        /// Fixed size for one 256-wide command line.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ManagementCommand));

        public ManagementCommand()
            : base(_IOSize, MessageType.CEP_MANAGEMENT_COMMAND)
        {
        }

        /// <summary>
        /// One buffer carries both the command and, per the summary, its answer text.
        /// </summary>
        [IOSize(256)] public FastString command = new FastString(256);

        public string Command { get => command.AsString; set => command.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += command.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += command.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// A load-balancer command (QuotesProtocol.LoadBalancerCommand) and its answers: the command
    /// code, the answer's timing, the clocks of the balancer, the feed and the data server (epoch
    /// seconds) and up to eleven text parameters (a server, its users ...).
    /// </summary>
    public class LoadBalancerMan : Header
    {
        /// <summary>
        /// Fixed size covering the code, timing, three clocks and eleven 32-wide parameters.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(LoadBalancerMan));

        public LoadBalancerMan()
            : base(_IOSize, MessageType.CEP_LOAD_BALANCER_COMMAND)
        {
        }

        /// <summary>
        /// cmdCode is a raw byte. Timing here is a plain byte field, not a TimingEnum property as
        /// in Compress and MktInfo.
        /// </summary>
        public byte cmdCode;
        public byte Timing;
        /// <summary>
        /// The three clocks are doubles: Time, NxCoreTime and DataServerTime, in this order.
        /// </summary>
        public double Time;
        public double NxCoreTime;
        public double DataServerTime;
        /// <summary>
        /// The parameters have no string properties. Callers use AsString and CopyFrom on these
        /// fields directly.
        /// </summary>
        [IOSize(32)] public FastString param0 = new FastString(32);
        [IOSize(32)] public FastString param1 = new FastString(32);
        [IOSize(32)] public FastString param2 = new FastString(32);
        [IOSize(32)] public FastString param3 = new FastString(32);
        [IOSize(32)] public FastString param4 = new FastString(32);
        [IOSize(32)] public FastString param5 = new FastString(32);
        [IOSize(32)] public FastString param6 = new FastString(32);
        [IOSize(32)] public FastString param7 = new FastString(32);
        [IOSize(32)] public FastString param8 = new FastString(32);
        [IOSize(32)] public FastString param9 = new FastString(32);
        [IOSize(32)] public FastString param10 = new FastString(32);

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // Read order: cmdCode, Timing, the three clocks, then param0 to param10.
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out cmdCode);
            offset += IOReady.ReadMember(buffer, offset, out Timing);
            offset += IOReady.ReadMember(buffer, offset, out Time);
            offset += IOReady.ReadMember(buffer, offset, out NxCoreTime);
            offset += IOReady.ReadMember(buffer, offset, out DataServerTime);
            // All eleven parameters are always read, even when only a few are used. Each advances
            // offset by its fixed width.
            offset += param0.VirtualReadData(buffer, offset);
            offset += param1.VirtualReadData(buffer, offset);
            offset += param2.VirtualReadData(buffer, offset);
            offset += param3.VirtualReadData(buffer, offset);
            offset += param4.VirtualReadData(buffer, offset);
            offset += param5.VirtualReadData(buffer, offset);
            offset += param6.VirtualReadData(buffer, offset);
            offset += param7.VirtualReadData(buffer, offset);
            offset += param8.VirtualReadData(buffer, offset);
            offset += param9.VirtualReadData(buffer, offset);
            offset += param10.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, cmdCode);
            offset += IOReady.WriteMember(buffer, offset, Timing);
            offset += IOReady.WriteMember(buffer, offset, Time);
            offset += IOReady.WriteMember(buffer, offset, NxCoreTime);
            offset += IOReady.WriteMember(buffer, offset, DataServerTime);
            // All eleven parameters are always written, in the same order as the read.
            offset += param0.VirtualWriteData(buffer, offset);
            offset += param1.VirtualWriteData(buffer, offset);
            offset += param2.VirtualWriteData(buffer, offset);
            offset += param3.VirtualWriteData(buffer, offset);
            offset += param4.VirtualWriteData(buffer, offset);
            offset += param5.VirtualWriteData(buffer, offset);
            offset += param6.VirtualWriteData(buffer, offset);
            offset += param7.VirtualWriteData(buffer, offset);
            offset += param8.VirtualWriteData(buffer, offset);
            offset += param9.VirtualWriteData(buffer, offset);
            offset += param10.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// A server-internal command with its parameters.
    /// </summary>
    public class InternalCommand : Header
    {
        /// <summary>
        /// Fixed size for Command and the parameters string.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(InternalCommand));

        public InternalCommand()
            : base(_IOSize, MessageType.NONE)
        {
        }

        public uint Command;
        /// <summary>
        /// The parameters have 128 characters of room.
        /// </summary>
        [IOSize(128)] public FastString parameters = new FastString(128);

        public string Parameters { get => parameters.AsString; set => parameters.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // The numeric Command comes before the parameters string.
            offset += IOReady.ReadMember(buffer, offset, out Command);
            offset += parameters.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Command);
            offset += parameters.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// How many actions wait for the user (agreements and the like).
    /// </summary>
    public class InternalPendingActions : Header
    {
        /// <summary>
        /// Fixed size for one uint count.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(InternalPendingActions));

        public InternalPendingActions()
            : base(_IOSize, MessageType.NONE)
        {
        }

        /// <summary>
        /// The only body member: a uint count of pending actions.
        /// </summary>
        public uint Count;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Count);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Count);
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks the data server for its statistics.
    /// </summary>
    public class ReqServerStat : Header
    {
        /// <summary>
        /// Header-only request; the size covers no body members.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqServerStat));

        public ReqServerStat()
            : base(_IOSize, MessageType.SERVERSTAT_REQ)
        {
        }


        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The header's own count is ignored, and the fixed size is returned.
            base.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            base.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// The data server's statistics: users on it and bytes moved.
    /// </summary>
    public class RspServerStat : Header
    {
        /// <summary>
        /// RspServerStat's own size. Its methods use it even when called on a RspServerStat2.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RspServerStat));

        public RspServerStat()
            : base(_IOSize, MessageType.SERVERSTAT)
        {
        }

        /// <summary>
        /// Lets RspServerStat2 build the Header with its own size and type tag in place of this
        /// class's.
        /// </summary>
        protected RspServerStat(int ioSize, MessageType msgType)
            : base(ioSize, msgType)
        {
        }

        /// <summary>
        /// Users, RxBytes and TxBytes are read and written in this order.
        /// </summary>
        public uint Users;
        public ulong RxBytes;
        public ulong TxBytes;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out Users);
            offset += IOReady.ReadMember(buffer, offset, out RxBytes);
            offset += IOReady.ReadMember(buffer, offset, out TxBytes);
            // This _IOSize is RspServerStat's field. Called from RspServerStat2, it tells the
            // subclass where the base members end.
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, Users);
            offset += IOReady.WriteMember(buffer, offset, RxBytes);
            offset += IOReady.WriteMember(buffer, offset, TxBytes);
            return _IOSize;
        }
    }

    /// <summary>
    /// Server statistics with the server's name and start time.
    /// </summary>
    public class RspServerStat2 : RspServerStat
    {
        /// <summary>
        /// A separate static from the base's, sized for this type and returned by the overrides
        /// below.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(RspServerStat2));

        /// <summary>
        /// Goes through the protected base constructor, so the Header gets this type's size and
        /// SERVERSTAT2.
        /// </summary>
        public RspServerStat2()
            : base(_IOSize, MessageType.SERVERSTAT2)
        {
        }

        [IOSize(32)] public FastString serverName = new FastString(32);
        /// <summary>
        /// StartTicks is a long and follows the 32-wide server name.
        /// </summary>
        public long StartTicks;

        public string ServerName { get => serverName.AsString; set => serverName.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            // The base reads the header, Users, RxBytes and TxBytes and returns its own fixed
            // size. serverName and StartTicks are then read at the offset just past it.
            offset += base.VirtualReadData(buffer, offset);
            offset += serverName.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out StartTicks);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // Writing chains the same way: base members first, then the name and start ticks.
            offset += base.VirtualWriteData(buffer, offset);
            offset += serverName.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, StartTicks);
            // Returns this type's larger size, covering the base members and the two added here.
            return _IOSize;
        }
    }

    /// <summary>
    /// Asks for the statistics of one user's connection.
    /// </summary>
    public class ReqServerUserStat : Header
    {
        /// <summary>
        /// Fixed size for one user name.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ReqServerUserStat));

        public ReqServerUserStat()
            : base(_IOSize, MessageType.SERVER_USER_STAT_REQ)
        {
        }

        /// <summary>
        /// Names the user whose connection statistics are wanted.
        /// </summary>
        [IOSize(32)] public FastString userName = new FastString(32);

        public string UserName { get => userName.AsString; set => userName.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += userName.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += userName.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// Changes one parameter of the client's subscription (for a symbol, or all when empty).
    /// </summary>
    public class UpdateClientSubscriptionParam : Header
    {
        /// <summary>
        /// Fixed size for ParamType, Value, symbol and text.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(UpdateClientSubscriptionParam));

        public UpdateClientSubscriptionParam()
            : base(_IOSize, MessageType.UPDATE_USER_SUBSCRIPTION)
        {
        }

        /// <summary>
        /// ParamType selects which parameter changes. Value carries it as an unsigned 64-bit
        /// number; text is used where the value is a string.
        /// </summary>
        public uint ParamType;
        public ulong Value;
        [IOSize(32)] public FastString symbol = new FastString(32);
        [IOSize(64)] public FastString text = new FastString(64);

        public string Symbol { get => symbol.AsString; set => symbol.CopyFrom(value, true); }
        public string Text { get => text.AsString; set => text.CopyFrom(value, true); }

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // Read order: ParamType, Value, symbol, text.
            offset += IOReady.ReadMember(buffer, offset, out ParamType);
            offset += IOReady.ReadMember(buffer, offset, out Value);
            offset += symbol.VirtualReadData(buffer, offset);
            offset += text.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, ParamType);
            offset += IOReady.WriteMember(buffer, offset, Value);
            offset += symbol.VirtualWriteData(buffer, offset);
            offset += text.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }

    /// <summary>
    /// The clocks along the feed path (feed, consolidator, proxy and data server, as ticks) and
    /// the feed, mode and port it came through.
    /// </summary>
    public class ClockTimes_MP : Header
    {
        /// <summary>
        /// Fixed size for four tick stamps and three ints.
        /// </summary>
        internal static int _IOSize = IOReady.SizeOf(typeof(ClockTimes_MP));

        public ClockTimes_MP()
            : base(_IOSize, MessageType.CLOCK_TIMES_MP)
        {
        }

        /// <summary>
        /// Four clocks as longs: FeedTicks, then NanexTicksUTC, ProxyTicksUTC and
        /// DataServerTicksUTC, followed by the Feed, Mode and Port ints.
        /// </summary>
        public long FeedTicks;
        public long NanexTicksUTC;
        public long ProxyTicksUTC;
        public long DataServerTicksUTC;
        public int Feed;
        public int Mode;
        public int Port;

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            // The ticks come first, in path order, then Feed, Mode and Port. The write follows the
            // same sequence.
            offset += IOReady.ReadMember(buffer, offset, out FeedTicks);
            offset += IOReady.ReadMember(buffer, offset, out NanexTicksUTC);
            offset += IOReady.ReadMember(buffer, offset, out ProxyTicksUTC);
            offset += IOReady.ReadMember(buffer, offset, out DataServerTicksUTC);
            offset += IOReady.ReadMember(buffer, offset, out Feed);
            offset += IOReady.ReadMember(buffer, offset, out Mode);
            offset += IOReady.ReadMember(buffer, offset, out Port);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, FeedTicks);
            offset += IOReady.WriteMember(buffer, offset, NanexTicksUTC);
            offset += IOReady.WriteMember(buffer, offset, ProxyTicksUTC);
            offset += IOReady.WriteMember(buffer, offset, DataServerTicksUTC);
            offset += IOReady.WriteMember(buffer, offset, Feed);
            offset += IOReady.WriteMember(buffer, offset, Mode);
            offset += IOReady.WriteMember(buffer, offset, Port);
            return _IOSize;
        }
    }
}
