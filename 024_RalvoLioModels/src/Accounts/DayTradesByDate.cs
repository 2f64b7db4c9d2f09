/*
 * Holds a private day and its available trades count.
 */
namespace RalvoLio.Models.Accounts;

public class DayTradesByDate
{
    private DateTime Day { get; set; }

    private int TradesAvailable { get; set; }
}
