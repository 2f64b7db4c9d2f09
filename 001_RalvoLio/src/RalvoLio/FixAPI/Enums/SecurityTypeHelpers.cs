using System.Text.RegularExpressions;
using BaseUtils.Markets;

namespace RalvoLio.FixAPI.Enums
{
    /// <summary>
    /// Tells the kind of security from how its symbol is written.
    /// </summary>
    public static class SecurityTypeHelpers
    {
        // OCC option symbol: root, expiry yymmdd, C or P, strike times 1000 in 8 digits.
        private static readonly Regex OptionSymbol = new Regex(@"^[A-Z0-9.]{1,6}\s*\d{6}[CP]\d{8}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        // A currency pair written BASE/QUOTE or BASE-QUOTE.
        private static readonly Regex CryptoPair = new Regex(@"^[A-Z0-9]{2,10}[/-][A-Z]{3,5}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Option for an OCC option symbol, Crypto for a pair (BTC/USD, ETH-USD), CommonStock for
        /// any other symbol; Undefined for an empty one.
        /// </summary>
        public static SecurityType FromSymbol(string symbol)
        {
            if (string.IsNullOrWhiteSpace(symbol))
            {
                return SecurityType.Undefined;
            }

            var text = symbol.Trim().ToUpperInvariant();
            if (OptionSymbol.IsMatch(text))
            {
                return SecurityType.Option;
            }

            return CryptoPair.IsMatch(text) ? SecurityType.Crypto : SecurityType.CommonStock;
        }
    }
}
