using System.Windows;

namespace caltaVan.UI.MicrostructureFeed
{
    /// <summary>
    /// The feed's settings dialog: sensitivity thresholds of the three tiers and the active tier,
    /// the detectors' switches, the event lifespan and the flow / intention / absorption tuning,
    /// each tab with its Restore Defaults. It edits a copy of the settings; OK copies it into the feed's settings (which the feed
    /// follows and saves), Cancel leaves them as they were.
    /// </summary>
    public partial class MicrostructureFeedSettingsWindow : Window
    {
        private readonly MicrostructureFeedSettings _settings;

        public MicrostructureFeedSettingsWindow(MicrostructureFeedSettings settings)
        {
            _settings = settings;
            FeedSensitivityTierDefaults.ApplyToTiers(TierDefaultLow, TierDefaultMid, TierDefaultHigh);
            InitializeComponent();
            DataContext = settings.Clone();
        }

        /// <summary>
        /// Factory values of each tier; a threshold field that differs from its tier's value is
        /// marked (<see cref="MicrostructureFeedTierDiffChrome"/>).
        /// </summary>
        public MicrostructureFeedSensitivityTier TierDefaultLow { get; } = new();
        public MicrostructureFeedSensitivityTier TierDefaultMid { get; } = new();
        public MicrostructureFeedSensitivityTier TierDefaultHigh { get; } = new();

        /// <summary>Each tab's Restore Defaults puts that tab's values of the edited copy back to their factory values.</summary>
        private void OnRestoreThresholds(object sender, RoutedEventArgs e) => ((MicrostructureFeedSettings)DataContext).RestoreThresholdTiersToFactoryDefaults();

        private void OnRestoreDetectors(object sender, RoutedEventArgs e) => ((MicrostructureFeedSettings)DataContext).RestoreVisibilityDetectorsToFactoryDefaults();

        private void OnRestoreSettings(object sender, RoutedEventArgs e) => ((MicrostructureFeedSettings)DataContext).RestoreSettingsTabToFactoryDefaults();

        private void OnOk(object sender, RoutedEventArgs e)
        {
            _settings.CopyFrom((MicrostructureFeedSettings)DataContext);
            DialogResult = true;
        }
    }
}
