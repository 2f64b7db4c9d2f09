/*
 * Read-only identity of an account; Account implements it and compares accounts by AccountId and
 * InternalAccountId.
 */
namespace RalvoLio.DataClient.Interfaces
{
    public interface IAccount
    {
        string AccountId { get; }
        uint InternalAccountId { get; }
        uint BranchId { get; }
        uint TraderId { get; }
        bool LinkedAccount { get; }
    }
}
