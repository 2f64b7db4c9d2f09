using System;
using System.Runtime.CompilerServices;
using BaseUtils.Markets;
using BaseUtils.Options;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Options
{

    /// <summary>
    /// Represents the side of an order and a symbol. Will always have a Side and Symbol.
    /// May or may not have an OSI and Multiplier.
    /// </summary>
    /// <remarks>
    /// This could be used to represent a sell 1 IBM and a buy 100 IBM (multiplier 1).
    /// </remarks>
    public readonly struct OptionLeg : IEquatable<OptionLeg>
    {
        /// <summary>
        /// Every field lives in one tuple, so Equals and GetHashCode compare side, quantity,
        /// symbol, OSI symbol and multiplier together.
        /// </summary>
        private readonly (FixSide Side, int Quantity, string EquitySymbol, OSISymbol? OSISymbol, int Multiplier) _values;

        public OptionLeg(FixSide side, int quantity, string equitySymbol, int multiplier)
        {
            // An equity leg has no OSI symbol, which makes SecurityType report CommonStock.
            _values = (side, quantity, equitySymbol, null, multiplier);
        }

        public OptionLeg(FixSide side, int quantity, ref OSISymbol symbol, int multiplier)
        {
            // For an option leg, Symbol holds the generated OSI string rather than the root.
            _values = (side, quantity, symbol.ToString(), symbol, multiplier);
        }

        /// <summary>
        /// The number of shares being traded
        /// </summary>
        public int Quantity => _values.Quantity;

        public string Symbol => _values.EquitySymbol;

        /// <summary>
        /// The security type of the symbol.
        /// </summary>
        public SecurityType SecurityType => !OSISymbol.HasValue ? SecurityType.CommonStock : SecurityType.Option;

        /// <summary>
        /// The side of the order for this leg.
        /// </summary>
        public FixSide Side => _values.Side;

        public OSISymbol? OSISymbol => _values.OSISymbol;

        public int Multiplier => _values.Multiplier;

        public bool Equals(OptionLeg other) => _values.Equals(other._values);

        public override bool Equals(object obj) => obj is OptionLeg other && Equals(other);

        public override int GetHashCode() => _values.GetHashCode();
    }

    public readonly struct OSISymbol : IEquatable<OSISymbol>
    {
        /// <summary>
        /// Equality and hashing use these components; the generated string is derived from them and
        /// is not compared.
        /// </summary>
        private readonly (string Root, FixPutCall PutCall, DateTime Expiry, decimal Strike) _values;

        /// <summary>
        /// The value of OSISymbol.ToString()
        /// </summary>
        private readonly string _osiSymbol;

        public OSISymbol(string root, FixPutCall putCall, DateTime expiry, decimal strike)
        {
            // A null or empty root throws ArgumentException whose message is the parameter name.
            if (string.IsNullOrEmpty(root))
                throw new ArgumentException(nameof(root));
            _values = (root, putCall, expiry, strike);
            // Interned, so equal generated symbols share one string instance.
            _osiSymbol = string.Intern(OptionsUtils.GenerateOsiSymbol(root, putCall, expiry, strike, true));
        }

        /// <summary>
        /// On default(OSISymbol) the constructor never ran, so this cast, ToString and the
        /// one-value Deconstruct all yield null.
        /// </summary>
        public static explicit operator string(OSISymbol s) => s._osiSymbol;

        public string Root => _values.Root;
        public FixPutCall PutCall => _values.PutCall;
        public DateTime Expiry => _values.Expiry;
        public decimal Strike => _values.Strike;

        /// <summary>
        /// Deconstructs the struct into its root properties.
        /// </summary>
        public void Deconstruct(out string root, out FixPutCall putCall, out DateTime expiry, out decimal strike)
        {
            (root, putCall, expiry, strike) = _values;
        }

        /// <summary>
        /// Deconstructs the object by its underlying ToString value.
        /// </summary>
        /// <seealso cref="ToString"/>
        public void Deconstruct(out string osiSymbol)
        {
            osiSymbol = _osiSymbol;
        }

        /// <summary>
        /// Gets the OSI symbol.
        /// </summary>
        public override string ToString() => _osiSymbol;

        public override int GetHashCode()
        {
            return _values.GetHashCode();
        }

        public bool Equals(OSISymbol other) => _values.Equals(other._values);

        public override bool Equals(object obj) => obj is OSISymbol other && Equals(other);
    }

    public static class OSISymbolExtensions
    {
        /// <summary>
        /// Returns null when the text does not parse as an OSI symbol, instead of throwing.
        /// </summary>
        public static OSISymbol? ToOSISymbol(this string osiOption)
        {
            if (!OptionsUtils.ParseOsiOptionSymbol(osiOption, out var root, out var putcall, out var expiration,
                out var strike))
            {
                return null;
            }

            return new OSISymbol(root, putcall, expiration, strike);
        }
    }
}
