using BaseUtils;
using BaseUtils.Version;

namespace RalvoLio.DataClient.Infrastructure {
    /// <summary>
    /// Describes the running application and the user's session kind.
    /// </summary>
    public interface IApplicationInfoProvider {
        RuntimeType RuntimeType { get; }
        AppVersionData Version { get; }
        bool IsBackOffice { get; }
        bool IsUserImpersonated { get; }
        string SourceSystem { get; }
        long TraderId { get; }
    }
}
