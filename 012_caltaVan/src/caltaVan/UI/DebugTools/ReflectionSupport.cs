using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace caltaVan.UI.DebugTools;

/// <summary>
/// Reads the browsable properties of one object for the debug property tree: their names (sorted),
/// categories, descriptions and current values.
/// </summary>
public class ReflectionSupport
{
    private readonly object _target;
    private readonly Dictionary<string, PropertyDescriptor> _properties = new Dictionary<string, PropertyDescriptor>();

    public ReflectionSupport(object target)
    {
        _target = target ?? throw new ArgumentNullException(nameof(target));

        foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(target))
        {
            if (descriptor.IsBrowsable && !_properties.ContainsKey(descriptor.Name))
            {
                _properties.Add(descriptor.Name, descriptor);
            }
        }

        PropertyNames = _properties.Keys.OrderBy(n => n, StringComparer.Ordinal).ToArray();
    }

    public string[] PropertyNames { get; }

    /// <summary>
    /// The property's category, or an empty string for an unknown name.
    /// </summary>
    public string GetPropertyCategory(string propertyName)
    {
        return _properties.TryGetValue(propertyName, out var descriptor) ? descriptor.Category ?? string.Empty : string.Empty;
    }

    /// <summary>
    /// The property's description, or an empty string when it has none.
    /// </summary>
    public string GetPropertyDescription(string propertyName)
    {
        return _properties.TryGetValue(propertyName, out var descriptor) ? descriptor.Description ?? string.Empty : string.Empty;
    }

    /// <summary>
    /// The property's current value; a getter that throws shows its exception instead.
    /// </summary>
    public object GetPropertyValue(string propertyName)
    {
        if (!_properties.TryGetValue(propertyName, out var descriptor))
        {
            return null;
        }

        try
        {
            return descriptor.GetValue(_target);
        }
        catch (Exception ex)
        {
            return ex.InnerException ?? ex;
        }
    }
}
