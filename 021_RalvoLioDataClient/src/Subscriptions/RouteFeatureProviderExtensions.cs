/*
 * Turns the route-update event into an observable that emits Unit once per event. The handler is
 * attached on subscribe and removed on dispose.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace RalvoLio.DataClient.Subscriptions;

public static class RouteFeatureProviderExtensions
{
    public static IObservable<Unit> ToRoutesUpdatedObservable(this IRouteFeatureProvider routeFeatureProvider)
    {
        ArgumentNullException.ThrowIfNull(routeFeatureProvider);

        return Observable
            .FromEventPattern(
                h => routeFeatureProvider.OnRoutesUpdated += h,
                h => routeFeatureProvider.OnRoutesUpdated -= h)
            .Select(_ => Unit.Default);
    }
}
