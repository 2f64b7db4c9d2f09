/*
 * Registers the short-locate view models and view as transient, so each resolution creates a new
 * instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace caltaVan.UI.Locates
{
  public static class IServiceCollectionExtensions
  {
    /// <summary>
    /// Returns the same collection so that calls can be chained.
    /// </summary>
    public static IServiceCollection ConfigureShortLocate(this IServiceCollection services)
    {
      services.AddTransient<ShortLocateViewModel>();
      services.AddTransient<NewShortLocateViewModel>();
      services.AddTransient<NewShortLocateView>();
      return services;
    }
  }
}
