/*
 * Keeps the routes available to the current account and answers which routes, order types and
 * times in force apply to a security type. Routes arrive either as a whole list
 * (GetRoutesForAccount, ProcessRouteFeatures) or one at a time flagged First and Last
 * (ProcessRouteFeature). Both paths clear, add and then finalize under _routeLock. Finalizing
 * moves SMART to the front, publishes an immutable snapshot in AllRouteFeatures, restores the
 * selected route and pushes the snapshot to RoutesDataStream. OnRoutesUpdated then fires outside
 * the lock. Queries read the mutable list under the same lock and return new lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.Markets;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.RESTApis.Account;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using ItemSequence = RalvoLio.DataClient.Types.ItemSequence;

namespace RalvoLio.DataClient.Subscriptions
{
    using Logging = BaseUtils.Logging;

    public class RouteFeatureProvider : IRouteFeatureProvider
    {
        /// <summary>
        /// Guards the route list, dictionary and names. C# lock is reentrant, so the private
        /// helpers can lock again when called from inside an already locked block.
        /// </summary>
        private readonly object _routeLock = new();
        private readonly List<IRouteFeatureEx> _routesList = new();
        private readonly Dictionary<string, IRouteFeatureEx> _routesByName = new();
        private readonly Subject<ImmutableList<IRouteFeatureEx>> _routesSubject = new();
        private readonly List<string> _routeNames = new();
        private const string SmartRoute = "SMART";

        /// <summary>
        /// Kept across reloads so FinalizeRoutes can reselect the same route if the new list
        /// contains it.
        /// </summary>
        private string _lastUsedRouteName = string.Empty;

        public event EventHandler OnRoutesUpdated;
        /// <summary>
        /// Reset to MinValue when a load starts and stamped with UTC time when FinalizeRoutes runs.
        /// </summary>
        public DateTime RoutesLastUpdated { get; private set; } = DateTime.MinValue;
        public ImmutableList<IRouteFeatureEx> AllRouteFeatures { get; private set; } = ImmutableList<IRouteFeatureEx>.Empty;
        public PortfolioManager PortfolioManager { get; }
        public AccountApi AccountApi { get; }
        public bool IsTrailingStopEnabled => true;

        public RouteFeatureProvider(PortfolioManager portfolioManager, AccountApi accountApi)
        {
            PortfolioManager = portfolioManager ?? throw new ArgumentNullException(nameof(portfolioManager));
            AccountApi = accountApi ?? throw new ArgumentNullException(nameof(accountApi));
        }

        public IRouteFeatureEx GetRouteFeaturesByName(string routeName)
        {
            lock (_routeLock)
            {
                return _routesByName.GetValueOrDefault(routeName);
            }
        }

        /// <summary>
        /// Keeps list order, so SMART comes first when present; before any load the result is
        /// empty.
        /// </summary>
        public List<IRouteFeatureEx> AllRoutes(SecurityType security)
        {
            lock (_routeLock)
            {
                var allowedRoutes = new List<IRouteFeatureEx>();
                for (var i = 0; i < _routesList.Count; i++)
                {
                    var route = _routesList[i];
                    if (route.SecurityTypes.Contains(security))
                    {
                        allowedRoutes.Add(route);
                    }
                }

                return allowedRoutes;
            }
        }

        /// <summary>
        /// An unknown route name gives an empty list rather than null.
        /// </summary>
        public List<FixTimeInForce> AllowedRouteTimeInForces(string route) =>
            GetRouteFeaturesByName(route)?.TimesInForce ?? new List<FixTimeInForce>();

        /// <summary>
        /// Combines order types across matching routes, e.g. routes offering [A, B] and [B, C] give
        /// {A, B, C}. The result follows HashSet order, not route order.
        /// </summary>
        public List<FixOrderType> AllowedOrderTypesDisplay(SecurityType securityType = SecurityType.Equity)
        {
            var overallSet = new HashSet<FixOrderType>();
            lock (_routeLock)
            {
                var routes = AllRoutes(securityType);
                for (var i = 0; i < routes.Count; i++)
                {
                    var route = routes[i];
                    for (var j = 0; j < route.OrderTypes.Count; j++)
                    {
                        overallSet.Add(route.OrderTypes[j]);
                    }
                }
            }

            if (!IsTrailingStopEnabled)
                overallSet.Remove(FixOrderType.FXS);

            // Option requests drop MarketOnOpen even when a route lists it.
            if (securityType == SecurityType.Option)
                overallSet.Remove(FixOrderType.MarketOnOpen);


            return overallSet.ToList();

        }

        public List<string> AllRoutesNames(SecurityType securityType = SecurityType.Equity) => 
            AllRoutes(securityType).Select(route => route.RouteName).ToList();

        /// <summary>
        /// Unlike the (security, orderType) overload, this filters outside the lock, on the copy
        /// that AllRoutes returns.
        /// </summary>
        public List<IRouteFeatureEx> AllowedRoutes(FixOrderType orderType, SecurityType securityType = SecurityType.Equity) =>
            AllRoutes(securityType)
                .Where(route => route.OrderTypes.Contains(orderType))
                .ToList();

        public IObservable<ImmutableList<IRouteFeatureEx>> RoutesDataStream => _routesSubject;

        /// <summary>
        /// Loads routes only when none are held, using PortfolioManager's last used account; with
        /// no account it only logs and returns without throwing.
        /// </summary>
        public async Task ValidateRoutesReady()
        {
            lock (_routeLock)
            {
                if (_routesList.Any())
                    return;
            }

            var currentAccount = PortfolioManager.LastUsedAccountName;
            if (currentAccount != null)
            {
                await GetRoutesForAccount(currentAccount);
            }
            else
            {
                Logging.Log(nameof(ValidateRoutesReady), "Error",
                    "No account loaded to check for routes.", true);
            }
        }

        public List<IRouteFeatureEx> AllowedRoutes(SecurityType security, FixOrderType orderType)
        {
            lock (_routeLock)
            {
                var allowedRoutes = new List<IRouteFeatureEx>();

                for (var i = 0; i < _routesList.Count; i++)
                {
                    var route = _routesList[i];
                    if (route.SecurityTypes.Contains(security) && route.OrderTypes.Contains(orderType))
                    {
                        allowedRoutes.Add(route);

                    }
                }

                return allowedRoutes;
            }
        }

        /// <summary>
        /// Clears every IsSelected flag in the snapshot, then marks the named route. An empty name
        /// marks the first route, which is SMART when present. An unknown name leaves no route
        /// selected. The snapshot is always published, even if nothing changed.
        /// </summary>
        public void SetLastUsedRoute(string routeName)
        {
            foreach (var route in AllRouteFeatures)
                route.IsSelected = false;

            _lastUsedRouteName = routeName;
            if (!string.IsNullOrEmpty(_lastUsedRouteName))
            {
                if (_routesByName.TryGetValue(_lastUsedRouteName, out var lastRoute))
                    lastRoute.IsSelected = true;
            }
            else if (AllRouteFeatures.Any())
            {
                AllRouteFeatures[0].IsSelected = true; // Select the first available route
            }

            _routesSubject.OnNext(AllRouteFeatures);
        }

        /// <summary>
        /// When the first call returns null or empty, waits one second and retries once.
        /// </summary>
        public async Task GetRoutesForAccount(string account)
        {
            var routeNames = await AccountApi.GetAccountRoutes(account);
            if (routeNames == null || routeNames.Count == 0)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
                routeNames = await AccountApi.GetAccountRoutes(account);
            }

            // A null result after the retry becomes an empty list, so the previous routes are
            // still cleared and OnRoutesUpdated still fires.
            var routeFeatures = routeNames?.Select(r => (IRouteFeatureEx)r).ToList() ?? new List<IRouteFeatureEx>();
            
            ProcessRouteFeatures(routeFeatures);
        }

        public void ProcessRouteFeatures(IReadOnlyList<IRouteFeatureEx> routeFeatures)
        {
            // Reset before taking the lock, so readers see the load as in progress until
            // FinalizeRoutes stamps a time.
            RoutesLastUpdated = DateTime.MinValue;
            lock (_routeLock)
            {
                ClearRoutes();
                foreach (var routeFeature in routeFeatures)
                {
                    AddRoute(routeFeature);
                }

                FinalizeRoutes();
            }

            // Raised after the lock is released, so handlers run without holding it.
            OnRoutesUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void ClearRoutes()
        {
            lock (_routeLock)
            {
                _routesList.Clear();
                _routesByName.Clear();
                _routeNames.Clear();
            }
        }

        private void AddRoute(IRouteFeatureEx route)
        {
            lock (_routeLock)
            {
                // Duplicate names are ignored: the first route with a name wins, and later ones
                // reach neither the list nor the names.
                if (!_routesByName.TryAdd(route.RouteName, route))
                    return;
                _routesList.Add(route);
                _routeNames.Add(route.RouteName);
            }
        }

        private void FinalizeRoutes()
        {
            lock (_routeLock)
            {
                RoutesLastUpdated = DateTime.UtcNow;
                // E.g. [A, SMART, B] becomes [SMART, A, B]; if SMART is already first or absent,
                // the order is unchanged.
                if (_routesByName.TryGetValue(SmartRoute, out var smartRoute) && _routesList.IndexOf(smartRoute) != 0)
                {
                    // Ensure the Smart route is always first
                    _routesList.Remove(smartRoute);
                    _routesList.Insert(0, smartRoute);
                }

                // The snapshot must exist before SetLastUsedRoute, which walks it and publishes
                // it.
                AllRouteFeatures = _routesList.ToImmutableList();
                SetLastUsedRoute(_lastUsedRouteName);
            }
        }

        /// <summary>
        /// Replaces only the names. The route objects and AllRouteFeatures keep the last load, and
        /// the next load clears these names again.
        /// </summary>
        public void OverrideRouteList(List<string> routeList)
        {
            _routeNames.Clear();
            _routeNames.AddRange(routeList);
        }

        /// <summary>
        /// Streaming form of ProcessRouteFeatures: First clears and Last finalizes. A single item
        /// flagged both First and Last is a complete one-route load. Items between First and Last
        /// accumulate without any notification.
        /// </summary>
        public void ProcessRouteFeature(IRouteFeatureEx route, ItemSequence itemSequence)
        {
            RoutesLastUpdated = DateTime.MinValue;
            lock (_routeLock)
            {
                if (itemSequence.HasFlag(ItemSequence.First))
                {
                    ClearRoutes();
                }

                AddRoute(route);

                if (itemSequence.HasFlag(ItemSequence.Last))
                {
                    FinalizeRoutes();

                }
            }

            // Checked again outside the lock, so the event fires once per batch, after finalizing.
            if (itemSequence.HasFlag(ItemSequence.Last))
            {
                OnRoutesUpdated?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
