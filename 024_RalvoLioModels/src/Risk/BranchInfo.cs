/*
 * Plain data holder for one branch of a firm on a named server; FirmInfo copies its server, firm
 * name and firm id and keeps instances of it in a set.
 */
namespace RalvoLio.Models.Risk
{
    public class BranchInfo
    {
        public BranchInfo()
        {
        }

        /// <summary>
        /// Fills every property in one call; the parameterless constructor leaves the strings null
        /// and both ids at zero.
        /// </summary>
        public BranchInfo(string server, string firmName, long firmId, string branchName, long branchId)
        {
            Server = server;
            FirmName = firmName;
            FirmId = firmId;
            BranchName = branchName;
            BranchId = branchId;
        }



        public string Server { get; set; }
        public string FirmName { get; set; }
        public long FirmId { get; set; }
        public string BranchName { get; set; }
        public long BranchId { get; set; }
    }
}
