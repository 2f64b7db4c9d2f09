/*
 * Contract for a form's settings: current and default Settings values, each applied or saved by a
 * method that returns bool.
 */
namespace caltaVan.SettingsUtilityTools.Abstract;

using caltaVan.SettingsUtilityTools.Implementation;

public interface ISettings
{
    FormTypeEnum FormType { get; }

    Settings CurrentSettings { get; set; }
    Settings DefaultSettings { get; }

    bool ApplySettings();
    bool ApplyDefaultSettings();
    bool SaveSettings();
    bool SaveDefaultSettings();
}
