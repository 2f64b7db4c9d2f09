/*
 * Decodes a liquidity-provider record: the security code, a two-byte provider count at offset 8,
 * then that many two-byte broker numbers packed from offset 10.
 */
using System.Collections.Generic;

namespace obmeno.hkex.omd
{
    public class OMDLiquidityProviderMessage : OMDMessage
    {
        public uint securityCodeNumber;
        public string securityCode;
        public int noLiquidityProviders;
        public List<int> lpBrokerNumber = new List<int>();

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);
            this.securityCodeNumber = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            this.securityCode = OMDInfo.toProductCodeString(this.securityCodeNumber);
            this.noLiquidityProviders = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 8, 2);
            // The i-th broker number sits at 10 + 2i, so a count of 3 reads offsets 10, 12 and 14.
            // A count of 0 adds nothing.
            for (int i = 0; i < this.noLiquidityProviders; i++)
            {
                this.lpBrokerNumber.Add((int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 10 + 2 * i, 2));
            }
        }
    }
}
