using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch;

/// <summary>User control hosting the PortfolioWatch docking layout.</summary>
public partial class PortfolioWatchView : UserControl
{
	public PortfolioWatchView()
	{
		this.InitializeComponent();

		this.DataContextChanged += this.OnDataContextChanged;
		this.DockManager.Loaded += this.OnDockManagerLoaded;
		this.Loaded += this.OnLoaded;
		this.Unloaded += this.OnUnloaded;
	}

	private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		// Unhooks the previous view model so a replaced DataContext no longer drives the paired
		// tab.
		if (e.OldValue is INotifyPropertyChanged oldViewModel)
			oldViewModel.PropertyChanged -= this.OnViewModelPropertyChanged;

		if (e.NewValue is PortfolioWatchViewModel viewModel)
		{
			// Hands the view model delegates into this view so it can save and restore layout
			// without referencing DevExpress types.
			viewModel.CaptureDockLayout = this.CaptureDockLayout;
			viewModel.ApplyDockLayout = this.ApplyDockLayout;
			viewModel.PropertyChanged += this.OnViewModelPropertyChanged;
			// Applies visibility at once because the new view model may already have
			// ShowPairedPositions false before any change event fires.
			this.ApplyPairedTabVisibility();
		}
	}

	private void OnDockManagerLoaded(object sender, RoutedEventArgs e)
	{
		// Runs again once the dock manager is loaded, since visibility set before load may not
		// take effect in the layout.
		this.ApplyPairedTabVisibility();
	}

	private void OnLoaded(object sender, RoutedEventArgs e)
	{
		if (this.DataContext is INotifyPropertyChanged viewModel)
		{
			// Removes before adding so a Loaded after DataContextChanged, or a repeated Loaded,
			// never leaves two subscriptions.
			viewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
			viewModel.PropertyChanged += this.OnViewModelPropertyChanged;
		}
	}

	private void OnUnloaded(object sender, RoutedEventArgs e)
	{
		// Detaches on unload so the view model does not keep this view alive; OnLoaded re-attaches
		// if the view returns.
		if (this.DataContext is INotifyPropertyChanged viewModel)
			viewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
	}

	private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// A null property name means all properties changed, so it must also refresh the tab.
		if (e.PropertyName is null or nameof(PortfolioWatchViewModel.ShowPairedPositions))
			this.ApplyPairedTabVisibility();
	}

	/// <summary>Captures the current DevExpress dock layout as XML for session save.</summary>
	private string? CaptureDockLayout()
	{
		try
		{
			using var stream = new MemoryStream();
			this.DockManager.SaveLayoutToStream(stream);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
		catch
		{
			// Any save failure yields null so session save skips the layout instead of failing.
			return null;
		}
	}

	/// <summary>
	/// Restores a previously saved dock layout. After restore, applies paired-tab visibility
	/// so the layout XML doesn't override it.
	/// </summary>
	private void ApplyDockLayout(string? xml)
	{
		// Null or blank XML means nothing was saved; the current default layout stays.
		if (string.IsNullOrWhiteSpace(xml))
			return;

		DevExpress.Xpf.Docking.DockLayoutManagerExtension.BeginUpdate(this.DockManager);
		try
		{
			using var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
			this.DockManager.RestoreLayoutFromStream(stream);
		}
		catch
		{
			// Malformed or incompatible saved layout — fall back to defaults; do not crash UI.
		}
		finally
		{
			// Runs even when restore throws, because saved XML may reopen or close the paired tab
			// against the current setting.
			this.ApplyPairedTabVisibilityCore();
			DevExpress.Xpf.Docking.DockLayoutManagerExtension.EndUpdate(this.DockManager);
		}
	}

	/// <summary>
	/// Shows or hides the paired positions tab based on the view model's ShowPairedPositions.
	/// When hidden the tab is closed so its space drops away entirely.
	/// </summary>
	private void ApplyPairedTabVisibility()
	{
		// Before the dock manager loads, the properties are set directly without an update batch.
		if (!this.DockManager.IsLoaded)
		{
			this.ApplyPairedTabVisibilityCore();
			return;
		}

		DevExpress.Xpf.Docking.DockLayoutManagerExtension.BeginUpdate(this.DockManager);
		try
		{
			this.ApplyPairedTabVisibilityCore();
		}
		finally
		{
			DevExpress.Xpf.Docking.DockLayoutManagerExtension.EndUpdate(this.DockManager);
		}
	}

	private void ApplyPairedTabVisibilityCore()
	{
		if (this.DataContext is not PortfolioWatchViewModel viewModel)
			return;

		if (viewModel.ShowPairedPositions)
		{
			this.PairedPositionsPanel.Closed = false;
			this.PairedPositionsPanel.Visibility = Visibility.Visible;
		}
		else
		{
			// Collapses before closing and reopens before showing, so the tab is never visible
			// while still closed.
			this.PairedPositionsPanel.Visibility = Visibility.Collapsed;
			this.PairedPositionsPanel.Closed = true;
		}
	}

	/// <summary>Switches the field navigator to a vertical layout when its panel is clearly taller than wide.</summary>
	private void OnNavigatorSizeChanged(object sender, SizeChangedEventArgs e)
	{
		if (this.DataContext is PortfolioWatchViewModel viewModel)
			viewModel.Navigator.IsVertical = e.NewSize.Height > e.NewSize.Width * 1.2;
	}
}
