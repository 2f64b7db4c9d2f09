/*
 * Hosts the portfolio view in a window: the constructor resolves the view model, logging any
 * failure to the console before rethrowing, and closing the window disposes it.
 */
using System;
using System.Windows;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch;

/// <summary>Standalone window hosting PortfolioWatchView; view model resolved from the app host.</summary>
public partial class PortfolioWatchWindow : Window
{
	public PortfolioWatchWindow()
	{
		this.InitializeComponent();

		try
		{
			this.DataContext = this.Service<PortfolioWatchViewModel>();
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
			throw;
		}
	}

	protected override void OnClosed(EventArgs e)
	{
		// The view model is detached from the window before it is disposed, so bindings let go of
		// it first.
		var disposable = this.DataContext as IDisposable;
		this.DataContext = null;
		disposable?.Dispose();
		base.OnClosed(e);
	}
}
