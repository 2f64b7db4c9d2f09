using System;
using System.Globalization;
using BaseUtils.Version;

namespace BaseUtils
{
    /// <summary>
    /// Lenient number reads of user and settings text: text that is no number gives the default.
    /// </summary>
    public static class ConvertUtils
    {
        /// <summary>
        /// The whole part of a number, so "12.5" gives 12; a number beyond the int range gives
        /// <paramref name="defaultValue"/>.
        /// </summary>
        public static int ToInt(this string value, int defaultValue = 0)
        {
            return decimal.TryParse(value, NumberStyles.Integer | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal result)
                && result > int.MinValue - 1m && result < int.MaxValue + 1m ? (int)result : defaultValue;
        }

        public static double ToDouble(this string value, double defaultValue = 0d)
        {
            return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double result) ? result : defaultValue;
        }

        /// <summary>
        /// The number as a decimal; NaN, an infinity or a number beyond the decimal range gives
        /// <paramref name="defaultValue"/>.
        /// </summary>
        public static decimal ToDecimal(this double value, decimal defaultValue = 0m)
        {
            if (double.IsNaN(value) || double.IsInfinity(value) || Math.Abs(value) > (double)decimal.MaxValue)
            {
                return defaultValue;
            }
            return (decimal)value;
        }

        public static decimal ToDecimal(this string value, decimal defaultValue = 0m)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result) ? result : defaultValue;
        }

        /// <summary>
        /// A time of day or span such as "09:30:00.125"; text that is none gives zero.
        /// </summary>
        public static TimeSpan ToTimeSpan(string value)
        {
            return TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out TimeSpan result) ? result : TimeSpan.Zero;
        }
    }

    /// <summary>
    /// Exceptions go to the program's log, with an optional note.
    /// </summary>
    public static class ExceptionLogging
    {
        public static void LogException(Exception ex, string message = null)
        {
            Logging.LogException(ex, message);
        }

        /// <summary>
        /// Logs the exception at once, without a note.
        /// </summary>
        public static void LogExceptionDirect(Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    public static class RuntimeInfo
    {
        /// <summary>
        /// True when the program runs as one of the mobile runtime types.
        /// </summary>
        public static bool IsMobile
        {
            get
            {
                switch (ApplicationVersion.RuntimeType)
                {
                    case RuntimeType.Mobile:
                    case RuntimeType.MobileWeb:
                    case RuntimeType.MobileHandset:
                    case RuntimeType.IOSMobile:
                    case RuntimeType.AndroidMobile:
                    case RuntimeType.iPhoneSimulatorMobile:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
