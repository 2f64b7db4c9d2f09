/*
 * Holds an account id with an integer sort position for ordering.
 */
namespace RalvoLio.Models.Accounts
{
    public class AccountsListing
    {
        public int SortOrder { get; set; }
        public string AccountId { get; set; }
    }
}
