/*
 * Signature for handlers told that the news symbol has changed.
 */
namespace caltaVan.UI.News;

public delegate void SymbolChangedHandler(object sender, SymbolChangedEventArgs args);
