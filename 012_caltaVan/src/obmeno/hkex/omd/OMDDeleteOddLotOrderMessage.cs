/*
 * Decodes a delete-odd-lot-order record. Its security code number and order ID sit where the add
 * message has them. Broker and side follow directly at offsets 16 and 18, because this record has
 * no price or quantity.
 */
using System;

namespace obmeno.hkex.omd
{
    public class OMDDeleteOddLotOrderMessage : OMDMessage
    {
        public UInt32 securityCodeNumber = 0;
        public UInt64 orderId;
        public int brokerID;
        public int side;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.securityCodeNumber = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            this.orderId = lib.util.Library.convertByteArrayToULong(a_rawData, a_offset + 8, 8);
            this.brokerID = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 16, 2);
            this.side = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 18, 2);
        }

        /// <summary>
        /// Writes the order ID, security code number, side and broker ID to debug output, in that
        /// order and joined by "|".
        /// </summary>
        public void printMessage()
        {
            string l_outputStr = "Delete Odd Lot Order:" + this.orderId.ToString()
                + "|" + this.securityCodeNumber.ToString()
                + "|" + this.side.ToString()
                + "|" + this.brokerID.ToString();
            lib.util.Library.debugOut(this, l_outputStr);
        }
    }
}
