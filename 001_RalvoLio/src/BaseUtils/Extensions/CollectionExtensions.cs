using System;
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
        /// The items as a read-only list: a list or array as it is, anything else copied once.
        /// </summary>
        public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> items)
        {
            return items as IReadOnlyList<T> ?? new List<T>(items);
        }

        /// <summary>
        /// The items that are not null, in order.
        /// </summary>
        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items) where T : class
        {
            foreach (T item in items)
            {
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Runs the action on each item in turn.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// The one item as a sequence of one.
        /// </summary>
        public static IEnumerable<T> AsEnumerable<T>(this T item)
        {
            yield return item;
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
