using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils.MultiLeg;

namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Turns multi-leg IDs into leg definitions; the list overload keeps result positions aligned
    /// with the requested IDs.
    /// </summary>
    public interface IMultiLegDefinitionProvider
    {
        /// <summary>
        /// Resolves a multi-leg ID to its definition.
        /// </summary>
        /// <param name="mlegId"></param>
        /// <returns></returns>
        Task<MlegDefinitionOSI> Resolve(long mlegId);

        /// <summary>
        /// Resolves multiple multi-leg IDs
        /// </summary>
        /// <param name="mlegIds"></param>
        /// <returns>A collection of results equal in size to the requested IDs. Any local cache or resolution failures will leave null results.</returns>
        Task<IReadOnlyList<MlegDefinitionOSI>> Resolve(IReadOnlyList<long> mlegIds);

        /// <summary>
        /// Drops any resolved definitions so the next Resolve has to fetch them again.
        /// </summary>
        void Clear();
    }
}
