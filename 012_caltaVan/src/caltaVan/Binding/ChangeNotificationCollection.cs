using System;
using System.ComponentModel;
using System.Reactive.Subjects;

namespace caltaVan.Binding
{
    /// <summary>
    /// A binding list that also publishes each addition, replacement, removal and clear as a
    /// <see cref="IChangeNotification{T}"/>; disposing it ends the notifications.
    /// </summary>
    public class ChangeNotificationCollection<T> : BindingList<T>, ISupportChangeNotification<T>
    {
        private readonly Subject<IChangeNotification<T>> _changes = new();

        public IObservable<IChangeNotification<T>> ChangeNotifications => _changes;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _changes.OnNext(new ChangeNotification(ChangeNotificationKind.Add, item));
        }

        /// <summary>A replaced item is reported as the removal of the old one and the addition of the new one.</summary>
        protected override void SetItem(int index, T item)
        {
            var old = Items[index];
            base.SetItem(index, item);
            _changes.OnNext(new ChangeNotification(ChangeNotificationKind.Delete, old));
            _changes.OnNext(new ChangeNotification(ChangeNotificationKind.Add, item));
        }

        protected override void RemoveItem(int index)
        {
            var item = Items[index];
            base.RemoveItem(index);
            _changes.OnNext(new ChangeNotification(ChangeNotificationKind.Delete, item));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _changes.OnNext(new ChangeNotification(ChangeNotificationKind.Reset, default));
        }

        public void Dispose()
        {
            _changes.OnCompleted();
            _changes.Dispose();
        }

        private sealed record ChangeNotification(ChangeNotificationKind Kind, T Item) : IChangeNotification<T>
        {
            public string PropertyName => null;
        }
    }
}
