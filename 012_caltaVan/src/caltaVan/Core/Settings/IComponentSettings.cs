using System;
using System.Collections.Generic;

namespace caltaVan.Core.Settings;

/// <summary>
/// A node of a window's settings tree: a key, an optional own value and named children. Changes
/// are reported to the watchers of the node and of its ancestors.
/// </summary>
public interface IComponentSettings
{
    IComponentSettings? Parent { get; }

    string Key { get; }

    IReadOnlyList<IComponentSettings> Children { get; }

    T ValueOf<T>(string key, T defaultValue = default!);

    T ValueOf<T, TKey>(TKey key, T defaultValue = default!) where TKey : Enum;

    void Set<T>(string key, T value);

    void Set<T, TKey>(TKey key, T value) where TKey : Enum;

    IComponentSettings Child(string key);

    IComponentSettings Child<TKey>(TKey key) where TKey : Enum;

    IComponentSettings? Find(string key);

    bool HasValue(string key);

    void Remove(string key);

    IDisposable Watch(Action<SettingsChange> onChanged);

    string ToJson();
}

/// <summary>
/// The settings of the whole workspace: general and shell settings and one node per open window,
/// written to and read from JSON.
/// </summary>
public interface IComponentSettingsProvider
{
    IComponentSettings General { get; }

    IComponentSettings Shell { get; }

    IComponentSettings SettingsFor(Component.ComponentInstanceId componentId);

    void Remove(Component.ComponentInstanceId componentId);

    IReadOnlyList<(Component.ComponentId Id, Guid InstanceId, IComponentSettings Node)> EnumerateInstances();

    string ToJson();

    void LoadJson(string json);
}
