/*
 * Builds a legend window that lists feed event types, each row pairing an icon, a name, a
 * description, a direction hint and a tokenised pseudocode formula whose numbers are read from the
 * settings' active sensitivity tier. The constructor builds the rows and the preset banner text
 * before InitializeComponent, then subscribes to the settings object and to its current tier. A
 * change of ActiveSensitivityColumn moves the tier subscription and rebuilds everything, and any
 * property change on the subscribed tier also rebuilds. Rebuilds replace the whole row list and
 * raise PropertyChanged so bindings refresh. OnClosed removes both handlers.
 */
namespace caltaVan.UI.MicrostructureFeed
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;

    // Informational window describing each feed event. Pulls every value
    // from the live tier so the formulas always reflect the preset
    // currently in effect.
    public partial class MicrostructureFeedLegendWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// May be null when the parameterless constructor is used, so every method that reads it
        /// checks for null first.
        /// </summary>
        private readonly MicrostructureFeedSettings _settings;
        /// <summary>
        /// The tier that currently has OnTierPropertyChanged attached. It is kept so the handler
        /// can be removed from the old tier when the active column changes, and again on close.
        /// </summary>
        private MicrostructureFeedSensitivityTier _subscribedTier;
        /// <summary>
        /// Backing list for EventRows. It is only ever replaced with a freshly built list, never
        /// changed in place.
        /// </summary>
        private IReadOnlyList<LegendEventRow> _eventRows;
        /// <summary>
        /// Stays empty when there are no settings, and PresetBannerVisibility turns that empty
        /// value into a collapsed banner.
        /// </summary>
        private string _activePresetLabel;

        /// <summary>
        /// Chains to the main constructor with null, so the rows show the default tier's numbers,
        /// the label is empty and no handlers are attached.
        /// </summary>
        public MicrostructureFeedLegendWindow()
            : this(null)
        {
        }

        /// <summary>
        /// Both backing fields are filled before InitializeComponent, so the first binding pass
        /// reads populated values without needing a PropertyChanged event. settings?.ActiveTier
        /// passes null when there are no settings, and BuildEventRows then falls back to a default
        /// tier.
        /// </summary>
        public MicrostructureFeedLegendWindow(MicrostructureFeedSettings settings)
        {
            _settings = settings;
            _eventRows = BuildEventRows(settings?.ActiveTier);
            _activePresetLabel = BuildPresetLabel(settings);
            InitializeComponent();

            if (settings != null)
            {
                // This handler stays attached for as long as the window is open. OnClosed detaches
                // it so the settings object no longer refers back to the window.
                settings.PropertyChanged += OnSettingsPropertyChanged;
                // Attaches to the tier that is active now, so edits to single thresholds on it
                // refresh the formulas without any change of column.
                SubscribeToActiveTier(settings.ActiveTier);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler ShowWelcomeRequested;

        /// <summary>
        /// Bound list of legend rows. Its private setter raises PropertyChanged only when it is
        /// given a different list instance.
        /// </summary>
        public IReadOnlyList<LegendEventRow> EventRows
        {
            get => _eventRows;
            private set
            {
                // BuildEventRows allocates a new array on every call, so in practice each refresh
                // passes this check and raises the event.
                if (ReferenceEquals(_eventRows, value))
                    return;
                _eventRows = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EventRows)));
            }
        }

        // Short label the banner shows as "Event formulas use the XXX preset".
        public string ActivePresetLabel
        {
            get => _activePresetLabel;
            private set
            {
                // String equality compares by value, so rebuilding the same text (for example
                // staying on MID after a tier edit) raises no notifications.
                if (_activePresetLabel == value)
                    return;
                _activePresetLabel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActivePresetLabel)));
                // The banner's visibility is computed from the label, so it is announced together
                // with the label to keep both bindings in step.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PresetBannerVisibility)));
            }
        }

        /// <summary>
        /// Collapsed only when the label is null or empty, which BuildPresetLabel produces only
        /// when there are no settings.
        /// </summary>
        public Visibility PresetBannerVisibility =>
            string.IsNullOrEmpty(_activePresetLabel) ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Reacts only to ActiveSensitivityColumn and ignores other settings properties. It
        /// resubscribes before it refreshes so that later edits on the newly active tier are heard;
        /// RefreshRows reads ActiveTier again on its own.
        /// </summary>
        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Guards the parameterless-constructor case, where no settings exist.
            if (_settings == null)
                return;
            if (e.PropertyName == nameof(MicrostructureFeedSettings.ActiveSensitivityColumn))
            {
                SubscribeToActiveTier(_settings.ActiveTier);
                RefreshRows();
            }
        }

        /// <summary>
        /// Does not filter on the property name, so any change on the tier rebuilds every row and
        /// the label.
        /// </summary>
        private void OnTierPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshRows();
        }

        /// <summary>
        /// The reference check stops the same tier from being hooked twice, which would make each
        /// change refresh twice. The old tier is detached before the new one is stored, so at most
        /// one tier is hooked at a time.
        /// </summary>
        private void SubscribeToActiveTier(MicrostructureFeedSensitivityTier tier)
        {
            if (ReferenceEquals(_subscribedTier, tier))
                return;
            if (_subscribedTier != null)
                _subscribedTier.PropertyChanged -= OnTierPropertyChanged;
            _subscribedTier = tier;
            _subscribedTier.PropertyChanged += OnTierPropertyChanged;
        }

        /// <summary>
        /// Rebuilds both bound values from the current settings. The label depends only on the
        /// column, so after a tier edit its setter normally returns early.
        /// </summary>
        private void RefreshRows()
        {
            EventRows = BuildEventRows(_settings?.ActiveTier);
            ActivePresetLabel = BuildPresetLabel(_settings);
        }

        /// <summary>
        /// Maps Low to LOW, High to HIGH, and any other column value to MID. For example, High
        /// gives "Event formulas use the HIGH preset — change it in Settings to see other
        /// thresholds."
        /// </summary>
        private static string BuildPresetLabel(MicrostructureFeedSettings s)
        {
            if (s == null)
                return string.Empty;
            var name = s.ActiveSensitivityColumn switch
            {
                FeedSensitivityColumn.Low => "LOW",
                FeedSensitivityColumn.High => "HIGH",
                _ => "MID",
            };
            return $"Event formulas use the {name} preset — change it in Settings to see other thresholds.";
        }

        /// <summary>
        /// A null tier is replaced with a default-constructed one, so the formulas still show
        /// numbers. The order of the array is the order the rows are shown in: seventeen rows, from
        /// WallAppearing to SellAbsorption.
        /// </summary>
        private static IReadOnlyList<LegendEventRow> BuildEventRows(MicrostructureFeedSensitivityTier tier)
        {
            if (tier == null)
                tier = new MicrostructureFeedSensitivityTier();

            // Three rows (LiquidityMigration, LadderShift and MmConcentration) call builders that
            // take no tier, so their text is the same under every preset.
            return new[]
            {
                Row(FeedEventType.WallAppearing,       "Wall appearing",
                    "A large resting order just showed up at a single price level. If it sits at or near the top of book, price will typically pause or bounce off it.",
                    "Bullish on the bid side · Bearish on the ask side.",
                    WallAppearingFormula(tier)),
                Row(FeedEventType.WallRemoved,         "Wall removed",
                    "A previously-seen wall was pulled or eaten through. That level just lost its defense — room to run past it.",
                    "Bearish on the bid side · Bullish on the ask side.",
                    WallRemovedFormula(tier)),
                Row(FeedEventType.LiquidityThinning,   "Liquidity thinning",
                    "Depth is dropping across multiple levels on one side. The side is being abandoned — moves through this zone would face little resistance.",
                    "Bearish on the bid side · Bullish on the ask side.",
                    LiquidityThinningFormula(tier)),
                Row(FeedEventType.LiquidityBuilding,   "Liquidity building",
                    "Size has been stacking on one side over a short window. Participants are quietly parking resting orders — supportive for that side.",
                    "Bullish on the bid side · Bearish on the ask side.",
                    LiquidityBuildingFormula(tier)),
                Row(FeedEventType.LiquidityGap,        "Liquidity gap",
                    "One or more empty price levels between visible depth. A move through this range would travel through thin air before meeting real size.",
                    "Neutral — structural. Amplifies whatever direction follows.",
                    LiquidityGapFormula(tier)),
                Row(FeedEventType.LiquidityMigration,  "Liquidity migration",
                    "Best bid/ask is stepping and the resting size is following the quote. Liquidity is moving with price rather than defending a level.",
                    "Bullish when the bid is climbing · Bearish when the ask is descending.",
                    LiquidityMigrationFormula()),
                Row(FeedEventType.Cluster,             "Cluster",
                    "Several adjacent price levels are stacked with size on one side. Acts as a support (bid-side) or resistance (ask-side) band.",
                    "Bullish on the bid side · Bearish on the ask side.",
                    ClusterFormula(tier)),
                Row(FeedEventType.BookImbalance,       "Book imbalance",
                    "Bid-side vs ask-side total size blew past the configured ratio. The crowd is leaning one way.",
                    "Bullish when bids dominate · Bearish when asks dominate.",
                    ImbalanceFormula(tier)),

                Row(FeedEventType.LadderShift,         "Ladder shift",
                    "Best bid or ask jumped several ticks in a single update. Aggressive repricing — someone just moved the market.",
                    "Bullish on an up-shift · Bearish on a down-shift.",
                    LadderShiftFormula()),
                Row(FeedEventType.PressureShift,       "Pressure shift",
                    "Top-of-book size surged or collapsed relative to the prior size. Build-up or vanish of aggression at the inside quote.",
                    "Bullish when bid pressure builds / ask pressure collapses · Bearish in the opposite case.",
                    PressureFormula(tier)),

                Row(FeedEventType.MmConcentration,     "MM concentration",
                    "A single market maker is responsible for a large share of displayed depth. If they pull, the book thins fast — fragile liquidity.",
                    "Neutral — risk flag, not a direction.",
                    MmConcentrationFormula()),
                Row(FeedEventType.BookExpansion,       "Book expansion",
                    "Book depth just grew — more levels populated or bigger size per level. Participants are willing to show more.",
                    "Neutral — regime signal. Supports larger fills.",
                    BookExpansionFormula(tier)),
                Row(FeedEventType.BookContraction,     "Book contraction",
                    "Levels are disappearing off the book. Participants are pulling size — risk-off or pre-event de-risking.",
                    "Neutral — regime signal. Amplifies moves.",
                    BookContractionFormula(tier)),
                Row(FeedEventType.SpreadChange,        "Spread change",
                    "Spread widened or tightened sharply versus its prior range. Tightening = confidence returning; widening = uncertainty / volatility.",
                    "Neutral — regime signal.",
                    SpreadFormula(tier)),
                Row(FeedEventType.QuoteChurn,          "Quote churn",
                    "Quote-update rate spiked well above its rolling baseline. Lots of posting and cancelling — typically algorithmic activity or a pending move.",
                    "Neutral — activity signal. Read alongside direction-biased events.",
                    QuoteChurnFormula(tier)),
                Row(FeedEventType.BuyAbsorption,       "Buy absorption",
                    "Aggressive buying in T&S is clearing the offer but the price barely moves — a hidden seller is absorbing the pressure. The stronger and longer it persists, the bigger the chart marker and the more conviction behind the failed push.",
                    "Bearish — buyers are running into a wall.",
                    BuyAbsorptionFormula(tier)),
                Row(FeedEventType.SellAbsorption,      "Sell absorption",
                    "Aggressive selling in T&S is hitting the bid but the price barely drops — a hidden buyer is absorbing the pressure. Chart marker size scales with strength the same way as buy absorption.",
                    "Bullish — sellers are running into a wall.",
                    SellAbsorptionFormula(tier)),
            };
        }

        /// <summary>
        /// Gets the icon for the row from FeedEventIcons using the event type, so the icon always
        /// matches the row's type.
        /// </summary>
        private static LegendEventRow Row(
            FeedEventType type,
            string displayName,
            string description,
            string intentionHint,
            IReadOnlyList<FormulaToken> formula) =>
            new LegendEventRow(
                type,
                FeedEventIcons.GetDrawingImage(type),
                displayName,
                description,
                intentionHint,
                formula);

        // Per-type formula builders. Each returns a short pseudocode sample
        // tokenised for the WPF coloriser. Numeric values are substituted
        // from the supplied tier so the legend always reflects the preset.

        private static IReadOnlyList<FormulaToken> WallAppearingFormula(MicrostructureFeedSensitivityTier t)
        {
            // Numbers come from the tier through N. For example, a WallSizeMultiplier of 3.50 is
            // shown as the token "3.5" in front of "* medianLevelSize".
            var b = new FormulaBuilder();
            return b.Cmt("// fires per price level (bid or ask)").Nl()
                .Id("threshold").Op(" = ").Num(N(t.WallSizeMultiplier)).Op(" * ").Id("medianLevelSize").Nl()
                .Kw("if ").Op("(").Id("level.size").Op(" ≥ ").Id("threshold").Nl()
                .P("    ").Kw("and ").Id("level.size").Op(" ≥ ").Num(N(t.WallAbsoluteMinSize)).Nl()
                .P("    ").Kw("and ").Id("level").P(" was not a wall previously").Op(") → ").Kw("WallAppearing")
                .Build();
        }

        private static IReadOnlyList<FormulaToken> WallRemovedFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // The drop percentage is written out in full. For example, prev.size 1000 and
            // curr.size 250 give (1 − 0.25) × 100 = 75, which is then compared with
            // WallRemovalPercent.
            return b.Cmt("// compares current size at a prior-wall price").Nl()
                .Id("drop%").Op(" = (").Num("1").Op(" - ").Id("curr.size").Op(" / ").Id("prev.size").Op(") * ").Num("100").Nl()
                .Kw("if ").Op("(").Id("prev").P(" was a wall ").Kw("and ").Id("drop%")
                .Op(" ≥ ").Num(N(t.WallRemovalPercent)).Op(") → ").Kw("WallRemoved").Build();
        }

        private static IReadOnlyList<FormulaToken> LiquidityThinningFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // The change is shown as a fraction, but the threshold is shown as a percentage with a
            // trailing "%". So DepthDropPercent 30 reads "change ≤ -30%", meaning a fall to 70% of
            // the prior total.
            return b.Cmt("// one side's total displayed size shrinks").Nl()
                .Id("change").Op(" = ").Id("totalSize").Op(" / ").Id("prev.totalSize").Op(" - ").Num("1").Nl()
                .Kw("if ").Op("(").Id("change").Op(" ≤ -").Num(N(t.DepthDropPercent)).Op("%) → ").Kw("LiquidityThinning").Build();
        }

        private static IReadOnlyList<FormulaToken> BookExpansionFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // Uses the same DepthDropPercent value as the thinning formula, only with the sign and
            // the comparison reversed.
            return b.Cmt("// mirror of thinning: total size grows").Nl()
                .Id("change").Op(" = ").Id("totalSize").Op(" / ").Id("prev.totalSize").Op(" - ").Num("1").Nl()
                .Kw("if ").Op("(").Id("change").Op(" ≥ ").Num(N(t.DepthDropPercent)).Op("%) → ").Kw("BookExpansion").Build();
        }

        private static IReadOnlyList<FormulaToken> LiquidityBuildingFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // The threshold is an absolute size gain, not a ratio. LiquidityBuildMinSizeIncrease
            // is shown as-is after "added ≥".
            return b.Cmt("// size stacking up since the prior snapshot").Nl()
                .Id("added").Op(" = ").Id("totalSize").Op(" - ").Id("prev.totalSize").Nl()
                .Kw("if ").Op("(").Id("added").Op(" ≥ ").Num(N(t.LiquidityBuildMinSizeIncrease)).Op(") → ").Kw("LiquidityBuilding").Build();
        }

        private static IReadOnlyList<FormulaToken> LiquidityGapFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // Counts the gap in ticks between neighbouring populated levels. For example, prices
            // 10.05 and 10.00 with a tickSize of 0.01 give 5 ticks, which is checked against
            // LiquidityGapMinLevels and against the combined-size cap LiquidityGapMaxShares.
            return b.Cmt("// scans adjacent populated levels on each side").Nl()
                .Id("ticks").Op(" = (").Id("level[i+1].price").Op(" - ").Id("level[i].price").Op(") / ").Id("tickSize").Nl()
                .Kw("if ").Op("(").Id("ticks").Op(" ≥ ").Num(N(t.LiquidityGapMinLevels)).Nl()
                .P("    ").Kw("and ").Id("level[i].size").Op(" + ").Id("level[i+1].size").Op(" ≤ ").Num(N(t.LiquidityGapMaxShares)).Op(") → ").Kw("LiquidityGap").Build();
        }

        private static IReadOnlyList<FormulaToken> LiquidityMigrationFormula()
        {
            var b = new FormulaBuilder();
            // Only the bid case is written out; the ask mirror appears as a single comment token
            // at the end.
            return b.Cmt("// best quote stepping, size following the quote").Nl()
                .Kw("if ").Op("(").Id("bestBid").P(" changed ").Kw("and ").Id("curr.size").Op(" > ").Id("prev.size").Nl()
                .P("    ").Kw("and ").Id("bestBid").Op(" > ").Id("prev.bestBid").Op(") → ").Kw("LiquidityMigration ").Op("(bid)").Nl()
                .Cmt("// mirrored for ask: bestAsk < prev.bestAsk").Build();
        }

        private static IReadOnlyList<FormulaToken> ClusterFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // The "N" here is an identifier token in the displayed text and is not the N
            // formatting helper. The helper only supplies its value from ClusterLevels.
            return b.Cmt("// sliding window over consecutive levels").Nl()
                .Id("N").Op(" = ").Num(N(t.ClusterLevels)).P("  ").Cmt("// levels").Nl()
                .Kw("if ").Op("(").Id("sum").Op("(").Id("level.size").P(" for ").Id("N").P(" consecutive levels").Op(") ≥ ").Num(N(t.ClusterSize))
                .Op(") → ").Kw("Cluster").Build();
        }

        private static IReadOnlyList<FormulaToken> ImbalanceFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // For example, totalBid 700 and totalAsk 300 give bid% = 700 / 1000 × 100 = 70. The
            // threshold value is repeated inside the comment tokens so the mirrored ask line shows
            // the same number.
            return b.Id("bid%").Op(" = ").Id("totalBid").Op(" / (").Id("totalBid").Op(" + ").Id("totalAsk").Op(") * ").Num("100").Nl()
                .Kw("if ").Op("(").Id("bid%").Op(" ≥ ").Num(N(t.ImbalanceThresholdPercent)).Op("%) → ").Kw("BookImbalance ").Op("(bid)").Nl()
                .Cmt("// mirrored: ask% ≥ ").Cmt(N(t.ImbalanceThresholdPercent)).Cmt("% → BookImbalance (ask)").Build();
        }

        private static IReadOnlyList<FormulaToken> LadderShiftFormula()
        {
            var b = new FormulaBuilder();
            // The threshold of 2 ticks is a literal token and is not read from the tier, so it
            // never changes with the preset.
            return b.Cmt("// best bid/ask moved several ticks in one update").Nl()
                .Id("ticks").Op(" = |").Id("bestBid").Op(" - ").Id("prev.bestBid").Op("| / ").Id("tickSize").Nl()
                .Kw("if ").Op("(").Id("ticks").Op(" ≥ ").Num("2").Op(") → ").Kw("LadderShift").P("  ").Cmt("// threshold is fixed")
                .Build();
        }

        private static IReadOnlyList<FormulaToken> PressureFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // Both a size delta and a ratio test are shown. With a multiplier of 2, the ratio test
            // passes at ≥ 2 or at ≤ 1/2, so both a surge and a collapse can fire once |delta|
            // reaches PressureMinSizeChange.
            return b.Cmt("// top-of-book size surges or collapses").Nl()
                .Id("delta").Op(" = ").Id("curr.size").Op(" - ").Id("prev.size").P("    ").Id("ratio").Op(" = ").Id("curr.size").Op(" / ").Id("prev.size").Nl()
                .Kw("if ").Op("(|").Id("delta").Op("| ≥ ").Num(N(t.PressureMinSizeChange)).Nl()
                .P("    ").Kw("and ").Op("(").Id("ratio").Op(" ≥ ").Num(N(t.PressureSizeChangeMultiplier))
                .P(" ").Kw("or ").Id("ratio").Op(" ≤ ").Num("1").Op("/").Num(N(t.PressureSizeChangeMultiplier))
                .Op(")) → ").Kw("PressureShift").Build();
        }

        private static IReadOnlyList<FormulaToken> MmConcentrationFormula()
        {
            var b = new FormulaBuilder();
            // The threshold of 40 is a literal token, and the method takes no tier.
            return b.Cmt("// one MMID owns a large slice of displayed depth").Nl()
                .Id("pct").Op(" = ").Id("topMmid.size").Op(" / ").Id("totalSize").Op(" * ").Num("100").Nl()
                .Kw("if ").Op("(").Id("pct").Op(" ≥ ").Num("40").Op("%) → ").Kw("MmConcentration")
                .P("  ").Cmt("// threshold is fixed").Build();
        }

        private static IReadOnlyList<FormulaToken> BookContractionFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // Three conditions have to hold together. For example, with a prev.levelCount of 20
            // and BookContractionLevelDropPercent 25, ceil(20 × 25%) = 5 levels must be removed,
            // and the absolute minimum of dropped levels must also be met.
            return b.Cmt("// number of price levels dropped off").Nl()
                .Id("removed").Op(" = ").Id("prev.levelCount").Op(" - ").Id("curr.levelCount").Nl()
                .Kw("if ").Op("(").Id("prev.levelCount").Op(" ≥ ").Num(N(t.BookContractionMinPreviousLevels)).Nl()
                .P("    ").Kw("and ").Id("removed").Op(" ≥ ").Num(N(t.BookContractionMinLevelsDropped)).Nl()
                .P("    ").Kw("and ").Id("removed").Op(" ≥ ").Kw("ceil").Op("(").Id("prev.levelCount").Op(" * ")
                    .Num(N(t.BookContractionLevelDropPercent)).Op("%)) → ").Kw("BookContraction").Build();
        }

        private static IReadOnlyList<FormulaToken> SpreadFormula(MicrostructureFeedSensitivityTier t)
        {
            // Formatted once and used for both the widening bound m and the tightening bound 1/m.
            var m = N(t.SpreadWideningMultiplier);
            var b = new FormulaBuilder();
            return b.Id("ratio").Op(" = ").Id("curr.spread").Op(" / ").Id("prev.spread").Nl()
                .Kw("if ").Op("(").Id("ratio").Op(" ≥ ").Num(m).P(" ").Kw("or ")
                    .Id("ratio").Op(" ≤ ").Num("1").Op("/").Num(m).Op(") → ").Kw("SpreadChange").Build();
        }

        private static IReadOnlyList<FormulaToken> QuoteChurnFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // The rate is updates divided by elapsed seconds, compared with
            // QuoteActivityUpdatesPerSec.
            return b.Id("updatesPerSec").Op(" = ").Id("Δupdates").Op(" / ").Id("elapsedSec").Nl()
                .Kw("if ").Op("(").Id("updatesPerSec").Op(" ≥ ").Num(N(t.QuoteActivityUpdatesPerSec)).Op(") → ").Kw("QuoteChurn")
                .Build();
        }

        private static IReadOnlyList<FormulaToken> BuyAbsorptionFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // Shows the window length, the signed flow score, the mid-price move and the duration
            // and volume minimums. The flow has to be at or above +threshold while the price rise
            // stays within AbsorptionSmallMoveTicks.
            return b.Cmt("// T&S-driven, independent rolling window").Nl()
                .Id("window").Op(" = ").Num(N(t.AbsorptionWindowSec)).P(" s    ").Id("flow").Op(" = ").P("buyVol − sellVol → score on ±100").Nl()
                .Id("ΔPrice").Op(" = ").Id("mid_now").Op(" − ").Id("mid_windowStart").Nl()
                .Kw("if ").Op("(").Id("flow").Op(" ≥ +").Num(N(t.AbsorptionFlowThreshold)).Nl()
                .P("    ").Kw("and ").Id("ΔPrice").Op(" ≤ ").Num(N(t.AbsorptionSmallMoveTicks)).P(" ticks").Nl()
                .P("    ").Kw("and ").Id("duration").Op(" ≥ ").Num(N(t.AbsorptionMinDurationSec)).P(" s").Nl()
                .P("    ").Kw("and ").Id("buyVol").Op(" ≥ ").Num(N(t.AbsorptionMinVolume)).Op(") → ").Kw("BuyAbsorption").Build();
        }

        private static IReadOnlyList<FormulaToken> SellAbsorptionFormula(MicrostructureFeedSensitivityTier t)
        {
            var b = new FormulaBuilder();
            // Reuses every buy-side tier value with the signs flipped: flow at or below
            // −threshold, a price move at or above −ticks, and sellVol in place of buyVol.
            return b.Cmt("// mirror of BuyAbsorption on the sell side").Nl()
                .Id("window").Op(" = ").Num(N(t.AbsorptionWindowSec)).P(" s    ").Id("flow").Op(" = ").P("buyVol − sellVol → score on ±100").Nl()
                .Id("ΔPrice").Op(" = ").Id("mid_now").Op(" − ").Id("mid_windowStart").Nl()
                .Kw("if ").Op("(").Id("flow").Op(" ≤ −").Num(N(t.AbsorptionFlowThreshold)).Nl()
                .P("    ").Kw("and ").Id("ΔPrice").Op(" ≥ −").Num(N(t.AbsorptionSmallMoveTicks)).P(" ticks").Nl()
                .P("    ").Kw("and ").Id("duration").Op(" ≥ ").Num(N(t.AbsorptionMinDurationSec)).P(" s").Nl()
                .P("    ").Kw("and ").Id("sellVol").Op(" ≥ ").Num(N(t.AbsorptionMinVolume)).Op(") → ").Kw("SellAbsorption").Build();
        }

        /// <summary>
        /// "0.##" shows up to two decimals and drops trailing zeros, so 2.50 gives "2.5", 3.0 gives
        /// "3" and 1.234 gives "1.23". The invariant culture keeps "." as the decimal separator
        /// whatever the user's locale.
        /// </summary>
        private static string N(double v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>
        /// The compiler picks an overload from the type of each tier property, so integer
        /// thresholds print with no decimal formatting.
        /// </summary>
        private static string N(uint v) => v.ToString(CultureInfo.InvariantCulture);

        private static string N(int v) => v.ToString(CultureInfo.InvariantCulture);

        // Small fluent builder so the per-type formulas read like pseudocode.
        private sealed class FormulaBuilder
        {
            /// <summary>
            /// Tokens are stored in call order, and that is the order the coloriser renders them.
            /// </summary>
            private readonly List<FormulaToken> _t = new List<FormulaToken>();
            public FormulaBuilder Kw(string s)  { _t.Add(new FormulaToken(s, FormulaTokenKind.Keyword));  return this; }
            public FormulaBuilder Id(string s)  { _t.Add(new FormulaToken(s, FormulaTokenKind.Ident));    return this; }
            public FormulaBuilder Num(string s) { _t.Add(new FormulaToken(s, FormulaTokenKind.Number));   return this; }
            public FormulaBuilder Op(string s)  { _t.Add(new FormulaToken(s, FormulaTokenKind.Operator)); return this; }
            public FormulaBuilder Cmt(string s) { _t.Add(new FormulaToken(s, FormulaTokenKind.Comment));  return this; }
            public FormulaBuilder P(string s)   { _t.Add(new FormulaToken(s, FormulaTokenKind.Plain));    return this; }
            /// <summary>
            /// A line break is a token with empty text that carries only the NewLine kind.
            /// </summary>
            public FormulaBuilder Nl()          { _t.Add(new FormulaToken(string.Empty, FormulaTokenKind.NewLine)); return this; }
            /// <summary>
            /// Returns the builder's own list rather than a copy. Each formula method creates its
            /// own builder, so no two rows share a list.
            /// </summary>
            public IReadOnlyList<FormulaToken> Build() => _t;
        }

        /// <summary>
        /// Closes the window; OnClosed then detaches the handlers.
        /// </summary>
        private void OnClose(object sender, RoutedEventArgs e) => Close();

        // Lets the owner show the welcome guide.
        private void OnShowWelcome(object sender, RoutedEventArgs e) => ShowWelcomeRequested?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Detaches from the settings object and from the last tier that was hooked, so neither
        /// keeps a reference to the closed window or sends it refreshes. base.OnClosed still runs
        /// afterwards.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (_settings != null)
                _settings.PropertyChanged -= OnSettingsPropertyChanged;
            if (_subscribedTier != null)
                _subscribedTier.PropertyChanged -= OnTierPropertyChanged;
            base.OnClosed(e);
        }
    }
}
