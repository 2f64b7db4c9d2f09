/*
 * A TextBox subclass that adds no members of its own.
 */
using BaseUtils;
using System.Windows.Forms;


namespace caltaVan.UI.HotKeysForm
{
    public class HotKeyTextBox : TextBox
    {
    }
}
