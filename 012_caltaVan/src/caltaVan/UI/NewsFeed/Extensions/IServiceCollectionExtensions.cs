/*
 * Registers the news feed services: one preset provider shared for the container's lifetime, and a
 * new view model and view on each resolve.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.NewsFeed.Services;
using caltaVan.UI.NewsFeed.Views;
using caltaVan.UI.NewsFeed.ViewModels;

namespace caltaVan.UI.NewsFeed.Extensions;

public static class IServiceCollectionExtensions
{
    public static IServiceCollection AddNewsFeedServices(this IServiceCollection services)
    {
        return services.AddSingleton<IPresetProvider, PresetProvider>()
                       .AddTransient<NewsFeedViewModel>()
                       .AddTransient<NewsFeedView>();
    }
}
