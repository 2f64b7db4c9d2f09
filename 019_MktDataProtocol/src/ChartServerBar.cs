/*
 * Packs a chart server's reply of up to 320 price bars into one fixed-layout message derived from
 * Header. A sender fills it with AddBar until AddBar reports the array is full, writes it with
 * VirtualWriteData, then calls Reset to reuse it. A receiver calls VirtualReadData and walks the
 * bars with GetBar. Both i/o methods handle only the first Count bars. The size they return, like
 * the header length, drops the unused bar slots from the full static size.
 */
using System.IO;
using System.Runtime.InteropServices;
using BaseUtils;
using RalvoLio.DataClient.Types;
using MessageType = RalvoLio.Models.DataClient.Types.MessageType;

namespace MktDataProtocol
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ChartServerBar : Header
    {
        #region Ctor

        public ChartServerBar()
            : base(_IOSize, MessageType.ChartServerBars)
        {
            Instructions = 0; // let all the details come through
            PrDisplay = 14;   // point for prices
            // All MaxBars bars are allocated once here, so AddBar and VirtualReadData overwrite
            // slots in place and never meet a null slot below Count.
            for (var i = 0; i < MaxBars; i++)
                m_Data[i] = new SeriesBar();
        }

        #endregion

        #region data members

        public byte OriginalMessage;

        public uint ServerRequestID; // newly assigned by the chart server that this message came from
        public ushort clientId; // old client ID of the client who the original request used
        public ushort clientBuild; // old client build version of said client
        public ushort Count; // number of bars
        public long ticks; // in unixtime for DateTime  
        private static int _IOSize = IOReady.SizeOf(typeof(ChartServerBar));
        public byte OrigMessage => OriginalMessage;

        public uint ServerRequestId => ServerRequestID;

        public ushort ClientId => clientId;

        public ushort ClientBuild => clientBuild;

        public ushort CountValue => Count;

        public long Ticks => ticks;

        public int MaxBarsValue => MaxBars;

        public int MaxBarsSize => MaxBarsIOSize;

        public SeriesBar[] M_Data => m_Data;

        /// <summary>
        /// Returns null for any index at or past Count, so bars left over from before a Reset are
        /// not exposed.
        /// </summary>
        public SeriesBar GetBar(int index)
        {
            if (index < Count)
                return m_Data[index];
            return null;
        }

        /// <summary>
        /// Scales prices by UINT_TO_DOUBLE_MULTIPLIER and truncates them to int, while time and
        /// volume are plain casts. Returns true once the bar just added fills the last slot, e.g.
        /// Count 319 becomes 320. Count must be below MaxBars on entry, so callers send or Reset at
        /// that point.
        /// </summary>
        public bool AddBar(uint time, double open, double high, double low, double close, uint volume)
        {
            m_Data[Count].data[0] = (int) time;
            m_Data[Count].data[1] = (int) (open * UINT_TO_DOUBLE_MULTIPLIER);
            m_Data[Count].data[2] = (int) (high * UINT_TO_DOUBLE_MULTIPLIER);
            m_Data[Count].data[3] = (int) (low * UINT_TO_DOUBLE_MULTIPLIER);
            m_Data[Count].data[4] = (int) (close * UINT_TO_DOUBLE_MULTIPLIER);
            m_Data[Count].data[5] = (int) volume;
            Count++;
            return Count == MaxBars;
        }

        /// <summary>
        /// Only the count is cleared. Old bar values stay in m_Data but fall outside Count, so
        /// reads, writes and GetBar ignore them.
        /// </summary>
        public void Reset()
        {
            Count = 0;
        }

        #endregion

        #region i/o methods

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += IOReady.ReadMember(buffer, offset, out OriginalMessage);
            offset += IOReady.ReadMember(buffer, offset, out ServerRequestID);
            offset += IOReady.ReadMember(buffer, offset, out clientId);
            offset += IOReady.ReadMember(buffer, offset, out clientBuild);
            offset += IOReady.ReadMember(buffer, offset, out Count);
            // Count is cleared before the throw so the object never keeps a count that would let
            // the bar loop or GetBar index past the array.
            if (Count > MaxBars)
            {
                var received = Count;
                Count = 0;
                throw new InvalidDataException("Bar count " + received + " exceeds the maximum of " + MaxBars + ".");
            }
            offset += IOReady.ReadMember(buffer, offset, out ticks);
            for (var i = 0; i < Count; i++)
                offset += m_Data[i].VirtualReadData(buffer, offset);

            // The reported size is the full size less the empty bar slots: with Count 10, that is
            // _IOSize minus 310 SeriesBar sizes.
            return _IOSize - (MaxBars - Count) * SeriesBar._IOSize;
        }


        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // Len must be set before the base header is written so the header carries it. It is
            // the same truncated message size less two bytes, the size of one ushort.
            Len = (ushort) (_IOSize - (MaxBars - Count) * SeriesBar._IOSize - sizeof(ushort));
            offset += base.VirtualWriteData(buffer, offset);
            offset += IOReady.WriteMember(buffer, offset, OriginalMessage);
            offset += IOReady.WriteMember(buffer, offset, ServerRequestID);
            offset += IOReady.WriteMember(buffer, offset, clientId);
            offset += IOReady.WriteMember(buffer, offset, clientBuild);
            offset += IOReady.WriteMember(buffer, offset, Count);
            offset += IOReady.WriteMember(buffer, offset, ticks);
            for (var i = 0; i < Count; i++)
                offset += m_Data[i].VirtualWriteData(buffer, offset);
            return _IOSize - (MaxBars - Count) * SeriesBar._IOSize;
        }

        #endregion

        /// <summary>
        /// Declared for all MaxBars entries, so _IOSize counts a full message and the i/o methods
        /// subtract the unused slots.
        /// </summary>
        [IOSize(MaxBars)] private readonly SeriesBar[] m_Data = new SeriesBar[MaxBars];
        private const int MaxBars = 320;
        private const int MaxBarsIOSize = MaxBars * SeriesBar._IOSize;
    }
}
