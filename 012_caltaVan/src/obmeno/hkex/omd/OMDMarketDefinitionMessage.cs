/*
 * Decodes a market-definition record into trimmed ASCII strings and a count. These are a 4-byte
 * market code at offset 4, a 25-byte name at 8, a 3-byte currency at 33 and an unsigned 32-bit
 * number of securities at 36. Each offset is the previous one plus its width.
 */
using System;
using System.Data;

namespace obmeno.hkex.omd
{
    public class OMDMarketDefinitionMessage : OMDMessage
    {
        public string marketCode;
        public string marketName;
        public string currencyCode;
        public UInt32 numberOfSecurities;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {

            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.marketCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 4, 4).Trim();
            this.marketName = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 8, 25).Trim();
            this.currencyCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 33, 3).Trim();
            this.numberOfSecurities = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 36, 4);
        }
    }
}
