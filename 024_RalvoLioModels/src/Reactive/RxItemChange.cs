namespace RalvoLio.Models.Reactive
{
    public enum ItemChangeType
    {
        Add,
        Reset,
        Remove,
    }

    /// <summary>
    /// One change of a live collection pushed to observers: an item added or removed, or a reset
    /// (Item null) after which the observer starts over.
    /// </summary>
    public class RxItemChange<T>
    {
        public RxItemChange(ItemChangeType changeType, T item)
        {
            ChangeType = changeType;
            Item = item;
        }

        public ItemChangeType ChangeType { get; }
        public T Item { get; }
    }

    public static class RxItemChangeExtensions
    {
        /// <summary>
        /// Tells observers an item is gone; removing null removes everything, so it is sent as a
        /// reset (observers clear their views).
        /// </summary>
        public static void NotifyRemove<T>(this IObserver<RxItemChange<T>> observer, T item) where T : class
        {
            observer.OnNext(item == null
                ? new RxItemChange<T>(ItemChangeType.Reset, null)
                : new RxItemChange<T>(ItemChangeType.Remove, item));
        }
    }
}
