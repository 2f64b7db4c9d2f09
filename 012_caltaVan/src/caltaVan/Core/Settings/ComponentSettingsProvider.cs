/*
 * Keeps the settings tree in one root node with general, shell and instances branches. Each
 * component instance gets its own node under instances, keyed by component name and then by the
 * instance GUID in "N" form. The whole tree round-trips through JSON, and loading replaces the
 * root's children before re-resolving the three branch properties.
 */
using caltaVan.Core.Component;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace caltaVan.Core.Settings;

public sealed class ComponentSettingsProvider : IComponentSettingsProvider
{
    private readonly ComponentSettings _root = new(string.Empty, null, true);

    public ComponentSettingsProvider()
    {
        General = _root.Child(SettingsKeys.General);
        Shell = _root.Child(SettingsKeys.Shell);
        Instances = _root.Child(SettingsKeys.Instances);
    }

    public IComponentSettings General { get; private set; }

    public IComponentSettings Shell { get; private set; }

    internal IComponentSettings Instances { get; private set; }

    public IComponentSettings SettingsFor(ComponentInstanceId componentId)
        => Instances.Child(componentId.Id.Name).Child(SettingsKeys.InstanceKey(componentId.InstanceId));

    public void Remove(ComponentInstanceId componentId)
    {
        IComponentSettings type = Instances.Find(componentId.Id.Name);
        type?.Remove(SettingsKeys.InstanceKey(componentId.InstanceId));
        // The component's name node is dropped once its last instance is removed, so empty entries
        // don't linger in the saved JSON.
        if (type is not null && type.Children is { Count: 0 }) Instances.Remove(componentId.Id.Name);
    }

    public IReadOnlyList<(ComponentId Id, Guid InstanceId, IComponentSettings Node)> EnumerateInstances()
    {
        List<(ComponentId, Guid, IComponentSettings)> result = [];
        foreach (IComponentSettings type in Instances.Children)
        {
            ComponentId id = ComponentId.FromName(type.Key);
            foreach (IComponentSettings instance in type.Children)
            {
                // Child keys that are not 32-digit GUIDs are skipped rather than throwing.
                if (Guid.TryParseExact(instance.Key, "N", out Guid instanceId))
                    result.Add((id, instanceId, instance));
            }
        }
        return result;
    }

    public string ToJson() => _root.ToJsonToken().ToString(Formatting.Indented);

    public void LoadJson(string json)
    {
        // Blank or whitespace text leaves the current tree untouched.
        if (string.IsNullOrWhiteSpace(json)) return;
        JToken document = JToken.Parse(json);

        _root.ClearChildren();
        _root.MergeJson(document);

        // These are re-read after the reload because the earlier branch nodes were cleared from
        // the root.
        General = _root.Child(SettingsKeys.General);
        Shell = _root.Child(SettingsKeys.Shell);
        Instances = _root.Child(SettingsKeys.Instances);
    }
}
