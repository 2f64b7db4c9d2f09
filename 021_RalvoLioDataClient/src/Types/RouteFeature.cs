using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.DataClient.Types
{
    /// <summary>
    /// A read-only snapshot of another route feature, so later changes to the source do not show up
    /// here.
    /// </summary>
    public class RouteFeature : IRouteFeature
    {
        /// <summary>
        /// The source must not be null; every field is read from it.
        /// </summary>
        public RouteFeature(IRouteFeature source)
        {
            RouteName = source.RouteName;
            OrderType = source.OrderType;
            SecurityType = source.SecurityType;
            TimeInForce = source.TimeInForce;
            UseDisplayQty = source.UseDisplayQty;
        }

        public string RouteName { get; }
        public string OrderType { get; }
        public string SecurityType { get; }
        public string TimeInForce { get; }
        public bool UseDisplayQty { get; }
    }
}
