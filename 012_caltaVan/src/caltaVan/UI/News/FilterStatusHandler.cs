/*
 * Signature for handlers receiving a news filter status change.
 */
namespace caltaVan.UI.News;

public delegate void FilterStatusHandler(object sender, FilterStatusEventArgs args);
