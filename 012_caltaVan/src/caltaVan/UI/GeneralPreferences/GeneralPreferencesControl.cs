using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseUtils;
using Infragistics.Win.UltraWinEditors;
using caltaVan.Forms;
using caltaVan.UI.Enums;
using caltaVan.UI.Sounds;

namespace caltaVan.UI.GeneralPreferences
{
    /// <summary>
    /// The General Preferences page: the defaults the windows take from the user's global
    /// configuration (the layout prompt on close, a new chart's VWAP and indicator set) and the order
    /// confirmation and hot key execution switches, and the sounds the sound player plays. Apply
    /// saves the configuration.
    /// </summary>
    public partial class GeneralPreferencesControl : PreferencesHostedControl
    {
        private IContainer components;

        /// <summary>The colours each picker shows in the designer, which its page's reset goes back to.</summary>
        private readonly Dictionary<UltraColorPicker, Color> _designerColors;

        public GeneralPreferencesControl()
        {
            InitializeComponent();
            _designerColors = ColorPickers(this).ToDictionary(picker => picker, picker => picker.Color);
        }

        private void GeneralPreferencesControl_Load(object sender, EventArgs e)
        {
            foreach (VWAPType type in Enum.GetValues(typeof(VWAPType)))
                comboDefaultVWAPType.Items.Add(type, type.GetDescription());

            foreach (var set in ServicesUtils.ServiceForView<IndicatorManager.IndicatorManager>().AvailableSets)
                comboDefaultIndicatorSet.Items.Add(set);

            soundSettings.ShowSounds(ServicesUtils.ServiceForView<ISoundPlayerProvider>());

            ShowSettings(ApplicationUtils.GlobalConfiguration ?? new GlobalConfiguration(), DataManager.DataManager.IsConfirmOrderPlacement, DataManager.DataManager.HotKeyOnKeyUp);
        }

        private void ShowSettings(GlobalConfiguration configuration, bool confirmOrderPlacement, bool hotKeyOnKeyUp)
        {
            cbPromptSaveLayoutOnClose.Checked = configuration.SaveLayoutStrategy == SaveLayoutStrategy.AskAlways;
            comboDefaultVWAPType.Value = configuration.DefaultVWAPType;
            comboDefaultIndicatorSet.Value = configuration.DefaultIndicatorSet;
            cbConfirmOrderPlacement.Checked = confirmOrderPlacement;
            cbHotKeyOnKeyUp.Checked = hotKeyOnKeyUp;
        }

        public override void Apply()
        {
            DataManager.DataManager.IsConfirmOrderPlacement = cbConfirmOrderPlacement.Checked;
            DataManager.DataManager.HotKeyOnKeyUp = cbHotKeyOnKeyUp.Checked;
            soundSettings.ApplySounds(ServicesUtils.ServiceForView<ISoundPlayerProvider>());
            SaveSettings(cbPromptSaveLayoutOnClose.Checked, comboDefaultVWAPType.Value as VWAPType? ?? VWAPType.VWAPNone, comboDefaultIndicatorSet.Value as string);
        }

        /// <summary>
        /// Writes the Settings page's choices into the user's global configuration and saves it. Not
        /// prompting on close keeps a layout strategy chosen elsewhere, else saves the layout without
        /// asking.
        /// </summary>
        public static void SaveSettings(bool promptSaveLayoutOnClose, VWAPType defaultVWAPType, string defaultIndicatorSet)
        {
            var configuration = ApplicationUtils.GlobalConfiguration ??= new GlobalConfiguration();
            configuration.SaveLayoutStrategy = promptSaveLayoutOnClose ? SaveLayoutStrategy.AskAlways
                : configuration.SaveLayoutStrategy == SaveLayoutStrategy.AskAlways ? SaveLayoutStrategy.AutoSave
                : configuration.SaveLayoutStrategy;
            configuration.DefaultVWAPType = defaultVWAPType;
            configuration.DefaultIndicatorSet = defaultIndicatorSet;
            ApplicationUtils.SaveGlobalConfiguration();
        }

        private void btnResetSettings_Click(object sender, EventArgs e) => ShowSettings(new GlobalConfiguration(), confirmOrderPlacement: true, hotKeyOnKeyUp: false);

        private void btnResetWindowColorDefaults_Click(object sender, EventArgs e) => ResetColors(tabPageWindowColors);

        private void btnResetDataColorDefaults_Click(object sender, EventArgs e) => ResetColors(tabPageDataColors);

        private void btnResetOrderColorDefaults_Click(object sender, EventArgs e) => ResetColors(tabPageOrderColors);

        private void btnResetSoundDefaults_Click(object sender, EventArgs e) => soundSettings.ResetDefaults();

        private void ResetColors(Control page)
        {
            foreach (var picker in ColorPickers(page))
                picker.Color = _designerColors[picker];
        }

        private static IEnumerable<UltraColorPicker> ColorPickers(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(child => child is UltraColorPicker picker ? [picker] : ColorPickers(child));

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
