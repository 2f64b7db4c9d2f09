using Microsoft.Extensions.DependencyInjection;

namespace caltaVan.UI.Sounds;

/// <summary>
/// Registers the sound player, which plays the order, locate, market and price alarm sounds of the
/// notifications and the cues the windows ask for; it starts with the program.
/// </summary>
public static class SoundsServiceCollectionExtensions
{
    public static IServiceCollection ConfigureSounds(this IServiceCollection services)
    {
        return services.AddSingleton<ISoundPlayerProvider, SoundPlayerProvider>()
            .AddHostedService<SoundPlayerHostedService>();
    }
}
