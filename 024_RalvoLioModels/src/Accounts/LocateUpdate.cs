/*
 * Carries one update on a locate for an account and symbol: share counts, price, quote and short
 * list ids, action, source, times, order status and free text. ToString renders every property as
 * Name:value pairs joined by commas.
 */
using BaseUtils;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.Accounts;

public class LocateUpdate
{
    public string Account { get; set; }
    public long AccountID { get; set; }
    public string Symbol { get; set; }
    public int Shares { get; set; }
    public int LocateShares { get; set; }
    public double Price { get; set; }
    public string QuoteID { get; set; }
    public long ShortListID { get; set; }
    public string ActionType { get; set; }
    public string LocateSource { get; set; }
    public DateTime CreateTime { get; set; }
    public DateTime UpdateTime { get; set; }
    public FixOrderStatus Status { get; set; }
    public string Text { get; set; }
    public string Extras { get; set; }

    /// <summary>
    /// The output order differs from the declaration order: LocateSource comes before the times,
    /// and ShortListID and ActionType come after them. Interpolation formats with the current
    /// culture, so DateTime and double text follows the thread culture.
    /// </summary>
    public override string ToString() =>
        $"{nameof(Account)}:{Account}, " +
        $"{nameof(AccountID)}:{AccountID}, " +
        $"{nameof(Symbol)}:{Symbol}, " +
        $"{nameof(Shares)}:{Shares}, " +
        $"{nameof(LocateShares)}:{LocateShares}, " +
        $"{nameof(Price)}:{Price}, " +
        $"{nameof(QuoteID)}:{QuoteID}, " +
        $"{nameof(LocateSource)}:{LocateSource}, " +
        $"{nameof(CreateTime)}:{CreateTime}, " +
        $"{nameof(UpdateTime)}:{UpdateTime}, " +
        $"{nameof(ShortListID)}:{ShortListID}, " +
        $"{nameof(ActionType)}:{ActionType}, " +
        $"{nameof(Status)}:{Status}, " +
        $"{nameof(Text)}:{Text}, " +
        $"{nameof(Extras)}:{Extras}";
}
