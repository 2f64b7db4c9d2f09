namespace caltaVan.UI.CybeVio
{
    /// <summary>
    /// Keys of the chart windows' menu tools; an interval favourite's key is
    /// IntervalFavoritesItem + "_" + its caption, and the click handlers match on that prefix.
    /// </summary>
    public static class ObjectIds
    {
        public static class ChartMenu
        {
            public const string IntervalFavorites = "ChartMenu.IntervalFavorites";
            public const string IntervalFavoritesItem = "ChartMenu.IntervalFavoritesItem";
        }
    }
}
