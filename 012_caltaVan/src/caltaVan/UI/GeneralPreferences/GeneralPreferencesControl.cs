/*
 * Fills the page on Load and writes it back on Apply. Load lists the VWAP types, the indicator
 * manager's sets and the sound player's sounds, shows the global configuration (or a new one's
 * defaults when there is none), then shows each colour option's current value, read by reflection.
 * Apply sends the order confirmation and hot key switches to DataManager, writes the other choices
 * into the configuration and ends with SaveSettings. The reset buttons only change what the page
 * shows; nothing is kept until Apply. _designerColors is captured in the constructor, before Load
 * replaces the pickers' colours.
 */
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
using RalvoLio.Controls;

namespace caltaVan.UI.GeneralPreferences
{
    /// <summary>
    /// The General Preferences page: the defaults the windows take from the user's global
    /// configuration (the layout prompt on close, a new chart's VWAP and indicator set, a new
    /// ticket's confirmations, the number decimals, the session calculator), the hot key execution
    /// switch, the colours of the global options, and the sounds the sound player plays. Apply
    /// saves the configuration.
    /// </summary>
    public partial class GeneralPreferencesControl : PreferencesHostedControl
    {
        private IContainer components;

        /// <summary>The colours each picker shows in the designer, which its page's reset goes back to for a picker of no option.</summary>
        private readonly Dictionary<UltraColorPicker, Color> _designerColors;

        /// <summary>The colour pages' pickers and the name of the global option each shows and sets.</summary>
        private readonly Dictionary<UltraColorPicker, string> _optionPickers;

        public GeneralPreferencesControl()
        {
            InitializeComponent();
            // Taken right after InitializeComponent, while every picker, found at any depth in the
            // control, still holds its designer colour; Load overwrites the option pickers later.
            _designerColors = ColorPickers(this).ToDictionary(picker => picker, picker => picker.Color);
            // Each name is read at Load as a static Color property of GlobalOptions and looked up
            // in GlobalConfiguration.DefaultOptionColors on reset, so a new picker needs a name
            // that works in both places.
            _optionPickers = new()
            {
                [comboColorActiveWindowTitle] = nameof(GlobalOptions.ActiveWindowTitleColor),
                [comboColorPanel] = nameof(GlobalOptions.PanelsColor),
                [comboColorBorder] = nameof(GlobalOptions.BorderColor),
                [comboColorControl] = nameof(GlobalOptions.ControlBackColor),
                [comboColorText] = nameof(GlobalOptions.ControlForeColor),
                [comboColorDisabledControl] = nameof(GlobalOptions.ControlBackDisabledColor),
                [comboColorDisabledText] = nameof(GlobalOptions.ControlForeDisabledColor),
                [comboColorButton] = nameof(GlobalOptions.ControlButtonColor),
                [comboColorDisabledButton] = nameof(GlobalOptions.ControlButtonDisabledColor),
                [comboColorPassiveText] = nameof(GlobalOptions.PassiveLabelColor),
                [comboColorButtonBorder] = nameof(GlobalOptions.ButtonBorderColor),
                [comboColorErrorBackground] = nameof(GlobalOptions.ErrorBackColor),
                [comboColorGridHeaderBack] = nameof(GlobalOptions.GridHeaderBackColor),
                [comboColorGridBlank] = nameof(GlobalOptions.GridBlankColor),
                [comboColorGridAlternateRow] = nameof(GlobalOptions.GridAlternateRowColor),
                [comboColorGridFilterRow] = nameof(GlobalOptions.GridFilterRowBackColor),
                [comboColorGridRow] = nameof(GlobalOptions.GridRowColor),
                [comboColorPositive] = nameof(GlobalOptions.PositiveColor),
                [comboColorNeutral] = nameof(GlobalOptions.NeutralColor),
                [comboColorNegative] = nameof(GlobalOptions.NegativeColor),
                [comboColorPositiveRow] = nameof(GlobalOptions.PositiveRowBackColor),
                [comboColorNeutralRow] = nameof(GlobalOptions.NeutralRowBackColor),
                [comboColorNegativeRow] = nameof(GlobalOptions.NegativeRowBackColor),
                [comboColorLong] = nameof(GlobalOptions.LongPositionBackColor),
                [comboColorShort] = nameof(GlobalOptions.ShortPositionBackColor),
                [comboColorBuyButton] = nameof(GlobalOptions.ButtonBuyBackColor),
                [comboColorBuyText] = nameof(GlobalOptions.ButtonBuyForeColor),
                [comboColorSellButton] = nameof(GlobalOptions.ButtonSellBackColor),
                [comboColorSellText] = nameof(GlobalOptions.ButtonSellForeColor),
                [comboColorShortButton] = nameof(GlobalOptions.ButtonShortBackColor),
                [comboColorShortText] = nameof(GlobalOptions.ButtonShortForeColor),
                [comboColorCoverButton] = nameof(GlobalOptions.ButtonBuyToCloseBackColor),
                [comboColorCoverText] = nameof(GlobalOptions.ButtonBuyToCloseForeColor),
                [comboColorPositionButton] = nameof(GlobalOptions.ButtonPositionBackColor),
                [comboColorPositionText] = nameof(GlobalOptions.ButtonPositionForeColor),
                [comboColorCancelLastButton] = nameof(GlobalOptions.ButtonCancelLastBackColor),
                [comboColorCancelLastText] = nameof(GlobalOptions.ButtonCancelLastForeColor),
                [comboColorReplaceLastButton] = nameof(GlobalOptions.ButtonReplaceLastBackColor),
                [comboColorReplaceLastText] = nameof(GlobalOptions.ButtonReplaceLastForeColor),
            };
        }

        private void GeneralPreferencesControl_Load(object sender, EventArgs e)
        {
            // Each item's value is the enum itself and its text the description, so Apply can read
            // the selection back with "as VWAPType?".
            foreach (VWAPType type in Enum.GetValues(typeof(VWAPType)))
                comboDefaultVWAPType.Items.Add(type, type.GetDescription());

            // The sets go in as their names; ShowSettings and Apply exchange the selection as a
            // plain string.
            foreach (var set in ServicesUtils.ServiceForView<IndicatorManager.IndicatorManager>().AvailableSets)
                comboDefaultIndicatorSet.Items.Add(set);

            // The sound editor gets the sound player's current sounds; Apply hands the edits back
            // to the same service.
            soundSettings.ShowSounds(ServicesUtils.ServiceForView<ISoundPlayerProvider>());

            // Called after both lists are filled, so the configured VWAP type and indicator set
            // can match an item. A null configuration shows a new one's defaults but is not
            // stored.
            ShowSettings(ApplicationUtils.GlobalConfiguration ?? new GlobalConfiguration());

            // The pickers show the colours the global options hold now, not the configuration's
            // saved OptionColors list.
            foreach (var (picker, option) in _optionPickers)
                picker.Color = (Color)typeof(GlobalOptions).GetProperty(option).GetValue(null);
        }

        private void ShowSettings(GlobalConfiguration configuration)
        {
            // Only AskAlways checks the box; any other strategy shows it unchecked, and
            // SaveSettings keeps that strategy when it is left unchecked.
            cbPromptSaveLayoutOnClose.Checked = configuration.SaveLayoutStrategy == SaveLayoutStrategy.AskAlways;
            comboDefaultVWAPType.Value = configuration.DefaultVWAPType;
            comboDefaultIndicatorSet.Value = configuration.DefaultIndicatorSet;
            cbConfirmOrderPlacement.Checked = configuration.ConfirmOrderPlacement;
            cbConfirmRplLast.Checked = configuration.ConfirmRplLast;
            cbConfirmCxlLast.Checked = configuration.ConfirmCxlLast;
            cbHotKeyOnKeyUp.Checked = configuration.HotKeyOnKeyUp;
            cbSessions2.Checked = configuration.UseSessions2;
            numericDecimalPlaces.Value = configuration.DefaultNumberDecimals;
        }

        public override void Apply()
        {
            // These two switches go to DataManager's statics; this method writes neither of them
            // into the configuration.
            DataManager.DataManager.IsConfirmOrderPlacement = cbConfirmOrderPlacement.Checked;
            DataManager.DataManager.HotKeyOnKeyUp = cbHotKeyOnKeyUp.Checked;
            var configuration = ApplicationUtils.GlobalConfiguration;
            configuration.ConfirmRplLast = cbConfirmRplLast.Checked;
            configuration.ConfirmCxlLast = cbConfirmCxlLast.Checked;
            configuration.UseSessions2 = cbSessions2.Checked;
            configuration.DefaultNumberDecimals = (int)numericDecimalPlaces.Value;
            soundSettings.ApplySounds(ServicesUtils.ServiceForView<ISoundPlayerProvider>());
            // An empty VWAP selection becomes VWAPNone. The picker map is turned around into
            // option name to colour, so comboColorPanel showing red gives "PanelsColor" → red.
            SaveSettings(cbPromptSaveLayoutOnClose.Checked, comboDefaultVWAPType.Value as VWAPType? ?? VWAPType.VWAPNone, comboDefaultIndicatorSet.Value as string,
                _optionPickers.ToDictionary(entry => entry.Value, entry => entry.Key.Color));
        }

        /// <summary>
        /// Writes the Settings page's choices and the colour pages' colours (by global option name)
        /// into the user's global configuration, sets the global options from it and saves it, which
        /// tells the open windows to repaint. Not prompting on close keeps a layout strategy chosen
        /// elsewhere, else saves the layout without asking.
        /// </summary>
        public static void SaveSettings(bool promptSaveLayoutOnClose, VWAPType defaultVWAPType, string defaultIndicatorSet, IReadOnlyDictionary<string, Color> colors)
        {
            var configuration = ApplicationUtils.GlobalConfiguration ??= new GlobalConfiguration();
            // Checked gives AskAlways. Unchecked turns AskAlways into AutoSave and leaves any
            // other strategy as it was.
            configuration.SaveLayoutStrategy = promptSaveLayoutOnClose ? SaveLayoutStrategy.AskAlways
                : configuration.SaveLayoutStrategy == SaveLayoutStrategy.AskAlways ? SaveLayoutStrategy.AutoSave
                : configuration.SaveLayoutStrategy;
            configuration.DefaultVWAPType = defaultVWAPType;
            configuration.DefaultIndicatorSet = defaultIndicatorSet;
            // Replaces the whole list, storing each colour as its ARGB integer under the option's
            // name.
            configuration.OptionColors = colors.Select(color => new GlobalConfiguration.OptionColor { Name = color.Key, Argb = color.Value.ToArgb() }).ToList();
            // The options are set from the configuration before it is saved.
            configuration.ApplyGlobalOptions();
            ApplicationUtils.SaveGlobalConfiguration();
        }

        /// <summary>
        /// Shows a fresh configuration's defaults for the Settings page only; colours and sounds
        /// keep what they show.
        /// </summary>
        private void btnResetSettings_Click(object sender, EventArgs e) => ShowSettings(new GlobalConfiguration());

        private void btnResetWindowColorDefaults_Click(object sender, EventArgs e) => ResetColors(tabPageWindowColors);

        private void btnResetDataColorDefaults_Click(object sender, EventArgs e) => ResetColors(tabPageDataColors);

        private void btnResetOrderColorDefaults_Click(object sender, EventArgs e) => ResetColors(tabPageOrderColors);

        private void btnResetSoundDefaults_Click(object sender, EventArgs e) => soundSettings.ResetDefaults();

        private void ResetColors(Control page)
        {
            // Only the pickers on the given page change. A picker bound to an option takes that
            // option's default, any other picker its designer colour.
            foreach (var picker in ColorPickers(page))
                picker.Color = _optionPickers.TryGetValue(picker, out var option) ? GlobalConfiguration.DefaultOptionColors[option] : _designerColors[picker];
        }

        private static IEnumerable<UltraColorPicker> ColorPickers(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(child => child is UltraColorPicker picker ? [picker] : ColorPickers(child));

        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components; the page's controls are disposed
            // by the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
