using Microsoft.Extensions.DependencyInjection;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using caltaVan.UI.Sounds;

namespace caltaVan.DataManager
{
    public partial class DataManager
    {
        /// <summary>The data client's subscription manager (accounts, routes, server time).</summary>
        public static SubscriptionManager Subscriptions => ServicesProvider.Services?.GetService<SubscriptionManager>();

        /// <summary>Plays the sound set for the cue; nothing while no sound player is registered.</summary>
        public static void PlaySound(SoundEvent sound) =>
            ServicesProvider.Services?.GetService<ISoundPlayerProvider>()?.PlaySound(sound);

        /// <summary>Plays the alarm sound (the watch list high-alarm sound).</summary>
        public static void PlayAlarmSound() =>
            ServicesProvider.Services?.GetService<ISoundPlayerProvider>()?.PlayAlarmSound();
    }
}
