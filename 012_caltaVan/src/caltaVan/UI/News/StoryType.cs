/*
 * Says whether a story holds nothing, story text, keywords, or both.
 */
namespace caltaVan.UI.News;

public enum StoryType {
  Empty,
  Story,
  Keywords,
  Both
}
