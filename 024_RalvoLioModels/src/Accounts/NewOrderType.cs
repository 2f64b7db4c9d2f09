/*
 * The four sides a new order can take; Buy is zero, the default.
 */
namespace RalvoLio.Models.Accounts
{
    public enum NewOrderType
    {
        Buy,
        Sell,
        Short,
        Cover
    }
}
