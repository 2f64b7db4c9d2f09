using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive.Disposables;

namespace caltaVan.Binding
{
    /// <summary>
    /// A list the grids and combo boxes bind to: it reports each insert, replace, removal and
    /// clear, and, when <see cref="RaisesItemChangedEvents"/> is set, a change of a row's
    /// properties as ItemChanged of that row. Changes made inside <see cref="SuppressNotifications"/>
    /// are reported as one reset at its end.
    /// </summary>
    public class SimpleBindingList<T> : Collection<T>, IBindingList, IRaiseItemChangedEvents
    {
        private bool _raisesItemChangedEvents;
        private int _suppressed;
        private bool _changedWhileSuppressed;

        public event ListChangedEventHandler ListChanged;

        /// <summary>Whether a property change of a row is reported as ItemChanged of that row.</summary>
        public bool RaisesItemChangedEvents
        {
            get => _raisesItemChangedEvents;
            set
            {
                if (_raisesItemChangedEvents == value)
                    return;

                _raisesItemChangedEvents = value;
                foreach (var item in Items)
                {
                    if (value)
                        Hook(item);
                    else
                        Unhook(item);
                }
            }
        }

        /// <summary>Holds back change reports until disposed; then one reset is raised if anything changed.</summary>
        public IDisposable SuppressNotifications()
        {
            _suppressed++;
            return Disposable.Create(() =>
            {
                if (--_suppressed > 0 || !_changedWhileSuppressed)
                    return;

                _changedWhileSuppressed = false;
                RaiseListChangedEvent(ListChangedType.Reset, -1);
            });
        }

        /// <summary>Empties the list before it is filled again; the bound controls see one reset.</summary>
        public void Reset() => Clear();

        /// <summary>Reports a change of the list (or of the row at <paramref name="index"/>) to the bound controls.</summary>
        public void RaiseListChangedEvent(ListChangedType type, int index)
        {
            if (_suppressed > 0)
            {
                _changedWhileSuppressed = true;
                return;
            }

            ListChanged?.Invoke(this, new ListChangedEventArgs(type, index));
        }

        /// <summary>Appends the items in order, each reported as added.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        /// <summary>Moves the row at <paramref name="oldIndex"/> to <paramref name="newIndex"/>, reported as moved.</summary>
        protected void MoveItem(int oldIndex, int newIndex)
        {
            var item = Items[oldIndex];
            Items.RemoveAt(oldIndex);
            Items.Insert(newIndex, item);
            if (_suppressed > 0)
                _changedWhileSuppressed = true;
            else
                ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemMoved, newIndex, oldIndex));
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Hook(item);
            RaiseListChangedEvent(ListChangedType.ItemAdded, index);
        }

        protected override void SetItem(int index, T item)
        {
            Unhook(Items[index]);
            base.SetItem(index, item);
            Hook(item);
            RaiseListChangedEvent(ListChangedType.ItemChanged, index);
        }

        protected override void RemoveItem(int index)
        {
            Unhook(Items[index]);
            base.RemoveItem(index);
            RaiseListChangedEvent(ListChangedType.ItemDeleted, index);
        }

        protected override void ClearItems()
        {
            foreach (var item in Items)
                Unhook(item);

            base.ClearItems();
            RaiseListChangedEvent(ListChangedType.Reset, -1);
        }

        private void Hook(T item)
        {
            if (_raisesItemChangedEvents && item is INotifyPropertyChanged notifying)
                notifying.PropertyChanged += OnItemPropertyChanged;
        }

        private void Unhook(T item)
        {
            if (item is INotifyPropertyChanged notifying)
                notifying.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = sender is T item ? Items.IndexOf(item) : -1;
            if (index >= 0)
                RaiseListChangedEvent(ListChangedType.ItemChanged, index);
        }

        bool IBindingList.AllowNew => false;

        bool IBindingList.AllowEdit => true;

        bool IBindingList.AllowRemove => true;

        bool IBindingList.SupportsChangeNotification => true;

        bool IBindingList.SupportsSearching => false;

        bool IBindingList.SupportsSorting => false;

        bool IBindingList.IsSorted => false;

        PropertyDescriptor IBindingList.SortProperty => null;

        ListSortDirection IBindingList.SortDirection => ListSortDirection.Ascending;

        object IBindingList.AddNew() => throw new NotSupportedException();

        void IBindingList.AddIndex(PropertyDescriptor property) { }

        void IBindingList.RemoveIndex(PropertyDescriptor property) { }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) => throw new NotSupportedException();

        void IBindingList.RemoveSort() => throw new NotSupportedException();

        int IBindingList.Find(PropertyDescriptor property, object key) => throw new NotSupportedException();
    }
}
