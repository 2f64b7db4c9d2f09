/*
 * Signature for handlers told to change story back or forward navigation.
 */
namespace caltaVan.UI.News;

public delegate void StoryNavigationHandler(object sender, StoryNavigationEventArgs args);
