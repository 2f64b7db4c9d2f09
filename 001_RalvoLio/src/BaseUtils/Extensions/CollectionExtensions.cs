using System.Collections.Generic;

namespace BaseUtils.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds each item in turn, as List.AddRange does, to any collection (sets keep one of each).
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
