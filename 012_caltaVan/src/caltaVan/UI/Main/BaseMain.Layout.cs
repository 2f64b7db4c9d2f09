using caltaVan.Core.Component;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.Util;

namespace caltaVan.UI.Main
{
    /// <summary>What follows a logon: the back-office flag, and at the first one the saved layout.</summary>
    public partial class BaseMain
    {
        private bool _loggedOn;

        /// <summary>The saved layout was skipped at the start: it is then neither saved nor asked for at close.</summary>
        private bool _layoutSkipped;

        /// <summary>
        /// The user is logged on: <see cref="DataManager.DataManager.IsBackOffice"/> follows the
        /// data client's; after the first logon the layout saved at the last close
        /// (<see cref="LayoutFilePath"/>) reopens, unless the user asked to skip it.
        /// </summary>
        public void OnLoggedOn(bool isBackOffice)
        {
            ServicesUtils.ServiceForView<DataManager.DataManager>().IsBackOffice = isBackOffice;
            if (_loggedOn) return;
            _loggedOn = true;

            if (SkipLayoutHotkey.ShouldSkipSavedLayout(out var reason))
            {
                BaseUtils.Logging.Log(nameof(BaseMain), nameof(OnLoggedOn), $"Saved layout skipped: {reason}");
                _layoutSkipped = true;
                return;
            }
            LoadLayout(LayoutFilePath);
        }

        /// <summary>
        /// Reopens the windows of a layout file, each with its saved settings (those saved hidden
        /// stay hidden); the main window takes its own entry.
        /// </summary>
        public void LoadLayout(string path)
        {
            foreach (var settings in SettingsManager.LoadFromFile(path))
            {
                if (settings.FormType == nameof(FormTypeEnum.MainForm))
                {
                    MainSettings = settings;
                    continue;
                }

                var window = OpenWindow(Definitions.GetComponent(settings.FormType),
                    new ComponentActivationRequest { Parent = this, FromLayout = true, LayoutSettings = settings });
                if (window == null) continue;

                window.ApplySettings();
                if (settings.LayoutSettings.Get(BaseForm.WindowVisibilityKey) is not false)
                    ShowWindow(window);
            }
        }
    }
}
