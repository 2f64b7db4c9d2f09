/*
 * Selects which news element, story or headline, a color applies to.
 */
namespace caltaVan.UI.News;

public enum NewsColorEnum {
  Story,
  Headline,
}
