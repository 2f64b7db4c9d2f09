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

		/// <summary>
		/// The rows picked in the counter grid are the view model's SelectedRows, which the plot
		/// commands take.
		/// </summary>
		private void OnCountersSelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (DataContext is not AppDiagnosticsViewModel viewModel)
				return;

			foreach (CounterRowViewModel row in e.RemovedItems)
				viewModel.SelectedRows.Remove(row);
			foreach (CounterRowViewModel row in e.AddedItems)
				viewModel.SelectedRows.Add(row);
		}
	}
}
