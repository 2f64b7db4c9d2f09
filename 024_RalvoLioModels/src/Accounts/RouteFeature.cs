/*
 * Describes what one route accepts: order types, security types and times in force. The lists
 * start empty rather than null, so callers can add to them directly, and both flags start false.
 */
namespace RalvoLio.Models.Accounts
{
    using System.Collections.Generic;
    using BaseUtils.Markets;
    using RalvoLio.FixAPI.Enums;
    using RalvoLio.Models.DataClient.Interfaces;

    public class RouteFeature : IRouteFeatureEx
    {
        public string RouteName { get; set; }

        public List<FixOrderType> OrderTypes { get; set; } = new List<FixOrderType>();
        public List<SecurityType> SecurityTypes { get; set; } = new List<SecurityType>();

        public List<FixTimeInForce> TimesInForce { get; set; } = new List<FixTimeInForce>();
        public bool UseDisplayQty { get; set; } = false;
        public bool IsSelected { get; set; } = false;

        public RouteFeature()
        {
        }
    }
}
