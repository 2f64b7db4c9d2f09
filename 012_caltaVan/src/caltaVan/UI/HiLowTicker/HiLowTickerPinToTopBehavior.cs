/*
 * Keeps a DevExpress grid scrolled to its first row whenever the bound row list is reset or gains
 * an item. Attaching the behavior or changing Rows calls Resubscribe, which puts a fresh
 * ListChanged subscription into a SerialDisposable and so drops the old one. Disposal replaces
 * that subscription with an empty disposable.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using caltaVan.Core;
using caltaVan.Core.Behaviors;
using caltaVan.Core.Disposables;
using caltaVan.Core.NumberRelated;
using CybeVio;
using RalvoLio.DataClient;
using caltaVan.UI;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace caltaVan.UI.HiLowTicker
{
    public sealed class HiLowTickerPinToTopBehavior
        : AbstractDisposableBehavior<GridControl>
    {
        public static readonly DependencyProperty RowsProperty =
            DependencyProperty.Register(
                nameof(Rows),
                typeof(IBindingList),
                typeof(HiLowTickerPinToTopBehavior),
                new PropertyMetadata(null, OnRowsChanged));

        public IBindingList? Rows
        {
            get => GetValue(RowsProperty) as IBindingList;
            set => SetValue(RowsProperty, value);
        }

        protected override void OnAttach()
        {
            Resubscribe();
        }

        protected override void OnDispose()
        {
            Unsubscribe();
            base.OnDispose();
        }

        private static void OnRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            d.To<HiLowTickerPinToTopBehavior>().Resubscribe();

        private void Resubscribe()
        {
            Unsubscribe();
            // Unsubscribe runs before this check so that a null Rows, a detached grid or a
            // disposed behavior still leaves no handler on the previous list.
            if (IsDisposed || Rows == null || AssociatedObject == null) return;

            // Capturing the list in a local makes the add and remove handlers target the same list
            // even if Rows is reassigned later.
            var rows = Rows!;
            _subscription.Disposable =
                Observable.FromEventPattern<ListChangedEventHandler, ListChangedEventArgs>(
                        h => rows.ListChanged += h,
                        h => rows.ListChanged -= h)
                    .Where(_ => _.EventArgs.ListChangedType
                               is ListChangedType.Reset
                               or ListChangedType.ItemAdded)
                    .Subscribe(_ => PinToTop(),
                               ex => { });
        }

        private void Unsubscribe() =>
            _subscription.Disposable = System.Reactive.Disposables.Disposable.Empty;

        /// <summary>
        /// Assigning a new Disposable here disposes the previous one, which detaches its
        /// ListChanged handler.
        /// </summary>
        private readonly SerialDisposable _subscription = new();

        private void PinToTop()
        {
            // Only a TableView is scrolled; any other view type is left alone.
            if ((AssociatedObject?.View as TableView) is not { } view) return;
            // The value is written only when it differs from 0, which skips a redundant set on
            // every added item.
            if (view.TopRowIndex != 0) view.TopRowIndex = 0;
        }
    }
}
