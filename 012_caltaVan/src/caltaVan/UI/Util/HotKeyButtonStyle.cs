/*
 * Shapes a hot key button can take: rectangle, square or circle.
 */
using System.ComponentModel;

namespace caltaVan.UI.Util;

public enum HotKeyButtonStyle
{
  [Description("Rectangle")]
  Rectangle,
  [Description("Square")]
  Square,
  [Description("Circle")]
  Circle
}
