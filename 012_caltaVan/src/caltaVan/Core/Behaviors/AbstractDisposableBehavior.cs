/*
 * Ties a behavior's setup and teardown to its element's lifetime: OnAttach runs on attaching and
 * again on each Loaded after an Unloaded, and OnDispose runs once per attached period, on Unloaded
 * or on detaching.
 */
using System;
using Microsoft.Xaml.Behaviors;
using System.Windows;

namespace caltaVan.Core.Behaviors;

public abstract class AbstractDisposableBehavior<T> : Behavior<T>, IDisposable
    where T : FrameworkElement
{
    /// <summary>
    /// Starts true so the first Attach may run; a Loaded arriving right after OnAttached finds it
    /// false and does not attach twice.
    /// </summary>
    private bool _disposed = true;

    protected bool IsDisposed => _disposed;

    protected sealed override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.Loaded += OnLoaded;
        AssociatedObject.Unloaded += OnUnloaded;

        Attach();
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.Loaded -= OnLoaded;
        AssociatedObject.Unloaded -= OnUnloaded;

        Dispose();
        base.OnDetaching();
    }

    protected virtual void OnAttach()
    {
    }

    public void Dispose()
    {
        if (_disposed)
            return;

        _disposed = true;
        OnDispose();
    }

    protected virtual void OnDispose()
    {
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (_disposed)
            Attach();
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        Dispose();
    }

    private void Attach()
    {
        _disposed = false;
        OnAttach();
    }
}
