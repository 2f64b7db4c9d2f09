using System;
using System.Threading.Tasks;

namespace RalvoLio.DataClient.FeatureFlags;

/// <summary>
/// Gives the value of a feature flag by name; an unknown flag reads as an empty string.
/// </summary>
public interface IFeatureFlagProvider
{
    event EventHandler FlagUsedForAppStartupChanged;

    Task Initialize(string token);

    string GetFeatureFlag(string name);

    bool IsEnabled(string featureName);
}
