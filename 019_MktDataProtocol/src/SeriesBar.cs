using BaseUtils;

namespace MktDataProtocol
{
    /// <summary>
    /// One bar as the chart server sends it: time, open, high, low, close (prices scaled by
    /// Header.UINT_TO_DOUBLE_MULTIPLIER) and volume, six 4-byte words.
    /// </summary>
    public class SeriesBar : IOReady
    {
        private const int data_len = 6;

        public const int _IOSize = data_len * sizeof(int);

        [IOSize(data_len)] public int[] data = new int[data_len];

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            for (var i = 0; i < data_len; i++)
                offset += ReadMember(buffer, offset, out data[i]);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            for (var i = 0; i < data_len; i++)
                offset += WriteMember(buffer, offset, data[i]);
            return _IOSize;
        }
    }
}
