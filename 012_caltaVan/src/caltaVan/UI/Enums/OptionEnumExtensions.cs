/*
 * Adds extension predicates that test whether a PriceUpdateType value equals Limit or Market.
 */
namespace caltaVan.UI.Enums {
    public static class OptionEnumExtensions {
        #region Methods

        public static bool IsLimit(this PriceUpdateType @this) {
            return @this == PriceUpdateType.Limit;
        }

        public static bool IsMarket(this PriceUpdateType @this) {
            return @this == PriceUpdateType.Market;
        }

        #endregion
    }
}
