using System.Collections.Generic;

namespace BaseUtils.Extensions
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            if (items == null)
            {
                return true;
            }
            if (items is IReadOnlyCollection<T> collection)
            {
                return collection.Count == 0;
            }
            using (IEnumerator<T> enumerator = items.GetEnumerator())
            {
                return !enumerator.MoveNext();
            }
        }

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

        /// <summary>
        /// Puts <paramref name="newItem"/> where <paramref name="oldItem"/> stands (its first
        /// place); a list without it is left as it is.
        /// </summary>
        public static void Replace<T>(this IList<T> list, T oldItem, T newItem)
        {
            int index = list.IndexOf(oldItem);
            if (index >= 0)
            {
                list[index] = newItem;
            }
        }

        /// <summary>
        /// The value of the key, or the type's default when the key is absent.
        /// </summary>
        public static TValue ValueOf<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : default;
        }
    }
}
