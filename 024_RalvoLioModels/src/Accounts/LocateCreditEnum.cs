/*
 * Tells a locate from a credit; LocatesShortList.ItemType picks Credit when LocateShares is
 * negative.
 */
namespace RalvoLio.Models.Accounts
{
    public enum LocateCreditEnum
    {
        Locate,
        Credit
    }
}
