/*
 * Decodes a market-turnover record into a 4-byte market code, a 3-byte currency and a turnover.
 * printMessage writes these three to debug output behind the "MT:" prefix.
 */
using obmeno.order;
using System;
using System.Data;

namespace obmeno.hkex.omd
{
    public class OMDMarketTurnoverMessage : OMDMessage
    {
        public string marketCode;
        public string currencyCode;
        public decimal turnover;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.marketCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 4, 4).Trim();
            this.currencyCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 8, 3).Trim();
            // A signed 64-bit value in thousandths at offset 12, so a raw 1500000 becomes
            // 1500.000. Byte 11 is skipped.
            this.turnover = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 12, 8) * 0.001m;
        }

        public void printMessage()
        {
            string l_outputStr = "MT:" + this.marketCode
                + "|" + this.currencyCode
                + "|" + this.turnover.ToString();
            lib.util.Library.debugOut(this, l_outputStr);
        }
    }
}
