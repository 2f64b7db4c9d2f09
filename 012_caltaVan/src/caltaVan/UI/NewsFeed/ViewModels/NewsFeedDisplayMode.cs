/*
 * Lets the news feed show a list, an extended list or a full article.
 */
namespace caltaVan.UI.NewsFeed.ViewModels;

public enum NewsFeedDisplayMode {
  List,
  ExtendedList,
  FullArticle,
}
