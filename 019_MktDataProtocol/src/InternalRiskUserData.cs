using BaseUtils;

namespace MktDataProtocol
{
    /// <summary>
    /// The user block the risk server appends to an account record passed between servers: the
    /// user's id and name.
    /// </summary>
    public class InternalRiskUserData : IOReady
    {
        private const int username_len = 32;

        public long userID;
        [IOSize(username_len)] public FastString username = new FastString(username_len);

        private static int _IOSize = IOReady.SizeOf(typeof(InternalRiskUserData));

        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += ReadMember(buffer, offset, out userID);
            offset += username.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += WriteMember(buffer, offset, userID);
            offset += username.VirtualWriteData(buffer, offset);
            return _IOSize;
        }
    }
}
