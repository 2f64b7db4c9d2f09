/*
 * Option levels one to three, each with a display label.
 */
using System.ComponentModel;

namespace caltaVan.UI.OptionsMontage;

public enum OptionLevel {
  [Description("Level 1")]
  Level1,
  [Description("Level 2")]
  Level2,
  [Description("Level 3")]
  Level3
}
