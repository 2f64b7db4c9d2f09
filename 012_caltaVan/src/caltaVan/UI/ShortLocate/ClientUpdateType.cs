/*
 * Says which short-locate list a client update refreshes.
 */
namespace caltaVan.UI.ShortLocate
{
	public enum ClientUpdateType
	{
		RefreshPending,
		RefreshInventory,
		RefreshWatchlist
	}
}
