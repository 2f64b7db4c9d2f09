/*
 * Declares how callers get timers that tick on the UI dispatcher: either a plain DispatcherTimer
 * or one wrapped so that disposing it stops it.
 */
using System.Windows.Threading;

namespace caltaVan.Core.Utils;

/// <summary>Makes timers that tick on the UI dispatcher.</summary>
public interface IDispatcherTimerProvider
{
    /// <summary>
    /// The caller has to stop the returned timer itself.
    /// </summary>
    DispatcherTimer CreateTimer(TimeSpan interval, EventHandler callback, DispatcherPriority priority = DispatcherPriority.Background);

    IDisposableDispatcherTimer CreateDisposableTimer(TimeSpan interval, EventHandler callback, DispatcherPriority priority = DispatcherPriority.Background);

    /// <summary>
    /// Takes a callback without the sender and event arguments.
    /// </summary>
    IDisposableDispatcherTimer CreateDisposableTimer(TimeSpan interval, Action callback, DispatcherPriority priority = DispatcherPriority.Background);
}

/// <summary>A dispatcher timer that disposing stops.</summary>
public interface IDisposableDispatcherTimer : IDisposable
{
    void Start();

    void Stop();
}
