using System;

namespace BaseUtils
{
    public static class MathUtils
    {
        /// <summary>
        /// Division that gives 0 instead of infinity or NaN when the divisor is 0.
        /// </summary>
        public static double SafeDiv(this double numerator, double denominator)
        {
            return denominator == 0d ? 0d : numerator / denominator;
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Milliseconds since 1970-01-01 UTC; the date is taken as UTC.
        /// </summary>
        public static long ToEpochMillisFromDate(this DateTime date)
        {
            return (long)(date - DateTime.UnixEpoch).TotalMilliseconds;
        }
    }

    /// <summary>
    /// Shared separator sets for string.Split/Trim.
    /// </summary>
    public static class CharArrayConst
    {
        public static readonly char[] Comma = { ',' };
        public static readonly char[] Plus = { '+' };
        public static readonly char[] Equal = { '=' };
        public static readonly char[] Tab = { '\t' };
        public static readonly char[] Underscore = { '_' };
        public static readonly char[] DashOrMinus = { '-' };
        public static readonly char[] ControlChar2 = { '\u0002' };
        public static readonly char[] Digits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        public static readonly char[] PutOrCall = { 'P', 'C' };
        public static readonly char[] EmailDelimiters = { ',', ';', ' ' };
    }
}
