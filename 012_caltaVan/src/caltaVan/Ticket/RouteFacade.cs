/*
 * Wraps a route feature for display, and a wrapper holding null is named Empty Route.
 */
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.Ticket
{
	public record RouteFacade(IRouteFeatureEx Contained)
	{
		public static readonly RouteFacade Empty = new((IRouteFeatureEx)null);
		public string Name => Contained?.RouteName ?? "Empty Route";
		public override string ToString() => Name;
	}
}
