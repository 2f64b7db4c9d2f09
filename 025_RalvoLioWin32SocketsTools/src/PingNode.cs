namespace RalvoLio.Win32.Sockets.Tools
{
    using System;
    using System.Net;
    using System.Net.NetworkInformation;

    /// <summary>
    /// One reply recorded by a PingDiag: who answered, how long the round trip took and with what
    /// status. RoundtripTime is PingReply.InvalidPing when no timed reply came back.
    /// </summary>
    public class PingNode
    {
        public PingNode(IPAddress address, long roundtripTime, IPStatus status, int ttl)
        {
            Address = address;
            RoundtripTime = roundtripTime;
            Status = status;
            Ttl = ttl;
        }

        public IPAddress Address { get; }
        public long RoundtripTime { get; }
        public IPStatus Status { get; }
        public int Ttl { get; }
    }

    /// <summary>
    /// Carries the node a PingDiag has just recorded.
    /// </summary>
    public class PingNodeFoundEventArgs : EventArgs
    {
        public PingNodeFoundEventArgs(PingNode node)
        {
            Node = node;
        }

        public PingNode Node { get; }
    }

    /// <summary>
    /// Values of a ping reply that the system reply does not give.
    /// </summary>
    public static class PingReply
    {
        /// <summary>
        /// Round-trip time of a node whose reply was never timed.
        /// </summary>
        public const long InvalidPing = -1;
    }
}
