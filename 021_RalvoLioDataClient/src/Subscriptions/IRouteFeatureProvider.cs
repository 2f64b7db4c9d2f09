using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using ItemSequence = RalvoLio.DataClient.Types.ItemSequence;

namespace RalvoLio.DataClient.Subscriptions
{
    /// <summary>
    /// Holds the route list and what each route allows, by security type, order type and time in
    /// force.
    /// </summary>
    public interface IRouteFeatureProvider
    {
        /// <summary>
        /// Raised after AllRouteFeatures is replaced; handlers should re-read the list rather than
        /// keep an earlier copy.
        /// </summary>
        event EventHandler OnRoutesUpdated;

        /// <summary>
        /// Temporary.
        /// </summary>
        [Obsolete("For internal usage only. Can be gone at any moment.")]
        bool IsTrailingStopEnabled { get; }

        /// <summary>
        /// A list of all routes.
        /// </summary>
        ImmutableList<IRouteFeatureEx> AllRouteFeatures { get; }

        /// <summary>
        /// The timestamp for when <see cref="AllRouteFeatures"/> was last updated.
        /// </summary>
        DateTime RoutesLastUpdated { get; }

        /// <summary>
        /// Gets the route features by a given route name.
        /// </summary>
        /// <param name="routeName">Route to get features for.</param>
        /// <returns>A route features if found.</returns>
        IRouteFeatureEx? GetRouteFeaturesByName(string routeName);
        /// <summary>
        /// Gets a list of all routes for a given security.
        /// </summary>
        /// <param name="security">API security.</param>
        /// <returns>A list of all routes for the given security.</returns>
        List<IRouteFeatureEx> AllRoutes(SecurityType security);
        /// <summary>
        /// List of valid time-in-forces for this route. This value is not within account TIFs and is specific to each route.
        /// </summary>
        /// <param name="route">The route</param>
        /// <returns>The allowed time in forces for this route</returns>
        List<FixTimeInForce> AllowedRouteTimeInForces(string route);

        /// <summary>
        /// Returns a list of allowed order types for display.
        /// </summary>
        /// <param name="securityType">Desired security.</param>
        /// <returns>Allowed order types.</returns>
        List<FixOrderType> AllowedOrderTypesDisplay(SecurityType securityType = SecurityType.Stock);
        /// <summary>
        /// Returns a list of route names for display.
        /// </summary>
        /// <param name="securityType">Desired security.</param>
        /// <returns>Route names.</returns>
        List<string> AllRoutesNames(SecurityType securityType = SecurityType.Stock);
        /// <summary>
        /// Gets a list of all routes for a given security, order type.
        /// </summary>
        /// <param name="orderType"></param>
        /// <param name="securityType"></param>
        /// <returns>A list of all route features for the given security.</returns>
        List<IRouteFeatureEx> AllowedRoutes(FixOrderType orderType, SecurityType securityType = SecurityType.Stock);

        /// <summary>
        /// Gets a list of all routes for a given security, order type.
        /// </summary>
        /// <param name="orderType"></param>
        /// <param name="security"></param>
        /// <returns>A list of all route features for the given security.</returns>
        [Obsolete("This is not used in BackOffice, DalmeTix and Mobile")]
        List<IRouteFeatureEx> AllowedRoutes(SecurityType security, FixOrderType orderType);

        /// <summary>
        /// IObservable which will provide a list of API Routes in that stream whenever a v3_0046 message is parsed.
        /// </summary>
        [Obsolete("This is not used in BackOffice, DalmeTix and Mobile")]
        IObservable<ImmutableList<IRouteFeatureEx>> RoutesDataStream { get; }

        /// <summary>
        /// Returns a task which completes once routes are loaded
        /// </summary>
        /// <returns></returns>
        Task ValidateRoutesReady();
        /// <summary>
        /// Records the route most recently chosen by the user.
        /// </summary>
        void SetLastUsedRoute(string routeName);
        /// <summary>
        /// Requests the routes that apply to one account; the returned task covers the request
        /// itself.
        /// </summary>
        [Obsolete("For internal usage only. Can be gone at any moment.")]
        Task GetRoutesForAccount(string account);
        /// <summary>
        /// Replaces the route list with the given names instead of the list received from the
        /// server.
        /// </summary>
        [Obsolete("This is not used in BackOffice, DalmeTix and Mobile")]
        void OverrideRouteList(List<string> routeList);
        /// <summary>
        /// Handles a complete batch of route features, as opposed to the single-item updates below.
        /// </summary>
        void ProcessRouteFeatures(IReadOnlyList<IRouteFeatureEx> routeFeatures);
        /// <summary>
        /// Applies one route update; the ItemSequence tells this item's place within its batch.
        /// </summary>
        void ProcessRouteFeature(IRouteFeatureEx route, ItemSequence itemSequence);
    }
}
