using System.Collections;
using System.Reflection;
using caltaVan.Core.Columns;

namespace caltaVan.Core.FormatConditions;

/// <summary>
/// Harvests declarative conditional-format rules from data models, in declaration order. A type
/// participates by declaring or inheriting a public static <see cref="SourceMemberName"/> property of type
/// <see cref="IEnumerable{T}"/> of <see cref="FormatConditionDefinition"/>. Nested non-simple,
/// non-collection member types are descended into, their names dot-joined onto the prefix.
/// </summary>
public static class FormatConditionExtensions
{
    /// <summary>
    /// Static property a data model declares (or inherits) to supply its conditional-format rules.
    /// </summary>
    public const string SourceMemberName = nameof(FormatConditions);

    /// <summary>
    /// The type's own rules come first. Nested members follow depth-first, in the order of
    /// GetPropertiesMostSpecificFirst.
    /// </summary>
    public static IReadOnlyList<FormatConditionDefinition> GetFormatConditions(this Type type)
    {
        List<FormatConditionDefinition> result = [];
        HashSet<Type> visited = [];
        Collect(type, prefix: null, result, visited);

        return result;
    }

    private static void Collect(Type type, string? prefix, List<FormatConditionDefinition> result, HashSet<Type> visited)
    {
        // Cycle guard: a type already on the current path is not descended into again.
        if (!visited.Add(type))
        {
            return;
        }

        foreach (FormatConditionDefinition condition in DeclaredOn(type))
        {
            result.Add(condition.WithPrefix(prefix));
        }

        foreach (PropertyInfo property in type.GetPropertiesMostSpecificFirst())
        {
            Type memberType = property.PropertyType;
            // A nullable struct member is judged by its underlying type.
            Type? nullableUnderlying = Nullable.GetUnderlyingType(memberType);
            if (nullableUnderlying is not null)
            {
                memberType = nullableUnderlying;
            }

            // Simple leaf members carry no condition-bearing shape (numbers, strings, enums, DateTime, ...).
            if (memberType.IsSimpleType())
            {
                continue;
            }

            // Collections are flattened leaves too, never descended into.
            if (typeof(IEnumerable).IsAssignableFrom(memberType) && memberType != typeof(string))
            {
                continue;
            }

            // Prefix "Order" with property "Quote" gives "Order.Quote".
            string nestedPrefix = string.IsNullOrEmpty(prefix) ? property.Name : prefix + "." + property.Name;
            Collect(memberType, nestedPrefix, result, visited);
        }

        // Removing the type on exit limits the guard to the current path. A type reached through
        // two different properties is collected under both prefixes.
        visited.Remove(type);
    }

    /// <summary>
    /// <paramref name="type"/>'s <see cref="SourceMemberName"/> rules, own or inherited, or none when it has
    /// no such property.
    /// </summary>
    private static IEnumerable<FormatConditionDefinition> DeclaredOn(Type type)
    {
        // FlattenHierarchy lets an inherited public static property be found.
        PropertyInfo? property = type.GetProperty(
            SourceMemberName,
            BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);

        // An indexer cannot be read with GetValue(null) alone, so it is treated as no rules.
        if (property is null || property.GetIndexParameters().Length != 0)
        {
            return [];
        }

        // The getter runs on every call. A property of any other type yields no rules instead of
        // an error.
        return property.GetValue(null) as IEnumerable<FormatConditionDefinition> ?? [];
    }
}
