/*
 * Pairs a maximum tradable share count with an integer volume.
 */
namespace RalvoLio.Models.Accounts;

public class LocatableShares
{
    public decimal MaxTradableShares { get; set; }

    public int Volume { get; set; }
}
