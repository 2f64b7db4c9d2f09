/*
 * Resolves feature-flag values from three sources in priority order: FeatureFlag.-prefixed
 * appSettings overrides read once at construction, the flags fetched from the server in
 * Initialize, and the last startup-relevant values cached on disk through FeatureFlagFileHelper.
 * On success, Initialize replaces the in-memory flags and rewrites the cache with just the startup
 * flags. It then raises FlagUsedForAppStartupChanged when any startup flag now resolves
 * differently than before the fetch. Until Initialize succeeds, lookups fall through to the
 * overrides and the disk cache.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.RestHelpers;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.FeatureFlags;

namespace RalvoLio.DataClient.FeatureFlags
{
    using Logging = BaseUtils.Logging;

    public class FeatureFlagManager : IFeatureFlagProvider
    {
        /// <summary>
        /// Null until Initialize runs, then reset to empty at the start of each Initialize, so
        /// after a failed fetch lookups fall through to the file cache.
        /// </summary>
        private Dictionary<string, string> _featureFlags;

        private readonly IDictionary<string, string> _appConfigFeatureFlagOverrides;

        /// <summary>
        /// Original attended design was: Only flags that are important for the startup of the application.
        /// This is to optimize startup time and avoid waiting for all flags to be retrieved
        /// </summary>
        private static readonly HashSet<string> FlagsAppliedOnStartup = new HashSet<string>
        {
            FeatureFlagOption.SessionsCalculator2.ToString(),
        };

        private readonly FeatureFlagFileHelper _fileHelper;
        public IDictionary<string, string> AppConfigFeatureFlagOverrides => _appConfigFeatureFlagOverrides;

        public event EventHandler FlagUsedForAppStartupChanged;

        public FeatureFlagManager()
        {
            _appConfigFeatureFlagOverrides = GetAppConfigFeatureFlags();
            _fileHelper = new FeatureFlagFileHelper(Global.ApplicationUserFiles);
        }

        public async Task Initialize(string token)
        {
            _featureFlags = new Dictionary<string, string>();

            var response =
                await FeatureFlagsRestHelper.GetFlagsForAccount(token, false);

            if (!response.IsSuccessful)
            {
                return;
            }

            // This snapshot is taken while _featureFlags is still empty, so its values come from
            // overrides or the disk cache; it is compared after the update to detect changes.
            var startupFlags = FlagsAppliedOnStartup.ToDictionary(x => x, GetFeatureFlag);
            _featureFlags = response.Result;

            // Clearing before the loop drops cached startup flags the server no longer returns;
            // Clear writes the emptied file only if it had entries.
            _fileHelper.Clear();
            var shouldWriteFile = false;

            foreach (var item in _featureFlags)
            {
                Logging.Log("FeatureFlag", item.Key, item.Value, true);
                if (FlagsAppliedOnStartup.Contains(item.Key))
                {
                    shouldWriteFile = true;
                    _fileHelper.Set(item.Key, item.Value);
                }
            }

            // only write file if 1+ flags are used for startup
            if (shouldWriteFile)
            {
                _fileHelper.Write();
            }

            // Example: the cache held SessionsCalculator2 "false" and the server now returns
            // "true", so the snapshot says "false", the lookup now says "true", and the event
            // fires. An appSettings override masks both values, so no event fires.
            if (startupFlags.Any(x => GetFeatureFlag(x.Key) != x.Value))
            {
                FlagUsedForAppStartupChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string GetFeatureFlag(FeatureFlagOption feature)
        {
            return GetFeatureFlag(feature.AsString());
        }

        public string GetFeatureFlag(string name)
        {
            if (_appConfigFeatureFlagOverrides.TryGetValue(name, out var value))
            {
                return value;
            }

            if (_featureFlags?.TryGetValue(name, out value) == true)
            {
                return value;
            }

            if (_fileHelper.Get(name, out value))
            {
                return value;
            }

            // Callers get string.Empty, not null, when no source knows the name.
            return string.Empty;
        }

        public bool IsEnabled(string featureName)
        {
            var value = GetFeatureFlag(featureName);
            return IsTrue(value);
        }

        private static bool IsTrue(string value)
        {
            // Only a case-insensitive "true" counts, so values such as "1", "yes" or empty all
            // mean disabled.
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        private static IDictionary<string, string> GetAppConfigFeatureFlags()
        {
            var flags = new Dictionary<string, string>();

            // A key like FeatureFlag.SessionsCalculator2 yields the flag name SessionsCalculator2;
            // keys without the prefix are ignored.
            var extractFlagName = new Regex(@"^FeatureFlag\.(?<flagName>.*)$");

            if (RuntimeInfo.IsMobile)
            {
                return flags;
            }

            if (ConfigurationManager.AppSettings?.AllKeys == null)
            {
                // Value is null for service and unit tests
                return flags;
            }

            foreach (var fullName in ConfigurationManager.AppSettings.AllKeys)
            {
                var match = extractFlagName.Match(fullName);

                if (!match.Success)
                {
                    continue;
                }

                var flagName = match.Groups["flagName"].Value;
                var value = ConfigurationManager.AppSettings[fullName];

                // Blank entries are skipped, so an empty appSettings value does not mask the
                // server or cached value.
                if (!string.IsNullOrEmpty(value))
                {
                    flags[flagName] = value;
                }
            }

            return flags;
        }
    }
}
