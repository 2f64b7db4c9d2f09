using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// One leg of an option order ticket: what it trades (a stock, or an option's side, strike and
/// expiry) and on which side. Option fields are null for a stock leg.
/// </summary>
public class OptionOrderLeg
{
    public SecurityType SecurityType { get; init; }

    public FixSide Side { get; init; }

    public FixPutCall? PutCall { get; init; }

    public decimal? PriceStrike { get; init; }

    public DateTime? OptionExpirationDate { get; init; }
}
