/*
 * Exposes application identity for the data client: runtime type and version from
 * ApplicationVersion, back-office status from the injected subscription manager, and a
 * source-system label derived from them. All values are read on each access rather than cached.
 */
using BaseUtils;
using BaseUtils.Version;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient;

namespace RalvoLio.DataClient.Infrastructure {
    public partial class ApplicationInfoProvider : IApplicationInfoProvider {

        private const string SOURCE_SYSTEM_BACKOFFICE = "BackOffice";
        private const string SOURCE_SYSTEM_MOBILE = "ZeroMobile";
        private const string SOURCE_SYSTEM_DALMETIX = "DalmeTix";
        
        private readonly ISubscriptionManager _subscriptionManager;


        /// <exception cref="ArgumentNullException"></exception>
        public ApplicationInfoProvider(ISubscriptionManager subscriptionManager) {
            ArgumentNullException.ThrowIfNull(subscriptionManager);
            _subscriptionManager = subscriptionManager;
        }

        public RuntimeType RuntimeType => ApplicationVersion.RuntimeType;
        public AppVersionData Version => ApplicationVersion.AppVersion;
        public bool IsBackOffice => _subscriptionManager.IsBackOffice;
        /// <summary>
        /// BackOffice takes precedence over the mobile check; anything else is DalmeTix.
        /// </summary>
        public string SourceSystem => IsBackOffice ? SOURCE_SYSTEM_BACKOFFICE : RuntimeInfo.IsMobile ? SOURCE_SYSTEM_MOBILE : SOURCE_SYSTEM_DALMETIX;
        /// <summary>
        /// Read from the static SubscriptionManager member, not from the injected
        /// _subscriptionManager instance.
        /// </summary>
        public long TraderId => SubscriptionManager.TraderId;
    }
}
