/*
 * What an order route supports: order types, security type and times in force as strings, plus a
 * display quantity flag.
 */
using RalvoLio.DataClient.Types;

namespace RalvoLio.DataClient.Interfaces
{
    public interface IRouteFeature
    {
        string RouteName { get; }
        string OrderType { get; }
        string SecurityType { get; }
        string TimeInForce { get; }
        bool UseDisplayQty { get; }
    }
}
