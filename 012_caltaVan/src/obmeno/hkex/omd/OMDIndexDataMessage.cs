/*
 * Decodes an index-data record into a snapshot of one index: its code, status and time, a series
 * of value fields, its volume and an exception flag. Most values are signed 64-bit integers scaled
 * by INDEX_VALUE_FACTOR. easValue uses EAS_VALUE_FACTOR instead, and netChgPrevDayPct is a 32-bit
 * value. getOBMENOIndexCode renames one code for use elsewhere, and printMessage dumps a subset of
 * the fields.
 */
using System;
using System.Text;

using obmeno.order;

namespace obmeno.hkex.omd
{
    public class OMDIndexDataMessage : OMDMessage
    {
        public string indexCode;
        public string indexStatus;
        public DateTime indexTime;
        public decimal indexValue;
        public decimal netChgPrevDay;
        public decimal highValue;
        public decimal lowValue;
        public decimal easValue;
        public decimal indexTurnover;
        public decimal openingValue;
        public decimal closingValue;
        public decimal previousSesClose;
        public long indexVolume;
        public decimal netChgPrevDayPct;
        public string exception;

        /// <summary>
        /// Ten-thousandths: a raw 123456789 becomes 12345.6789.
        /// </summary>
        static readonly decimal INDEX_VALUE_FACTOR = 0.0001m;
        /// <summary>
        /// Used only for easValue, in hundredths: a raw 123456 becomes 1234.56.
        /// </summary>
        static readonly decimal EAS_VALUE_FACTOR = 0.01m;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            // The code takes 11 ASCII bytes and is trimmed. The one-byte status follows directly
            // at offset 15.
            this.indexCode = Encoding.ASCII.GetString(a_rawData, a_offset + 4, 11).Trim();
            this.indexStatus = Encoding.ASCII.GetString(a_rawData, a_offset + 15, 1).Trim();
            // The time is read as a signed 64-bit value and reinterpreted as unsigned before
            // OMDInfo.toTradeTime converts it.
            this.indexTime = OMDInfo.toTradeTime((ulong)lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 16, 8));
            this.indexValue = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 24, 8) * INDEX_VALUE_FACTOR;
            this.netChgPrevDay = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 32, 8) * INDEX_VALUE_FACTOR;
            this.highValue = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 40, 8) * INDEX_VALUE_FACTOR;
            this.lowValue = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 48, 8) * INDEX_VALUE_FACTOR;
            this.easValue = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 56, 8) * EAS_VALUE_FACTOR;
            this.indexTurnover = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 64, 8) * INDEX_VALUE_FACTOR;
            this.openingValue = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 72, 8) * INDEX_VALUE_FACTOR;
            this.closingValue = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 80, 8) * INDEX_VALUE_FACTOR;
            this.previousSesClose = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 88, 8) * INDEX_VALUE_FACTOR;
            // Volume is kept as the raw count with no scaling.
            this.indexVolume = lib.util.Library.convertByteArrayToLong(a_rawData, a_offset + 96, 8);
            // A four-byte signed value with the same factor, so a raw 1523 becomes 0.1523.
            this.netChgPrevDayPct = lib.util.Library.convertByteArrayToInt(a_rawData, a_offset + 104, 4) * INDEX_VALUE_FACTOR;
            this.exception = Encoding.ASCII.GetString(a_rawData, a_offset + 108, 1).Trim();
        }

        /// <summary>
        /// Replaces HSI code '0000100' with 'HSI'.
        /// </summary>
        /// <returns>HSI code as 'HSI' where HSI code is '0000100'</returns>
        public string getOBMENOIndexCode()
        {
            string l_code = this.indexCode;
            // An exact, case-sensitive match on the already-trimmed code; any other code is
            // returned unchanged.
            if (this.indexCode == "0000100")
                l_code = "HSI";
            return l_code;
        }

        public void printMessage()
        {
            // Leaves out netChgPrevDay, highValue, lowValue, easValue, indexTurnover and
            // netChgPrevDayPct.
            string l_outputStr = "IX:" + this.indexCode
                + "|" + this.indexStatus
                + "|" + this.indexTime.ToString()
                + "|" + this.indexValue.ToString()
                + "|" + this.openingValue.ToString()
                + "|" + this.closingValue.ToString()
                + "|" + this.previousSesClose.ToString()
                + "|" + this.indexVolume.ToString()
                + "|" + this.exception;
            lib.util.Library.debugOut(this, l_outputStr);
        }
    }
}
