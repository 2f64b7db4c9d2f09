/*
 * Loads the current user's roles, feature flags, omnibus accounts and pseudo-entity mappings from
 * one REST call, and answers permission checks against them. Fetch clears every cached collection
 * first and fills them only when a JWT is present and the call succeeds. After a failed or
 * unauthenticated fetch the collections stay empty and every lookup returns false.
 * HasOMSIdentityRole grants a role when the user holds it outright, or holds it with a
 * pseudo-entity suffix mapped to the given server, firm and branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;
using BaseUtils.Extensions;
using MktDataProtocol.LegacyQuotesProtocol;

namespace RalvoLio.DataClient.Subscriptions
{
    using Logging = BaseUtils.Logging;

    public class RolesAndPseudoManager
    {
        public const string PlatformOMSRole = "Platform.OMS";
        public const string GenerateDebugRiskEmail = "OMS.GenerateDebugRiskEmail";
        public const string DevelopersRole = "OMS.Developers";
        public const string ToggleRiskStatusRole = "OMS.ToggleRiskStatus";
        public const string RefreshServerCache = "OMS.RefreshServerCache";
        public const string ReadWriteEnforcedFeatureFlag = "FeatureFlag.OMS.ReadWriteEnforced";
        public const string ReadWriteRole = "OMS.ReadWrite";
        public const string OmnibusLiquidateRole = "OMS.OmnibusLiquidate";
        public const string MarginRequirementAdmin = "OMS.MarginRequirementAdmin";
        public const string MarginRequirementEdit = "OMS.MarginRequirementEdit";
        public const string ManagerManualRiskChecks = "OMS.ManagerManualRiskChecks";
        public const string BranchRiskSettingsEdit = "OMS.BranchRiskSettingsEdit";
        public const string RiskProfileEdit = "OMS.RiskProfileEdit";
        public const string RiskProfileEditAdmin = "OMS.RiskProfileEditAdmin";
        public const string MustConfirmOrderPlacementRole = "OMS.MustConfirmOrderPlacement";

        /// <summary>
        /// Evaluated on each access, so it always reflects the current shared risk-server options.
        /// </summary>
        public RestOptions FetchOptions => QuotesProtocol.RiskServerRestOptions;
        public ISecurityTokenProvider SecurityTokenProvider { get; }

        public HashSet<string> OmnibusSet { get; } = new();
        public HashSet<string> OMSRoles { get; } = new();
        public HashSet<string> OMSFeatureFlag { get; } = new();
        /// <summary>
        /// Keys are "server-firm-branch" strings built from names; values are suffixes that
        /// HasOMSIdentityRole appends to a role name.
        /// </summary>
        public Dictionary<string, List<string>> PseudoEntityByServerFirmBranch { get; } = new();
        /// <summary>
        /// Same layout as the name-keyed map, but keyed by numeric ids, e.g. "S1-12-7".
        /// </summary>
        public Dictionary<string, List<string>> PseudoEntityByFirmIdBranchId { get; } = new();

        public RolesAndPseudoManager(ISecurityTokenProvider securityTokenProvider)
        {
            SecurityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));
        }

        public async Task Fetch()
        {
            // Clearing first means permissions from an earlier fetch are gone even when this fetch
            // makes no request or fails.
            Clear();

            // Without a JWT no request is sent, and all collections stay empty.
            if (string.IsNullOrWhiteSpace(SecurityTokenProvider.Jwt))
                return;

            try
            {
                // The payload is read as a five-element tuple, and each element is checked for
                // null on its own, so a partial payload fills only the parts it contains.
                var response = await RestHelper.GetAsync<
                    (HashSet<string> omnibusSet, HashSet<string> roles, HashSet<string> features,
                    Dictionary<string, List<string>> serversFirmsBranches,
                    Dictionary<string, List<string>> firmsAndBranchesById)>(
                    FetchOptions,
                    "/api/RiskServer/Identity/GetRolesFeaturesOmnibusAndPseudoEntityMappings", null,
                    SecurityTokenProvider.Jwt);

                if (!response.IsSuccessful)
                    return;

                var result = response.Result;

                if (result.roles != null)
                    OMSRoles.AddRange(result.roles);
                if (result.features != null)
                    OMSFeatureFlag.AddRange(result.features);
                if (result.omnibusSet != null)
                    OmnibusSet.AddRange(result.omnibusSet);

                // Entries are copied into the existing dictionary so the instance exposed by the
                // property stays the same; each list is stored by reference.
                if (result.serversFirmsBranches != null && result.serversFirmsBranches.Count > 0)
                    foreach (var (serverKey, roles) in result.serversFirmsBranches)
                        PseudoEntityByServerFirmBranch[serverKey] = roles;

                if (result.firmsAndBranchesById != null && result.firmsAndBranchesById.Count > 0)
                    foreach (var (firmKey, roles) in result.firmsAndBranchesById)
                        PseudoEntityByFirmIdBranchId[firmKey] = roles;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers of Fetch never see the
                // failure.
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Read once from configuration when the type initializes, defaulting to false.
        /// </summary>
        public static readonly bool DisableReadWriteRole =
            ConfigUtils.GetConfigBoolean("DisableReadWriteRole", false);

        public void Clear()
        {
            OMSRoles.Clear();
            OMSFeatureFlag.Clear();
            PseudoEntityByServerFirmBranch.Clear();
            PseudoEntityByFirmIdBranchId.Clear();
            OmnibusSet.Clear();
        }

        public bool HasOMSIdentityFeatureFlag(string role) => OMSFeatureFlag.Contains(role);

        /// <summary>
        /// True when the user's roles require every order to be confirmed before it is placed, so
        /// the confirmation cannot be turned off.
        /// </summary>
        public bool MustConfirmOrderPlacement => HasOMSIdentityRole(MustConfirmOrderPlacementRole);

        /// <summary>
        /// Example: role "R", server "S1", firm "F", branch "B" gives key "S1-F-B". If that key
        /// maps to [".X"], holding "R.X" qualifies. With the default empty arguments the key is
        /// "--".
        /// </summary>
        public bool HasOMSIdentityRole(string role, string server = "", string firm = "", string branch = "")
        {
            if (OMSRoles.Contains(role))
                return true;
            var serverFirmBranchKey = $"{server}{'-'}{firm}{'-'}{branch}";
            if (PseudoEntityByServerFirmBranch.TryGetValue(serverFirmBranchKey, out var pseudoEntities))
            {
                var requiredRoles = pseudoEntities.Select(pseudoEntity => role + pseudoEntity).ToList();
                return OMSRoles.Overlaps(requiredRoles);
            }

            return false;
        }

        /// <summary>
        /// Same rule as the name overload but looked up in PseudoEntityByFirmIdBranchId, e.g.
        /// server "S1", firm 12, branch 7 gives "S1-12-7".
        /// </summary>
        public bool HasOMSIdentityRole(string role, string server, long firmId, long branchId)
        {
            if (OMSRoles.Contains(role))
                return true;
            var serverFirmBranchKey = $"{server}{'-'}{firmId}{'-'}{branchId}";
            if (PseudoEntityByFirmIdBranchId.TryGetValue(serverFirmBranchKey, out var pseudoEntities))
            {
                var requiredRoles = pseudoEntities.Select(pseudoEntity => role + pseudoEntity).ToList();
                return OMSRoles.Overlaps(requiredRoles);
            }

            return false;
        }

        /// <summary>
        /// True when at least one account is in OmnibusSet; an empty sequence gives false.
        /// </summary>
        public bool ContainsOmnibusAccount(IEnumerable<string> accounts) => accounts.Any(OmnibusSet.Contains);
    }
}
