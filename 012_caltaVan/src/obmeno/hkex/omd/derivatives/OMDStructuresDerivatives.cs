/*
 * Decodes two kinds of fixed-layout binary messages from a raw byte buffer into public fields.
 * Each loadFromByteArray first passes every argument to the base class, then reads each field at a
 * fixed position added to a_offset. Numeric fields go through Library conversion helpers with an
 * explicit byte count, and text fields are ASCII-decoded with surrounding whitespace trimmed.
 * printMessage joins a few decoded fields with pipes and passes them to Library.debugOut, so it
 * shows real data only after loadFromByteArray has run.
 */
using System;
using System.Text;
using lib.util;

namespace obmeno.hkex.omd.derivatives
{
    /// <summary>
    /// Field comments give inclusive byte ranges from the message start, so 08-09 is two bytes,
    /// matching the length of 2 passed at the commodityCode read.
    /// </summary>
    public class OMDDClassDefintionMessage : OMDMessage
    {
        public uint country; // 04-04
        public uint market; // 05-05
        public uint instrumentGroup; // 06-06
        public uint modifier; // 07-07
        public uint commodityCode; // 08-09
        public Int32 priceQuotationFactor; // 12-15
        public uint contractSize; // 16-19
        public uint decimalInStrikePrice; // 20-21
        public uint decimalInContractPrice; // 22-23
        public uint decimalInPremium; // 24-25
        public uint rankingType; // 26-27
        public uint tradable; // 28-28
        public uint premiumUnit4Price; // 29-29
        public string baseCurrency; // 30-32
        public string instrumentClassID; // 33-46
        public string instrumentClassName; // 47-78
        public string isFractions; // 79-79
        public string settlementCurrencyID; // 80-111
        public uint effectiveTomorrow; // 112-112
        public Int32 tickStepSize; // 113-116

        /// <summary>
        /// a_msgSize does not bound the reads, so the buffer must hold at least 117 bytes from
        /// a_offset, since the last read covers 113 through 116.
        /// </summary>
        public override void loadFromByteArray(Int32 a_seqNum, Int32 a_msgSize, Int32 a_msgType, byte[] a_rawData, Int32 a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            country = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 1);
            market = Library.convertByteArrayToUInt(a_rawData, a_offset + 5, 1);
            instrumentGroup = Library.convertByteArrayToUInt(a_rawData, a_offset + 6, 1);
            modifier = Library.convertByteArrayToUInt(a_rawData, a_offset + 7, 1);
            commodityCode = Library.convertByteArrayToUInt(a_rawData, a_offset + 8, 2);
            // Only priceQuotationFactor and tickStepSize use the signed conversion. Every other
            // numeric field is read as unsigned.
            priceQuotationFactor = Library.convertByteArrayToInt(a_rawData, a_offset + 12, 4);
            contractSize = Library.convertByteArrayToUInt(a_rawData, a_offset + 16, 4);
            decimalInStrikePrice = Library.convertByteArrayToUInt(a_rawData, a_offset + 20, 2);
            decimalInContractPrice = Library.convertByteArrayToUInt(a_rawData, a_offset + 22, 2);
            decimalInPremium = Library.convertByteArrayToUInt(a_rawData, a_offset + 24, 2);
            rankingType = Library.convertByteArrayToUInt(a_rawData, a_offset + 26, 2);
            tradable = Library.convertByteArrayToUInt(a_rawData, a_offset + 28, 1);
            premiumUnit4Price = Library.convertByteArrayToUInt(a_rawData, a_offset + 29, 1);
            // Trim removes whitespace padding, so a 14-byte ID field holding "ABC" plus 11 spaces
            // becomes "ABC"; an all-space field becomes an empty string.
            baseCurrency = Encoding.ASCII.GetString(a_rawData, a_offset + 30, 3).Trim();
            instrumentClassID = Encoding.ASCII.GetString(a_rawData, a_offset + 33, 14).Trim();
            instrumentClassName = Encoding.ASCII.GetString(a_rawData, a_offset + 47, 32).Trim();
            isFractions = Encoding.ASCII.GetString(a_rawData, a_offset + 79, 1).Trim();
            settlementCurrencyID = Encoding.ASCII.GetString(a_rawData, a_offset + 80, 32).Trim();
            effectiveTomorrow = Library.convertByteArrayToUInt(a_rawData, a_offset + 112, 1);
            tickStepSize = Library.convertByteArrayToInt(a_rawData, a_offset + 113, 4);
        }

        /*Tester Code*/
        public void printMessage()
        {
            // Output starts with the "CS:|" tag, then commodity code, country, market, tick step,
            // premium decimals, contract size and contract price decimals, in that order.
            string debugText = "CS:|" + commodityCode.ToString()
                + "|" + country.ToString()
                + "|" + market.ToString()
                          + "|" + tickStepSize.ToString()
                          + "|" + decimalInPremium.ToString()
                          + "|" + contractSize.ToString()
                + "|" + decimalInContractPrice.ToString();

            Library.debugOut(this, debugText, null);
        }
    }

    public class OMDDSeriesDefintionBaseMessage : OMDMessage
    {
        public UInt32 orderBookID /*04-07*/;
        public string symbol /*08-39*/;
        public uint financialProduct /*40-40*/;
        public uint numberOfDecimalsPrice /*41-42*/;
        public uint numberOfLegs /*43-43*/;
        public int strikePrice /*44-47*/;
        public string expirationDate /*48-55*/;
        public uint putOrCall /*58-58*/;


        /// <summary>
        /// The last read is the single byte at 58, so the buffer needs at least 59 bytes from
        /// a_offset.
        /// </summary>
        public override void loadFromByteArray(Int32 a_seqNum, Int32 a_msgSize, Int32 a_msgType, byte[] a_rawData, Int32 a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            orderBookID = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            symbol = Encoding.ASCII.GetString(a_rawData, a_offset + 8, 32).Trim();
            financialProduct = Library.convertByteArrayToUInt(a_rawData, a_offset + 40, 1);
            numberOfDecimalsPrice = Library.convertByteArrayToUInt(a_rawData, a_offset + 41, 2);
            numberOfLegs = Library.convertByteArrayToUInt(a_rawData, a_offset + 43, 1);
            strikePrice = Library.convertByteArrayToInt(a_rawData, a_offset + 44, 4);
            // The eight characters at 48-55 are kept as text and are not parsed into a date.
            expirationDate = Encoding.ASCII.GetString(a_rawData, a_offset + 48, 8).Trim();
            // putOrCall comes from byte 58, two bytes past the end of the expiration field.
            putOrCall = Library.convertByteArrayToUInt(a_rawData, a_offset + 58, 1);
        }

        /*Tester Code*/
        public void printMessage()
        {
            // Unlike the class message, the "SD:" tag has no pipe before the symbol, so a symbol
            // "X" with ID 7, 2 decimals and 1 leg prints "SD:X|7|2|1".
            string debugText = "SD:" + symbol + "|" + orderBookID.ToString() + "|" + numberOfDecimalsPrice.ToString() + "|" + numberOfLegs.ToString();

            Library.debugOut(this, debugText, null);
        }
    }


}
