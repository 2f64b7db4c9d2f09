using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.RESTApis.Account;
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.Orders;

/// <summary>
/// Holds together what the data client's order handling works with: the session's subscription
/// manager, the trader's roles, the routes' features, the accounts, the account API and the order
/// dispatcher. The subscription manager makes one and hands it out.
/// </summary>
public class OrderManager
{
    public OrderManager(
        SubscriptionManager subscriptionManager,
        RolesAndPseudoManager rolesAndPseudoManager,
        IRouteFeatureProvider routeFeatureProvider,
        PortfolioManager portfolioManager,
        AccountApi accountApi,
        OrderDispatcher orderDispatcher)
    {
        SubscriptionManager = subscriptionManager;
        RolesAndPseudoManager = rolesAndPseudoManager;
        RouteFeatureProvider = routeFeatureProvider;
        PortfolioManager = portfolioManager;
        AccountApi = accountApi;
        OrderDispatcher = orderDispatcher;
    }

    public SubscriptionManager SubscriptionManager { get; }
    public RolesAndPseudoManager RolesAndPseudoManager { get; }
    public IRouteFeatureProvider RouteFeatureProvider { get; }
    public PortfolioManager PortfolioManager { get; }
    public AccountApi AccountApi { get; }
    public OrderDispatcher OrderDispatcher { get; }
}
