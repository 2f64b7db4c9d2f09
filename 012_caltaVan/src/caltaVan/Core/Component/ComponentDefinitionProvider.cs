/*
 * Indexes component definitions from registries by ComponentId and by case-insensitive alias, so a
 * window can be found by id, name, form type, window type, toolbar key or title. Registries that
 * disallow override are indexed first and keep the first definition for each id. Override
 * registries follow and replace those entries, whatever order the registries arrive in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils.Extensions;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.Core.Component;

public class ComponentDefinitionProvider : IComponentDefinitionProvider
{
    private readonly Dictionary<ComponentId, IComponentDefinition> _components = new();
    private readonly Dictionary<string, ComponentId> _aliases = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<IComponentRegistry> _registries = [];

    public ComponentDefinitionProvider(IEnumerable<IComponentRegistry> registries)
    {
        foreach (var registry in registries.Where(r => !r.AllowOverride))
            AddRegistry(registry);

        foreach (var registry in registries.Where(r => r.AllowOverride))
            AddRegistry(registry);
    }

    public IComponentDefinition GetComponent(ComponentId componentId) =>
        _components.ValueOf(componentId);

    /// <summary>
    /// The key is tried first as an exact ComponentId and then as an alias; a blank or unknown key
    /// gives null.
    /// </summary>
    public IComponentDefinition GetComponent(string key)
    {
        if (string.IsNullOrWhiteSpace(key))
            return null;

        var id = new ComponentId(key);

        if (_components.TryGetValue(id, out var definition))
            return definition;

        return _aliases.TryGetValue(key, out var canonical) && _components.TryGetValue(canonical, out definition)
            ? definition
            : null;
    }

    /// <summary>
    /// Works because EnumerateAliases registers each definition's FormType and TypeWindows text as
    /// aliases.
    /// </summary>
    public IComponentDefinition GetComponent(TypeWindows typeWindows) => GetComponent(typeWindows.ToString());

    public IComponentDefinition GetComponent(FormTypeEnum formType) => GetComponent(formType.ToString());

    public IReadOnlyCollection<IComponentDefinition> Components => _components.Values;

    public void AddRegistry(IComponentRegistry registry)
    {
        if (registry == null)
        {
            return;
        }

        // A registry that was already added is ignored, so adding it again neither re-indexes nor
        // re-overrides.
        if (_registries.Contains(registry))
        {
            return;
        }

        _registries.Add(registry);

        foreach (var definition in registry.Components)
        {
            Index(definition, registry.AllowOverride);
        }
    }

    private void Index(IComponentDefinition definition, bool allowOverride)
    {
        // Without override, an id that is already taken drops the new definition entirely, aliases
        // included. For example, two non-override registries that both define id X keep the first
        // one's definition and aliases.
        if (allowOverride)
            _components[definition.ComponentId] = definition;
        else if (!_components.TryAdd(definition.ComponentId, definition))
            return;

        foreach (var alias in EnumerateAliases(definition))
        {
            if (allowOverride)
                _aliases[alias] = definition.ComponentId;
            else
                _aliases.TryAdd(alias, definition.ComponentId);
        }
    }

    private static IEnumerable<string> EnumerateAliases(IComponentDefinition definition)
    {
        yield return definition.ComponentId.Name;

        var options = definition.ComponentOptions;

        // Only set values become aliases. A default FormType, a null TypeWindows, a blank
        // ToolbarKey, blank extra aliases, and a Title that repeats the name ignoring case add
        // nothing.
        if (options.FormType != default)
            yield return options.FormType.ToString();

        if (options.TypeWindows is { } typeWindows)
            yield return typeWindows.ToString();

        if (!string.IsNullOrWhiteSpace(options.ToolbarKey))
            yield return options.ToolbarKey;

        if (!string.IsNullOrWhiteSpace(options.Title) &&
            !string.Equals(options.Title, definition.ComponentId.Name, StringComparison.OrdinalIgnoreCase))
        {
            yield return options.Title;
        }

        foreach (var alias in options.Aliases)
            if (!string.IsNullOrWhiteSpace(alias))
                yield return alias.Trim();
    }
}
