using System;
using BaseUtils.Options;
using RalvoLio.FixAPI.Enums;

namespace BaseUtils.Extensions
{
    public static class OptionSymbolExtensions
    {
        public static bool IsCall(this FixPutCall putCall) => putCall == FixPutCall.Call;

        public static bool IsPut(this FixPutCall putCall) => putCall == FixPutCall.Put;

        /// <summary>
        /// The parts of an OSI option symbol (padded or not, with or without the '%' marker); null
        /// when the text is no OSI symbol.
        /// </summary>
        public static (string rootSymbol, FixPutCall putCall, DateTime expiration, decimal strikePrice)? AsOSIOptionElements(this string symbol)
            => OptionsUtils.ParseOsiOptionSymbol(symbol, out var root, out var putCall, out var expiration, out var strike)
                ? (root, putCall, expiration, strike)
                : null;
    }
}
