/*
 * Gives a news feed row its key, date, creation time and kind order.
 */
using System;

namespace caltaVan.UI.NewsFeed.Utils;

public interface INewsFeedStoryRow {
  NewsFeedStoryRowKey Key { get; }
  DateOnly Date { get; }
  DateTimeOffset SortCreated { get; }
  int KindSort { get; }
}
