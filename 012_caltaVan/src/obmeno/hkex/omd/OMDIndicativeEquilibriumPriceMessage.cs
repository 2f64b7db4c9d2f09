/*
 * Decodes an indicative-equilibrium-price record. It reads the security code number at offset 4
 * and converts it to its product code string. It then reads a signed price in thousandths at
 * offset 8 and the aggregate quantity at offset 12.
 */
using System;

using obmeno.order;

namespace obmeno.hkex.omd
{
    public class OMDIndicativeEquilibriumPriceMessage : OMDMessage
    {
        public UInt32 securityCodeNumber = 0;
        public string securityCode = null;
        public decimal price;
        public ulong aggregateQuantity;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.securityCodeNumber = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            this.securityCode = OMDInfo.toProductCodeString(this.securityCodeNumber);
            // A raw 10250 gives 10.250.
            this.price = lib.util.Library.convertByteArrayToInt(a_rawData, a_offset + 8, 4) * 0.001m;
            this.aggregateQuantity = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 12, 8);
        }
    }
}
