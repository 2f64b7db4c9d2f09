using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CybeVio.Indicators;
using CybeVio.Interfaces;

namespace CybeVio
{
    /// <summary>
    /// The indicators the chart offers: every Indicator class carrying a StrategyExtensible
    /// attribute, found once in this assembly.
    /// </summary>
    public static class IndicatorFactory
    {
        private static readonly Lazy<List<StrategyExtensibleAttribute>> Registered = new Lazy<List<StrategyExtensibleAttribute>>(() =>
            LoadableTypes(typeof(Indicator).Assembly)
                .Where(t => typeof(Indicator).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => t.GetCustomAttribute<StrategyExtensibleAttribute>())
                .Where(a => a != null)
                .ToList());

        /// <summary>
        /// The assembly also holds windows; where their framework is missing those types do not
        /// load, and the rest are still searched.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// A new indicator of the registered type with the given object id, over the strategy's
        /// securities; null when no type has that id.
        /// </summary>
        public static Indicator Create(string objectID, IStrategy strategy)
        {
            var type = LoadableTypes(typeof(Indicator).Assembly)
                .FirstOrDefault(t => typeof(Indicator).IsAssignableFrom(t) && !t.IsAbstract
                    && string.Equals(t.GetCustomAttribute<StrategyExtensibleAttribute>()?.ObjectID, objectID, StringComparison.OrdinalIgnoreCase));

            return type == null ? null : (Indicator)Activator.CreateInstance(type, strategy);
        }

        /// <summary>
        /// The registered extensions of the given kind by menu category, categories and names in
        /// alphabetical order.
        /// </summary>
        public static Dictionary<string, List<StrategyExtensibleAttribute>> GetRegisteredExtensiblesByCategories(ExtensibleType type)
        {
            return Registered.Value
                .Where(a => (a.Type & type) != 0)
                .GroupBy(a => a.Category)
                .OrderBy(g => g.Key, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.OrderBy(a => a.Name, StringComparer.OrdinalIgnoreCase).ToList());
        }
    }
}
