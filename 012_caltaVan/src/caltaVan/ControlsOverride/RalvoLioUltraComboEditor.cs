using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

namespace caltaVan.ControlsOverride
{
    /// <summary>
    /// The program's combo editor: an UltraComboEditor that can tell whether the typed text names
    /// one of its items.
    /// </summary>
    public class RalvoLioUltraComboEditor : UltraComboEditor
    {
        /// <summary>
        /// True when the text equals an item's display text, ignoring case.
        /// </summary>
        public bool IsItemInList()
        {
            return Items.Cast<ValueListItem>().Any(item => string.Equals(item.DisplayText, Text, StringComparison.OrdinalIgnoreCase));
        }
    }
}
