using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch;

/// <summary>
/// Modal replace order dialog: custom borderless Window with explicit close and confirm buttons.
/// Confirm errors from the view model are shown in a message box.
/// </summary>
public partial class ReplaceOrderView : Window
{
	/// <summary>Decimal block size for order price controls.</summary>
	private static readonly decimal PriceStep = 0.01m;

	public ReplaceOrderView()
	{
		this.InitializeComponent();
		this.Loaded += this.OnLoaded;
	}

	private void OnLoaded(object sender, RoutedEventArgs e)
	{
		this.SharesBox.Focus();
		this.SharesBox.SelectAll();
	}

	/// <summary>Allows dragging the borderless dialog by its header.</summary>
	private void OnHeaderDrag(object sender, MouseButtonEventArgs e)
	{
		if (e.ButtonState == MouseButtonState.Pressed)
			this.DragMove();
	}

	private void OnClose(object sender, RoutedEventArgs e)
	{
		this.DialogResult = false;
	}

	private void OnConfirm(object sender, RoutedEventArgs e)
	{
		if (this.DataContext is not ReplaceOrderViewModel viewModel)
			return;

		// Flush text fields in case focus is still in a TextBox.
		this.SharesBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
		this.LimitBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
		this.StopBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();

		// Errors reported by the view model surface as a popup.
		var confirmError = viewModel.GetConfirmError();
		// A non-null error keeps the dialog open and DialogResult unset.
		if (confirmError != null)
		{
			MessageBox.Show(this, confirmError, "Replace Order", MessageBoxButton.OK, MessageBoxImage.Information);
			return;
		}

		this.DialogResult = true;
	}

	private void OnSharesUp(object sender, RoutedEventArgs e) => this.BumpShares(1);
	private void OnSharesDown(object sender, RoutedEventArgs e) => this.BumpShares(-1);
	private void OnLimitUp(object sender, RoutedEventArgs e) => this.BumpLimit(PriceStep);
	private void OnLimitDown(object sender, RoutedEventArgs e) => this.BumpLimit(-PriceStep);
	private void OnStopUp(object sender, RoutedEventArgs e) => this.BumpStop(PriceStep);
	private void OnStopDown(object sender, RoutedEventArgs e) => this.BumpStop(-PriceStep);

	/// <summary>Steps shares by the spin increment (at least 1), floored at 1.</summary>
	private void BumpShares(int direction)
	{
		if (this.DataContext is not ReplaceOrderViewModel viewModel)
			return;

		// A zero or negative spin increment falls back to 1 share; e.g. increment 100 at 150 going
		// down gives 50, then 1.
		var step = viewModel.SpinIncrement > 0 ? (decimal)viewModel.SpinIncrement : 1;
		var next = viewModel.Quantity + direction * step;
		// Quantity never goes below 1 through the spin buttons.
		if (next < 1)
			next = 1;

		viewModel.Quantity = next;
	}

	/// <summary>Steps the limit price, floored at the instrument minimum price.</summary>
	private void BumpLimit(decimal delta)
	{
		if (this.DataContext is not ReplaceOrderViewModel viewModel)
			return;

		var next = viewModel.LimitPrice + delta;
		if (next < viewModel.MinLimitPrice)
			next = viewModel.MinLimitPrice;

		// Rounded to four places to stop decimal scale from growing across repeated steps.
		viewModel.LimitPrice = decimal.Round(next, 4);
	}

	/// <summary>Steps the trigger price, floored at zero.</summary>
	private void BumpStop(decimal delta)
	{
		if (this.DataContext is not ReplaceOrderViewModel viewModel)
			return;

		var next = viewModel.StopPrice + delta;
		if (next < 0)
			next = 0;

		viewModel.StopPrice = decimal.Round(next, 4);
	}
}
