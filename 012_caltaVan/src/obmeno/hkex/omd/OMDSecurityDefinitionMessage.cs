/*
 * Decodes a security-definition record into a full description of one security. This covers
 * identity strings, two Chinese names in UTF-16, the lot size, the previous close, single-byte
 * flags, listing, delisting and maturity dates, bond and warrant figures, and a counted group of
 * underlying securities with their weightings. Every field sits at a fixed offset from a_offset
 * except the underlying group, whose length follows its count at offset 278.
 * getUnderlyingSecurities returns the product code of only the first stored underlying.
 * printMessage writes just the security code and freeText.
 */
using System;
using System.Data;
using System.Collections.Generic;

using lib.util;
using obmeno.order;

namespace obmeno.hkex.omd
{
    public class OMDSecurityDefinitionMessage : OMDMessage
    {
        public UInt32 securityCodeNumber = 0;
        public string securityCode = null;
        public string marketCode;
        public string isinCode;
        public string instrumentType;
        public string spreadTableCode;
        public string securityShortName;
        public string currencyCode;
        public string securityNameGCCS;
        public string securityNameGB;
        public UInt32 lotSize;
        public Decimal previousClosingPrice;
        public string shortSellFlag;
        public string ccassFlag;
        public string dummySecurityFlag;
        public string testSecurityFlag;
        public string stampDutyFlag;
        public DateTime? listingDate;
        public DateTime? delistingDate;
        public string freeText;
        public string efnFlag;
        public decimal accruedInterest;
        public decimal couponRate;
        public decimal conversionRatio;
        public decimal strikePrice;
        public DateTime? maturityDate;
        public string callPutFlag;
        public string style;
        public int noUnderlyingSecurities;
        /// <summary>
        /// Maps an underlying security code number to its raw, unscaled weighting.
        /// </summary>
        public Dictionary<uint, uint> underlyingSecurities = new Dictionary<uint, uint>();

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {

            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.securityCodeNumber = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            this.securityCode = OMDInfo.toProductCodeString(this.securityCodeNumber);
            this.marketCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 8, 4).Trim();
            this.isinCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 12, 12).Trim();
            this.instrumentType = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 24, 4).Trim();
            this.spreadTableCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 28, 2).Trim();
            // The short name is 40 ASCII bytes at offset 30, trimmed.
            this.securityShortName = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 30, 40).Trim();
            this.currencyCode = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 70, 3).Trim();
            // 60 bytes decode to 30 UTF-16 characters. Whitespace is trimmed first, then NUL
            // padding.
            this.securityNameGCCS = System.Text.Encoding.Unicode.GetString(a_rawData, a_offset + 73, 60).Trim().Trim('\0');// Encoding.Unicode used for Chinese only.
            this.securityNameGB = System.Text.Encoding.Unicode.GetString(a_rawData, a_offset + 133, 60).Trim().Trim('\0');// Encoding.Unicode used for Chinese only.
            this.lotSize = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 193, 4);
            // A signed value in thousandths at offset 197, so a raw 10500 becomes 10.500. Byte 201
            // is skipped.
            this.previousClosingPrice = lib.util.Library.convertByteArrayToInt(a_rawData, a_offset + 197, 4) * 0.001m;
            // The flags are single ASCII bytes at 202 and 204–207; bytes 203 and 208 are skipped.
            this.shortSellFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 202, 1).Trim();
            this.ccassFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 204, 1).Trim();
            this.dummySecurityFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 205, 1).Trim();
            this.testSecurityFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 206, 1).Trim();
            this.stampDutyFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 207, 1).Trim();
            // Dates arrive as unsigned 32-bit numbers and are turned into nullable dates by
            // OMDInfo.yyyyMMddtoDate.
            this.listingDate = OMDInfo.yyyyMMddtoDate(lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 209, 4));
            this.delistingDate = OMDInfo.yyyyMMddtoDate(lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 213, 4));
            this.freeText = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 217, 38).Trim();

            this.efnFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 255, 1).Trim();
            // Accrued interest, coupon rate and conversion ratio are unsigned values in
            // thousandths; strike price is signed. For example, a raw 2500 becomes 2.500.
            this.accruedInterest = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 256, 4) * 0.001m;
            this.couponRate = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 260, 4) * 0.001m;
            this.conversionRatio = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 264, 4) * 0.001m;
            this.strikePrice = lib.util.Library.convertByteArrayToInt(a_rawData, a_offset + 268, 4) * 0.001m;
            this.maturityDate = OMDInfo.yyyyMMddtoDate(lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 272, 4));
            this.callPutFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 276, 1).Trim();
            this.style = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 277, 1).Trim();
            this.noUnderlyingSecurities = (int)lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 278, 2);

            // Each underlying entry takes 8 bytes: the code at 280 + 8i and the weighting at 284 +
            // 8i. The second entry therefore reads offsets 288 and 292. Assigning through the
            // indexer means a repeated code overwrites the earlier weighting instead of throwing.
            for (int i = 0; i < this.noUnderlyingSecurities; i++)
            {
                UInt32 l_securityCodeNumber = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 280 + i * 8, 4);
                UInt32 l_weighting = lib.util.Library.convertByteArrayToUInt(a_rawData, a_offset + 284 + i * 8, 4);
                this.underlyingSecurities[l_securityCodeNumber] = l_weighting;
            }

        }

        public string getUnderlyingSecurities()
        {
            string l_returnValue = "";
            int i = 0;
            // The loop stops after the first key. The result is one product code, or an empty
            // string when there are no underlyings. Which key comes first follows Dictionary
            // enumeration order.
            foreach (UInt32 code in this.underlyingSecurities.Keys)
            {
                if (i > 0)
                {
                    break;
                }
                l_returnValue += OMDInfo.toProductCodeString(code);
                i++;
            }
            return l_returnValue;
        }

        public void printMessage()
        {
            string l_outputStr = "SD:" + this.securityCode + Environment.NewLine
                        + "freeText:" + this.freeText;
            lib.util.Library.debugOut(this, l_outputStr);
        }
    }
}
