using System.Windows.Controls;

namespace caltaVan.Components.TopList
{
	public partial class TopListSettingsView : UserControl
	{
		/// <summary>
		/// Holds no controls of its own; the XAML is an empty UserControl.
		/// </summary>
		public TopListSettingsView()
		{
			InitializeComponent();
		}
	}
}
