/*
 * Mutable record for one leg of a multileg order: its index, symbol, side, open/close flag, and
 * quantities and prices for fills and cancels.
 */
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.Accounts;

public class LegDetails
{
    public int Index { get; set; }

    public string Symbol { get; set; }
    public FixSide Side { get; set; }
    public FixOpenClose OpenClose { get; set; }
    public decimal Qty { get; set; }
    public decimal AvgPx { get; set; }
    public decimal LvsQty { get; set; }
    public decimal CxlQty { get; set; }
    public decimal LastPx { get; set; }
    public decimal LastQty { get; set; }
}
