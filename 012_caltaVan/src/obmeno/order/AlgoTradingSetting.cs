/*
 * Holds one VWAP or TWAP algorithmic trading setting: a time window plus the parameters for that
 * mode. setValue parses a comma-separated text into the public fields, and ToString validates them
 * and writes them back in the same layout, so the two round-trip. getNoOfRemainingTWAPOrders uses
 * the window and twapInterval to count the TWAP slices still due, leaving out the HKEX lunch
 * break. setValue should run first, because it is what puts today's date into startTime and
 * endTime.
 */
using lib.exception;
using lib.util;
using System;

namespace obmeno.order
{
    public class AlgoTradingSetting
    {
        public string algoMode;
        public DateTime startTime;
        public DateTime endTime;
        public decimal vwapPercent;
        public decimal lotSize;
        public decimal twapPrice;
        public decimal twapQty;
        public decimal vwapQty;
        /// <summary>
        /// Minutes between TWAP slices, written with a "min" suffix; the default of 1 stays when
        /// the parsed text has no interval field.
        /// </summary>
        public decimal twapInterval = 1;
        /// <summary>
        /// VWAP interval, written with an "s" suffix; the default of 30 stays when the text has no
        /// fourth field.
        /// </summary>
        public decimal vwapInterval = 30;

        /// <summary>
        /// Throws an AppException for the first rule that fails. Both modes need endTime not before
        /// startTime and a positive interval; VWAP also needs a non-negative percent and a positive
        /// quantity. Any other mode passes unchecked.
        /// </summary>
        private void validateSetting()
        {
            if (algoMode == "VWAP")
            {
                if (endTime < startTime)
                {
                    throw new AppException("Error.Value1<Value2", new string[2]
                    {
            "=StartTime",
            "=EndTime"
                    });
                }
                else if (vwapPercent < 0m)
                {
                    throw new AppException("Error.Value1>=Value2", new string[2]
                    {
            "VWAP %",
            "0"
                    });
                }
                else if (vwapInterval <= 0m)
                {
                    throw new AppException("Error.Value<=0", new string[1]
                    {
            "VWAP [TimeInterval]"
                    });
                }
                else if (vwapQty <= 0m)
                {
                    throw new AppException("Error.Value1>Value2", new string[2]
                    {
            "VWAP [Qty]",
            "0"
                    });
                }
            }
            else if (algoMode == "TWAP")
            {
                if (endTime < startTime)
                {
                    throw new AppException("Error.Value1<Value2", new string[2]
                    {
            "=StartTime",
            "=EndTime"
                    });
                }
                else if (twapInterval <= 0m)
                {
                    throw new AppException("Error.Value<=0", new string[1]
                    {
            "TWAP [TimeInterval]"
                    });
                }
            }
        }

        private void debugOut(object a_msg, params object[] a_param)
        {
            Library.debugOut(this, a_msg, a_param);
        }

        public bool isTimeBetween(DateTime a_systime)
        {
            // Inclusive at both ends, so a time equal to startTime or endTime counts as inside.
            return a_systime >= startTime && a_systime <= endTime;
        }

        public int getNoOfRemainingTWAPOrders(string a_exchange, DateTime a_systime, string a_hk_lunch_start_time, string a_hk_lunch_end_time)
        {
            // Outside the window, or with a non-positive interval that would divide by zero, no
            // slices remain.
            if (isTimeBetween(a_systime) && twapInterval > 0m)
            {
                decimal remainingMinutes = 0m;
                if (a_exchange == "HKEX")
                {
                    // The lunch times must be HH:mm:ss strings and are placed on the same day as
                    // a_systime.
                    DateTime lunchStart = Library.toDateTime(a_systime.Date.ToString("yyyy-MM-dd") + " " + a_hk_lunch_start_time, "yyyy-MM-dd HH:mm:ss");
                    DateTime lunchEnd = Library.toDateTime(a_systime.Date.ToString("yyyy-MM-dd") + " " + a_hk_lunch_end_time, "yyyy-MM-dd HH:mm:ss");
                    remainingMinutes = (decimal)(endTime - a_systime).TotalMinutes;
                    // Takes off only the part of the lunch break that lies between now and
                    // endTime. Example: now 11:00, end 16:00, lunch 12:00-13:00 gives 300 minutes
                    // minus a 60-minute overlap, so 240.
                    if (lunchEnd > a_systime && endTime > lunchStart)
                    {
                        DateTime overlapStart = (a_systime > lunchStart) ? a_systime : lunchStart;
                        DateTime overlapEnd = (endTime < lunchEnd) ? endTime : lunchEnd;
                        if (overlapEnd > overlapStart)
                        {
                            remainingMinutes -= (decimal)(overlapEnd - overlapStart).TotalMinutes;
                        }
                    }
                }
                else
                {
                    remainingMinutes = (decimal)(endTime - a_systime).TotalMinutes;
                }
                // The +1 also counts a slice at the current moment. Continuing the example with a
                // 5-minute interval: floor(240/5)+1 = 49.
                return (int)Math.Floor(remainingMinutes / twapInterval) + 1;
            }
            return 0;
        }

        public override string ToString()
        {
            // Validation runs first, so an invalid setting throws here instead of producing text.
            validateSetting();
            if (algoMode == "VWAP")
            {
                return algoMode + "," + startTime.ToString("HH:mm:ss") + "-" + endTime.ToString("HH:mm:ss") + "," + vwapPercent.ToString("0.##########") + "%," + vwapInterval.ToString("0.##########") + "s," + vwapQty.ToString("0.##########");
            }
            if (algoMode == "TWAP")
            {
                return algoMode + "," + startTime.ToString("HH:mm:ss") + "-" + endTime.ToString("HH:mm:ss") + "," + twapInterval.ToString("0.##########") + "min,$" + twapPrice.ToString("0.##########") + "," + twapQty.ToString("0.##########");
            }
            // Null when algoMode is null or is neither VWAP nor TWAP.
            return null;
        }

        /// <summary>
        /// Expects "VWAP,start-end,P%,Is,Q" or "TWAP,start-end,Imin,$price,Q", the same layout
        /// ToString writes. The window from a_cd_start_time to a_cd_end_time is set first and is
        /// replaced only when the text carries a range.
        /// </summary>
        public void setValue(string a_prog_trade, DateTime a_today, string a_cd_start_time, string a_cd_end_time)
        {
            startTime = Library.toDateTime(a_today.ToString("yyyy-MM-dd") + " " + a_cd_start_time);
            endTime = Library.toDateTime(a_today.ToString("yyyy-MM-dd") + " " + a_cd_end_time);
            // Empty text clears the mode but keeps that default window.
            if (Library.isEmpty(a_prog_trade))
            {
                algoMode = null;
                return;
            }
            string[] fields = a_prog_trade.Split(',');
            // Each later field is read only when present, so fields missing from the end of the
            // text keep their earlier or default values.
            if (fields[0] == "VWAP" && fields.Length >= 3)
            {
                algoMode = fields[0];
                if (fields.Length > 1)
                {
                    string[] timeRange = fields[1].Split('-');
                    startTime = Library.toDateTime(a_today.ToString("yyyy-MM-dd") + " " + timeRange[0]);
                    endTime = Library.toDateTime(a_today.ToString("yyyy-MM-dd") + " " + timeRange[1]);
                }
                if (fields.Length > 2)
                {
                    // Drops the trailing "%" before converting.
                    vwapPercent = Library.toDecimal(fields[2].Substring(0, fields[2].Length - 1));
                }
                if (fields.Length > 3)
                {
                    // Drops the trailing "s" before converting.
                    vwapInterval = Library.toDecimal(fields[3].Substring(0, fields[3].Length - 1));
                }
                if (fields.Length > 4)
                {
                    vwapQty = Library.toDecimal(fields[4]);
                    return;
                }
            }
            else if (fields[0] == "TWAP" && fields.Length >= 3)
            {
                algoMode = fields[0];
                if (fields.Length > 1)
                {
                    string[] timeRange = fields[1].Split('-');
                    startTime = Library.toDateTime(a_today.ToString("yyyy-MM-dd") + " " + timeRange[0]);
                    endTime = Library.toDateTime(a_today.ToString("yyyy-MM-dd") + " " + timeRange[1]);
                }
                if (fields.Length > 2)
                {
                    // Drops the three-character "min" suffix.
                    twapInterval = Library.toDecimal(fields[2].Substring(0, fields[2].Length - 3));
                }
                if (fields.Length > 3)
                {
                    // Skips the leading "$".
                    twapPrice = Library.toDecimal(fields[3].Substring(1));
                }
                if (fields.Length > 4)
                {
                    twapQty = Library.toDecimal(fields[4]);
                    return;
                }
            }
            else if (fields[0] != "ERROR")
            {
                throw new Exception("Invalid AlgoTradingSetting: " + a_prog_trade);
            }
        }
    }
}
