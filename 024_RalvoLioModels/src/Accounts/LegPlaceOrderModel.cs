/*
 * Describes one leg when placing a multileg order.
 */
namespace RalvoLio.Models.Accounts;

public class LegPlaceOrderModel
{
    public string Symbol { get; set; }
    public uint Ratio { get; set; }
    public LegPlaceSide Side { get; set; }
    public RalvoLio.FixAPI.Enums.FixOpenClose  OpenClose { get; set; }
   
    /// <summary>
    /// Side and OpenClose print back to back with no separator, and the text ends in a trailing
    /// space.
    /// </summary>
    public override string ToString() => $"{Symbol} {Ratio} {Side}{OpenClose} ";
}
