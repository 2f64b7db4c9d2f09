using System.Windows.Controls;

namespace caltaVan.Components.TopList
{
	public partial class TopListSettingsView : UserControl
	{
		/// <summary>
		/// The exchange and list pickers of the XAML, bound to the window's view model.
		/// </summary>
		public TopListSettingsView()
		{
			InitializeComponent();
		}
	}
}
