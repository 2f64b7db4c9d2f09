using System.Diagnostics;
using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    /// <summary>
    /// How many messages of one type were read and the time spent decoding them.
    /// </summary>
    public class MessageTracker
    {
        public MessageTracker(MessageType type)
        {
            Type = type;
        }

        public MessageType Type { get; }
        public int Count { get; set; }
        public Stopwatch Stopwatch { get; } = new Stopwatch();
    }
}
