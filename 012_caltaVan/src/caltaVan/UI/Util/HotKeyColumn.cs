/*
 * Names the hot key table columns. Each Description matches the member name except BackColor,
 * whose Description is "BackColorString".
 */
using System.ComponentModel;

namespace caltaVan.UI.Util;

public enum HotKeyColumn
{
  [Description("Guid")]
  Guid,
  [Description("ButtonNo")]
  ButtonNo,
  [Description("Description")]
  Description,
  [Description("ForeColor")]
  ForeColor,
  [Description("BackColorString")]
  BackColor,
  [Description("Caption")]
  Caption,
  [Description("Style")]
  Style
}
