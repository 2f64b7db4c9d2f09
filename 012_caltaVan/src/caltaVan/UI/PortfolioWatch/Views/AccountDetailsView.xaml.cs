using System.Windows;
using System.Windows.Controls;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch.Views;

/// <summary>Account details panel laying out its fields in one or two columns.</summary>
public partial class AccountDetailsView : UserControl
{
	/// <summary>One column below this width; two columns above.</summary>
	private const double TwoColumnMinWidth = 520.0;

	public static readonly DependencyProperty FieldColumnCountProperty =
		DependencyProperty.Register(
			nameof(FieldColumnCount),
			typeof(int),
			typeof(AccountDetailsView),
			new PropertyMetadata(2));

	public AccountDetailsView()
	{
		this.InitializeComponent();
		this.SizeChanged += this.OnSizeChanged;
	}

	/// <summary>Columns used to lay out rows (driven by panel width).</summary>
	public int FieldColumnCount
	{
		get => (int)this.GetValue(FieldColumnCountProperty);
		set => this.SetValue(FieldColumnCountProperty, value);
	}

	/// <summary>Switches to one column when the panel becomes narrow.</summary>
	private void OnSizeChanged(object sender, SizeChangedEventArgs e)
	{
		// Height-only changes leave the column count unchanged.
		if (!e.WidthChanged)
			return;

		// Width exactly 520 gets two columns; below 520 only one.
		this.FieldColumnCount = e.NewSize.Width < TwoColumnMinWidth ? 1 : 2;
	}
}
