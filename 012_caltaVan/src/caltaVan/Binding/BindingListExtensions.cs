/*
 * Turns off list-change notifications on a BindingList and returns a handle whose disposal turns
 * them back on and raises one reset notification.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;

namespace caltaVan.Binding
{
    internal static class BindingListExtensions
    {
        public static IDisposable SuspendEvents<T>(this BindingList<T> bindingList)
        {
            bindingList.RaiseListChangedEvents = false;

            return Disposable.Create(() =>
            {
                bindingList.RaiseListChangedEvents = true;
                bindingList.ResetBindings();
            });
        }
    }
}
