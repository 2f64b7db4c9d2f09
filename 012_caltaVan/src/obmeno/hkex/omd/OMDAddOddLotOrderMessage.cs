/*
 * Decodes an add-odd-lot-order record from a raw byte buffer into public fields, then offers
 * string views of the security code, broker and side. loadFromByteArray first passes all its
 * arguments to the base class, then reads each field at a fixed offset counted from a_offset,
 * starting at offset 4. The price arrives as a signed integer in thousandths, and the other
 * numbers are kept as read.
 */
using System;

using obmeno.order;

namespace obmeno.hkex.omd
{
    public class OMDAddOddLotOrderMessage : OMDMessage
    {
        public UInt32 securityCodeNumber;
        public UInt64 orderId;
        public decimal price;
        public UInt32 quantity;
        public int brokerID;
        public int side;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.securityCodeNumber = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            this.orderId = lib.util.Library.convertByteArrayToULong(a_rawData, a_offset + 8, 8);
            // A signed four-byte value scaled by 0.001, so a raw 12345 becomes 12.345.
            this.price = lib.util.Library.convertByteArrayToInt(a_rawData, a_offset + 16, 4) * 0.001m;
            this.quantity = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 20, 4);
            // Broker and side are two-byte unsigned values, cast down to int.
            this.brokerID = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 24, 2);
            this.side = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 26, 2);
        }

        public void printMessage()
        {
            string l_outputStr = "Add Odd Lot Order:" + this.orderId.ToString()
                + "|" + this.securityCodeNumber.ToString()
                + "|" + this.price.ToString()
                + "|" + this.quantity.ToString()
                + "|" + this.side.ToString()
                + "|" + this.brokerID.ToString();
            lib.util.Library.debugOut(this, l_outputStr);
        }

        public string getSecurityCode()
        {
            return OMDInfo.toProductCodeString(this.securityCodeNumber);
        }
        public string getBrokerCode()
        {
            // Formats the broker ID through Library.padLeft with width 4 and fill character '0'.
            return lib.util.Library.padLeft(this.brokerID.ToString(), 4, '0');
        }
        public string getBSFlag()
        {
            // Only 0 counts as Buy; every other side value, including unexpected ones, is reported
            // as Sell.
            if (this.side == 0)
            {
                return BSFlag.Buy;
            }
            else
            {
                return BSFlag.Sell;
            }
        }
    }
}
