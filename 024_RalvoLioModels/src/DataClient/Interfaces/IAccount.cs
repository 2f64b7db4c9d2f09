/*
 * An account that is also a base message: number, internal, branch and trader ids, and a linked
 * flag.
 */
namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IAccount : IClientEntity, IBaseMessage
    {
        string AccountNumber { get; }
        uint InternalAccountId { get; }
        uint BranchId { get; }
        uint TraderId { get; }
        bool LinkedAccount { get; }
    }
}
