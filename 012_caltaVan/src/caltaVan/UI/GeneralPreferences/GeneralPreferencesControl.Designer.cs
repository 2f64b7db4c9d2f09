namespace caltaVan.UI.GeneralPreferences
{
    partial class GeneralPreferencesControl
    {
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabControlGeneralPreferences;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageSettings;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox17;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbHotKeyOnKeyUp;
        private Infragistics.Win.Misc.UltraGroupBox groupSessionCalculator;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbSessions2;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox15;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbPromptSaveLayoutOnClose;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox13;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbShowConnectionStats;
        private Infragistics.Win.Misc.UltraButton btnResetSettings;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox12;
        private Infragistics.Win.Misc.UltraLabel ultraLabel39;
        private System.Windows.Forms.NumericUpDown numericDecimalPlaces;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbThousandsSeparator;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbHideAccountName;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbConfirmOrderPlacement;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbConfirmOrderCancellation;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbConfirmCxlLast;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbConfirmRplLast;
        private System.Windows.Forms.Label lblDefaultVWAPType;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboDefaultVWAPType;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboDefaultIndicatorSet;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageWindowColors;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorHelpHighlight;
        private Infragistics.Win.Misc.UltraLabel ultraLabel38;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorErrorBackground;
        private Infragistics.Win.Misc.UltraLabel ultraLabel37;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorButtonBorder;
        private Infragistics.Win.Misc.UltraLabel ultraLabel36;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox10;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorGridRow;
        private Infragistics.Win.Misc.UltraLabel ultraLabel26;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorGridFilterRow;
        private Infragistics.Win.Misc.UltraLabel ultraLabel27;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorGridAlternateRow;
        private Infragistics.Win.Misc.UltraLabel ultraLabel28;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorGridBlank;
        private Infragistics.Win.Misc.UltraLabel ultraLabel29;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorGridHeaderBack;
        private Infragistics.Win.Misc.UltraLabel ultraLabel31;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorPassiveText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel25;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorDisabledButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel24;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel23;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorDisabledText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel22;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorDisabledControl;
        private Infragistics.Win.Misc.UltraLabel ultraLabel21;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel20;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorControl;
        private Infragistics.Win.Misc.UltraLabel ultraLabel19;
        private Infragistics.Win.Misc.UltraButton btnResetWindowColorDefaults;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorBorder;
        private Infragistics.Win.Misc.UltraLabel ultraLabel18;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorPanel;
        private Infragistics.Win.Misc.UltraLabel ultraLabel17;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorActiveWindowTitle;
        private Infragistics.Win.Misc.UltraLabel ultraLabel16;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageChartColors;
        private ChartColors.ChartColorsControl chartColorsSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageDataColors;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox11;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorShort;
        private Infragistics.Win.Misc.UltraLabel ultraLabel34;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorLong;
        private Infragistics.Win.Misc.UltraLabel ultraLabel35;
        private Infragistics.Win.Misc.UltraButton btnResetDataColorDefaults;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorNegativeRow;
        private Infragistics.Win.Misc.UltraLabel ultraLabel30;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorNeutralRow;
        private Infragistics.Win.Misc.UltraLabel ultraLabel32;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorPositiveRow;
        private Infragistics.Win.Misc.UltraLabel ultraLabel33;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorNegative;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorNeutral;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorPositive;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageOrderColors;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox14;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorReplaceLastText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel40;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorReplaceLastButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel41;
        private Infragistics.Win.Misc.UltraButton btnResetOrderColorDefaults;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox9;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorCoverText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorCoverButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel15;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox8;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorShortText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorShortButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox7;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorSellText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorSellButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox6;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorBuyText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorBuyButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox5;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorCancelLastText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorCancelLastButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorPositionText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColorPositionButton;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageSound;
        private Sounds.SoundSettingsControl soundSettings;
        private Infragistics.Win.Misc.UltraButton btnResetSoundDefaults;

        private void InitializeComponent()
        {
            tabControlGeneralPreferences = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            tabPageSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraGroupBox17 = new Infragistics.Win.Misc.UltraGroupBox();
            cbHotKeyOnKeyUp = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            groupSessionCalculator = new Infragistics.Win.Misc.UltraGroupBox();
            cbSessions2 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ultraGroupBox15 = new Infragistics.Win.Misc.UltraGroupBox();
            cbPromptSaveLayoutOnClose = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ultraGroupBox13 = new Infragistics.Win.Misc.UltraGroupBox();
            cbShowConnectionStats = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            btnResetSettings = new Infragistics.Win.Misc.UltraButton();
            ultraGroupBox12 = new Infragistics.Win.Misc.UltraGroupBox();
            ultraLabel39 = new Infragistics.Win.Misc.UltraLabel();
            numericDecimalPlaces = new System.Windows.Forms.NumericUpDown();
            cbThousandsSeparator = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            cbHideAccountName = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            cbConfirmOrderPlacement = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            cbConfirmOrderCancellation = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            cbConfirmCxlLast = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            cbConfirmRplLast = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            lblDefaultVWAPType = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            comboDefaultVWAPType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            comboDefaultIndicatorSet = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            tabPageWindowColors = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            comboColorHelpHighlight = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel38 = new Infragistics.Win.Misc.UltraLabel();
            comboColorErrorBackground = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel37 = new Infragistics.Win.Misc.UltraLabel();
            comboColorButtonBorder = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel36 = new Infragistics.Win.Misc.UltraLabel();
            ultraGroupBox10 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorGridRow = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel26 = new Infragistics.Win.Misc.UltraLabel();
            comboColorGridFilterRow = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel27 = new Infragistics.Win.Misc.UltraLabel();
            comboColorGridAlternateRow = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel28 = new Infragistics.Win.Misc.UltraLabel();
            comboColorGridBlank = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel29 = new Infragistics.Win.Misc.UltraLabel();
            comboColorGridHeaderBack = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel31 = new Infragistics.Win.Misc.UltraLabel();
            comboColorPassiveText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel25 = new Infragistics.Win.Misc.UltraLabel();
            comboColorDisabledButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel24 = new Infragistics.Win.Misc.UltraLabel();
            comboColorButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel23 = new Infragistics.Win.Misc.UltraLabel();
            comboColorDisabledText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel22 = new Infragistics.Win.Misc.UltraLabel();
            comboColorDisabledControl = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel21 = new Infragistics.Win.Misc.UltraLabel();
            comboColorText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel20 = new Infragistics.Win.Misc.UltraLabel();
            comboColorControl = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel19 = new Infragistics.Win.Misc.UltraLabel();
            btnResetWindowColorDefaults = new Infragistics.Win.Misc.UltraButton();
            comboColorBorder = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel18 = new Infragistics.Win.Misc.UltraLabel();
            comboColorPanel = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel17 = new Infragistics.Win.Misc.UltraLabel();
            comboColorActiveWindowTitle = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel16 = new Infragistics.Win.Misc.UltraLabel();
            tabPageChartColors = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            chartColorsSettings = new ChartColors.ChartColorsControl();
            tabPageDataColors = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraGroupBox11 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorShort = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel34 = new Infragistics.Win.Misc.UltraLabel();
            comboColorLong = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel35 = new Infragistics.Win.Misc.UltraLabel();
            btnResetDataColorDefaults = new Infragistics.Win.Misc.UltraButton();
            ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorNegativeRow = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel30 = new Infragistics.Win.Misc.UltraLabel();
            comboColorNeutralRow = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel32 = new Infragistics.Win.Misc.UltraLabel();
            comboColorPositiveRow = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel33 = new Infragistics.Win.Misc.UltraLabel();
            comboColorNegative = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            comboColorNeutral = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            comboColorPositive = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            tabPageOrderColors = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraGroupBox14 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorReplaceLastText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel40 = new Infragistics.Win.Misc.UltraLabel();
            comboColorReplaceLastButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel41 = new Infragistics.Win.Misc.UltraLabel();
            btnResetOrderColorDefaults = new Infragistics.Win.Misc.UltraButton();
            ultraGroupBox9 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorCoverText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            comboColorCoverButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
            ultraGroupBox8 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorShortText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            comboColorShortButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            ultraGroupBox7 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorSellText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            comboColorSellButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            ultraGroupBox6 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorBuyText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            comboColorBuyButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            ultraGroupBox5 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorCancelLastText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            comboColorCancelLastButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
            comboColorPositionText = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            comboColorPositionButton = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            tabPageSound = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            soundSettings = new Sounds.SoundSettingsControl();
            btnResetSoundDefaults = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)tabControlGeneralPreferences).BeginInit();
            tabControlGeneralPreferences.SuspendLayout();
            tabPageSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox17).BeginInit();
            ultraGroupBox17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbHotKeyOnKeyUp).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupSessionCalculator).BeginInit();
            groupSessionCalculator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbSessions2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox15).BeginInit();
            ultraGroupBox15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbPromptSaveLayoutOnClose).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox13).BeginInit();
            ultraGroupBox13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbShowConnectionStats).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox12).BeginInit();
            ultraGroupBox12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericDecimalPlaces).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbThousandsSeparator).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox2).BeginInit();
            ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbHideAccountName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox1).BeginInit();
            ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cbConfirmOrderPlacement).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbConfirmOrderCancellation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbConfirmCxlLast).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbConfirmRplLast).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboDefaultVWAPType).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboDefaultIndicatorSet).BeginInit();
            tabPageWindowColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorHelpHighlight).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorErrorBackground).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorButtonBorder).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox10).BeginInit();
            ultraGroupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorGridRow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorGridFilterRow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorGridAlternateRow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorGridBlank).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorGridHeaderBack).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPassiveText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorDisabledButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorDisabledText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorDisabledControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorBorder).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorActiveWindowTitle).BeginInit();
            tabPageChartColors.SuspendLayout();
            tabPageDataColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox11).BeginInit();
            ultraGroupBox11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorShort).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorLong).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox3).BeginInit();
            ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorNegativeRow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorNeutralRow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPositiveRow).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorNegative).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorNeutral).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPositive).BeginInit();
            tabPageOrderColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox14).BeginInit();
            ultraGroupBox14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorReplaceLastText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorReplaceLastButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox9).BeginInit();
            ultraGroupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorCoverText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorCoverButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox8).BeginInit();
            ultraGroupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorShortText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorShortButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox7).BeginInit();
            ultraGroupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorSellText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorSellButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox6).BeginInit();
            ultraGroupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorBuyText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorBuyButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox5).BeginInit();
            ultraGroupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorCancelLastText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorCancelLastButton).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox4).BeginInit();
            ultraGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorPositionText).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPositionButton).BeginInit();
            tabPageSound.SuspendLayout();
            SuspendLayout();
            // 
            // tabControlGeneralPreferences
            // 
            this.tabControlGeneralPreferences.AllowTabClosing = false;
            this.tabControlGeneralPreferences.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabControlGeneralPreferences.Controls.Add(this.tabPageSettings);
            this.tabControlGeneralPreferences.Controls.Add(this.tabPageDataColors);
            this.tabControlGeneralPreferences.Controls.Add(this.tabPageOrderColors);
            this.tabControlGeneralPreferences.Controls.Add(this.tabPageWindowColors);
            this.tabControlGeneralPreferences.Controls.Add(this.tabPageSound);
            this.tabControlGeneralPreferences.Controls.Add(this.tabPageChartColors);
            this.tabControlGeneralPreferences.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlGeneralPreferences.Location = new System.Drawing.Point(0, 0);
            this.tabControlGeneralPreferences.Margin = new System.Windows.Forms.Padding(5);
            this.tabControlGeneralPreferences.Name = "tabControlGeneralPreferences";
            this.tabControlGeneralPreferences.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabControlGeneralPreferences.Size = new System.Drawing.Size(667, 722);
            this.tabControlGeneralPreferences.TabIndex = 0;
            this.tabControlGeneralPreferences.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.LeftTop;
            var ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            ultraTab1.TabPage = this.tabPageSettings;
            ultraTab1.Text = "Settings";
            var ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            ultraTab2.TabPage = this.tabPageWindowColors;
            ultraTab2.Text = "Window Colors";
            var ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            ultraTab3.TabPage = this.tabPageChartColors;
            ultraTab3.Text = "Chart Colors";
            var ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            ultraTab4.TabPage = this.tabPageDataColors;
            ultraTab4.Text = "Data Colors";
            var ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            ultraTab5.TabPage = this.tabPageOrderColors;
            ultraTab5.Text = "Order Colors";
            var ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            ultraTab6.TabPage = this.tabPageSound;
            ultraTab6.Text = "Sound";
            this.tabControlGeneralPreferences.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6});
            this.tabControlGeneralPreferences.TextOrientation = Infragistics.Win.UltraWinTabs.TextOrientation.HorizontalLeftAligned;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Margin = new System.Windows.Forms.Padding(5);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(567, 718);
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.AutoScroll = true;
            this.tabPageSettings.AutoScrollMargin = new System.Drawing.Size(0, 8);
            this.tabPageSettings.Controls.Add(this.ultraGroupBox17);
            this.tabPageSettings.Controls.Add(this.groupSessionCalculator);
            this.tabPageSettings.Controls.Add(this.ultraGroupBox15);
            this.tabPageSettings.Controls.Add(this.ultraGroupBox13);
            this.tabPageSettings.Controls.Add(this.btnResetSettings);
            this.tabPageSettings.Controls.Add(this.ultraGroupBox12);
            this.tabPageSettings.Controls.Add(this.ultraGroupBox2);
            this.tabPageSettings.Controls.Add(this.ultraGroupBox1);
            this.tabPageSettings.Location = new System.Drawing.Point(97, 1);
            this.tabPageSettings.Margin = new System.Windows.Forms.Padding(5);
            this.tabPageSettings.Name = "tabPageSettings";
            this.tabPageSettings.Size = new System.Drawing.Size(567, 718);
            // 
            // ultraGroupBox17
            // 
            this.ultraGroupBox17.Controls.Add(this.cbHotKeyOnKeyUp);
            this.ultraGroupBox17.Location = new System.Drawing.Point(19, 602);
            this.ultraGroupBox17.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox17.Name = "ultraGroupBox17";
            this.ultraGroupBox17.Size = new System.Drawing.Size(531, 65);
            this.ultraGroupBox17.TabIndex = 6;
            this.ultraGroupBox17.Text = "HotKey Execution";
            // 
            // cbHotKeyOnKeyUp
            // 
            this.cbHotKeyOnKeyUp.Location = new System.Drawing.Point(18, 25);
            this.cbHotKeyOnKeyUp.Margin = new System.Windows.Forms.Padding(5);
            this.cbHotKeyOnKeyUp.Name = "cbHotKeyOnKeyUp";
            this.cbHotKeyOnKeyUp.Size = new System.Drawing.Size(498, 27);
            this.cbHotKeyOnKeyUp.TabIndex = 0;
            this.cbHotKeyOnKeyUp.Text = "Execute HotKey on Key Up instead of Key Down";
            // 
            // groupSessionCalculator
            // 
            this.groupSessionCalculator.Controls.Add(this.cbSessions2);
            this.groupSessionCalculator.Location = new System.Drawing.Point(19, 531);
            this.groupSessionCalculator.Margin = new System.Windows.Forms.Padding(5);
            this.groupSessionCalculator.Name = "groupSessionCalculator";
            this.groupSessionCalculator.Size = new System.Drawing.Size(531, 65);
            this.groupSessionCalculator.TabIndex = 5;
            this.groupSessionCalculator.Text = "Session Calculator";
            // 
            // cbSessions2
            // 
            this.cbSessions2.Location = new System.Drawing.Point(18, 25);
            this.cbSessions2.Margin = new System.Windows.Forms.Padding(5);
            this.cbSessions2.Name = "cbSessions2";
            this.cbSessions2.Size = new System.Drawing.Size(498, 27);
            this.cbSessions2.TabIndex = 0;
            this.cbSessions2.Text = "Use Sessions2 (requires application restart)";
            // 
            // ultraGroupBox15
            // 
            this.ultraGroupBox15.Controls.Add(this.cbPromptSaveLayoutOnClose);
            this.ultraGroupBox15.Location = new System.Drawing.Point(19, 460);
            this.ultraGroupBox15.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox15.Name = "ultraGroupBox15";
            this.ultraGroupBox15.Size = new System.Drawing.Size(531, 65);
            this.ultraGroupBox15.TabIndex = 4;
            this.ultraGroupBox15.Text = "Layout";
            // 
            // cbPromptSaveLayoutOnClose
            // 
            this.cbPromptSaveLayoutOnClose.Location = new System.Drawing.Point(18, 25);
            this.cbPromptSaveLayoutOnClose.Margin = new System.Windows.Forms.Padding(5);
            this.cbPromptSaveLayoutOnClose.Name = "cbPromptSaveLayoutOnClose";
            this.cbPromptSaveLayoutOnClose.Size = new System.Drawing.Size(498, 27);
            this.cbPromptSaveLayoutOnClose.TabIndex = 0;
            this.cbPromptSaveLayoutOnClose.Text = "Prompt to Save Layout on Close";
            // 
            // ultraGroupBox13
            // 
            this.ultraGroupBox13.Controls.Add(this.cbShowConnectionStats);
            this.ultraGroupBox13.Location = new System.Drawing.Point(19, 389);
            this.ultraGroupBox13.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox13.Name = "ultraGroupBox13";
            this.ultraGroupBox13.Size = new System.Drawing.Size(531, 65);
            this.ultraGroupBox13.TabIndex = 3;
            this.ultraGroupBox13.Text = "Status Bar";
            // 
            // cbShowConnectionStats
            // 
            this.cbShowConnectionStats.Location = new System.Drawing.Point(18, 25);
            this.cbShowConnectionStats.Margin = new System.Windows.Forms.Padding(5);
            this.cbShowConnectionStats.Name = "cbShowConnectionStats";
            this.cbShowConnectionStats.Size = new System.Drawing.Size(498, 27);
            this.cbShowConnectionStats.TabIndex = 0;
            this.cbShowConnectionStats.Text = "Show Connection Stats";
            // 
            // btnResetSettings
            // 
            this.btnResetSettings.Location = new System.Drawing.Point(405, 677);
            this.btnResetSettings.Margin = new System.Windows.Forms.Padding(5);
            this.btnResetSettings.Name = "btnResetSettings";
            this.btnResetSettings.Size = new System.Drawing.Size(145, 30);
            this.btnResetSettings.TabIndex = 7;
            this.btnResetSettings.Text = "Reset to Defaults";
            this.btnResetSettings.Click += new System.EventHandler(this.btnResetSettings_Click);
            // 
            // ultraGroupBox12
            // 
            this.ultraGroupBox12.Controls.Add(this.ultraLabel39);
            this.ultraGroupBox12.Controls.Add(this.numericDecimalPlaces);
            this.ultraGroupBox12.Controls.Add(this.cbThousandsSeparator);
            this.ultraGroupBox12.Location = new System.Drawing.Point(19, 276);
            this.ultraGroupBox12.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox12.Name = "ultraGroupBox12";
            this.ultraGroupBox12.Size = new System.Drawing.Size(531, 107);
            this.ultraGroupBox12.TabIndex = 2;
            this.ultraGroupBox12.Text = "Number Formatting";
            // 
            // ultraLabel39
            // 
            var appearance46 = new Infragistics.Win.Appearance();
            appearance46.TextHAlignAsString = "Right";
            this.ultraLabel39.Appearance = appearance46;
            this.ultraLabel39.Location = new System.Drawing.Point(7, 63);
            this.ultraLabel39.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel39.Name = "ultraLabel39";
            this.ultraLabel39.Size = new System.Drawing.Size(155, 23);
            this.ultraLabel39.TabIndex = 1;
            this.ultraLabel39.Text = "Default Decimal Places:";
            // 
            // numericDecimalPlaces
            // 
            this.numericDecimalPlaces.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericDecimalPlaces.Location = new System.Drawing.Point(172, 61);
            this.numericDecimalPlaces.Margin = new System.Windows.Forms.Padding(5);
            this.numericDecimalPlaces.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericDecimalPlaces.Name = "numericDecimalPlaces";
            this.numericDecimalPlaces.Size = new System.Drawing.Size(62, 22);
            this.numericDecimalPlaces.TabIndex = 2;
            // 
            // cbThousandsSeparator
            // 
            this.cbThousandsSeparator.Location = new System.Drawing.Point(18, 25);
            this.cbThousandsSeparator.Margin = new System.Windows.Forms.Padding(5);
            this.cbThousandsSeparator.Name = "cbThousandsSeparator";
            this.cbThousandsSeparator.Size = new System.Drawing.Size(246, 27);
            this.cbThousandsSeparator.TabIndex = 0;
            this.cbThousandsSeparator.Text = "Show Thousands Separator";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.cbHideAccountName);
            this.ultraGroupBox2.Location = new System.Drawing.Point(19, 205);
            this.ultraGroupBox2.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(531, 65);
            this.ultraGroupBox2.TabIndex = 1;
            this.ultraGroupBox2.Text = "Account";
            // 
            // cbHideAccountName
            // 
            this.cbHideAccountName.Location = new System.Drawing.Point(18, 25);
            this.cbHideAccountName.Margin = new System.Windows.Forms.Padding(5);
            this.cbHideAccountName.Name = "cbHideAccountName";
            this.cbHideAccountName.Size = new System.Drawing.Size(496, 27);
            this.cbHideAccountName.TabIndex = 0;
            this.cbHideAccountName.Text = "Hide Account Name";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.cbConfirmOrderPlacement);
            this.ultraGroupBox1.Controls.Add(this.cbConfirmOrderCancellation);
            this.ultraGroupBox1.Controls.Add(this.cbConfirmCxlLast);
            this.ultraGroupBox1.Controls.Add(this.cbConfirmRplLast);
            this.ultraGroupBox1.Controls.Add(this.lblDefaultVWAPType);
            this.ultraGroupBox1.Controls.Add(this.label1);
            this.ultraGroupBox1.Controls.Add(this.comboDefaultVWAPType);
            this.ultraGroupBox1.Controls.Add(this.comboDefaultIndicatorSet);
            this.ultraGroupBox1.Location = new System.Drawing.Point(19, 6);
            this.ultraGroupBox1.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(531, 193);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "New Window Defaults";
            // 
            // cbConfirmCxlLast
            // 
            this.cbConfirmCxlLast.Location = new System.Drawing.Point(18, 91);
            this.cbConfirmCxlLast.Margin = new System.Windows.Forms.Padding(5);
            this.cbConfirmCxlLast.Name = "cbConfirmCxlLast";
            this.cbConfirmCxlLast.Size = new System.Drawing.Size(474, 22);
            this.cbConfirmCxlLast.TabIndex = 3;
            this.cbConfirmCxlLast.Text = "Confirm Cxl Last";
            // 
            // cbConfirmRplLast
            // 
            this.cbConfirmRplLast.Location = new System.Drawing.Point(18, 69);
            this.cbConfirmRplLast.Margin = new System.Windows.Forms.Padding(5);
            this.cbConfirmRplLast.Name = "cbConfirmRplLast";
            this.cbConfirmRplLast.Size = new System.Drawing.Size(474, 22);
            this.cbConfirmRplLast.TabIndex = 2;
            this.cbConfirmRplLast.Text = "Confirm Rpl Last";
            // 
            // cbConfirmOrderCancellation
            // 
            this.cbConfirmOrderCancellation.Location = new System.Drawing.Point(18, 46);
            this.cbConfirmOrderCancellation.Margin = new System.Windows.Forms.Padding(5);
            this.cbConfirmOrderCancellation.Name = "cbConfirmOrderCancellation";
            this.cbConfirmOrderCancellation.Size = new System.Drawing.Size(216, 22);
            this.cbConfirmOrderCancellation.TabIndex = 1;
            this.cbConfirmOrderCancellation.Text = "Confirm Order Cancellation";
            // 
            // lblDefaultVWAPType
            // 
            this.lblDefaultVWAPType.Location = new System.Drawing.Point(8, 154);
            this.lblDefaultVWAPType.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblDefaultVWAPType.Name = "lblDefaultVWAPType";
            this.lblDefaultVWAPType.Size = new System.Drawing.Size(132, 24);
            this.lblDefaultVWAPType.TabIndex = 6;
            this.lblDefaultVWAPType.Text = "Chart VWAP:";
            this.lblDefaultVWAPType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 120);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 25);
            this.label1.TabIndex = 4;
            this.label1.Text = "Chart Indicator Set:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboDefaultVWAPType
            // 
            this.comboDefaultVWAPType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboDefaultVWAPType.Location = new System.Drawing.Point(146, 152);
            this.comboDefaultVWAPType.Margin = new System.Windows.Forms.Padding(5);
            this.comboDefaultVWAPType.Name = "comboDefaultVWAPType";
            this.comboDefaultVWAPType.Size = new System.Drawing.Size(368, 25);
            this.comboDefaultVWAPType.TabIndex = 7;
            this.comboDefaultVWAPType.Tag = "HiAlarm";
            // 
            // comboDefaultIndicatorSet
            // 
            this.comboDefaultIndicatorSet.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboDefaultIndicatorSet.Location = new System.Drawing.Point(146, 119);
            this.comboDefaultIndicatorSet.Margin = new System.Windows.Forms.Padding(5);
            this.comboDefaultIndicatorSet.Name = "comboDefaultIndicatorSet";
            this.comboDefaultIndicatorSet.Size = new System.Drawing.Size(368, 25);
            this.comboDefaultIndicatorSet.TabIndex = 5;
            this.comboDefaultIndicatorSet.Tag = "HiAlarm";
            // 
            // cbConfirmOrderPlacement
            // 
            this.cbConfirmOrderPlacement.Location = new System.Drawing.Point(18, 25);
            this.cbConfirmOrderPlacement.Margin = new System.Windows.Forms.Padding(5);
            this.cbConfirmOrderPlacement.Name = "cbConfirmOrderPlacement";
            this.cbConfirmOrderPlacement.Size = new System.Drawing.Size(216, 20);
            this.cbConfirmOrderPlacement.TabIndex = 0;
            this.cbConfirmOrderPlacement.Text = "Confirm Order Placement";
            // 
            // tabPageWindowColors
            // 
            this.tabPageWindowColors.AutoScroll = true;
            this.tabPageWindowColors.AutoScrollMargin = new System.Drawing.Size(0, 8);
            this.tabPageWindowColors.Controls.Add(this.comboColorHelpHighlight);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel38);
            this.tabPageWindowColors.Controls.Add(this.comboColorErrorBackground);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel37);
            this.tabPageWindowColors.Controls.Add(this.comboColorButtonBorder);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel36);
            this.tabPageWindowColors.Controls.Add(this.ultraGroupBox10);
            this.tabPageWindowColors.Controls.Add(this.comboColorPassiveText);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel25);
            this.tabPageWindowColors.Controls.Add(this.comboColorDisabledButton);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel24);
            this.tabPageWindowColors.Controls.Add(this.comboColorButton);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel23);
            this.tabPageWindowColors.Controls.Add(this.comboColorDisabledText);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel22);
            this.tabPageWindowColors.Controls.Add(this.comboColorDisabledControl);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel21);
            this.tabPageWindowColors.Controls.Add(this.comboColorText);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel20);
            this.tabPageWindowColors.Controls.Add(this.comboColorControl);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel19);
            this.tabPageWindowColors.Controls.Add(this.btnResetWindowColorDefaults);
            this.tabPageWindowColors.Controls.Add(this.comboColorBorder);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel18);
            this.tabPageWindowColors.Controls.Add(this.comboColorPanel);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel17);
            this.tabPageWindowColors.Controls.Add(this.comboColorActiveWindowTitle);
            this.tabPageWindowColors.Controls.Add(this.ultraLabel16);
            this.tabPageWindowColors.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageWindowColors.Margin = new System.Windows.Forms.Padding(5);
            this.tabPageWindowColors.Name = "tabPageWindowColors";
            this.tabPageWindowColors.Size = new System.Drawing.Size(567, 718);
            // 
            // comboColorHelpHighlight
            // 
            this.comboColorHelpHighlight.Color = System.Drawing.Color.Red;
            this.comboColorHelpHighlight.Location = new System.Drawing.Point(163, 478);
            this.comboColorHelpHighlight.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorHelpHighlight.Name = "comboColorHelpHighlight";
            this.comboColorHelpHighlight.Size = new System.Drawing.Size(379, 25);
            this.comboColorHelpHighlight.TabIndex = 25;
            this.comboColorHelpHighlight.Text = "Red";
            // 
            // ultraLabel38
            // 
            var appearance22 = new Infragistics.Win.Appearance();
            appearance22.TextHAlignAsString = "Right";
            appearance22.TextVAlignAsString = "Middle";
            this.ultraLabel38.Appearance = appearance22;
            this.ultraLabel38.Location = new System.Drawing.Point(19, 478);
            this.ultraLabel38.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel38.Name = "ultraLabel38";
            this.ultraLabel38.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel38.TabIndex = 24;
            this.ultraLabel38.Text = "Help Highlight:";
            // 
            // comboColorErrorBackground
            // 
            this.comboColorErrorBackground.Color = System.Drawing.Color.Red;
            this.comboColorErrorBackground.Location = new System.Drawing.Point(163, 440);
            this.comboColorErrorBackground.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorErrorBackground.Name = "comboColorErrorBackground";
            this.comboColorErrorBackground.Size = new System.Drawing.Size(379, 25);
            this.comboColorErrorBackground.TabIndex = 23;
            this.comboColorErrorBackground.Text = "Red";
            // 
            // ultraLabel37
            // 
            var appearance24 = new Infragistics.Win.Appearance();
            appearance24.TextHAlignAsString = "Right";
            appearance24.TextVAlignAsString = "Middle";
            this.ultraLabel37.Appearance = appearance24;
            this.ultraLabel37.Location = new System.Drawing.Point(19, 440);
            this.ultraLabel37.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel37.Name = "ultraLabel37";
            this.ultraLabel37.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel37.TabIndex = 22;
            this.ultraLabel37.Text = "Error:";
            // 
            // comboColorButtonBorder
            // 
            this.comboColorButtonBorder.Color = System.Drawing.Color.Red;
            this.comboColorButtonBorder.Location = new System.Drawing.Point(163, 365);
            this.comboColorButtonBorder.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorButtonBorder.Name = "comboColorButtonBorder";
            this.comboColorButtonBorder.Size = new System.Drawing.Size(379, 25);
            this.comboColorButtonBorder.TabIndex = 19;
            this.comboColorButtonBorder.Text = "Red";
            // 
            // ultraLabel36
            // 
            var appearance36 = new Infragistics.Win.Appearance();
            appearance36.TextHAlignAsString = "Right";
            appearance36.TextVAlignAsString = "Middle";
            this.ultraLabel36.Appearance = appearance36;
            this.ultraLabel36.Location = new System.Drawing.Point(19, 365);
            this.ultraLabel36.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel36.Name = "ultraLabel36";
            this.ultraLabel36.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel36.TabIndex = 18;
            this.ultraLabel36.Text = "Button Border:";
            // 
            // ultraGroupBox10
            // 
            this.ultraGroupBox10.Controls.Add(this.comboColorGridRow);
            this.ultraGroupBox10.Controls.Add(this.ultraLabel26);
            this.ultraGroupBox10.Controls.Add(this.comboColorGridFilterRow);
            this.ultraGroupBox10.Controls.Add(this.ultraLabel27);
            this.ultraGroupBox10.Controls.Add(this.comboColorGridAlternateRow);
            this.ultraGroupBox10.Controls.Add(this.ultraLabel28);
            this.ultraGroupBox10.Controls.Add(this.comboColorGridBlank);
            this.ultraGroupBox10.Controls.Add(this.ultraLabel29);
            this.ultraGroupBox10.Controls.Add(this.comboColorGridHeaderBack);
            this.ultraGroupBox10.Controls.Add(this.ultraLabel31);
            this.ultraGroupBox10.Location = new System.Drawing.Point(18, 525);
            this.ultraGroupBox10.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox10.Name = "ultraGroupBox10";
            this.ultraGroupBox10.Size = new System.Drawing.Size(531, 227);
            this.ultraGroupBox10.TabIndex = 26;
            this.ultraGroupBox10.Text = "Grid Colors";
            // 
            // comboColorGridRow
            // 
            this.comboColorGridRow.Color = System.Drawing.Color.Red;
            this.comboColorGridRow.Location = new System.Drawing.Point(133, 63);
            this.comboColorGridRow.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorGridRow.Name = "comboColorGridRow";
            this.comboColorGridRow.Size = new System.Drawing.Size(380, 25);
            this.comboColorGridRow.TabIndex = 3;
            this.comboColorGridRow.Text = "Red";
            // 
            // ultraLabel26
            // 
            var appearance28 = new Infragistics.Win.Appearance();
            appearance28.TextHAlignAsString = "Right";
            appearance28.TextVAlignAsString = "Middle";
            this.ultraLabel26.Appearance = appearance28;
            this.ultraLabel26.Location = new System.Drawing.Point(12, 63);
            this.ultraLabel26.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel26.Name = "ultraLabel26";
            this.ultraLabel26.Size = new System.Drawing.Size(113, 30);
            this.ultraLabel26.TabIndex = 2;
            this.ultraLabel26.Text = "Row:";
            // 
            // comboColorGridFilterRow
            // 
            this.comboColorGridFilterRow.Color = System.Drawing.Color.Red;
            this.comboColorGridFilterRow.Location = new System.Drawing.Point(133, 141);
            this.comboColorGridFilterRow.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorGridFilterRow.Name = "comboColorGridFilterRow";
            this.comboColorGridFilterRow.Size = new System.Drawing.Size(380, 25);
            this.comboColorGridFilterRow.TabIndex = 7;
            this.comboColorGridFilterRow.Text = "Red";
            // 
            // ultraLabel27
            // 
            var appearance30 = new Infragistics.Win.Appearance();
            appearance30.TextHAlignAsString = "Right";
            appearance30.TextVAlignAsString = "Middle";
            this.ultraLabel27.Appearance = appearance30;
            this.ultraLabel27.Location = new System.Drawing.Point(12, 141);
            this.ultraLabel27.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel27.Name = "ultraLabel27";
            this.ultraLabel27.Size = new System.Drawing.Size(113, 30);
            this.ultraLabel27.TabIndex = 6;
            this.ultraLabel27.Text = "Filter Row:";
            // 
            // comboColorGridAlternateRow
            // 
            this.comboColorGridAlternateRow.Color = System.Drawing.Color.Red;
            this.comboColorGridAlternateRow.Location = new System.Drawing.Point(133, 103);
            this.comboColorGridAlternateRow.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorGridAlternateRow.Name = "comboColorGridAlternateRow";
            this.comboColorGridAlternateRow.Size = new System.Drawing.Size(380, 25);
            this.comboColorGridAlternateRow.TabIndex = 5;
            this.comboColorGridAlternateRow.Text = "Red";
            // 
            // ultraLabel28
            // 
            var appearance32 = new Infragistics.Win.Appearance();
            appearance32.TextHAlignAsString = "Right";
            appearance32.TextVAlignAsString = "Middle";
            this.ultraLabel28.Appearance = appearance32;
            this.ultraLabel28.Location = new System.Drawing.Point(12, 103);
            this.ultraLabel28.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel28.Name = "ultraLabel28";
            this.ultraLabel28.Size = new System.Drawing.Size(113, 30);
            this.ultraLabel28.TabIndex = 4;
            this.ultraLabel28.Text = "Alternate Row:";
            // 
            // comboColorGridBlank
            // 
            this.comboColorGridBlank.Color = System.Drawing.Color.Red;
            this.comboColorGridBlank.Location = new System.Drawing.Point(133, 25);
            this.comboColorGridBlank.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorGridBlank.Name = "comboColorGridBlank";
            this.comboColorGridBlank.Size = new System.Drawing.Size(380, 25);
            this.comboColorGridBlank.TabIndex = 1;
            this.comboColorGridBlank.Text = "Red";
            // 
            // ultraLabel29
            // 
            var appearance34 = new Infragistics.Win.Appearance();
            appearance34.TextHAlignAsString = "Right";
            appearance34.TextVAlignAsString = "Middle";
            this.ultraLabel29.Appearance = appearance34;
            this.ultraLabel29.Location = new System.Drawing.Point(12, 25);
            this.ultraLabel29.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel29.Name = "ultraLabel29";
            this.ultraLabel29.Size = new System.Drawing.Size(113, 30);
            this.ultraLabel29.TabIndex = 0;
            this.ultraLabel29.Text = "Blank:";
            // 
            // comboColorGridHeaderBack
            // 
            this.comboColorGridHeaderBack.Color = System.Drawing.Color.Red;
            this.comboColorGridHeaderBack.Location = new System.Drawing.Point(133, 180);
            this.comboColorGridHeaderBack.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorGridHeaderBack.Name = "comboColorGridHeaderBack";
            this.comboColorGridHeaderBack.Size = new System.Drawing.Size(380, 25);
            this.comboColorGridHeaderBack.TabIndex = 9;
            this.comboColorGridHeaderBack.Text = "Red";
            // 
            // ultraLabel31
            // 
            var appearance38 = new Infragistics.Win.Appearance();
            appearance38.TextHAlignAsString = "Right";
            appearance38.TextVAlignAsString = "Middle";
            this.ultraLabel31.Appearance = appearance38;
            this.ultraLabel31.Location = new System.Drawing.Point(12, 180);
            this.ultraLabel31.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel31.Name = "ultraLabel31";
            this.ultraLabel31.Size = new System.Drawing.Size(113, 30);
            this.ultraLabel31.TabIndex = 8;
            this.ultraLabel31.Text = "Header:";
            // 
            // comboColorPassiveText
            // 
            this.comboColorPassiveText.Color = System.Drawing.Color.Red;
            this.comboColorPassiveText.Location = new System.Drawing.Point(163, 249);
            this.comboColorPassiveText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorPassiveText.Name = "comboColorPassiveText";
            this.comboColorPassiveText.Size = new System.Drawing.Size(379, 25);
            this.comboColorPassiveText.TabIndex = 13;
            this.comboColorPassiveText.Text = "Red";
            // 
            // ultraLabel25
            // 
            var appearance12 = new Infragistics.Win.Appearance();
            appearance12.TextHAlignAsString = "Right";
            appearance12.TextVAlignAsString = "Middle";
            this.ultraLabel25.Appearance = appearance12;
            this.ultraLabel25.Location = new System.Drawing.Point(19, 249);
            this.ultraLabel25.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel25.Name = "ultraLabel25";
            this.ultraLabel25.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel25.TabIndex = 12;
            this.ultraLabel25.Text = "Label:";
            // 
            // comboColorDisabledButton
            // 
            this.comboColorDisabledButton.Color = System.Drawing.Color.Red;
            this.comboColorDisabledButton.Location = new System.Drawing.Point(163, 325);
            this.comboColorDisabledButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorDisabledButton.Name = "comboColorDisabledButton";
            this.comboColorDisabledButton.Size = new System.Drawing.Size(379, 25);
            this.comboColorDisabledButton.TabIndex = 17;
            this.comboColorDisabledButton.Text = "Red";
            // 
            // ultraLabel24
            // 
            var appearance14 = new Infragistics.Win.Appearance();
            appearance14.TextHAlignAsString = "Right";
            appearance14.TextVAlignAsString = "Middle";
            this.ultraLabel24.Appearance = appearance14;
            this.ultraLabel24.Location = new System.Drawing.Point(19, 325);
            this.ultraLabel24.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel24.Name = "ultraLabel24";
            this.ultraLabel24.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel24.TabIndex = 16;
            this.ultraLabel24.Text = "Disabled Button:";
            // 
            // comboColorButton
            // 
            this.comboColorButton.Color = System.Drawing.Color.Red;
            this.comboColorButton.Location = new System.Drawing.Point(163, 287);
            this.comboColorButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorButton.Name = "comboColorButton";
            this.comboColorButton.Size = new System.Drawing.Size(379, 25);
            this.comboColorButton.TabIndex = 15;
            this.comboColorButton.Text = "Red";
            // 
            // ultraLabel23
            // 
            var appearance16 = new Infragistics.Win.Appearance();
            appearance16.TextHAlignAsString = "Right";
            appearance16.TextVAlignAsString = "Middle";
            this.ultraLabel23.Appearance = appearance16;
            this.ultraLabel23.Location = new System.Drawing.Point(19, 287);
            this.ultraLabel23.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel23.Name = "ultraLabel23";
            this.ultraLabel23.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel23.TabIndex = 14;
            this.ultraLabel23.Text = "Button:";
            // 
            // comboColorDisabledText
            // 
            this.comboColorDisabledText.Color = System.Drawing.Color.Red;
            this.comboColorDisabledText.Location = new System.Drawing.Point(163, 210);
            this.comboColorDisabledText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorDisabledText.Name = "comboColorDisabledText";
            this.comboColorDisabledText.Size = new System.Drawing.Size(379, 25);
            this.comboColorDisabledText.TabIndex = 11;
            this.comboColorDisabledText.Text = "Red";
            // 
            // ultraLabel22
            // 
            var appearance62 = new Infragistics.Win.Appearance();
            appearance62.TextHAlignAsString = "Right";
            appearance62.TextVAlignAsString = "Middle";
            this.ultraLabel22.Appearance = appearance62;
            this.ultraLabel22.Location = new System.Drawing.Point(19, 210);
            this.ultraLabel22.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel22.Name = "ultraLabel22";
            this.ultraLabel22.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel22.TabIndex = 10;
            this.ultraLabel22.Text = "Disabled Text:";
            // 
            // comboColorDisabledControl
            // 
            this.comboColorDisabledControl.Color = System.Drawing.Color.Red;
            this.comboColorDisabledControl.Location = new System.Drawing.Point(163, 172);
            this.comboColorDisabledControl.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorDisabledControl.Name = "comboColorDisabledControl";
            this.comboColorDisabledControl.Size = new System.Drawing.Size(379, 25);
            this.comboColorDisabledControl.TabIndex = 9;
            this.comboColorDisabledControl.Text = "Red";
            // 
            // ultraLabel21
            // 
            var appearance42 = new Infragistics.Win.Appearance();
            appearance42.TextHAlignAsString = "Right";
            appearance42.TextVAlignAsString = "Middle";
            this.ultraLabel21.Appearance = appearance42;
            this.ultraLabel21.Location = new System.Drawing.Point(19, 172);
            this.ultraLabel21.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel21.Name = "ultraLabel21";
            this.ultraLabel21.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel21.TabIndex = 8;
            this.ultraLabel21.Text = "Disabled Control:";
            // 
            // comboColorText
            // 
            this.comboColorText.Color = System.Drawing.Color.Red;
            this.comboColorText.Location = new System.Drawing.Point(163, 133);
            this.comboColorText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorText.Name = "comboColorText";
            this.comboColorText.Size = new System.Drawing.Size(379, 25);
            this.comboColorText.TabIndex = 7;
            this.comboColorText.Text = "Red";
            // 
            // ultraLabel20
            // 
            var appearance40 = new Infragistics.Win.Appearance();
            appearance40.TextHAlignAsString = "Right";
            appearance40.TextVAlignAsString = "Middle";
            this.ultraLabel20.Appearance = appearance40;
            this.ultraLabel20.Location = new System.Drawing.Point(19, 133);
            this.ultraLabel20.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel20.Name = "ultraLabel20";
            this.ultraLabel20.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel20.TabIndex = 6;
            this.ultraLabel20.Text = "Text:";
            // 
            // comboColorControl
            // 
            this.comboColorControl.Color = System.Drawing.Color.Red;
            this.comboColorControl.Location = new System.Drawing.Point(163, 95);
            this.comboColorControl.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorControl.Name = "comboColorControl";
            this.comboColorControl.Size = new System.Drawing.Size(379, 25);
            this.comboColorControl.TabIndex = 5;
            this.comboColorControl.Text = "Red";
            // 
            // ultraLabel19
            // 
            var appearance54 = new Infragistics.Win.Appearance();
            appearance54.TextHAlignAsString = "Right";
            appearance54.TextVAlignAsString = "Middle";
            this.ultraLabel19.Appearance = appearance54;
            this.ultraLabel19.Location = new System.Drawing.Point(19, 95);
            this.ultraLabel19.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel19.Name = "ultraLabel19";
            this.ultraLabel19.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel19.TabIndex = 4;
            this.ultraLabel19.Text = "Control:";
            // 
            // btnResetWindowColorDefaults
            // 
            this.btnResetWindowColorDefaults.Location = new System.Drawing.Point(19, 763);
            this.btnResetWindowColorDefaults.Margin = new System.Windows.Forms.Padding(5);
            this.btnResetWindowColorDefaults.Name = "btnResetWindowColorDefaults";
            this.btnResetWindowColorDefaults.Size = new System.Drawing.Size(258, 30);
            this.btnResetWindowColorDefaults.TabIndex = 27;
            this.btnResetWindowColorDefaults.Text = "Reset to Window Color Defaults";
            this.btnResetWindowColorDefaults.Click += new System.EventHandler(this.btnResetWindowColorDefaults_Click);
            // 
            // comboColorBorder
            // 
            this.comboColorBorder.Color = System.Drawing.Color.Red;
            this.comboColorBorder.Location = new System.Drawing.Point(163, 404);
            this.comboColorBorder.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorBorder.Name = "comboColorBorder";
            this.comboColorBorder.Size = new System.Drawing.Size(379, 25);
            this.comboColorBorder.TabIndex = 21;
            this.comboColorBorder.Text = "Red";
            // 
            // ultraLabel18
            // 
            var appearance18 = new Infragistics.Win.Appearance();
            appearance18.TextHAlignAsString = "Right";
            appearance18.TextVAlignAsString = "Middle";
            this.ultraLabel18.Appearance = appearance18;
            this.ultraLabel18.Location = new System.Drawing.Point(19, 404);
            this.ultraLabel18.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel18.Name = "ultraLabel18";
            this.ultraLabel18.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel18.TabIndex = 20;
            this.ultraLabel18.Text = "Border:";
            // 
            // comboColorPanel
            // 
            this.comboColorPanel.Color = System.Drawing.Color.Red;
            this.comboColorPanel.Location = new System.Drawing.Point(163, 55);
            this.comboColorPanel.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorPanel.Name = "comboColorPanel";
            this.comboColorPanel.Size = new System.Drawing.Size(379, 25);
            this.comboColorPanel.TabIndex = 3;
            this.comboColorPanel.Text = "Red";
            // 
            // ultraLabel17
            // 
            var appearance20 = new Infragistics.Win.Appearance();
            appearance20.TextHAlignAsString = "Right";
            appearance20.TextVAlignAsString = "Middle";
            this.ultraLabel17.Appearance = appearance20;
            this.ultraLabel17.Location = new System.Drawing.Point(19, 55);
            this.ultraLabel17.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel17.Name = "ultraLabel17";
            this.ultraLabel17.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel17.TabIndex = 2;
            this.ultraLabel17.Text = "Panel:";
            // 
            // comboColorActiveWindowTitle
            // 
            this.comboColorActiveWindowTitle.Color = System.Drawing.Color.Red;
            this.comboColorActiveWindowTitle.Location = new System.Drawing.Point(163, 17);
            this.comboColorActiveWindowTitle.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorActiveWindowTitle.Name = "comboColorActiveWindowTitle";
            this.comboColorActiveWindowTitle.Size = new System.Drawing.Size(379, 25);
            this.comboColorActiveWindowTitle.TabIndex = 1;
            this.comboColorActiveWindowTitle.Text = "Red";
            // 
            // ultraLabel16
            // 
            var appearance50 = new Infragistics.Win.Appearance();
            appearance50.TextHAlignAsString = "Right";
            appearance50.TextVAlignAsString = "Middle";
            this.ultraLabel16.Appearance = appearance50;
            this.ultraLabel16.Location = new System.Drawing.Point(19, 17);
            this.ultraLabel16.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel16.Name = "ultraLabel16";
            this.ultraLabel16.Size = new System.Drawing.Size(135, 30);
            this.ultraLabel16.TabIndex = 0;
            this.ultraLabel16.Text = "Active Title:";
            // 
            // tabPageChartColors
            // 
            this.tabPageChartColors.AutoScroll = true;
            this.tabPageChartColors.Controls.Add(this.chartColorsSettings);
            this.tabPageChartColors.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageChartColors.Margin = new System.Windows.Forms.Padding(5);
            this.tabPageChartColors.Name = "tabPageChartColors";
            this.tabPageChartColors.Size = new System.Drawing.Size(567, 718);
            // 
            // chartColorsSettings
            // 
            this.chartColorsSettings.AutoScrollMargin = new System.Drawing.Size(0, 8);
            this.chartColorsSettings.BackColor = System.Drawing.SystemColors.Control;
            this.chartColorsSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartColorsSettings.Location = new System.Drawing.Point(0, 0);
            this.chartColorsSettings.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.chartColorsSettings.Name = "chartColorsSettings";
            this.chartColorsSettings.Size = new System.Drawing.Size(567, 718);
            this.chartColorsSettings.TabIndex = 0;
            // 
            // tabPageDataColors
            // 
            this.tabPageDataColors.AutoScroll = true;
            this.tabPageDataColors.AutoScrollMargin = new System.Drawing.Size(0, 8);
            this.tabPageDataColors.Controls.Add(this.ultraGroupBox11);
            this.tabPageDataColors.Controls.Add(this.btnResetDataColorDefaults);
            this.tabPageDataColors.Controls.Add(this.ultraGroupBox3);
            this.tabPageDataColors.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageDataColors.Margin = new System.Windows.Forms.Padding(5);
            this.tabPageDataColors.Name = "tabPageDataColors";
            this.tabPageDataColors.Size = new System.Drawing.Size(567, 718);
            // 
            // ultraGroupBox11
            // 
            this.ultraGroupBox11.Controls.Add(this.comboColorShort);
            this.ultraGroupBox11.Controls.Add(this.ultraLabel34);
            this.ultraGroupBox11.Controls.Add(this.comboColorLong);
            this.ultraGroupBox11.Controls.Add(this.ultraLabel35);
            this.ultraGroupBox11.Location = new System.Drawing.Point(19, 283);
            this.ultraGroupBox11.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox11.Name = "ultraGroupBox11";
            this.ultraGroupBox11.Size = new System.Drawing.Size(531, 113);
            this.ultraGroupBox11.TabIndex = 1;
            this.ultraGroupBox11.Text = "Long/Short";
            // 
            // comboColorShort
            // 
            this.comboColorShort.Color = System.Drawing.Color.Red;
            this.comboColorShort.Location = new System.Drawing.Point(144, 65);
            this.comboColorShort.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorShort.Name = "comboColorShort";
            this.comboColorShort.Size = new System.Drawing.Size(370, 25);
            this.comboColorShort.TabIndex = 3;
            this.comboColorShort.Text = "Red";
            // 
            // ultraLabel34
            // 
            var appearance2 = new Infragistics.Win.Appearance();
            appearance2.TextHAlignAsString = "Right";
            appearance2.TextVAlignAsString = "Middle";
            this.ultraLabel34.Appearance = appearance2;
            this.ultraLabel34.Location = new System.Drawing.Point(21, 63);
            this.ultraLabel34.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel34.Name = "ultraLabel34";
            this.ultraLabel34.Size = new System.Drawing.Size(114, 30);
            this.ultraLabel34.TabIndex = 2;
            this.ultraLabel34.Text = "Short Position:";
            // 
            // comboColorLong
            // 
            this.comboColorLong.Color = System.Drawing.Color.Red;
            this.comboColorLong.Location = new System.Drawing.Point(144, 27);
            this.comboColorLong.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorLong.Name = "comboColorLong";
            this.comboColorLong.Size = new System.Drawing.Size(370, 25);
            this.comboColorLong.TabIndex = 1;
            this.comboColorLong.Text = "Red";
            // 
            // ultraLabel35
            // 
            var appearance4 = new Infragistics.Win.Appearance();
            appearance4.TextHAlignAsString = "Right";
            appearance4.TextVAlignAsString = "Middle";
            this.ultraLabel35.Appearance = appearance4;
            this.ultraLabel35.Location = new System.Drawing.Point(21, 25);
            this.ultraLabel35.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel35.Name = "ultraLabel35";
            this.ultraLabel35.Size = new System.Drawing.Size(114, 30);
            this.ultraLabel35.TabIndex = 0;
            this.ultraLabel35.Text = "Long Position:";
            // 
            // btnResetDataColorDefaults
            // 
            this.btnResetDataColorDefaults.Location = new System.Drawing.Point(19, 407);
            this.btnResetDataColorDefaults.Margin = new System.Windows.Forms.Padding(5);
            this.btnResetDataColorDefaults.Name = "btnResetDataColorDefaults";
            this.btnResetDataColorDefaults.Size = new System.Drawing.Size(258, 33);
            this.btnResetDataColorDefaults.TabIndex = 44;
            this.btnResetDataColorDefaults.Text = "Reset to Data Color Defaults";
            this.btnResetDataColorDefaults.Click += new System.EventHandler(this.btnResetDataColorDefaults_Click);
            // 
            // ultraGroupBox3
            // 
            this.ultraGroupBox3.Controls.Add(this.comboColorNegativeRow);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel30);
            this.ultraGroupBox3.Controls.Add(this.comboColorNeutralRow);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel32);
            this.ultraGroupBox3.Controls.Add(this.comboColorPositiveRow);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel33);
            this.ultraGroupBox3.Controls.Add(this.comboColorNegative);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox3.Controls.Add(this.comboColorNeutral);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox3.Controls.Add(this.comboColorPositive);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel8);
            this.ultraGroupBox3.Location = new System.Drawing.Point(19, 6);
            this.ultraGroupBox3.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.Size = new System.Drawing.Size(531, 268);
            this.ultraGroupBox3.TabIndex = 0;
            this.ultraGroupBox3.Text = "Positive/Negative";
            // 
            // comboColorNegativeRow
            // 
            this.comboColorNegativeRow.Color = System.Drawing.Color.Red;
            this.comboColorNegativeRow.Location = new System.Drawing.Point(144, 219);
            this.comboColorNegativeRow.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorNegativeRow.Name = "comboColorNegativeRow";
            this.comboColorNegativeRow.Size = new System.Drawing.Size(370, 25);
            this.comboColorNegativeRow.TabIndex = 11;
            this.comboColorNegativeRow.Text = "Red";
            // 
            // ultraLabel30
            // 
            var appearance48 = new Infragistics.Win.Appearance();
            appearance48.TextHAlignAsString = "Right";
            appearance48.TextVAlignAsString = "Middle";
            this.ultraLabel30.Appearance = appearance48;
            this.ultraLabel30.Location = new System.Drawing.Point(21, 218);
            this.ultraLabel30.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel30.Name = "ultraLabel30";
            this.ultraLabel30.Size = new System.Drawing.Size(114, 30);
            this.ultraLabel30.TabIndex = 10;
            this.ultraLabel30.Text = "Negative Row:";
            // 
            // comboColorNeutralRow
            // 
            this.comboColorNeutralRow.Color = System.Drawing.Color.Red;
            this.comboColorNeutralRow.Location = new System.Drawing.Point(144, 181);
            this.comboColorNeutralRow.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorNeutralRow.Name = "comboColorNeutralRow";
            this.comboColorNeutralRow.Size = new System.Drawing.Size(370, 25);
            this.comboColorNeutralRow.TabIndex = 9;
            this.comboColorNeutralRow.Text = "Red";
            // 
            // ultraLabel32
            // 
            var appearance56 = new Infragistics.Win.Appearance();
            appearance56.TextHAlignAsString = "Right";
            appearance56.TextVAlignAsString = "Middle";
            this.ultraLabel32.Appearance = appearance56;
            this.ultraLabel32.Location = new System.Drawing.Point(21, 180);
            this.ultraLabel32.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel32.Name = "ultraLabel32";
            this.ultraLabel32.Size = new System.Drawing.Size(114, 30);
            this.ultraLabel32.TabIndex = 8;
            this.ultraLabel32.Text = "Neutral Row:";
            // 
            // comboColorPositiveRow
            // 
            this.comboColorPositiveRow.Color = System.Drawing.Color.Red;
            this.comboColorPositiveRow.Location = new System.Drawing.Point(144, 143);
            this.comboColorPositiveRow.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorPositiveRow.Name = "comboColorPositiveRow";
            this.comboColorPositiveRow.Size = new System.Drawing.Size(370, 25);
            this.comboColorPositiveRow.TabIndex = 7;
            this.comboColorPositiveRow.Text = "Red";
            // 
            // ultraLabel33
            // 
            var appearance58 = new Infragistics.Win.Appearance();
            appearance58.TextHAlignAsString = "Right";
            appearance58.TextVAlignAsString = "Middle";
            this.ultraLabel33.Appearance = appearance58;
            this.ultraLabel33.Location = new System.Drawing.Point(21, 141);
            this.ultraLabel33.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel33.Name = "ultraLabel33";
            this.ultraLabel33.Size = new System.Drawing.Size(114, 30);
            this.ultraLabel33.TabIndex = 6;
            this.ultraLabel33.Text = "Positive Row:";
            // 
            // comboColorNegative
            // 
            this.comboColorNegative.Color = System.Drawing.Color.Red;
            this.comboColorNegative.Location = new System.Drawing.Point(144, 104);
            this.comboColorNegative.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorNegative.Name = "comboColorNegative";
            this.comboColorNegative.Size = new System.Drawing.Size(370, 25);
            this.comboColorNegative.TabIndex = 5;
            this.comboColorNegative.Text = "Red";
            // 
            // ultraLabel2
            // 
            var appearance6 = new Infragistics.Win.Appearance();
            appearance6.TextHAlignAsString = "Right";
            appearance6.TextVAlignAsString = "Middle";
            this.ultraLabel2.Appearance = appearance6;
            this.ultraLabel2.Location = new System.Drawing.Point(21, 103);
            this.ultraLabel2.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(114, 30);
            this.ultraLabel2.TabIndex = 4;
            this.ultraLabel2.Text = "Negative:";
            // 
            // comboColorNeutral
            // 
            this.comboColorNeutral.Color = System.Drawing.Color.Red;
            this.comboColorNeutral.Location = new System.Drawing.Point(144, 65);
            this.comboColorNeutral.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorNeutral.Name = "comboColorNeutral";
            this.comboColorNeutral.Size = new System.Drawing.Size(370, 25);
            this.comboColorNeutral.TabIndex = 3;
            this.comboColorNeutral.Text = "Red";
            // 
            // ultraLabel1
            // 
            var appearance8 = new Infragistics.Win.Appearance();
            appearance8.TextHAlignAsString = "Right";
            appearance8.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance8;
            this.ultraLabel1.Location = new System.Drawing.Point(21, 63);
            this.ultraLabel1.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(114, 30);
            this.ultraLabel1.TabIndex = 2;
            this.ultraLabel1.Text = "Neutral:";
            // 
            // comboColorPositive
            // 
            this.comboColorPositive.Color = System.Drawing.Color.Red;
            this.comboColorPositive.Location = new System.Drawing.Point(144, 27);
            this.comboColorPositive.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorPositive.Name = "comboColorPositive";
            this.comboColorPositive.Size = new System.Drawing.Size(370, 25);
            this.comboColorPositive.TabIndex = 1;
            this.comboColorPositive.Text = "Red";
            // 
            // ultraLabel8
            // 
            var appearance10 = new Infragistics.Win.Appearance();
            appearance10.TextHAlignAsString = "Right";
            appearance10.TextVAlignAsString = "Middle";
            this.ultraLabel8.Appearance = appearance10;
            this.ultraLabel8.Location = new System.Drawing.Point(21, 25);
            this.ultraLabel8.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(114, 30);
            this.ultraLabel8.TabIndex = 0;
            this.ultraLabel8.Text = "Positive:";
            // 
            // tabPageOrderColors
            // 
            this.tabPageOrderColors.AutoScroll = true;
            this.tabPageOrderColors.AutoScrollMargin = new System.Drawing.Size(0, 8);
            this.tabPageOrderColors.Controls.Add(this.ultraGroupBox14);
            this.tabPageOrderColors.Controls.Add(this.btnResetOrderColorDefaults);
            this.tabPageOrderColors.Controls.Add(this.ultraGroupBox9);
            this.tabPageOrderColors.Controls.Add(this.ultraGroupBox8);
            this.tabPageOrderColors.Controls.Add(this.ultraGroupBox7);
            this.tabPageOrderColors.Controls.Add(this.ultraGroupBox6);
            this.tabPageOrderColors.Controls.Add(this.ultraGroupBox5);
            this.tabPageOrderColors.Controls.Add(this.ultraGroupBox4);
            this.tabPageOrderColors.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageOrderColors.Margin = new System.Windows.Forms.Padding(5);
            this.tabPageOrderColors.Name = "tabPageOrderColors";
            this.tabPageOrderColors.Size = new System.Drawing.Size(567, 718);
            // 
            // ultraGroupBox14
            // 
            this.ultraGroupBox14.Controls.Add(this.comboColorReplaceLastText);
            this.ultraGroupBox14.Controls.Add(this.ultraLabel40);
            this.ultraGroupBox14.Controls.Add(this.comboColorReplaceLastButton);
            this.ultraGroupBox14.Controls.Add(this.ultraLabel41);
            this.ultraGroupBox14.Location = new System.Drawing.Point(19, 725);
            this.ultraGroupBox14.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox14.Name = "ultraGroupBox14";
            this.ultraGroupBox14.Size = new System.Drawing.Size(531, 112);
            this.ultraGroupBox14.TabIndex = 6;
            this.ultraGroupBox14.Text = "Replace Last";
            // 
            // comboColorReplaceLastText
            // 
            this.comboColorReplaceLastText.Color = System.Drawing.Color.Red;
            this.comboColorReplaceLastText.Location = new System.Drawing.Point(76, 65);
            this.comboColorReplaceLastText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorReplaceLastText.Name = "comboColorReplaceLastText";
            this.comboColorReplaceLastText.Size = new System.Drawing.Size(438, 25);
            this.comboColorReplaceLastText.TabIndex = 3;
            this.comboColorReplaceLastText.Text = "Red";
            // 
            // ultraLabel40
            // 
            var appearance60 = new Infragistics.Win.Appearance();
            appearance60.TextHAlignAsString = "Right";
            appearance60.TextVAlignAsString = "Middle";
            this.ultraLabel40.Appearance = appearance60;
            this.ultraLabel40.Location = new System.Drawing.Point(8, 63);
            this.ultraLabel40.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel40.Name = "ultraLabel40";
            this.ultraLabel40.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel40.TabIndex = 2;
            this.ultraLabel40.Text = "Text:";
            // 
            // comboColorReplaceLastButton
            // 
            this.comboColorReplaceLastButton.Color = System.Drawing.Color.Red;
            this.comboColorReplaceLastButton.Location = new System.Drawing.Point(76, 27);
            this.comboColorReplaceLastButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorReplaceLastButton.Name = "comboColorReplaceLastButton";
            this.comboColorReplaceLastButton.Size = new System.Drawing.Size(438, 25);
            this.comboColorReplaceLastButton.TabIndex = 1;
            this.comboColorReplaceLastButton.Text = "Red";
            // 
            // ultraLabel41
            // 
            var appearance66 = new Infragistics.Win.Appearance();
            appearance66.TextHAlignAsString = "Right";
            appearance66.TextVAlignAsString = "Middle";
            this.ultraLabel41.Appearance = appearance66;
            this.ultraLabel41.Location = new System.Drawing.Point(8, 25);
            this.ultraLabel41.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel41.Name = "ultraLabel41";
            this.ultraLabel41.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel41.TabIndex = 0;
            this.ultraLabel41.Text = "Button:";
            // 
            // btnResetOrderColorDefaults
            // 
            this.btnResetOrderColorDefaults.Location = new System.Drawing.Point(19, 853);
            this.btnResetOrderColorDefaults.Margin = new System.Windows.Forms.Padding(5);
            this.btnResetOrderColorDefaults.Name = "btnResetOrderColorDefaults";
            this.btnResetOrderColorDefaults.Size = new System.Drawing.Size(258, 30);
            this.btnResetOrderColorDefaults.TabIndex = 7;
            this.btnResetOrderColorDefaults.Text = "Reset to Order Color Defaults";
            this.btnResetOrderColorDefaults.Click += new System.EventHandler(this.btnResetOrderColorDefaults_Click);
            // 
            // ultraGroupBox9
            // 
            this.ultraGroupBox9.Controls.Add(this.comboColorCoverText);
            this.ultraGroupBox9.Controls.Add(this.ultraLabel14);
            this.ultraGroupBox9.Controls.Add(this.comboColorCoverButton);
            this.ultraGroupBox9.Controls.Add(this.ultraLabel15);
            this.ultraGroupBox9.Location = new System.Drawing.Point(19, 365);
            this.ultraGroupBox9.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox9.Name = "ultraGroupBox9";
            this.ultraGroupBox9.Size = new System.Drawing.Size(531, 112);
            this.ultraGroupBox9.TabIndex = 3;
            this.ultraGroupBox9.Text = "Cover";
            // 
            // comboColorCoverText
            // 
            this.comboColorCoverText.Color = System.Drawing.Color.Red;
            this.comboColorCoverText.Location = new System.Drawing.Point(76, 65);
            this.comboColorCoverText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorCoverText.Name = "comboColorCoverText";
            this.comboColorCoverText.Size = new System.Drawing.Size(438, 25);
            this.comboColorCoverText.TabIndex = 3;
            this.comboColorCoverText.Text = "Red";
            // 
            // ultraLabel14
            // 
            var appearance26 = new Infragistics.Win.Appearance();
            appearance26.TextHAlignAsString = "Right";
            appearance26.TextVAlignAsString = "Middle";
            this.ultraLabel14.Appearance = appearance26;
            this.ultraLabel14.Location = new System.Drawing.Point(8, 63);
            this.ultraLabel14.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel14.Name = "ultraLabel14";
            this.ultraLabel14.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel14.TabIndex = 2;
            this.ultraLabel14.Text = "Text:";
            // 
            // comboColorCoverButton
            // 
            this.comboColorCoverButton.Color = System.Drawing.Color.Red;
            this.comboColorCoverButton.Location = new System.Drawing.Point(76, 27);
            this.comboColorCoverButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorCoverButton.Name = "comboColorCoverButton";
            this.comboColorCoverButton.Size = new System.Drawing.Size(438, 25);
            this.comboColorCoverButton.TabIndex = 1;
            this.comboColorCoverButton.Text = "Red";
            // 
            // ultraLabel15
            // 
            var appearance64 = new Infragistics.Win.Appearance();
            appearance64.TextHAlignAsString = "Right";
            appearance64.TextVAlignAsString = "Middle";
            this.ultraLabel15.Appearance = appearance64;
            this.ultraLabel15.Location = new System.Drawing.Point(8, 25);
            this.ultraLabel15.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel15.Name = "ultraLabel15";
            this.ultraLabel15.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel15.TabIndex = 0;
            this.ultraLabel15.Text = "Button:";
            // 
            // ultraGroupBox8
            // 
            this.ultraGroupBox8.Controls.Add(this.comboColorShortText);
            this.ultraGroupBox8.Controls.Add(this.ultraLabel12);
            this.ultraGroupBox8.Controls.Add(this.comboColorShortButton);
            this.ultraGroupBox8.Controls.Add(this.ultraLabel13);
            this.ultraGroupBox8.Location = new System.Drawing.Point(19, 245);
            this.ultraGroupBox8.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox8.Name = "ultraGroupBox8";
            this.ultraGroupBox8.Size = new System.Drawing.Size(531, 112);
            this.ultraGroupBox8.TabIndex = 2;
            this.ultraGroupBox8.Text = "Short";
            // 
            // comboColorShortText
            // 
            this.comboColorShortText.Color = System.Drawing.Color.Red;
            this.comboColorShortText.Location = new System.Drawing.Point(76, 65);
            this.comboColorShortText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorShortText.Name = "comboColorShortText";
            this.comboColorShortText.Size = new System.Drawing.Size(438, 25);
            this.comboColorShortText.TabIndex = 3;
            this.comboColorShortText.Text = "Red";
            // 
            // ultraLabel12
            // 
            var appearance70 = new Infragistics.Win.Appearance();
            appearance70.TextHAlignAsString = "Right";
            appearance70.TextVAlignAsString = "Middle";
            this.ultraLabel12.Appearance = appearance70;
            this.ultraLabel12.Location = new System.Drawing.Point(8, 63);
            this.ultraLabel12.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel12.Name = "ultraLabel12";
            this.ultraLabel12.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel12.TabIndex = 2;
            this.ultraLabel12.Text = "Text:";
            // 
            // comboColorShortButton
            // 
            this.comboColorShortButton.Color = System.Drawing.Color.Red;
            this.comboColorShortButton.Location = new System.Drawing.Point(76, 27);
            this.comboColorShortButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorShortButton.Name = "comboColorShortButton";
            this.comboColorShortButton.Size = new System.Drawing.Size(438, 25);
            this.comboColorShortButton.TabIndex = 1;
            this.comboColorShortButton.Text = "Red";
            // 
            // ultraLabel13
            // 
            var appearance68 = new Infragistics.Win.Appearance();
            appearance68.TextHAlignAsString = "Right";
            appearance68.TextVAlignAsString = "Middle";
            this.ultraLabel13.Appearance = appearance68;
            this.ultraLabel13.Location = new System.Drawing.Point(8, 25);
            this.ultraLabel13.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel13.Name = "ultraLabel13";
            this.ultraLabel13.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel13.TabIndex = 0;
            this.ultraLabel13.Text = "Button:";
            // 
            // ultraGroupBox7
            // 
            this.ultraGroupBox7.Controls.Add(this.comboColorSellText);
            this.ultraGroupBox7.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox7.Controls.Add(this.comboColorSellButton);
            this.ultraGroupBox7.Controls.Add(this.ultraLabel11);
            this.ultraGroupBox7.Location = new System.Drawing.Point(19, 126);
            this.ultraGroupBox7.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox7.Name = "ultraGroupBox7";
            this.ultraGroupBox7.Size = new System.Drawing.Size(531, 112);
            this.ultraGroupBox7.TabIndex = 1;
            this.ultraGroupBox7.Text = "Sell";
            // 
            // comboColorSellText
            // 
            this.comboColorSellText.Color = System.Drawing.Color.Red;
            this.comboColorSellText.Location = new System.Drawing.Point(76, 65);
            this.comboColorSellText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorSellText.Name = "comboColorSellText";
            this.comboColorSellText.Size = new System.Drawing.Size(438, 25);
            this.comboColorSellText.TabIndex = 3;
            this.comboColorSellText.Text = "Red";
            // 
            // ultraLabel10
            // 
            var appearance72 = new Infragistics.Win.Appearance();
            appearance72.TextHAlignAsString = "Right";
            appearance72.TextVAlignAsString = "Middle";
            this.ultraLabel10.Appearance = appearance72;
            this.ultraLabel10.Location = new System.Drawing.Point(8, 63);
            this.ultraLabel10.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel10.TabIndex = 2;
            this.ultraLabel10.Text = "Text:";
            // 
            // comboColorSellButton
            // 
            this.comboColorSellButton.Color = System.Drawing.Color.Red;
            this.comboColorSellButton.Location = new System.Drawing.Point(76, 27);
            this.comboColorSellButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorSellButton.Name = "comboColorSellButton";
            this.comboColorSellButton.Size = new System.Drawing.Size(438, 25);
            this.comboColorSellButton.TabIndex = 1;
            this.comboColorSellButton.Text = "Red";
            // 
            // ultraLabel11
            // 
            var appearance74 = new Infragistics.Win.Appearance();
            appearance74.TextHAlignAsString = "Right";
            appearance74.TextVAlignAsString = "Middle";
            this.ultraLabel11.Appearance = appearance74;
            this.ultraLabel11.Location = new System.Drawing.Point(8, 25);
            this.ultraLabel11.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel11.Name = "ultraLabel11";
            this.ultraLabel11.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel11.TabIndex = 0;
            this.ultraLabel11.Text = "Button:";
            // 
            // ultraGroupBox6
            // 
            this.ultraGroupBox6.Controls.Add(this.comboColorBuyText);
            this.ultraGroupBox6.Controls.Add(this.ultraLabel7);
            this.ultraGroupBox6.Controls.Add(this.comboColorBuyButton);
            this.ultraGroupBox6.Controls.Add(this.ultraLabel9);
            this.ultraGroupBox6.Location = new System.Drawing.Point(19, 6);
            this.ultraGroupBox6.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox6.Name = "ultraGroupBox6";
            this.ultraGroupBox6.Size = new System.Drawing.Size(531, 112);
            this.ultraGroupBox6.TabIndex = 0;
            this.ultraGroupBox6.Text = "Buy";
            // 
            // comboColorBuyText
            // 
            this.comboColorBuyText.Color = System.Drawing.Color.Red;
            this.comboColorBuyText.Location = new System.Drawing.Point(76, 65);
            this.comboColorBuyText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorBuyText.Name = "comboColorBuyText";
            this.comboColorBuyText.Size = new System.Drawing.Size(438, 25);
            this.comboColorBuyText.TabIndex = 3;
            this.comboColorBuyText.Text = "Red";
            // 
            // ultraLabel7
            // 
            var appearance76 = new Infragistics.Win.Appearance();
            appearance76.TextHAlignAsString = "Right";
            appearance76.TextVAlignAsString = "Middle";
            this.ultraLabel7.Appearance = appearance76;
            this.ultraLabel7.Location = new System.Drawing.Point(8, 63);
            this.ultraLabel7.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel7.TabIndex = 2;
            this.ultraLabel7.Text = "Text:";
            // 
            // comboColorBuyButton
            // 
            this.comboColorBuyButton.Color = System.Drawing.Color.Red;
            this.comboColorBuyButton.Location = new System.Drawing.Point(76, 24);
            this.comboColorBuyButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorBuyButton.Name = "comboColorBuyButton";
            this.comboColorBuyButton.Size = new System.Drawing.Size(438, 25);
            this.comboColorBuyButton.TabIndex = 1;
            this.comboColorBuyButton.Text = "Red";
            // 
            // ultraLabel9
            // 
            var appearance78 = new Infragistics.Win.Appearance();
            appearance78.TextHAlignAsString = "Right";
            appearance78.TextVAlignAsString = "Middle";
            this.ultraLabel9.Appearance = appearance78;
            this.ultraLabel9.Location = new System.Drawing.Point(8, 25);
            this.ultraLabel9.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel9.TabIndex = 0;
            this.ultraLabel9.Text = "Button:";
            // 
            // ultraGroupBox5
            // 
            this.ultraGroupBox5.Controls.Add(this.comboColorCancelLastText);
            this.ultraGroupBox5.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox5.Controls.Add(this.comboColorCancelLastButton);
            this.ultraGroupBox5.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox5.Location = new System.Drawing.Point(19, 605);
            this.ultraGroupBox5.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox5.Name = "ultraGroupBox5";
            this.ultraGroupBox5.Size = new System.Drawing.Size(531, 112);
            this.ultraGroupBox5.TabIndex = 5;
            this.ultraGroupBox5.Text = "Cancel Last";
            // 
            // comboColorCancelLastText
            // 
            this.comboColorCancelLastText.Color = System.Drawing.Color.Red;
            this.comboColorCancelLastText.Location = new System.Drawing.Point(76, 65);
            this.comboColorCancelLastText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorCancelLastText.Name = "comboColorCancelLastText";
            this.comboColorCancelLastText.Size = new System.Drawing.Size(438, 25);
            this.comboColorCancelLastText.TabIndex = 3;
            this.comboColorCancelLastText.Text = "Red";
            // 
            // ultraLabel5
            // 
            var appearance52 = new Infragistics.Win.Appearance();
            appearance52.TextHAlignAsString = "Right";
            appearance52.TextVAlignAsString = "Middle";
            this.ultraLabel5.Appearance = appearance52;
            this.ultraLabel5.Location = new System.Drawing.Point(8, 63);
            this.ultraLabel5.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel5.TabIndex = 2;
            this.ultraLabel5.Text = "Text:";
            // 
            // comboColorCancelLastButton
            // 
            this.comboColorCancelLastButton.Color = System.Drawing.Color.Red;
            this.comboColorCancelLastButton.Location = new System.Drawing.Point(76, 27);
            this.comboColorCancelLastButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorCancelLastButton.Name = "comboColorCancelLastButton";
            this.comboColorCancelLastButton.Size = new System.Drawing.Size(438, 25);
            this.comboColorCancelLastButton.TabIndex = 1;
            this.comboColorCancelLastButton.Text = "Red";
            // 
            // ultraLabel6
            // 
            var appearance80 = new Infragistics.Win.Appearance();
            appearance80.TextHAlignAsString = "Right";
            appearance80.TextVAlignAsString = "Middle";
            this.ultraLabel6.Appearance = appearance80;
            this.ultraLabel6.Location = new System.Drawing.Point(8, 25);
            this.ultraLabel6.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel6.TabIndex = 0;
            this.ultraLabel6.Text = "Button:";
            // 
            // ultraGroupBox4
            // 
            this.ultraGroupBox4.Controls.Add(this.comboColorPositionText);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox4.Controls.Add(this.comboColorPositionButton);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox4.Location = new System.Drawing.Point(19, 485);
            this.ultraGroupBox4.Margin = new System.Windows.Forms.Padding(5);
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            this.ultraGroupBox4.Size = new System.Drawing.Size(531, 112);
            this.ultraGroupBox4.TabIndex = 4;
            this.ultraGroupBox4.Text = "Position";
            // 
            // comboColorPositionText
            // 
            this.comboColorPositionText.Color = System.Drawing.Color.Red;
            this.comboColorPositionText.Location = new System.Drawing.Point(76, 65);
            this.comboColorPositionText.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorPositionText.Name = "comboColorPositionText";
            this.comboColorPositionText.Size = new System.Drawing.Size(438, 25);
            this.comboColorPositionText.TabIndex = 3;
            this.comboColorPositionText.Text = "Red";
            // 
            // ultraLabel3
            // 
            var appearance44 = new Infragistics.Win.Appearance();
            appearance44.TextHAlignAsString = "Right";
            appearance44.TextVAlignAsString = "Middle";
            this.ultraLabel3.Appearance = appearance44;
            this.ultraLabel3.Location = new System.Drawing.Point(8, 63);
            this.ultraLabel3.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel3.TabIndex = 2;
            this.ultraLabel3.Text = "Text:";
            // 
            // comboColorPositionButton
            // 
            this.comboColorPositionButton.Color = System.Drawing.Color.Red;
            this.comboColorPositionButton.Location = new System.Drawing.Point(76, 27);
            this.comboColorPositionButton.Margin = new System.Windows.Forms.Padding(5);
            this.comboColorPositionButton.Name = "comboColorPositionButton";
            this.comboColorPositionButton.Size = new System.Drawing.Size(438, 25);
            this.comboColorPositionButton.TabIndex = 1;
            this.comboColorPositionButton.Text = "Red";
            // 
            // ultraLabel4
            // 
            var appearance29 = new Infragistics.Win.Appearance();
            appearance29.TextHAlignAsString = "Right";
            appearance29.TextVAlignAsString = "Middle";
            this.ultraLabel4.Appearance = appearance29;
            this.ultraLabel4.Location = new System.Drawing.Point(8, 25);
            this.ultraLabel4.Margin = new System.Windows.Forms.Padding(5);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(58, 29);
            this.ultraLabel4.TabIndex = 0;
            this.ultraLabel4.Text = "Button:";
            // 
            // tabPageSound
            // 
            this.tabPageSound.AutoScroll = true;
            this.tabPageSound.AutoScrollMargin = new System.Drawing.Size(0, 8);
            this.tabPageSound.Controls.Add(this.soundSettings);
            this.tabPageSound.Controls.Add(this.btnResetSoundDefaults);
            this.tabPageSound.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageSound.Margin = new System.Windows.Forms.Padding(5);
            this.tabPageSound.Name = "tabPageSound";
            this.tabPageSound.Size = new System.Drawing.Size(567, 718);
            // 
            // soundSettings
            // 
            this.soundSettings.FillSound = null;
            this.soundSettings.Location = new System.Drawing.Point(5, 2);
            this.soundSettings.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.soundSettings.MarketCloseSound = null;
            this.soundSettings.MarketOpenSound = null;
            this.soundSettings.Name = "soundSettings";
            this.soundSettings.PartialFillSound = null;
            this.soundSettings.RejectSound = null;
            this.soundSettings.Size = new System.Drawing.Size(564, 481);
            this.soundSettings.TabIndex = 7;
            this.soundSettings.Volume = 40;
            this.soundSettings.WatchlistHighAlarmSound = null;
            this.soundSettings.WatchlistLowAlarmSound = null;
            // 
            // btnResetSoundDefaults
            // 
            this.btnResetSoundDefaults.Location = new System.Drawing.Point(19, 483);
            this.btnResetSoundDefaults.Margin = new System.Windows.Forms.Padding(5);
            this.btnResetSoundDefaults.Name = "btnResetSoundDefaults";
            this.btnResetSoundDefaults.Size = new System.Drawing.Size(258, 30);
            this.btnResetSoundDefaults.TabIndex = 6;
            this.btnResetSoundDefaults.Text = "Reset to Sound Defaults";
            this.btnResetSoundDefaults.Click += new System.EventHandler(this.btnResetSoundDefaults_Click);
            // 
            // GeneralPreferencesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControlGeneralPreferences);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "GeneralPreferencesControl";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.Size = new System.Drawing.Size(667, 727);
            this.Load += new System.EventHandler(this.GeneralPreferencesControl_Load);
            ((System.ComponentModel.ISupportInitialize)tabControlGeneralPreferences).EndInit();
            tabControlGeneralPreferences.ResumeLayout(false);
            tabPageSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox17).EndInit();
            ultraGroupBox17.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)cbHotKeyOnKeyUp).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupSessionCalculator).EndInit();
            groupSessionCalculator.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)cbSessions2).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox15).EndInit();
            ultraGroupBox15.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)cbPromptSaveLayoutOnClose).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox13).EndInit();
            ultraGroupBox13.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)cbShowConnectionStats).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox12).EndInit();
            ultraGroupBox12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)numericDecimalPlaces).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbThousandsSeparator).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox2).EndInit();
            ultraGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)cbHideAccountName).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox1).EndInit();
            ultraGroupBox1.ResumeLayout(false);
            ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)cbConfirmOrderPlacement).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbConfirmOrderCancellation).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbConfirmCxlLast).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbConfirmRplLast).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboDefaultVWAPType).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboDefaultIndicatorSet).EndInit();
            tabPageWindowColors.ResumeLayout(false);
            tabPageWindowColors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorHelpHighlight).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorErrorBackground).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorButtonBorder).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox10).EndInit();
            ultraGroupBox10.ResumeLayout(false);
            ultraGroupBox10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorGridRow).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorGridFilterRow).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorGridAlternateRow).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorGridBlank).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorGridHeaderBack).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPassiveText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorDisabledButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorDisabledText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorDisabledControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorBorder).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPanel).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorActiveWindowTitle).EndInit();
            tabPageChartColors.ResumeLayout(false);
            tabPageDataColors.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox11).EndInit();
            ultraGroupBox11.ResumeLayout(false);
            ultraGroupBox11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorShort).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorLong).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox3).EndInit();
            ultraGroupBox3.ResumeLayout(false);
            ultraGroupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorNegativeRow).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorNeutralRow).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPositiveRow).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorNegative).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorNeutral).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPositive).EndInit();
            tabPageOrderColors.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox14).EndInit();
            ultraGroupBox14.ResumeLayout(false);
            ultraGroupBox14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorReplaceLastText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorReplaceLastButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox9).EndInit();
            ultraGroupBox9.ResumeLayout(false);
            ultraGroupBox9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorCoverText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorCoverButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox8).EndInit();
            ultraGroupBox8.ResumeLayout(false);
            ultraGroupBox8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorShortText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorShortButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox7).EndInit();
            ultraGroupBox7.ResumeLayout(false);
            ultraGroupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorSellText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorSellButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox6).EndInit();
            ultraGroupBox6.ResumeLayout(false);
            ultraGroupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorBuyText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorBuyButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox5).EndInit();
            ultraGroupBox5.ResumeLayout(false);
            ultraGroupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorCancelLastText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorCancelLastButton).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox4).EndInit();
            ultraGroupBox4.ResumeLayout(false);
            ultraGroupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)comboColorPositionText).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboColorPositionButton).EndInit();
            tabPageSound.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
