/*
 * Bytes from AddData are appended to a growing buffer, and Decode then walks it from the front.
 * Each step reports skipped garbage through OnResetOnError, sizes the next message with
 * MessageLength and hands each whole message to OnMessage as ASCII text. The bytes of a message
 * that has not fully arrived are moved to the front of the buffer, so the next AddData carries on
 * from them. Length counts these kept bytes; Reset drops them and CopyDataTo passes them to
 * another decoder.
 */
using System;
using System.Diagnostics;
using System.Text;
using BaseUtils;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Cuts the byte stream of a connection into whole FIX messages: each starts with "8=", its
    /// length comes from tag 9, and it ends with the 7-byte checksum field "10=nnn&lt;SOH&gt;".
    /// Bytes that do not start a message are dropped up to the next "8=FIX".
    /// </summary>
    public class FixStreamDecoder : IFixStreamDecoder
    {
        private static readonly byte[] MessageStart = Encoding.ASCII.GetBytes("8=FIX");
        /// <summary>
        /// The checksum field "10=nnn" plus its closing SOH, counted after the body that tag 9
        /// measures.
        /// </summary>
        private const int CheckSumFieldLength = 7;

        /// <summary>
        /// Grows as needed and never shrinks; only the first Length bytes hold data.
        /// </summary>
        private byte[] m_Buffer = new byte[8192];
        private bool m_Debugging;
        private string m_DebugName;

        public FixStreamDecoder(IFixStreamEvents events)
        {
            Events = events;
        }

        /// <summary>
        /// Receives the decoded messages and the stream's errors.
        /// </summary>
        public IFixStreamEvents Events { get; set; }

        public int Length { get; private set; }

        public void Reset()
        {
            Length = 0;
        }

        public void CopyDataTo(IFixStreamDecoder destination)
        {
            destination.AddData(m_Buffer, 0, Length);
        }

        public void AddData(byte[] data, int length)
        {
            AddData(data, 0, length);
        }

        public void AddData(byte[] data, int position, int length)
        {
            if (m_Debugging)
            {
                Trace.WriteLine($"{m_DebugName} <- {Encoding.ASCII.GetString(data, position, length).Replace(FixMessage.Soh, '|')}");
            }
            // Events see the raw bytes before they are buffered or decoded.
            Events?.OnAddData(this, data, position, length);
            if (Length + length > m_Buffer.Length)
            {
                // Doubling keeps resizes rare: with 8192 bytes, Length 8000 and 500 new bytes, it
                // grows to max(16384, 8500) = 16384.
                Array.Resize(ref m_Buffer, Math.Max(m_Buffer.Length * 2, Length + length));
            }
            Buffer.BlockCopy(data, position, m_Buffer, Length, length);
            Length += length;
            Decode();
        }

        public void SetOutputDebugging(bool enabled, string name)
        {
            m_Debugging = enabled;
            m_DebugName = name;
        }

        private void Decode()
        {
            int start = 0;
            while (Length - start > 0)
            {
                int messageStart = IndexOf(MessageStart, start);
                if (messageStart != start)
                {
                    // Garbage before the next message (or no message start at all).
                    int garbageEnd = messageStart < 0 ? Math.Max(start, Length - MessageStart.Length + 1) : messageStart;
                    // With no message start found, the last four bytes are kept because they may
                    // begin an "8=FIX" split across reads: Length 100 from 0 drops bytes 0 to 95.
                    if (garbageEnd > start)
                    {
                        Events?.OnResetOnError(this, m_Buffer, start, garbageEnd - start);
                        start = garbageEnd;
                    }
                    if (messageStart < 0)
                    {
                        break;
                    }
                }
                int messageLength = MessageLength(start);
                // The message is incomplete, so its bytes stay buffered until more data arrives.
                if (messageLength == 0)
                {
                    break;
                }
                if (messageLength < 0)
                {
                    // A broken length field: skip this "8=" and look for the next message.
                    Events?.OnResetOnError(this, m_Buffer, start, 2);
                    start += 2;
                    continue;
                }
                string message = Encoding.ASCII.GetString(m_Buffer, start, messageLength);
                start += messageLength;
                Events?.OnMessage(this, message);
            }
            // Unconsumed bytes move to the front so the next search starts at 0.
            if (start > 0)
            {
                Buffer.BlockCopy(m_Buffer, start, m_Buffer, 0, Length - start);
                Length -= start;
            }
        }

        /// <summary>
        /// The whole length of the message at start; 0 when it has not all arrived, -1 when its
        /// header is broken.
        /// </summary>
        private int MessageLength(int start)
        {
            int firstSoh = Array.IndexOf(m_Buffer, (byte)FixMessage.Soh, start, Length - start);
            if (firstSoh < 0 || firstSoh + 3 > Length)
            {
                // With no SOH within 32 bytes the header counts as broken; fewer bytes may still
                // be arriving.
                return firstSoh - start > 32 ? -1 : 0;
            }
            if (m_Buffer[firstSoh + 1] != (byte)'9' || m_Buffer[firstSoh + 2] != (byte)'=')
            {
                return -1;
            }
            int bodyLength = 0;
            int i = firstSoh + 3;
            for (; i < Length && m_Buffer[i] != (byte)FixMessage.Soh; i++)
            {
                // Only digits are taken, and at most ten of them.
                if (m_Buffer[i] < (byte)'0' || m_Buffer[i] > (byte)'9' || i - firstSoh > 12)
                {
                    return -1;
                }
                bodyLength = bodyLength * 10 + (m_Buffer[i] - (byte)'0');
            }
            if (i >= Length)
            {
                return 0;
            }
            // Tag 9's value counts the bytes from after its own SOH up to the checksum field. For
            // "8=FIX.4.2|9=5|" at 0, firstSoh is 9, i is 13 and the total is 13 + 1 + 5 + 7 = 26.
            int total = i + 1 + bodyLength + CheckSumFieldLength - start;
            return start + total <= Length ? total : 0;
        }

        private int IndexOf(byte[] pattern, int from)
        {
            // The last possible match begins pattern.Length bytes before Length, so the comparison
            // never reads past the data.
            for (int i = from; i <= Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && m_Buffer[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
