using System;
using System.Windows;
using System.Windows.Controls;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch.Views;

/// <summary>Exposure donut paired with the locked exposure legend table.</summary>
public partial class AccountChartView : UserControl
{
	/// <summary>Minimum width reserved for the legend table beside the donut.</summary>
	private const double LegendMinWidth = 168.0;

	public AccountChartView()
	{
		this.InitializeComponent();
	}

	/// <summary>Keeps the donut square within the space left after the legend minimum.</summary>
	private void OnChartSlotSizeChanged(object sender, SizeChangedEventArgs e)
	{
		// Side is the smaller of height and width minus the legend reserve, never negative; e.g.
		// 400×250 gives 232, 150 wide gives 0.
		var side = Math.Max(0, Math.Min(e.NewSize.Height, e.NewSize.Width - LegendMinWidth));
		this.ExposureChart.Width = side;
		this.ExposureChart.Height = side;
	}
}
