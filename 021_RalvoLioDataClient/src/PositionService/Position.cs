/*
 * Wraps an IPosition and re-exposes its members as get-only properties. Each property reads
 * through to the wrapped object on every access, so nothing is copied when the wrapper is built
 * and later reads show whatever the underlying position holds then.
 */
using BaseUtils.Markets;
using BaseUtils.Positions;

namespace RalvoLio.DataClient.PositionService;

/// <summary>
/// The constructor does not check its argument; a null would only show up as a
/// NullReferenceException on the first property read.
/// </summary>
public class Position(IPosition underlying)
{
    /// <summary>
    /// Set once here and never replaced, so every property below reads from this same object.
    /// </summary>
    private readonly IPosition _underlying = underlying;
    public RalvoLio.FixAPI.Enums.FixAccountType AccountType => _underlying.AccountType;
    public string DayOvr => _underlying.DayOvr;
    public uint DBAccountId => _underlying.DBAccountId;
    public long DBPositionId => _underlying.DBPositionId;
    public long DTOptExp => _underlying.DTOptExp;
    public decimal PriceAvg => _underlying.PriceAvg;
    public decimal PriceClose => _underlying.PriceClose;
    public decimal PriceOpen => _underlying.PriceOpen;
    public decimal PriceStrike => _underlying.PriceStrike;
    public RalvoLio.FixAPI.Enums.FixPutCall PutCall => _underlying.PutCall;
    public decimal Realized => _underlying.Realized;
    public SecurityType SecurityType => _underlying.SecurityType;
    public decimal Shares => _underlying.Shares;
    public decimal SharesIn => _underlying.SharesIn;
    public decimal SharesOut => _underlying.SharesOut;
    public RalvoLio.FixAPI.Enums.FixPositionSide Side => _underlying.Side;
    public long Sym => _underlying.Sym;
    public string Symbol => _underlying.Symbol;
    public string TradedSymbol => _underlying.TradedSymbol;
    public string RootSymbol => _underlying.RootSymbol;
    public DateTime CreatedDate => _underlying.CreatedDate;
    public DateTime UpdatedDate => _underlying.UpdatedDate;
    public string Account => _underlying.Account;
}
