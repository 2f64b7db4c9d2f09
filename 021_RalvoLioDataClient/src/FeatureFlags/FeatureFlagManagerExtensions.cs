/*
 * Wraps IFeatureFlagProvider with enum-keyed lookups and one boolean helper per named option, so
 * callers ask about a feature without handling flag strings. Every helper except
 * ManagerOrderRiskOverride goes through IsEnabled, which accepts a null provider and returns true
 * only for a case-insensitive "true". ManagerOrderRiskOverride instead passes the option's
 * description to the string overload of IsEnabled.
 */
using System;
using BaseUtils;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.FeatureFlags;

namespace RalvoLio.DataClient.FeatureFlags;

public static class FeatureFlagManagerExtensions
{
    public static string GetFeatureFlag(this IFeatureFlagProvider provider, FeatureFlagOption feature)
    {
        // The key is the option's AsString form, the same conversion FeatureFlagManager uses for
        // its enum overload.
        return provider.GetFeatureFlag(feature.AsString());
    }

    public static bool GetFeatureFlagBoolean(this IFeatureFlagProvider provider, FeatureFlagOption feature)
    {
        var value = provider.GetFeatureFlag(feature);
        // An empty or missing value is not equal to "true", so it reads as false.
        return string.Equals(value, "true", StringComparison.InvariantCultureIgnoreCase);
    }

    public static bool IsEnabled(this IFeatureFlagProvider provider, FeatureFlagOption feature)
    {
        // A null provider yields false through the null-conditional call, so features stay off
        // before a provider exists.
        return provider?.GetFeatureFlagBoolean(feature) ?? false;
    }

    public static bool IsMultiLegOptionsEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.MultiLegOptions);
    }

    public static bool IsUsingLegacyOptionsUI(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.LegacyOptionsUI);
    }

    public static bool IsMultiLegSingleEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.MultiLegStrategySingle);
    }

    public static bool IsMultiLegVerticalEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.MultiLegStrategyVertical);
    }

    public static bool IsMultiLegButterflyEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.MultiLegStrategyButterfly);
    }

    public static bool IsMultiLegCondorEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.MultiLegStrategyCondor);
    }

    public static bool IsMultiLegCustomEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.MultiLegStrategyCustom);
    }

    public static bool IsAlgoOrdersEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.AlgoOrders);
    }

    /// <summary>
    /// Guard feature to avoid a stack overflow when delaying websocket read (downgrade signalR / Microsoft.AspNet.SignalR.Client)
    /// </summary>
    public static bool IsSocketDelayReadDisconnectEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.SocketDelayReadDisconnect);
    }

    public static bool IsLegacyLocatorFlowEnabled(this IFeatureFlagProvider provider)
    {
        return provider.IsEnabled(FeatureFlagOption.LegacyLocatorFlow);
    }

    public static bool ManagerOrderRiskOverride(this IFeatureFlagProvider provider)
    {
        // Looks up by the option's GetDescription text rather than AsString, so the stored key
        // must match that description.
        return provider.IsEnabled(FeatureFlagOption.ManagerOrderRiskOverride.GetDescription());
    }
}
