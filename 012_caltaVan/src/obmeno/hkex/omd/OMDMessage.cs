/*
 * Message classes for the binary market-data feed. Each subclass's loadFromByteArray records
 * sequence number, size and type through the base, then reads fields at fixed offsets from
 * a_offset in the shared buffer, scaling signed integer prices by DEFAULT_PLACE_FACTOR and turning
 * the numeric security code into a product code string. The order book and broker queue decoders
 * clamp their repeat counts to the bytes that fit in the message. OMDRefreshMessage keeps the raw
 * buffer and offset instead of decoding, and getThreadKey returns a grouping key that is null
 * unless overridden.
 */
using System;
using lib.util;

namespace obmeno.hkex.omd
{

    [Serializable]
    public class OMDMessage
    {
        public int msgSize;
        public int msgType;
        public int seqNum;

        public OMDMessage()
        {
        }

        /// <summary>
        /// Only records the header values; subclasses call this first and then decode their own
        /// fields, so a_rawData and a_offset are not used here.
        /// </summary>
        public virtual void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            seqNum = a_seqNum;
            msgSize = a_msgSize;
            msgType = a_msgType;
        }

        /// <summary>
        /// Null means no per-security key; in this file only the nominal price message overrides
        /// it.
        /// </summary>
        public virtual Object getThreadKey()
        {
            return null;
        }
    }


    public class OMDRefreshMessage : OMDMessage
    {
        public int offset;
        public byte[] rawData;

        /// <summary>
        /// Keeps a reference to the caller's array rather than a copy, so later writes to that
        /// buffer show through in this message.
        /// </summary>
        public OMDRefreshMessage(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            seqNum = a_seqNum;
            msgSize = a_msgSize;
            msgType = a_msgType;
            offset = a_offset;
            rawData = a_rawData;
        }
    }


    public class OMDNominalPriceMessage : OMDMessage
    {
        public uint securityCodeNumber;
        public string securityCode;
        public decimal nominalPrice;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            securityCodeNumber = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            securityCode = OMDInfo.toProductCodeString(securityCodeNumber);
            // The four-byte signed price is scaled by 0.001, so a wire value of 123450 gives
            // 123.450.
            nominalPrice = Library.convertByteArrayToInt(a_rawData, a_offset + 8, 4) * OMDConstant.DEFAULT_PLACE_FACTOR;
        }

        public override Object getThreadKey()
        {
            // Joins a fixed exchange prefix with the product code, so every message for one
            // security gets an equal key.
            return "HKEX:" + securityCode;
        }
    }


    public class OMDAggregateOrderBookUpdateMessage : OMDMessage
    {
        public uint securityCodeNumber;
        public string securityCode;
        public int noEntries;
        public ulong[] aggregateQty;
        public decimal[] price;
        public uint[] numOfOrder;
        public int[] side;
        public int[] priceLevel;
        public int[] updateAction;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            securityCodeNumber = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            securityCode = OMDInfo.toProductCodeString(securityCodeNumber);

            // The entry count is one byte at offset 11, and entries start at offset 12.
            noEntries = (int)Library.convertByteArrayToUInt(a_rawData, a_offset + 11, 1);
            // Clamp the count to what both the declared size and the buffer hold. With a_msgSize
            // 60 and a long enough buffer, 48 bytes remain, so at most 2 entries of 24 bytes are
            // read even if the count byte says 5. A remainder of zero or less gives no entries.
            int lAvailable = Math.Min(a_msgSize, a_rawData.Length - a_offset) - 12;
            noEntries = Math.Min(noEntries, lAvailable > 0 ? lAvailable / 24 : 0);
            aggregateQty = new ulong[noEntries];
            price = new decimal[noEntries];
            numOfOrder = new uint[noEntries];
            side = new int[noEntries];
            priceLevel = new int[noEntries];
            updateAction = new int[noEntries];

            int iteratorIndex = a_offset + 12;
            for (int i = 0; i < noEntries; i++)
            {
                // Each 24-byte entry holds quantity (8 bytes), price (4), order count (4), side
                // (2), price level (1) and update action (1); its last four bytes are not read.
                aggregateQty[i] = Library.convertByteArrayToULong(a_rawData, iteratorIndex, 8);
                price[i] = Library.convertByteArrayToInt(a_rawData, iteratorIndex + 8, 4) * OMDConstant.DEFAULT_PLACE_FACTOR;
                numOfOrder[i] = Library.convertByteArrayToUInt(a_rawData, iteratorIndex + 12, 4);
                side[i] = (int)Library.convertByteArrayToUInt(a_rawData, iteratorIndex + 16, 2);
                priceLevel[i] = (int)Library.convertByteArrayToUInt(a_rawData, iteratorIndex + 18, 1);
                updateAction[i] = (int)Library.convertByteArrayToUInt(a_rawData, iteratorIndex + 19, 1);
                iteratorIndex = iteratorIndex + 24;
            }
        }
    }


    public class OMDTradeMessage : OMDMessage
    {
        public uint securityCodeNumber;
        public string securityCode;
        public uint tradeID;
        public decimal price;
        public uint quantity;
        public string tradeType;
        public DateTime tradeTime;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            securityCodeNumber = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            securityCode = OMDInfo.toProductCodeString(securityCodeNumber);
            tradeID = Library.convertByteArrayToUInt(a_rawData, a_offset + 8, 4);
            price = Library.convertByteArrayToInt(a_rawData, a_offset + 12, 4) * OMDConstant.DEFAULT_PLACE_FACTOR;
            quantity = Library.convertByteArrayToUInt(a_rawData, a_offset + 16, 4);
            // The two-byte trade type code at offset 20 is mapped to its one-letter flag, and the
            // 8-byte time follows at offset 24.
            tradeType = OMDInfo.toTradeType(Library.convertByteArrayToInt(a_rawData, a_offset + 20, 2));
            tradeTime = OMDInfo.toTradeTime(Library.convertByteArrayToULong(a_rawData, a_offset + 24, 8));
        }

        public string getDisplayTradeTime()
        {
            // Short time pattern of the current culture, followed directly by the trade type flag.
            return tradeTime.ToString("t") + tradeType;
        }
    }


    public class OMDTradeTickerMessage : OMDMessage
    {
        public uint securityCodeNumber;
        public string securityCode;
        public uint tickerID;
        public decimal price;
        public ulong quantity;
        public string tradeType;
        public DateTime tradeTime;
        public string tradeCancelFlag;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            securityCodeNumber = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            securityCode = OMDInfo.toProductCodeString(securityCodeNumber);
            tickerID = Library.convertByteArrayToUInt(a_rawData, a_offset + 8, 4);
            price = Library.convertByteArrayToInt(a_rawData, a_offset + 12, 4) * OMDConstant.DEFAULT_PLACE_FACTOR;
            quantity = Library.convertByteArrayToULong(a_rawData, a_offset + 16, 8);
            // The ticker layout differs from the trade message: the 8-byte quantity pushes time to
            // offset 24 and trade type to 32.
            tradeTime = OMDInfo.toTradeTime(Library.convertByteArrayToULong(a_rawData, a_offset + 24, 8));
            tradeType = OMDInfo.toTradeType(Library.convertByteArrayToInt(a_rawData, a_offset + 32, 2));
            // One ASCII byte, trimmed, so a space becomes an empty string.
            tradeCancelFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 34, 1).Trim();
        }

        public string getDisplayTradeTime()
        {
            // A cancel flag of "Y" replaces the trade type with "CAN" after the 24-hour time.
            return tradeTime.ToString("HH:mm") + (tradeCancelFlag == "Y" ? "CAN" : tradeType);
        }
    }


    public class OMDBrokerQueueMessage : OMDMessage
    {
        private System.Collections.Generic.List<pricefeed.PriceQuoteData> dataList = new System.Collections.Generic.List<pricefeed.PriceQuoteData>();
        private pricefeed.PriceQuoteData data = new pricefeed.PriceQuoteData(false);
        public uint securityCodeNumber;
        public string securityCode;
        public int itemCount;
        public int side;
        public string bqMoreFlag;
        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            securityCodeNumber = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            securityCode = OMDInfo.toProductCodeString(securityCodeNumber);

            // The item count is one byte at offset 8, side is two bytes at 9, the more-flag is one
            // byte at 11, and 4-byte items start at 12.
            itemCount = (int)Library.convertByteArrayToUInt(a_rawData, a_offset + 8, 1);
            // Clamp the count to the bytes available: a_msgSize 32 leaves 20 bytes, so at most 5
            // items are read.
            int lAvailable = Math.Min(a_msgSize, a_rawData.Length - a_offset) - 12;
            itemCount = Math.Min(itemCount, lAvailable > 0 ? lAvailable / 4 : 0);
            side = (int)Library.convertByteArrayToUInt(a_rawData, a_offset + 9, 2);
            bqMoreFlag = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + 11, 1).Trim(); ;

            for (int i = 0; i < itemCount; i++)
            {
                pricefeed.PriceQuoteData lDepthQuoteData = new pricefeed.PriceQuoteData(false);
                lDepthQuoteData.exchange_code = OMDConstant.DEFAULT_EXCHANGE;
                lDepthQuoteData.product_code = securityCode;

                // Each item has a two-byte number followed by a one-character type; the item's
                // fourth byte is not read.
                int lPriceFlag = (int)Library.convertByteArrayToUInt(a_rawData, a_offset + i * 4 + 12, 2);
                string lBrokerReturn = System.Text.Encoding.ASCII.GetString(a_rawData, a_offset + i * 4 + 14, 1).Trim();

                if (lBrokerReturn == "B")
                {
                    // Type "B" stores the number zero-padded to four digits, so 123 becomes
                    // "0123".
                    lDepthQuoteData.setValue(pricefeed.PQField.OD_item_broker, lPriceFlag.ToString().PadLeft(4, '0'), 1m);
                }
                else if (lBrokerReturn == "S" && lPriceFlag != 0)
                {
                    // Type "S" with a non-zero number stores a signed value with an "s" suffix:
                    // for 2, side 1 gives "-2s" and other sides give "+2s". Items of any other
                    // type are still added, but without a broker value.
                    lDepthQuoteData.setValue(pricefeed.PQField.OD_item_broker, ((side == 1 ? "-" : "+") + lPriceFlag.ToString()) + "s", 1m);
                }
                dataList.Add(lDepthQuoteData);
            }

            data.exchange_code = OMDConstant.DEFAULT_EXCHANGE;
            data.product_code = securityCode;
            // Side 1 fills OD_bid_broker_quque; any other side fills OD_ask_broker_quque.
            data.setValueList(side == 1 ? pricefeed.PQFieldList.OD_bid_broker_quque : pricefeed.PQFieldList.OD_ask_broker_quque, dataList);
        }

        public pricefeed.PriceQuoteData getPriceQuoteData()
        {
            return data;
        }
    }


    public class OMDStatisticsMessage : OMDMessage
    {
        public uint securityCodeNumber;
        public string securityCode;
        public ulong sharesTraded;
        public decimal turnover;
        public decimal highPrice;
        public decimal lowPrice;
        public decimal lastPrice;
        public decimal vwap;
        public uint shortSellSharesTraded;
        public decimal shortSellTurnover;

        public override void loadFromByteArray(int a_seqNum, int a_msgSize, int a_msgType, byte[] a_rawData, int a_offset)
        {
            base.loadFromByteArray(a_seqNum, a_msgSize, a_msgType, a_rawData, a_offset);

            securityCodeNumber = Library.convertByteArrayToUInt(a_rawData, a_offset + 4, 4);
            securityCode = OMDInfo.toProductCodeString(securityCodeNumber);
            // Share counts are unsigned. Turnovers are signed 8-byte values and prices are signed
            // 4-byte values, all scaled by 0.001, at offsets 16, 24, 28, 32, 36 and 44.
            sharesTraded = Library.convertByteArrayToULong(a_rawData, a_offset + 8, 8);
            turnover = Library.convertByteArrayToLong(a_rawData, a_offset + 16, 8) * OMDConstant.DEFAULT_PLACE_FACTOR;
            highPrice = Library.convertByteArrayToInt(a_rawData, a_offset + 24, 4) * OMDConstant.DEFAULT_PLACE_FACTOR;
            lowPrice = Library.convertByteArrayToInt(a_rawData, a_offset + 28, 4) * OMDConstant.DEFAULT_PLACE_FACTOR;
            lastPrice = Library.convertByteArrayToInt(a_rawData, a_offset + 32, 4) * OMDConstant.DEFAULT_PLACE_FACTOR;
            vwap = Library.convertByteArrayToInt(a_rawData, a_offset + 36, 4) * OMDConstant.DEFAULT_PLACE_FACTOR;
            shortSellSharesTraded = Library.convertByteArrayToUInt(a_rawData, a_offset + 40, 4);
            shortSellTurnover = Library.convertByteArrayToLong(a_rawData, a_offset + 44, 8) * OMDConstant.DEFAULT_PLACE_FACTOR;
        }
    }
}
