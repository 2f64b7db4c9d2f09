/*
 * Creates dispatcher timers bound to the dispatcher passed to the constructor. The overloads build
 * on each other: the Action overload adapts to EventHandler, the EventHandler overload wraps a
 * timer in DisposableDispatcherTimer, and that timer comes from CreateTimer.
 */
using System.Windows.Threading;

namespace caltaVan.Core.Utils;

public class DispatcherTimerProvider : IDispatcherTimerProvider
{
    private readonly Dispatcher _dispatcher;

    public DispatcherTimerProvider(Dispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(dispatcher);
        _dispatcher = dispatcher;
    }

    public DispatcherTimer CreateTimer(TimeSpan interval, EventHandler callback, DispatcherPriority priority = DispatcherPriority.Background)
    {
        ArgumentNullException.ThrowIfNull(callback);
        // This DispatcherTimer constructor starts the timer immediately, so a returned timer is
        // already ticking.
        return new DispatcherTimer(interval, priority, callback, _dispatcher);
    }

    public IDisposableDispatcherTimer CreateDisposableTimer(TimeSpan interval, EventHandler callback, DispatcherPriority priority = DispatcherPriority.Background)
    {
        return new DisposableDispatcherTimer(CreateTimer(interval, callback, priority));
    }

    public IDisposableDispatcherTimer CreateDisposableTimer(TimeSpan interval, Action callback, DispatcherPriority priority = DispatcherPriority.Background)
    {
        ArgumentNullException.ThrowIfNull(callback);
        // Null is checked here because the adapting lambda would otherwise only fail on the first
        // tick. Sender and event args are discarded.
        return CreateDisposableTimer(interval, (_, _) => callback(), priority);
    }
}
