/*
 * Order conditions; None, zero, is the only value and the default.
 */
namespace RalvoLio.Models.Accounts
{
    public enum OrderCondition
    {
        None
    }
}
