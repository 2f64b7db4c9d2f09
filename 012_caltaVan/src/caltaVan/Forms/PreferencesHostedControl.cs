/*
 * Base user control whose Apply does nothing until a subclass overrides it.
 */
using System.Windows.Forms;

namespace caltaVan.Forms;

public class PreferencesHostedControl : UserControl
{
    public virtual void Apply()
    {
    }
}
