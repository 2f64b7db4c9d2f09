/*
 * Static helpers that turn raw feed fields into display values (prices, product codes, trade type
 * flags, local times and dates), plus arithmetic that spreads keys over threads and maps channel
 * IDs to and from their refresh channels.
 */
using System;
using lib.util;
using System.Globalization;
using obmeno.pricefeed;
using obmeno.info;

namespace obmeno.hkex.omd
{
    public class OMDInfo
    {
        public static readonly DateTime baseTimeUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static string toPriceString(decimal a_num)
        {
            // Up to ten decimal places with trailing zeros dropped: 12.500 gives "12.5" and 100
            // gives "100".
            return a_num.ToString("0.##########");
        }

        public static string toProductCodeString(uint a_num)
        {
            return OBMENOInfo.formatProductCode("HKEX", a_num.ToString());
        }

        public static string toTradeType(int a_tradeType)
        {
            // Unlisted codes, 0 included, yield a single space, while 104 yields an empty string.
            string retVal = " ";

            switch (a_tradeType)
            {
                case 4:
                    retVal = "P";
                    break;
                case 22:
                    retVal = "M";
                    break;
                case 100:
                    retVal = "Y";
                    break;
                case 101:
                    retVal = "X";
                    break;
                case 102:
                    retVal = "D";
                    break;
                case 103:
                    retVal = "U";
                    break;
                case 104:
                    retVal = "";
                    break;
                case 0:
                default:
                    break;
            }

            return retVal;
        }

        public static DateTime toTradeTime(ulong a_timeOffset)
        {
            DateTime lDt = baseTimeUTC;
            // Integer division keeps whole seconds only: an offset of 1500000000 adds one second
            // and the half second is lost before conversion to local time.
            lDt = lDt.AddSeconds(a_timeOffset / 1000000000);
            return lDt.ToLocalTime();
        }

        public static DateTime? yyyyMMddtoDate(uint a_date)
        {
            try
            {
                // Zero and 19000101 mean no date; a number that is not a valid calendar date
                // throws in ParseExact, is caught below and also gives null.
                return a_date == 19000101 || a_date == 0 ? (DateTime?)null : DateTime.ParseExact(a_date.ToString(), "yyyyMMdd", CultureInfo.CurrentCulture);
            }
            catch
            {
                return null;
            }
        }


        public static uint getThreadIndex(uint a_key)
        {
            // Maps any key onto 0..48, for example 100 % 49 = 2.
            return a_key % OMDConstant.THREAD_POOL_SIZE;
        }

        public static int getRefreshOrigChannelID(int a_refreshChannelId)
        {
            // Inverse of getRefreshChannelID: refresh channel 510 maps back to channel 10.
            return a_refreshChannelId - 500;
        }

        public static int getRefreshChannelID(int a_ChannelId)
        {
            return a_ChannelId + 500;
        }
    }
}
