/*
 * Adds connection-state helpers: a direct connected test, and an observable that emits the
 * provider's current status each time ConnectedEvent fires.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace RalvoLio.DataClient.Subscriptions;

public static class ConnectionStateProviderExtensions
{
    public static bool IsConnected(this IConnectionStateProvider @this)
    {
        return @this.ConnectionState.Status == ConnectionStateEnum.Connected;
    }

    public static IObservable<ConnectionStateEnum> ObserveConnectionState(this IConnectionStateProvider target)
    {
        ArgumentNullException.ThrowIfNull(target);

        // The emitted status is read from the provider when the event fires, not taken from the
        // event arguments. Subscribing attaches the handler, and disposing detaches it.
        return Observable
            .FromEventPattern(
                h => target.ConnectedEvent += h,
                h => target.ConnectedEvent -= h)
            .Select(_ => target.ConnectionState.Status);
    }
}
