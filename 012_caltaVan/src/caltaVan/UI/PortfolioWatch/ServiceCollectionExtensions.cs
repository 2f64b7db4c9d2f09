/*
 * Registers the PortfolioWatch types: one shared dispatcher scheduler, plus a transient
 * replacement service, view model and view, each created fresh on every resolve.
 */
using System.Windows.Threading;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.PortfolioWatch.Services;
using caltaVan.UI.PortfolioWatch.ViewModels;

namespace caltaVan.UI.PortfolioWatch;

/// <summary>Registers PortfolioWatch services and view models in the application container.</summary>
public static class ServiceCollectionExtensions
{
	public static IServiceCollection ConfigurePortfolioWatch(this IServiceCollection services)
	{
		// A Dispatcher must already be registered, or GetRequiredService throws.
		services.AddSingleton(sp => new System.Reactive.Concurrency.DispatcherScheduler(sp.GetRequiredService<Dispatcher>())); //WPF
		services.AddTransient<OrderReplacementService>();
		services.AddTransient<PortfolioWatchViewModel>();
		services.AddTransient<PortfolioWatchView>();
		return services;
	}
}
