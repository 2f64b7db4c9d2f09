/*
 * A read-only copy of a symbol's reference data, taken from any ISymbol in the constructor.
 */
using System;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.DataClient.Types
{
    public class Symbol : ISymbol
    {
        public Symbol(ISymbol other)
        {
            var now = DateTime.Now;
            now = now.Date;
            now = now.ToUniversalTime();
            var t = now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));

            // Copies twelve values from other into get-only properties that cannot change
            // afterwards, and a null other throws NullReferenceException here. IsShortRestricted
            // stays the byte that other gives and is not turned into a bool.
            Timebase = other.Timebase;
            SymbolTicker = other.SymbolTicker;
            SymbolCode = other.SymbolCode;
            Exchange = other.Exchange;
            Description = other.Description;
            Country = other.Country;
            Currency = other.Currency;
            Flags = other.Flags;
            ExchangeId = other.ExchangeId;
            NaicsCode = other.NaicsCode;
            SicCode = other.SicCode;
            IsShortRestricted = other.IsShortRestricted;
        }

        public string SymbolTicker { get; }        
        public uint SymbolCode { get; }
        public string Exchange { get; }
        public string Description { get; }
        public string Country { get; }
        public string Currency { get; }    
        public uint Timebase { get; }
        public byte Flags { get; }
        public byte ExchangeId { get; }
        public string NaicsCode { get; }
        public uint SicCode { get; }
        public byte IsShortRestricted { get; }
    }
}
