/*
 * Records one settings value change: node, key, old and new value.
 */
namespace caltaVan.Core.Settings;

public sealed record SettingsChange(IComponentSettings Node, string Key, object? OldValue, object? NewValue);
