/*
 * Enables or disables each story navigation direction, back and forward.
 */
namespace caltaVan.UI.News;

public enum StoryNavigationType {
  EnableBack,
  DisableBack,
  EnableForward,
  DisableForward
}
