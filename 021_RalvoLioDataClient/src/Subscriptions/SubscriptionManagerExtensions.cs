/*
 * Decides whether the current session may override order risk checks. It returns true only for a
 * back-office session whose current account's branch is known, when the manager risk override
 * feature flag is on and the user holds the OMS.ManagerManualRiskChecks role for that branch's
 * server, firm and branch.
 */
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.FeatureFlags;

namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Extension methods for SubscriptionManager to check manager risk override permissions.
    /// </summary>
    public static class SubscriptionManagerExtensions
    {
        public static bool CanOverrideRiskChecks(this SubscriptionManager subscriptionManager)
        {
            if (subscriptionManager == null) throw new ArgumentNullException(nameof(subscriptionManager));

            // Sessions that are not back-office are refused before any account or role lookup.
            if (!subscriptionManager.IsBackOffice) return false;

            try
            {
                IPortfolioAccount? account = subscriptionManager.PortfolioManager.CurrentAccount;
                // If there is no current account, or its branch id is missing from the map, the
                // method falls through to false.
                if (account != null && subscriptionManager.BranchInfoByBranchId.TryGetValue(account.BranchId, out RalvoLio.Models.Risk.BranchInfo? branchInfo))
                {
                    return subscriptionManager.FeatureFlagProvider.ManagerOrderRiskOverride() &&
                    subscriptionManager.RolesAndPseudoManager.HasOMSIdentityRole("OMS.ManagerManualRiskChecks", branchInfo.Server, branchInfo.FirmName, branchInfo.BranchName);
                }
            }
            catch (Exception ex)
            {
                // Any exception during the lookups is logged and then treated as a refusal.
                BaseUtils.Logging.LogException(ex);
            }
            return false;
        }
    }
}
