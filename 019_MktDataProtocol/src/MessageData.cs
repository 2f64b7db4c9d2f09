using System;
using RalvoLio.Models.DataClient.Types;

namespace MktDataProtocol
{
    /// <summary>
    /// One entry of the handler's record of the last messages read: the type, the class that
    /// decoded it, the bytes decoded against the frame's length, and where the frame stood.
    /// </summary>
    public class MessageData
    {
        public MessageData(MessageType msgType, Type decoder, int parsedRead, int frameLen, int offset)
        {
            MsgType = msgType;
            Decoder = decoder;
            ParsedRead = parsedRead;
            FrameLen = frameLen;
            Offset = offset;
        }

        public MessageType MsgType { get; }
        public Type Decoder { get; }
        public int ParsedRead { get; }
        public int FrameLen { get; }
        public int Offset { get; }

        public override string ToString() => $"{MsgType} {Decoder?.Name} read {ParsedRead} of {FrameLen} @ {Offset}";
    }
}
