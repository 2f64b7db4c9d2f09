/*
 * Marks whether a news filter is currently applied or not.
 */
namespace caltaVan.UI.News;

public enum FilterType {
  Filtered,
  NotFiltered,
}
