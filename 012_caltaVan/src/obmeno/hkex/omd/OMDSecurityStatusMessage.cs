/*
 * Decodes a security-status record. It reads the security code number and converts it to its
 * product code, then maps a one-byte status number to OMDSecurityTradingStatus.
 */
using obmeno.order;
using System;

namespace obmeno.hkex.omd
{
    public class OMDSecurityStatusMessage : OMDMessage
    {
        public UInt32 securityCodeNumber = 0;
        public String securityCode = null;
        public int securityTradingStatusNumber = 0;
        public OMDSecurityTradingStatus securityTradingStatus;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {

            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.securityCodeNumber = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            this.securityCode = OMDInfo.toProductCodeString(this.securityCodeNumber);

            this.securityTradingStatusNumber = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 8, 1);
            // Only 2 (TradingHalt) and 3 (Resume) are mapped. Any other value leaves
            // securityTradingStatus as it was, which is its default on a fresh instance.
            // securityTradingStatusNumber still holds the raw value.
            switch (this.securityTradingStatusNumber)
            {
                case 2:
                    this.securityTradingStatus = OMDSecurityTradingStatus.TradingHalt;
                    break;
                case 3:
                    this.securityTradingStatus = OMDSecurityTradingStatus.Resume;
                    break;
            }
        }
    }
}
