/*
 * Decodes a currency-rate record into a trimmed three-character ASCII code at offset 4, a two-byte
 * factor at offset 8 and an unsigned rate at offset 12.
 */
using System;
using System.Data;

namespace obmeno.hkex.omd
{
    public class OMDCurrencyRateMessage : OMDMessage
    {
        public string currencyCode;
        public int currencyFactor;
        public decimal currencyRate;

        /// <summary>
        /// The rate is held in ten-thousandths, so a raw 78000 becomes 7.8000.
        /// </summary>
        static readonly decimal CURRENCY_RATE_FACTOR = 0.0001m;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.currencyCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 4, 3).Trim();
            // Bytes 7 and 10–11 are skipped by this layout.
            this.currencyFactor = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 8, 2);
            this.currencyRate = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 12, 4) * CURRENCY_RATE_FACTOR;
        }
    }
}
