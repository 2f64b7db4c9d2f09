/*
 * A branch list entry: request id, branch and firm names, and 64-bit ids.
 */
namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IBranchList : IClientEntity, IBaseMessage
    {
        uint RequestId { get; }
        string BranchName { get; }
        string FirmName { get; }
        long BranchId { get; }
        long FirmId { get; }
    }
}
