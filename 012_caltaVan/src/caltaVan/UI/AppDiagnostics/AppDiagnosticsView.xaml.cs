using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.AppDiagnostics {
	/// <summary>
	/// Interaction logic for AppDiagnosticsView.xaml
	/// </summary>
	public partial class AppDiagnosticsView : UserControl {
		/// <summary>
		/// Loads the controls defined in the matching XAML.
		/// </summary>
		public AppDiagnosticsView() {
			InitializeComponent();
		}
	}
}
