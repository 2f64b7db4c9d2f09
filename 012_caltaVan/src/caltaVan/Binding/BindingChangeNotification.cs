using System;

namespace caltaVan.Binding
{
    /// <summary>
    /// Kind of <see cref="IChangeNotification{T}"/>.
    /// </summary>
    public enum ChangeNotificationKind
    {
        /// <summary>Represents an addition to a collection.</summary>
        Add,

        /// <summary>Represents a modification to the state/property of an item.</summary>
        Modify,

        /// <summary>Represents a removal from a collection.</summary>
        Delete,

        /// <summary>Represents a reset of a collection.</summary>
        Reset
    }

    /// <summary>
    /// Item may be null, for example on Reset; PropertyName applies to Modify notifications.
    /// </summary>
    public interface IChangeNotification<out T>
    {
        ChangeNotificationKind Kind { get; }

        T? Item { get; }

        string? PropertyName { get; }
    }

    /// <summary>
    /// ISupportChangeNotification provides <see cref="IObservable{T}"/> notifications when items change.
    /// </summary>
    public interface ISupportChangeNotification<out T> : IDisposable
    {
        /// <summary>
        /// May be null when the source does not publish changes; disposing the source ends its
        /// notifications.
        /// </summary>
        IObservable<IChangeNotification<T>>? ChangeNotifications { get; }
    }
}
