/*
 * Names the kind of account: Live or Paper, with Unknown as zero.
 */
namespace RalvoLio.Models.Accounts
{
    public enum AccountType
    {
        Unknown,
        Live,
        Paper
    }
}
