using System;

namespace BaseUtils
{
    public static class MathUtils
    {
        /// <summary>
        /// The value rounded to the given number of decimals, halves away from zero (a price of
        /// 12.34565 to 4 decimals gives 12.3457).
        /// </summary>
        public static double RoundDecs(double value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Division that gives 0 instead of infinity or NaN when the divisor is 0.
        /// </summary>
        public static double SafeDiv(this double numerator, double denominator)
        {
            return denominator == 0d ? 0d : numerator / denominator;
        }

        /// <summary>
        /// The ratio of two whole counts, 0 when the divisor is 0.
        /// </summary>
        public static double SafeDiv(long numerator, long denominator)
        {
            return denominator == 0L ? 0d : (double)numerator / denominator;
        }

        /// <summary>
        /// Division that gives 0 instead of throwing when the divisor is 0.
        /// </summary>
        public static decimal SafeDiv(this decimal numerator, decimal denominator)
        {
            return denominator == 0m ? 0m : numerator / denominator;
        }

        /// <summary>
        /// The whole part, cut toward zero: 2.9 gives 2, -0.5 gives 0.
        /// </summary>
        public static int Trunc(double value)
        {
            return (int)Math.Truncate(value);
        }

        /// <summary>
        /// The nearest whole number, halves away from zero: 7.5 gives 8, -2.5 gives -3.
        /// </summary>
        public static int Round(double value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A quantity as the user reads it: grouped, with only the decimals it has (1000 gives
        /// "1,000", 0.50 gives "0.5").
        /// </summary>
        public static string SmartToString(this decimal value)
        {
            return value.ToString("#,##0.############################");
        }
    }

    public static partial class DateTimeExtensions
    {
        /// <summary>
        /// Milliseconds since 1970-01-01 UTC; the date is taken as UTC.
        /// </summary>
        public static long ToEpochMillisFromDate(this DateTime date)
        {
            return (long)(date - DateTime.UnixEpoch).TotalMilliseconds;
        }

        /// <summary>
        /// The UTC time as New York (US Eastern) local time with its offset that day.
        /// </summary>
        public static DateTimeOffset GetNewYorkDateTimeOffsetFromDateTimeInUtc(this DateTime utc)
        {
            TimeZoneInfo newYork = TimeZoneConverter.TZConvert.GetTimeZoneInfo("Eastern Standard Time");
            DateTime asUtc = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
            return new DateTimeOffset(asUtc).ToOffset(newYork.GetUtcOffset(asUtc));
        }
    }

    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Text recased for display: each word written all in capitals or all in small letters
        /// gets a capital first letter and small letters after it ("SPEAKERS (usb audio)" gives
        /// "Speakers (Usb Audio)"); a word already in mixed case keeps its casing. Null stays null.
        /// </summary>
        public static string SmartCase(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var chars = value.ToCharArray();
            var start = 0;
            while (start < chars.Length)
            {
                if (!char.IsLetter(chars[start]))
                {
                    start++;
                    continue;
                }

                var end = start;
                while (end < chars.Length && char.IsLetterOrDigit(chars[end]))
                    end++;

                var word = new string(chars, start, end - start);
                if (word == word.ToUpperInvariant() || word == word.ToLowerInvariant())
                {
                    chars[start] = char.ToUpperInvariant(chars[start]);
                    for (var i = start + 1; i < end; i++)
                        chars[i] = char.ToLowerInvariant(chars[i]);
                }

                start = end;
            }

            return new string(chars);
        }

        /// <summary>
        /// True for null or empty text.
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Ordinal comparison that ignores case; two nulls are equal.
        /// </summary>
        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The enum member the text names; text that names none throws.
        /// </summary>
        public static T AsEnum<T>(this string value, bool ignoreCase) where T : struct, Enum
        {
            return Enum.Parse<T>(value, ignoreCase);
        }

        /// <summary>
        /// The enum member the text names, or the default when it names none.
        /// </summary>
        public static T AsEnum<T>(this string value, T defaultValue) where T : struct, Enum
        {
            return Enum.TryParse(value, out T result) ? result : defaultValue;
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
