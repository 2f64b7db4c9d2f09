/*
 * Groups the branches of one firm under that firm's server, name and id. Both filled constructors
 * take the firm fields from the branch data and then add that branch as the first entry in
 * Branches.
 */
using System.Collections.Generic;

namespace RalvoLio.Models.Risk
{
    public class FirmInfo
    {
        public FirmInfo()
        {
        }

        /// <summary>
        /// Copies the firm fields from the given branch, so a null branchInfo throws here.
        /// </summary>
        public FirmInfo(BranchInfo branchInfo)
        {
            Server = branchInfo.Server;
            FirmName = branchInfo.FirmName;
            FirmId = branchInfo.FirmId;
            Branches.Add(branchInfo);
        }

        public FirmInfo(string server, string firmName, long firmId, string branchName, long branchId)
        {
            Server = server;
            FirmName = firmName;
            FirmId = firmId;
            Branches.Add(new BranchInfo(server, firmName, firmId, branchName, branchId));
        }


        public string Server { get; set; }
        public string FirmName { get; set; }
        public long FirmId { get; set; }
        /// <summary>
        /// Created empty at construction, so it is never null unless a caller assigns null.
        /// BranchInfo does not override equality, so the set removes only repeated references, not
        /// branches with equal values.
        /// </summary>
        public HashSet<BranchInfo> Branches { get; set; } = new HashSet<BranchInfo>();
    }
}
