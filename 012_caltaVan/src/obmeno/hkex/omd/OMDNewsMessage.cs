/*
 * Decodes a variable-length news record. A fixed part holds the type, ID, 320-byte headline,
 * cancel and last-fragment flags and the release time. Three counted groups follow in order:
 * market codes, security codes and news lines. Each group starts with a two-byte count, so where
 * each group begins depends on the counts before it. How text is decoded depends on newsType:
 * "EXN" is read as ASCII and "EXC" as UTF-16 with NUL padding trimmed. With any other type the
 * headline stays null and the news lines contribute only separators. printMessage dumps every
 * field.
 */
using System;
using System.Collections.Generic;
using System.Text;

using obmeno.hkex.omd;
using lib.util;
using obmeno.order;

namespace obmeno.hkex.omd
{
    public class OMDNewsMessage : OMDMessage
    {
        public string newsType;
        public string newsID;
        public string headline;
        public string cancelFlag;
        public string lastFragment;
        public DateTime releaseTime;
        public int noMarketCodes;
        public List<String> marketCodes = new List<String>();
        public int noSecurityCodes;
        public List<UInt32> securityCodes = new List<UInt32>();
        public int noNewsLines;
        public string newsLines;

        /// <summary>
        /// loadFromByteArray never assigns this; here it is only read by printMessage.
        /// </summary>
        public string processSecurityCode;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {

            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            this.newsType = Encoding.ASCII.GetString(a_rawData, a_offset + 4, 3).Trim();
            this.newsID = Encoding.ASCII.GetString(a_rawData, a_offset + 7, 3).Trim();
            if (this.newsType == "EXN")
            {
                this.headline = Encoding.ASCII.GetString(a_rawData, a_offset + 10, 320).Trim();
            }
            else if (this.newsType == "EXC")
            {
                // 320 bytes decode to 160 UTF-16 characters. Whitespace is trimmed first, then
                // trailing and leading NULs.
                this.headline = Encoding.Unicode.GetString(a_rawData, a_offset + 10, 320).Trim().Trim('\0');// Encoding.Unicode used for Chinese only.
            }
            this.cancelFlag = Encoding.ASCII.GetString(a_rawData, a_offset + 330, 1).Trim();
            this.lastFragment = Encoding.ASCII.GetString(a_rawData, a_offset + 331, 1).Trim();
            // The release time is eight bytes at offset 336, so bytes 332–335 are skipped.
            this.releaseTime = OMDInfo.toTradeTime(Library.convertByteArrayToULong(a_rawData, a_offset + 336, 8));
            this.noMarketCodes = (int)Library.convertByteArrayToUInt(a_rawData, a_offset + 346, 2);
            for (int i = 0; i < this.noMarketCodes; i++)
            {
                // The i-th market code is 4 ASCII bytes at 348 + 4i.
                this.marketCodes.Add(Encoding.ASCII.GetString(a_rawData, a_offset + 348 + (4 * i), 4).Trim());
            }
            // The security count is read at 350 + 4n. With a_offset 0 and two market codes, the
            // codes fill 348–355 and the count is read at 358.
            int l_offset = a_offset + 350 + (4 * this.noMarketCodes);
            this.noSecurityCodes = (int)Library.convertByteArrayToUInt(a_rawData, l_offset, 2);
            l_offset += 2;
            for (int i = 0; i < this.noSecurityCodes; i++)
            {
                this.securityCodes.Add(Library.convertByteArrayToUInt(a_rawData, l_offset + (4 * i), 4));
            }
            // This moves past the security codes plus two more bytes. Continuing the example with
            // one security code read at 360, l_offset becomes 366. The news-line count is read
            // there, and the lines start at 368.
            l_offset += 2 + (4 * this.noSecurityCodes);
            this.noNewsLines = (int)Library.convertByteArrayToUInt(a_rawData, l_offset, 2);
            l_offset += 2;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < this.noNewsLines; i++)
            {
                // Lines are joined into one string with a single space between them, so line
                // boundaries are not kept.
                if (i > 0)
                {
                    sb.Append(" ");
                }
                if (this.newsType == "EXN")
                {
                    // Each line is a fixed 160-byte slot at l_offset + 160i.
                    sb.Append(Encoding.ASCII.GetString(a_rawData, l_offset + (160 * i), 160).Trim());
                }
                else if (this.newsType == "EXC")
                {
                    // 160 bytes decode to 80 UTF-16 characters per line.
                    sb.Append(Encoding.Unicode.GetString(a_rawData, l_offset + (160 * i), 160).Trim().Trim('\0'));// Encoding.Unicode used for Chinese only.
                }
            }
            this.newsLines = sb.ToString();
        }

        public void printMessage()
        {
            string l_str = "NEWS:" + this.newsType
                + Environment.NewLine + "newsID:" + this.newsID
                + Environment.NewLine + "headline:" + this.headline
                + Environment.NewLine + "cancelFlag:" + this.cancelFlag
                + Environment.NewLine + "lastFragment:" + this.lastFragment
                + Environment.NewLine + "releaseTime:" + this.releaseTime.ToString()
                + Environment.NewLine + "noMarketCodes:" + this.noMarketCodes.ToString()
                + Environment.NewLine;
            foreach (String l_code in this.marketCodes)
            {
                l_str = l_str + l_code + Environment.NewLine;
            }
            l_str = l_str + "noSecurityCodes:" + this.noSecurityCodes.ToString()
                        + Environment.NewLine;
            foreach (uint l_securityCode in this.securityCodes)
            {
                l_str = l_str + l_securityCode.ToString() + Environment.NewLine;
            }
            l_str = l_str + "noNewsLines:" + this.noNewsLines.ToString()
                + Environment.NewLine + "newsLines:" + this.newsLines
                + Environment.NewLine + "processSecurityCode:" + this.processSecurityCode;
            Library.debugOut(this, l_str);
        }
    }
}
