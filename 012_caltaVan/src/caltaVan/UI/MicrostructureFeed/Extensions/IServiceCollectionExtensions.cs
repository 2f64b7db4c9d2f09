/*
 * Registers the feed's detectors, coordinator, calculators, view model and view with Microsoft
 * dependency injection. Each detector is a singleton registered both under its own type and as
 * IMicrostructureDetector. Resolving IEnumerable of IMicrostructureDetector therefore yields all
 * twelve detectors in the order listed. Everything else is transient, so each resolution gets a
 * new instance.
 */
using Microsoft.Extensions.DependencyInjection;
using caltaVan.UI.MicrostructureFeed.Absorption;
using caltaVan.UI.MicrostructureFeed.Detectors;
using caltaVan.UI.MicrostructureFeed.Flow;
using caltaVan.UI.MicrostructureFeed.Intention;

namespace caltaVan.UI.MicrostructureFeed.Extensions;

public static class IServiceCollectionExtensions
{
    public static IServiceCollection ConfigureMicrostructureFeed(this IServiceCollection services)
    {
        return services
            .AddDetectors()
            .AddTransient<DetectorCoordinator>()
            .AddTransient<IntentionCalculator>()
            .AddTransient<FlowCalculator>()
            .AddTransient<AbsorptionCalculator>()
            .AddTransient<MicrostructureFeedViewModel>()
            .AddTransient<MicrostructureFeedView>();
    }

    private static IServiceCollection AddDetectors(this IServiceCollection services)
    {
        return services
            .AddDetector<WallDetector>()
            .AddDetector<DepthChangeDetector>()
            .AddDetector<ImbalanceDetector>()
            .AddDetector<ClusterDetector>()
            .AddDetector<LadderShiftDetector>()
            .AddDetector<PressureDetector>()
            .AddDetector<GapDetector>()
            .AddDetector<SpreadDetector>()
            .AddDetector<LiquidityBuildDetector>()
            .AddDetector<MmConcentrationDetector>()
            .AddDetector<MigrationDetector>()
            .AddDetector<QuoteChurnDetector>();
    }

    private static IServiceCollection AddDetector<T>(this IServiceCollection services)
        where T : class, IMicrostructureDetector
    {
        // These are two separate singleton registrations. The library keeps one instance for each,
        // so the object resolved as T is not the one found among the interface registrations.
        return services
            .AddSingleton<T>()
            .AddSingleton<IMicrostructureDetector, T>();
    }
}
