using System.Collections.Generic;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.Models.DataClient.Interfaces
{
    /// <summary>
    /// What a route accepts: order types, security types and times in force; IsSelected marks the
    /// route the user picked.
    /// </summary>
    public interface IRouteFeatureEx
    {
        string RouteName { get; }
        List<FixOrderType> OrderTypes { get; }
        List<SecurityType> SecurityTypes { get; }
        List<FixTimeInForce> TimesInForce { get; }
        bool UseDisplayQty { get; }
        bool IsSelected { get; set; }
    }
}
