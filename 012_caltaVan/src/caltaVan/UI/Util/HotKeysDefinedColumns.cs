/*
 * Names the columns of the defined hot keys table, from validity and error message through id,
 * action, display and key pair. Each Description is the member name.
 */
using System.ComponentModel;

namespace caltaVan.UI.Util;

public enum HotKeysDefinedColumns
{
  [Description("IsValid")]
  IsValid,
  [Description("ActualHotKey")]
  ActualHotKey,
  [Description("ErrorMsg")]
  ErrorMsg,
  [Description("Id")]
  Id,
  [Description("HotKeyAction")]
  HotKeyAction,
  [Description("DisplayAs")]
  DisplayAs,
  [Description("Description")]
  Description,
  [Description("Name")]
  Name,
  [Description("KeyValuePair")]
  KeyValuePair
}
