namespace RalvoLio.Models.Reactive
{
    public enum ItemChangeType
    {
        Add,
        Reset,
    }

    /// <summary>
    /// One change of a live collection pushed to observers: an item added, or a reset (Item null)
    /// after which the observer starts over.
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
}
