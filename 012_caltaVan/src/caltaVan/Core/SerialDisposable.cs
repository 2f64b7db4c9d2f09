/*
 * Typed wrapper over Rx's SerialDisposable: assigning Disposable disposes the value it replaces,
 * and disposing the wrapper disposes the current value and any value assigned afterwards.
 */
using System.Reactive.Disposables;

namespace caltaVan.Core;

public sealed class SerialDisposable<T> : ICancelable where T : IDisposable
{
    private readonly SerialDisposable _disposable = new();

    public bool IsDisposed => _disposable.IsDisposed;
    /// <summary>
    /// Treats the Disposable.Empty placeholder the same as null, so either one counts as holding
    /// nothing.
    /// </summary>
    public bool IsEmpty
        => _disposable.Disposable is null || ReferenceEquals(_disposable.Disposable, System.Reactive.Disposables.Disposable.Empty);

    public T? Disposable
    {
        get => ObjectExtensions.To<T>(_disposable.Disposable);
        set => _disposable.Disposable = value;
    }

    public void Dispose()
        => _disposable.Dispose();
}
