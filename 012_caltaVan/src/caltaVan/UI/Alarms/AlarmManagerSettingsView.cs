using System.Windows.Controls;

namespace caltaVan.UI.Alarms
{
    public partial class AlarmManagerSettingsView : UserControl
    {
        /// <summary>
        /// Code-behind for an empty settings panel; the XAML declares no content, so the
        /// constructor only loads it.
        /// </summary>
        public AlarmManagerSettingsView()
        {
            InitializeComponent();
        }
    }
}
