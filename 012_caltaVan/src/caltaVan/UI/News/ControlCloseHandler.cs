/*
 * Signature for handlers told that a news control is closing.
 */
namespace caltaVan.UI.News;

public delegate void ControlCloseHandler(object sender, ControlCloseEventArgs args);
