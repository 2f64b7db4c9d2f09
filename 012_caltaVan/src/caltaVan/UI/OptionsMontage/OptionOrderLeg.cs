using BaseUtils.FixAPI.Extensions;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// One leg of an option order ticket: what it trades (a stock, or an option's side, strike and
/// expiry) and on which side. Option fields are null for a stock leg.
/// </summary>
public class OptionOrderLeg : IDisposable
{
    public SecurityType SecurityType { get; init; }

    public FixSide Side { get; init; }

    public FixPutCall? PutCall { get; init; }

    public decimal? PriceStrike { get; init; }

    public DateTime? OptionExpirationDate { get; init; }

    /// <summary>The traded symbol: the option's OSI symbol, or the stock's ticker.</summary>
    public string Symbol { get; init; }

    public string RootSymbol { get; init; }

    /// <summary>Contracts (or shares) of this leg per unit of the order's quantity.</summary>
    public int Ratio { get; init; } = 1;

    /// <summary>The price per contract (or share) the leg is taken at; null when no quote gave one.</summary>
    public decimal? Premium { get; init; }

    /// <summary>Whether the leg opens or closes a position; Close for a leg that closes a held one, unset otherwise.</summary>
    public FixOpenClose OpenClose { get; init; }

    /// <summary>The ratio signed by the side: negative for a sale.</summary>
    public int EffectiveQty => Side.IsSellSide() ? -Ratio : Ratio;

    /// <summary>Called when the legs' collection drops the leg; a leg holds nothing of its own to release.</summary>
    public void Dispose()
    {
    }
}
