using System.Windows.Controls;

namespace caltaVan.UI.PortfolioWatch.Views;

/// <summary>Field navigator checkbox list with edge scroll arrows.</summary>
public partial class NavigatorView : UserControl
{
	public NavigatorView()
	{
		// Scroll arrows are declared in XAML only; this class adds no behaviour.
		this.InitializeComponent();
	}
}
