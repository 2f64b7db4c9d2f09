/*
 * Turns ColumnDefinitionAttribute markings on a type's properties into Column objects, and stores
 * user column settings as JSON preferences. GetColumnDefinition walks the type and its nested
 * complex property types, builds dotted binding paths and collects the columns by group.
 * GetColumns and GetColumnDefinitions use the same derived-class-first property order. Every built
 * column gets a sequential Index and starts hidden. DeserializeColumns and SerializeColumns read
 * and write one settings preference key, which defaults to ColumnSettings.
 */
using caltaVan.Json;
using caltaVan.SettingsUtilityTools.Implementation;
using System.ComponentModel;
using System.Reflection;

namespace caltaVan.Core.Columns;

using Settings = caltaVan.SettingsUtilityTools.Implementation.Settings;

#nullable enable
public static class ColumnDefinitionExtensions
{
    private const string DefaultGroupName = "General";
    private const string DefaultColumnSettingsKey = "ColumnSettings";

    /// <summary>
    /// Returns only properties that carry the attribute, including one inherited from an overridden
    /// property, with derived-class properties first. Nested types are not searched here, unlike in
    /// GetColumnDefinition.
    /// </summary>
    public static IReadOnlyCollection<ColumnDefinitionAttribute> GetColumnDefinitions(this Type type)
    {
        return GetPropertiesMostSpecificFirst(type)
            .Select(p => p.GetCustomAttribute<ColumnDefinitionAttribute>(inherit: true))
            .Where(c => c != null)
            .ToList()!;
    }

    /// <summary>
    /// Copies the attribute into a new Column bound to binding. The column always starts with
    /// Visible false, and a null HeaderAlignment takes the content Alignment.
    /// </summary>
    public static Column ToColumn(this ColumnDefinitionAttribute attribute, string binding, int index = 0)
    {
        return new Column
        {
            Binding = binding,
            Header = attribute.Header,
            Type = attribute.ColumnType,
            Width = attribute.Width,
            MinWidth = attribute.MinWidth,
            Alignment = attribute.Alignment,
            HeaderAlignment = attribute.HeaderAlignment ?? attribute.Alignment,
            FixedPosition = attribute.FixedPosition,
            Format = attribute.Format,
            IsFlashEnabled = attribute.IsFlashEnabled,
            AllowSorting = attribute.AllowSorting,
            SortOrder = attribute.SortOrder,
            SortIndex = attribute.SortIndex,
            Visible = false,
            HeaderButtonVisibility = attribute.HeaderButtonVisibility,
            Index = index++,
        };
    }

    public static IReadOnlyCollection<Column> ToColumns(this IReadOnlyCollection<(ColumnDefinitionAttribute, string)> columnDefinitions)
    {
        // The lambda captures index, so each element takes the next number as ToList enumerates:
        // three definitions produce Index 0, 1 and 2.
        var index = 0;
        return columnDefinitions.Select(x => ToColumn(x.Item1, x.Item2, index++)).ToList();
    }

    public static IReadOnlyCollection<Column> GetColumns(this Type type)
    {
        return GetColumnDefinition(type).Columns.ToList();
    }

    public static ColumnDefinitionViewModel GetColumnDefinition(this Type type)
    {
        // Collect (groupName, attribute, propertyPath) for all attributed properties, recursively.
        var definitions = new List<(string GroupName, ColumnDefinitionAttribute Attribute, string PropertyPath)>();
        // visited holds only the types on the current recursion path. It stops cycles such as a
        // type holding a property of its own type, but the same type reached through two different
        // properties is walked twice with different path prefixes.
        var visited = new HashSet<Type>();

        void Collect(Type currentType, string? prefix)
        {
            if (!visited.Add(currentType))
                return;

            // The group comes from the type at this level, not from its base classes, so a nested
            // type's columns fall in its own group, or in General when it has none.
            var groupName = currentType.GetCustomAttribute<ColumnGroupAttribute>(inherit: false)?.Name ?? DefaultGroupName;

            foreach (var prop in GetPropertiesMostSpecificFirst(currentType))
            {
                var attr = prop.GetCustomAttribute<ColumnDefinitionAttribute>(inherit: true);
                // Paths join property names with dots: a Quote property whose type has an
                // attributed Bid gives the binding Quote.Bid.
                var path = string.IsNullOrEmpty(prefix) ? prop.Name : prefix + "." + prop.Name;

                if (attr is not null)
                    definitions.Add((groupName, attr, path));

                // Recurse into nested complex types (skip simple/framework types)
                var propType = prop.PropertyType;
                // Nullable value types are unwrapped, so an int? counts as simple and a nullable
                // struct is searched through its underlying type.
                var nullableUnderlying = Nullable.GetUnderlyingType(propType);
                if (nullableUnderlying is not null) propType = nullableUnderlying;

                if (propType.IsSimpleType()) continue;
                // Collection properties are not expanded into columns. String is excluded here
                // even though IsSimpleType has already caught it.
                if (typeof(System.Collections.IEnumerable).IsAssignableFrom(propType) && propType != typeof(string)) continue;

                // Properties without the attribute are still descended into, so a plain container
                // property can contribute the columns of its nested type.
                Collect(propType, path);
            }

            // The type is removed on the way out, so only ancestors, not earlier siblings, block
            // recursion.
            visited.Remove(currentType);
        }

        Collect(type, null);

        // Group by group name, preserving insertion order
        var columnsByGroup = new Dictionary<string, List<Column>>(StringComparer.Ordinal);
        var orderedGroupNames = new List<string>();
        var allColumns = new List<Column>();
        var index = 0;

        // Index runs across all groups in discovery order, so it matches the position in Columns
        // rather than the position within a group.
        foreach (var (groupName, attr, propertyPath) in definitions)
        {
            if (!columnsByGroup.TryGetValue(groupName, out var groupColumns))
            {
                groupColumns = [];
                columnsByGroup[groupName] = groupColumns;
                orderedGroupNames.Add(groupName);
            }

            var column = attr.ToColumn(propertyPath, index++);
            groupColumns.Add(column);
            allColumns.Add(column);
        }

        // Groups follow the order in which their first column was found. Each group and the flat
        // Columns list share the same Column instances, so a change made through one is seen
        // through the other.
        var groups = orderedGroupNames.Select(name => new GroupedColumns(name) { Columns = columnsByGroup[name] }).ToList();

        return new ColumnDefinitionViewModel
        {
            Groups = groups,
            Columns = new BindingList<Column>(allColumns),
        };
    }

    internal static bool IsSimpleType(this Type t)
    {
        // decimal, DateTime, DateTimeOffset, TimeSpan and Guid are not primitive types in .NET, so
        // they are listed explicitly.
        return t.IsPrimitive
            || t.IsEnum
            || t == typeof(string)
            || t == typeof(decimal)
            || t == typeof(DateTime)
            || t == typeof(DateTimeOffset)
            || t == typeof(TimeSpan)
            || t == typeof(Guid);
    }

    internal static IEnumerable<PropertyInfo> GetPropertiesMostSpecificFirst(this Type type)
    {
        // Names already yielded are skipped, so a property redeclared in a derived class, by
        // override or new, hides the base declaration and appears only once, at the derived
        // position.
        var seen = new HashSet<string>();
        // Walks from the type up its base chain and stops before object. Within each level,
        // properties are ordered by metadata token to give a stable order.
        for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            foreach (var prop in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(p => p.MetadataToken))
                if (seen.Add(prop.Name))
                    yield return prop;
    }

    internal static IReadOnlyCollection<ColumnSettings>? DeserializeColumns(this Settings settings, IJsonSerializer serializer, string preferenceKey = DefaultColumnSettingsKey)
    {
        ArgumentNullException.ThrowIfNull(settings);
        ArgumentNullException.ThrowIfNull(serializer);
        // A missing preference is read as an empty string before it is handed to the serializer.
        return serializer.FromJson<IReadOnlyCollection<ColumnSettings>>(settings.GetPreference(preferenceKey, string.Empty));
    }

    internal static void SerializeColumns(this Settings settings, IJsonSerializer serializer, IEnumerable<ColumnSettings> columnSettings, string preferenceKey = DefaultColumnSettingsKey)
    {
        ArgumentNullException.ThrowIfNull(settings);
        ArgumentNullException.ThrowIfNull(serializer);
        ArgumentNullException.ThrowIfNull(columnSettings);
        // Replaces whatever is stored under the key with the JSON of the given settings.
        settings.ApplyPreference(preferenceKey, serializer.ToJson(columnSettings));
    }
}
