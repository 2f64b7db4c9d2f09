/*
 * Constructs a WPF user control whose content comes entirely from its markup.
 */
using System.Windows.Controls;

namespace caltaVan.UI.Alarms
{
    public partial class AlarmManagerSettingsView : UserControl
    {
        public AlarmManagerSettingsView()
        {
            InitializeComponent();
        }
    }
}
