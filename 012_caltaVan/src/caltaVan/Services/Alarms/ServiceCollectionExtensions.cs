/*
 * Registers the alarm services: the manager as a singleton, the settings window types as
 * transients, and a popup presenter chosen by the IsWpfHost setting, which is false when missing.
 * Persistence and its hosted loader are registered only for a WPF host. Other hosts return early
 * with just the WinForms presenter.
 */
using BaseUtils;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.AlarmManager;

namespace caltaVan.Services.Alarms
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection ConfigureAlarms(this IServiceCollection services)
        {
            services.AddSingleton<AlarmManager.AlarmManager>();
            // The Alarm Settings window ([ComponentDeclaration] on its view model).
            services.AddTransient<UI.Alarms.AlarmManagerViewModel>()
                .AddTransient<UI.Alarms.AlarmManagerView>()
                .AddTransient<UI.Alarms.AlarmManagerSettingsView>();
            bool isWpfHost = ConfigUtils.GetConfigBoolean("IsWpfHost", false);
            if (!isWpfHost)
                return services.AddSingleton<IAlarmPopupPresenter, WinFormsAlarmPopupPresenter>();

            return services
                .AddSingleton<IAlarmPopupPresenter, WpfAlarmPopupPresenter>()
                .AddSingleton<IAlarmPersistenceService, AlarmPersistenceService>()
                .AddHostedService<AlarmPersistenceHostedService>();
        }
    }
}
