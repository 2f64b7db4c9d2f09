/*
 * Exposes a DispatcherTimer through IDisposableDispatcherTimer. Disposing it only stops the timer,
 * and Start can run it again.
 */
using System.Windows.Threading;

namespace caltaVan.Core.Utils;

public class DisposableDispatcherTimer : IDisposableDispatcherTimer
{
    private readonly DispatcherTimer _timer;
    public DisposableDispatcherTimer(DispatcherTimer timer)
    {
        ArgumentNullException.ThrowIfNull(timer);
        _timer = timer;
    }
    public void Start() => _timer.Start();
    public void Stop() => _timer.Stop();

    public void Dispose()
    {
        _timer.Stop();
    }
}
