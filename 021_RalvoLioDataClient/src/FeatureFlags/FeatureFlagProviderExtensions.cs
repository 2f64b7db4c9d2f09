using System;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.FeatureFlags;

public static class FeatureFlagProviderExtensions
{
    /// <summary>
    /// A flag is on only when its value is "true" (any case); a missing flag reads as off.
    /// </summary>
    public static bool IsEnabled(this IFeatureFlagProvider provider, string featureName)
    {
        return string.Equals(provider?.GetFeatureFlag(featureName), "true", StringComparison.OrdinalIgnoreCase);
    }
}
