/*
 * Margin levels whose numeric values equal the multiplier; NoMargin is 1.
 */
namespace RalvoLio.Models.Accounts
{
    public enum MarginLevel
    {
        NoMargin = 1,
        X2 = 2,
        X4 = 4,
        X6 = 6,

    }
}
