/*
 * Reports whether the user is impersonated, read from the subscription manager on each access.
 */
namespace RalvoLio.DataClient.Infrastructure {
    public partial class ApplicationInfoProvider {
        public bool IsUserImpersonated => _subscriptionManager.IsUserImpersonated;
    }
}
