using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Symbols.Options
{
    /// <summary>
    /// A call or put at one strike: the key of a contract within one expiration.
    /// </summary>
    public readonly record struct OptionContractKey(decimal Strike, FixPutCall PutCall);

    /// <summary>
    /// One option contract of a chain: its OSI symbol, expiration, strike and side. Id is the
    /// feed's code of the contract, 0 while none is known.
    /// </summary>
    public record OptionContract(long Id, string Symbol, DateTime Expiration, decimal Strike, FixPutCall PutCall);
}
