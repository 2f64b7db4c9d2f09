using System;
using System.Globalization;
using RalvoLio.FixAPI.Enums;

namespace BaseUtils.Options
{
    /// <summary>
    /// OSI option symbols: the root (padded with spaces to 6 characters in the padded form), the
    /// expiry as yyMMdd, C or P, and the strike times 1000 in 8 digits, e.g.
    /// "AAPL  260116C00150000".
    /// </summary>
    public static class OptionsUtils
    {
        private const int TailLength = 15;

        public static string GenerateOsiSymbol(string root, FixPutCall putCall, DateTime expiry, decimal strike, bool padRoot)
        {
            return GenerateOsiSymbol(root, putCall, expiry.Year, expiry.Month, expiry.Day, (long)(strike * 1000m), false, padRoot);
        }

        /// <summary>
        /// The strike is given times 1000; withPercentPrefix puts the program's '%' option marker in
        /// front.
        /// </summary>
        public static string GenerateOsiSymbol(string root, FixPutCall putCall, int year, int month, int day, long strikeTimes1000, bool withPercentPrefix, bool padRoot)
        {
            string rootPart = padRoot ? root.PadRight(6) : root;
            string symbol = string.Format(CultureInfo.InvariantCulture, "{0}{1:00}{2:00}{3:00}{4}{5:00000000}",
                rootPart, year % 100, month, day, putCall == FixPutCall.Put ? 'P' : 'C', strikeTimes1000);
            return withPercentPrefix ? "%" + symbol : symbol;
        }

        /// <summary>
        /// Reads an OSI symbol, padded or not, with or without the '%' marker; false when the text
        /// is no OSI symbol.
        /// </summary>
        public static bool ParseOsiOptionSymbol(string symbol, out string root, out FixPutCall putCall, out DateTime expiry, out decimal strike)
        {
            root = string.Empty;
            putCall = FixPutCall.None;
            expiry = DateTime.MinValue;
            strike = 0m;
            if (string.IsNullOrWhiteSpace(symbol))
            {
                return false;
            }
            string text = symbol.Trim().TrimStart('%');
            if (text.Length <= TailLength)
            {
                return false;
            }
            string tail = text.Substring(text.Length - TailLength);
            char right = tail[6];
            if ((right != 'C' && right != 'P')
                || !DateTime.TryParseExact(tail.Substring(0, 6), "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
                || !long.TryParse(tail.Substring(7), NumberStyles.None, CultureInfo.InvariantCulture, out long strikeTimes1000))
            {
                return false;
            }
            string rootPart = text.Substring(0, text.Length - TailLength).Trim();
            if (rootPart.Length == 0)
            {
                return false;
            }
            root = rootPart;
            putCall = right == 'P' ? FixPutCall.Put : FixPutCall.Call;
            expiry = date;
            strike = strikeTimes1000 / 1000m;
            return true;
        }

        /// <summary>
        /// Reads a symbol in the program's '%' option form ("%" before the OSI text): returns the
        /// OSI symbol the servers take (root padded to 6 characters when padRoot) and puts a readable
        /// description ("AAPL 16 Jan 2026 152.5 Call") into optionInfo. A symbol that is no option
        /// is returned without its marker and optionInfo is left as it was.
        /// </summary>
        public static string ParseDraleNexOptionSymbol(string symbol, ref string optionInfo, bool padRoot)
        {
            if (!ParseOsiOptionSymbol(symbol, out string root, out FixPutCall putCall, out DateTime expiry, out decimal strike))
            {
                return symbol?.Trim().TrimStart('%');
            }
            optionInfo = string.Format(CultureInfo.InvariantCulture, "{0} {1:dd MMM yyyy} {2} {3}", root, expiry, strike, putCall == FixPutCall.Put ? "Put" : "Call");
            return GenerateOsiSymbol(root, putCall, expiry, strike, padRoot);
        }

        public static bool IsOSISymbol(string symbol)
        {
            return ParseOsiOptionSymbol(symbol, out _, out _, out _, out _);
        }

        /// <summary>
        /// The root of an OSI symbol; any other symbol is its own underlying.
        /// </summary>
        public static string GetUnderlying(string symbol)
        {
            return ParseOsiOptionSymbol(symbol, out string root, out _, out _, out _) ? root : symbol;
        }
    }
}
