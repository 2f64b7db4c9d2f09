/*
 * Decodes a trading-session-status record for one market. It reads the market code, then a session
 * ID, a sub-ID and a status, each a single byte, followed by a control flag and start and end
 * times. The sub-ID and status are mapped to enums, and their raw numbers are kept in separate
 * fields, so values the switches do not handle can still be seen. Both times are converted with
 * OMDInfo.toTradeTime.
 */
using System;
using System.Data;

namespace obmeno.hkex.omd
{
    public class OMDTradingSessionStatusMessage : OMDMessage
    {
        public string marketCode;
        public int tradingSessionID;
        public int tradingSessionSubIDNumber;
        public OMDTradingSessionSubID tradingSessionSubID;
        public int tradingSesStatusNumber;
        public OMDTradingSessionStatus tradingSesStatus;
        public string tradingSesControlFlag;
        public DateTime startDateTime;
        public DateTime endDateTime;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.marketCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 4, 4).Trim();
            // The session ID is kept as a raw number with no mapping.
            this.tradingSessionID = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 8, 1);

            this.tradingSessionSubIDNumber = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 9, 1);
            // Values 4, 5 and 6 are listed with no assignment, which behaves like any value not
            // listed: tradingSessionSubID keeps its previous value. A raw 5, for example, leaves
            // the enum unchanged while tradingSessionSubIDNumber holds 5.
            switch (this.tradingSessionSubIDNumber)
            {
                case 0:
                    this.tradingSessionSubID = OMDTradingSessionSubID.DayClose;
                    break;
                case 1:
                    this.tradingSessionSubID = OMDTradingSessionSubID.PreTrading;
                    break;
                case 2:
                    this.tradingSessionSubID = OMDTradingSessionSubID.OpeningAuction;
                    break;
                case 3:
                    this.tradingSessionSubID = OMDTradingSessionSubID.ContinuousTrading;
                    break;
                case 7:
                    this.tradingSessionSubID = OMDTradingSessionSubID.Quiescent;
                    break;
                case 100:
                    this.tradingSessionSubID = OMDTradingSessionSubID.NotYetOpen;
                    break;
                case 101:
                    this.tradingSessionSubID = OMDTradingSessionSubID.NoCancelModification;
                    break;
                case 102:
                    this.tradingSessionSubID = OMDTradingSessionSubID.ExchangeIntervention;
                    break;
                case 103:
                    this.tradingSessionSubID = OMDTradingSessionSubID.Close;
                    break;
                case 104:
                    this.tradingSessionSubID = OMDTradingSessionSubID.OrderCancel;
                    break;
                case 4:
                case 5:
                case 6:
                    break;
            }

            this.tradingSesStatusNumber = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 10, 1);
            // Only 0–3 and 100 are mapped. Any other value leaves tradingSesStatus unchanged, with
            // the raw number kept in tradingSesStatusNumber.
            switch (this.tradingSesStatusNumber)
            {
                case 0:
                    this.tradingSesStatus = OMDTradingSessionStatus.Unknown;
                    break;
                case 1:
                    this.tradingSesStatus = OMDTradingSessionStatus.Halted;
                    break;
                case 2:
                    this.tradingSesStatus = OMDTradingSessionStatus.Open;
                    break;
                case 3:
                    this.tradingSesStatus = OMDTradingSessionStatus.Closed;
                    break;
                case 100:
                    this.tradingSesStatus = OMDTradingSessionStatus.DayClosed;
                    break;
            }
            // The control flag is the single byte at offset 11; bytes 12–15 are skipped.
            this.tradingSesControlFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 11, 1).Trim();
            // Start and end are eight-byte unsigned values at offsets 16 and 24.
            this.startDateTime = OMDInfo.toTradeTime(lib.util.Library.convertByteArrayToULong(a_rawData, a_offset + 16, 8));
            this.endDateTime = OMDInfo.toTradeTime(lib.util.Library.convertByteArrayToULong(a_rawData, a_offset + 24, 8));
        }
    }
}
