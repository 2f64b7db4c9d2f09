/*
 * Sets whether hot tracking highlights a whole row or one editor.
 */
namespace caltaVan.UI.Util;

public enum HotTrackingType
{
  Row,
  Editor
}
