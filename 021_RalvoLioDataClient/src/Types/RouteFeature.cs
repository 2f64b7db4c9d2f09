using System.Linq;
using RalvoLio.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Interfaces;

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

        /// <summary>
        /// A route the data client holds, for one security type it serves: its order types and
        /// times in force as comma separated one-character FIX codes (for example "1,2,4"), the
        /// security type as the order messages spell it (CS, OPT, MLEG; any other by its name).
        /// </summary>
        public RouteFeature(IRouteFeatureEx source, BaseUtils.Markets.SecurityType securityType)
        {
            RouteName = source.RouteName;
            OrderType = string.Join(",", source.OrderTypes.Select(orderType => (char)orderType));
            SecurityType = securityType switch
            {
                BaseUtils.Markets.SecurityType.CommonStock => "CS",
                BaseUtils.Markets.SecurityType.Option => "OPT",
                BaseUtils.Markets.SecurityType.MultilegSpread => "MLEG",
                _ => securityType.ToString(),
            };
            TimeInForce = string.Join(",", source.TimesInForce.Select(timeInForce => (char)timeInForce));
            UseDisplayQty = source.UseDisplayQty;
        }

        public string RouteName { get; }
        public string OrderType { get; }
        public string SecurityType { get; }
        public string TimeInForce { get; }
        public bool UseDisplayQty { get; }
    }
}
