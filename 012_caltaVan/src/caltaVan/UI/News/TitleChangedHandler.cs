/*
 * Signature for handlers told that a news control title has changed.
 */
namespace caltaVan.UI.News;
public delegate void TitleChangedHandler(object sender, TitleChangedEventArgs args);
