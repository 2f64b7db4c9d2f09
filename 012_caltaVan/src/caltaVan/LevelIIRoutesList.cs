using System.Collections.Generic;

namespace caltaVan
{
    /// <summary>
    /// The trader's routes as LevelIIHelper.RetrieveLevelIIRoutesList reads them from the data
    /// client: the route names and, in the same order, each route's features.
    /// </summary>
    public class LevelIIRoutesList
    {
        public List<string> traderRoutesList;
        public List<RouteFeaturesInformation> routeFeaturesList;
    }

    /// <summary>
    /// One route's features in their string form: its security type, and its time-in-force and
    /// order type codes, each a comma separated list of one-character FIX codes.
    /// </summary>
    public class RouteFeaturesInformation
    {
        public string Route { get; set; }
        public string SecType { get; set; }
        public string Tif { get; set; }
        public string OrdType { get; set; }
    }
}
