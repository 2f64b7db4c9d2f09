/*
 * Parses one framed text message. decodeMessage checks the SOH byte, reads a 9-byte header, checks
 * STX, reads a 19-byte series block unless the type is in the no-series list, checks the trailing
 * ETX and keeps the bytes between as contents. The decode...Content methods split contents on
 * backslashes, read field 1 as a count of implied decimal places, build a product code from the
 * series fields and fill a PriceQuoteData. The price divider is instance state shared by those
 * calls, so decode the message before calling any content method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using lib.util;
using lib.exception;
using obmeno.pricefeed;

namespace obmeno.hkex.prsplus
{
    public class PRSPlusMessage
    {
        public const int HEADER_LEN = 9;
        public const int PRS_SERIES_LEN = 19;

        public const string BLOCK_SEPERATOR = "\r\n";

        /// <summary>
        /// Indexed by month minus one: month 01 gives "F" and month 12 gives "Z".
        /// </summary>
        public readonly string[] FUTURE_MONTH_CODE = {
            "F", "G", "H", "J", "K", "M", "N", "Q", "U", "V", "X", "Z"
        };

        public static PRSPlusMessage create(byte[] a_data)
        {
            PRSPlusMessage result = new PRSPlusMessage();
            result.decodeMessage(a_data);
            return result;
        }

        /// <summary>
        /// The string is turned into bytes by Library.convertStringToByteArray and then decoded the
        /// same way as the byte overload.
        /// </summary>
        public static PRSPlusMessage create(string a_data)
        {
            PRSPlusMessage result = new PRSPlusMessage();
            result.decodeMessage(Library.convertStringToByteArray(a_data));
            return result;
        }

        private string msgType = null;
        public string msg_type { get { return this.msgType; } }

        private string realTimeInd = null;
        /// <summary>
        /// True only when the header's indicator character is exactly "1".
        /// </summary>
        public bool isRealTime { get { return this.realTimeInd == "1"; } }
        
        private string timeStamp = null;
        private string commodityCode = null;
        private string instrumentCode = null;
        private string expiryDate = null;
        private string strikePrice = null;

        private string contents = null;

        public void decodeMessage(byte[] a_data)
        {
            int lOffset = 0;

            // Byte 0 must be SOH (0x01), bytes 1–9 the header, byte 10 STX (0x02) and the last
            // byte ETX (0x03); each missing marker throws AppException, and an empty array fails
            // on this index first.
            if(a_data[lOffset] != 0x01)
                throw new AppException("PRS+ Message format error: no SOH is found.");

            lOffset++;
            byte[] lHeader = new byte[HEADER_LEN];
            Buffer.BlockCopy(a_data, lOffset, lHeader, 0, HEADER_LEN);
            this.decodeHeader(lHeader);
            lOffset += HEADER_LEN;

            if(a_data[lOffset] != 0x02) 
                throw new AppException("PRS+ Message format error: no STX is found.");

            lOffset++;

            // The series block is read only for types outside the no-series list; for listed types
            // commodityCode, instrumentCode, expiryDate and strikePrice stay null.
            if(this.isPRSSeriesExist(this.msgType))
            {
                byte[] lPRSSeries = new byte[PRS_SERIES_LEN];
                Buffer.BlockCopy(a_data, lOffset, lPRSSeries, 0, PRS_SERIES_LEN);
                this.decodePRSSeries(lPRSSeries);
                lOffset += PRS_SERIES_LEN;
            }

            if(a_data[a_data.Length - 1] != 0x03)
                throw new AppException("PRS+ Message format error: no ETX is found.");

            // Contents run from the current offset up to, but not including, ETX: a 50-byte
            // message with a series block starts contents at 30 and copies 19 bytes.
            byte[] lContents = new byte[a_data.Length - lOffset - 1];
            Buffer.BlockCopy(a_data, lOffset, lContents, 0, a_data.Length - lOffset - 1);
            this.contents = Library.convertByteArrayToString(lContents);
        }

        private void decodeHeader(byte[] a_header)
        {
            string lHeader = Library.convertByteArrayToString(a_header);
            // Header text: chars 0–1 are the message type, char 2 is the real-time indicator, and
            // the remaining six chars are the timestamp.
            this.msgType = lHeader.Substring(0, 2);
            this.realTimeInd = lHeader.Substring(2, 1);
            this.timeStamp = lHeader.Substring(3);
        }

        private void decodePRSSeries(byte[] a_prs_series)
        {
            string lPRSSeries = Library.convertByteArrayToString(a_prs_series);
            // Series text: commodity (5 chars) and instrument (3) are trimmed, while expiry (4)
            // and strike (7) are kept as they are.
            this.commodityCode = lPRSSeries.Substring(0, 5).Trim();
            this.instrumentCode = lPRSSeries.Substring(5, 3).Trim();
            this.expiryDate = lPRSSeries.Substring(8, 4);
            this.strikePrice = lPRSSeries.Substring(12, 7);
        }

        public bool isPRSSeriesExist(string a_message_type)
        {
            // Every type other than the nine listed here carries a series block.
            bool lResult = true;

            if(a_message_type == "CS" || a_message_type == "CE" || a_message_type == "CF"
                || a_message_type == "UT" || a_message_type == "UH" || a_message_type == "UL"
                || a_message_type == "MC" || a_message_type == "MM" || a_message_type == "HB")
                lResult = false;

            return lResult;
        }
        
        /// <summary>
        /// Shared across decode calls. It starts at one and is replaced only when a message gives a
        /// positive decimal count; otherwise the last value stays.
        /// </summary>
        private decimal priceDivider = Decimal.One;
        public PriceQuoteData decodeQuotationMessageContent()
        {

            PriceQuoteData lPQData = new PriceQuoteData(false);
            IList lLevelPQDataList = new ArrayList();

            // Field 0 is whatever precedes the first backslash, and field 1 is the decimal count,
            // so a count of 2 sets the divider to 100.
            string[] lContents = this.contents.Split('\\');
            int lPriceDiv = Library.toInt(lContents[1]);
            if(lPriceDiv > 0)
                this.priceDivider = Convert.ToDecimal(Math.Pow(10, lPriceDiv));

            lPQData.exchange_code = "HKF";
            // The strike is scaled by the same divider, so "0022000" with divider 100 gives 220.
            lPQData.product_code = this.formatProductCode(this.commodityCode.Trim(), this.instrumentCode, this.expiryDate, Library.toDecimal(this.strikePrice) / this.priceDivider);

            // Fields 2–11 are five price/volume pairs, one per depth level; fewer than 12 fields
            // throws IndexOutOfRangeException.
            for(int i = 0; i < 5; i++)
            {
                PriceQuoteData lData = new PriceQuoteData(false);

                lData.setValue(PQField.PD_item_price, this.toPriceString(lContents[i * 2 + 2], this.priceDivider), 1m);
                lData.setValue(PQField.PD_item_vol, this.toShortFormString(lContents[i * 2 + 3]), 1m);

                lLevelPQDataList.Add(lData);
            }

            // Level 1 also fills the top-of-book fields: "QD" sets bid and the bid depth list, and
            // "QC" sets ask and the ask depth list. Any other type returns only the exchange and
            // product codes.
            if(this.msg_type == "QD")
            {
                lPQData.setValue(PQField.bid, this.toPriceString(lContents[2], this.priceDivider), 1m);
                lPQData.setValue(PQField.bid_vol, this.toShortFormString(lContents[3]), 1m);
                lPQData.setValueList(PQFieldList.PD_bid, lLevelPQDataList);

            }
            else if (this.msg_type == "QC")
            {
                lPQData.setValue(PQField.ask, this.toPriceString(lContents[2], this.priceDivider), 1m);
                lPQData.setValue(PQField.ask_vol, this.toShortFormString(lContents[3]), 1m);
                lPQData.setValueList(PQFieldList.PD_ask, lLevelPQDataList);

            }

            return lPQData;
        }

        public PriceQuoteData decodeUnderlyingInstrumentMessageContent()
        {
            PriceQuoteData lPQData = new PriceQuoteData(false);
            string[] lContents = this.contents.Split('\\');

            return lPQData;
        }
        
        public PriceQuoteData decodeTradeDetailMessageContent()
        {
            PriceQuoteData lPQData = new PriceQuoteData(false);

            string[] lContents = this.contents.Split('\\');
            int lPriceDiv = Library.toInt(lContents[1]);
            if(lPriceDiv > 0)
                this.priceDivider = Convert.ToDecimal(Math.Pow(10, lPriceDiv));

            lPQData.exchange_code = "HKF";
            lPQData.product_code = this.formatProductCode(this.commodityCode.Trim(), this.instrumentCode, this.expiryDate, Library.toDecimal(this.strikePrice) / this.priceDivider);

            // Field 2 is day volume, stored unscaled; field 5 sets both nominal and last. Fields 3
            // and 4 are not read.
            lPQData.setValue(PQField.day_volume, lContents[2], 1m);
            lPQData.setValue(PQField.nominal, this.toPriceString(lContents[5], this.priceDivider), 1m);
            lPQData.setValue(PQField.last, this.toPriceString(lContents[5], this.priceDivider), 1m);
            lPQData.setValue(PQField.last_vol, lContents[6], 1m);
            // The header timestamp holds only HHmmss, so ParseExact fills in the current date
            // before the full date-time string is formatted.
            lPQData.setValue(PQField.last_time, DateTime.ParseExact(this.timeStamp, "HHmmss", null).ToString("yyyy-MM-dd HH:mm:ss"), 1m);

            return lPQData;
        }

        public PriceQuoteData decodeTradeStatisticMessageContent()
        {
            PriceQuoteData lPQData = new PriceQuoteData(false);

            string[] lContents = this.contents.Split('\\');
            int lPriceDiv = Library.toInt(lContents[1]);
            if(lPriceDiv > 0)
                this.priceDivider = Convert.ToDecimal(Math.Pow(10, lPriceDiv));

            lPQData.exchange_code = "HKF";
            lPQData.product_code = this.formatProductCode(this.commodityCode.Trim(), this.instrumentCode, this.expiryDate, Library.toDecimal(this.strikePrice) / this.priceDivider);

            // Fields 2, 3 and 4 are open, high and low, each divided by the current divider.
            lPQData.setValue(PQField.day_open, this.toPriceString(lContents[2], this.priceDivider), 1m);
            lPQData.setValue(PQField.day_high, this.toPriceString(lContents[3], this.priceDivider), 1m);
            lPQData.setValue(PQField.day_low, this.toPriceString(lContents[4], this.priceDivider), 1m);
            return lPQData;
        }

        public PriceQuoteData decodeCalculatedOpeningPriceMessageContent()
        {
            PriceQuoteData lPQData = new PriceQuoteData(false);
            
            string[] lContents = this.contents.Split('\\');
            int lPriceDiv = Library.toInt(lContents[1]);
            if(lPriceDiv > 0)
                this.priceDivider = Convert.ToDecimal(Math.Pow(10, lPriceDiv));

            lPQData.exchange_code = "HKF";
            lPQData.product_code = this.formatProductCode(this.commodityCode.Trim(), this.instrumentCode, this.expiryDate, Library.toDecimal(this.strikePrice) / this.priceDivider);

            lPQData.setValue(PQField.day_open, this.toPriceString(lContents[2], this.priceDivider), 1m);

            return lPQData;
        }

        public PriceQuoteData decodeMarketCommodityStatusMessageContent()
        {
            PriceQuoteData lPQData = new PriceQuoteData(false);

            string[] lContents = this.contents.Split('\\');

            return lPQData;
        }

        public PriceQuoteData decodeSummaryStatisticMessageContent()
        {
            PriceQuoteData lPQData = new PriceQuoteData(false);
            
            string[] lContents = this.contents.Split('\\');
            int lPriceDiv = Library.toInt(lContents[1]);
            if(lPriceDiv > 0)
                this.priceDivider = Convert.ToDecimal(Math.Pow(10, lPriceDiv));

            lPQData.exchange_code = "HKF";
            lPQData.product_code = this.formatProductCode(this.commodityCode.Trim(), this.instrumentCode, this.expiryDate, Library.toDecimal(this.strikePrice) / this.priceDivider);

            // Summary fields read here are open (4), previous close (7), high (8), low (9), volume
            // (10) and open contracts (12). Volume and contracts are stored unscaled.
            lPQData.setValue(PQField.day_open, this.toPriceString(lContents[4], this.priceDivider), 1m);
            lPQData.setValue(PQField.prev_close, this.toPriceString(lContents[7], this.priceDivider), 1m);
            lPQData.setValue(PQField.day_high, this.toPriceString(lContents[8], this.priceDivider), 1m);
            lPQData.setValue(PQField.day_low, this.toPriceString(lContents[9], this.priceDivider), 1m);
            lPQData.setValue(PQField.day_volume, lContents[10], 1m);
            lPQData.setValue(PQField.open_contract, lContents[12], 1m);
            return lPQData;
        }

        private string toPriceString(decimal a_num, string a_code)
        {
            // Keeps at least two decimals, so 22000 gives "22000.00"; the three listed codes drop
            // trailing zeros and give "22000".
            string lFormat = "0.00########";

            switch(a_code)
            {
                case "HSI":
                case "HHI":
                case "MHI":
                    lFormat = "0.##########";
                    break;
            }

            return a_num.ToString(lFormat);
        }

        private string toPriceString(string a_num, decimal a_price_divider)
        {
            string lStrNum = a_num;

            // Divides the parsed text by the divider and trims trailing zeros, so "12345" with
            // divider 100 gives "123.45".
            return (Library.toDecimal(lStrNum) / a_price_divider).ToString("0.##########");
        }

        private string toShortFormString(string a_data)
        {
            return Library.toShortFormString(Library.toDecimal(a_data));
        }

        private string formatProductCode(string a_code, string a_instrument_type, string a_expiry, decimal a_strike)
        {
            string lResult = a_code;

            // Instrument "004" builds the commodity code, then the month letter, then the fourth
            // expiry character: expiry "1203" gives "Z" for month 12 followed by "3".
            if(a_instrument_type == "004") //Future Instrument
            {
                string lMonthLetter = this.FUTURE_MONTH_CODE[Library.toInt(a_expiry.Substring(0, 2)) - 1];
                lResult = a_code + lMonthLetter + a_expiry.Substring(3, 1);
            }
            else if(a_instrument_type == "006" || a_instrument_type == "007" ||
                a_instrument_type == "022" || a_instrument_type == "023") //Option Instrument
            {
                // Types "006" and "022" map to "C"; "007" and "023" map to "P".
                string formattedstrInstrument = a_instrument_type == "006" || a_instrument_type == "022" ? "C" : "P";

                // The month letter counts from 'A' (ASCII 65) for "C" and from 'M' (ASCII 77) for
                // "P", so month 03 gives 'C' or 'O'.
                char lMonthLetter = formattedstrInstrument == "C" ? System.Convert.ToChar(65 + Library.toInt(a_expiry.Substring(0, 2)) - 1) : System.Convert.ToChar(77 + Library.toInt(a_expiry.Substring(0, 2)) - 1);


                // The strike text comes from the decimal toPriceString overload, keyed on the
                // commodity code, and sits between the code and the month letter.
                lResult = a_code + this.toPriceString(a_strike, a_code) + lMonthLetter + a_expiry.Substring(3, 1);

            }

            // Other instrument types return the commodity code unchanged.
            return lResult;
        }

        private bool isTargetMonitorProduct(string a_product)
        {

            if (a_product == "HSIZ1")
            {
                return true;
            }
            else if (a_product == "HSIF2")
            {
                return true;
            }
            else if (a_product == "HHIZ1")
            {
                return true;
            }
            else if (a_product == "HHIF2")
            {
                return true;
            }
            else if (a_product == "MHIZ1")
            {
                return true;
            }
            else if (a_product == "MHIF2")
            {
                return true;
            }
            else if (a_product == "MCHZ1")
            {
                return true;
            }
            else if (a_product == "MCHF2")
            {
                return true;
            }
            return false;

        }
    }
}
