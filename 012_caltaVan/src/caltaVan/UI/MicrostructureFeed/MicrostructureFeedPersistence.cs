/*
 * Saves and restores the Microstructure Feed view-model's window duration, chart Y-zoom mode,
 * general settings and three sensitivity tiers as one XML document built with XmlPersistFile.
 * SaveFrom writes a root with a format version, one MAIN node from WriteMain and three TIER nodes
 * from WriteTier tagged L, M and H, into a temporary file that is then moved over the settings
 * file. LoadInto checks the root name and version, applies the root attributes, then hands each
 * MAIN or TIER child to ReadMain or ReadTier. Those two overwrite a property only when its
 * attribute parses and, where checked, is in range. Both public methods take the same static lock
 * and log, rather than throw, any exception raised while reading or writing.
 */
using System;
using System.Globalization;
using System.IO;
using BaseClasses;
using BaseUtils;

namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Persists and restores the Microstructure Feed window's user-level settings and
/// per-sensitivity-tier parameters to <c>MicrostructureFeedSettings.xml</c> in the
/// current TraderDesk version's user data directory. The file is version-global: it lives
/// in the same directory as order templates, risk limits and the user config, and so
/// survives upgrades between Trader 3.x.y.z releases. Should the file format be revised
/// the change must add an explicit migration step here rather than wiping the file.
///
/// The settings file is loaded in the window's Initialize step (before the layout is
/// applied) and saved in the window's Close step. There is no live-edit auto-save, which
/// keeps per-tick code free of file I/O. If the user kills the app before Close runs,
/// the in-memory tweaks since the last launch are lost.
///
/// Per-tier rows are nested under a single root so each value carries the tier id explicitly
/// (<c>ID</c> = <c>L</c> / <c>M</c> / <c>H</c>); using fixed attribute names keeps
/// adding new sensitivity knobs forward-compatible - unknown attributes are simply ignored
/// on load and absent attributes keep the seeded default.
/// </summary>
public static class MicrostructureFeedPersistence {
    /// <summary>
    /// Joined onto the user files directory by FilePath; SaveFrom also derives its temporary name
    /// from the full path by appending .tmp.
    /// </summary>
    private const string FileName = "MicrostructureFeedSettings.xml";
    /// <summary>
    /// Root element name; LoadInto compares it case-insensitively and abandons the load for a file
    /// whose root has any other name.
    /// </summary>
    private const string RootTag = "MICROSTRUCTURE_FEED";
    /// <summary>
    /// Child node names are matched case-insensitively on load, and a child with any other name is
    /// skipped.
    /// </summary>
    private const string ChildMain = "MAIN";
    private const string ChildTier = "TIER";
    /// <summary>
    /// Written as the V attribute; LoadInto accepts only files whose V lies from 1 up to this
    /// value, and a missing or unparsable V counts as 0 and is refused.
    /// </summary>
    private const int CurrentVersion = 1;
    /// <summary>Serializes reads and writes against the same path. The Microstructure Feed
    /// window can be closed by the trader on the UI thread and also during application
    /// shutdown. Should both happen at nearly the same moment, both threads could write the
    /// same .tmp file at once. The lock makes the second writer wait rather than fail on a
    /// file-in-use exception, and the latest captured settings win.</summary>
    private static readonly object FileLock = new object();

    /// <summary>
    /// Resolves to an empty string when Global.ApplicationUserFiles is null or empty; LoadInto and
    /// SaveFrom both treat that as nothing to do and return without touching the view-model or the
    /// disk.
    /// </summary>
    private static string FilePath {
        get {
            if (!string.IsNullOrEmpty(Global.ApplicationUserFiles))
                return Path.Combine(Global.ApplicationUserFiles, FileName);
            return string.Empty;
        }
    }

    /// <summary>
    /// Loads the <c>MicrostructureFeedSettings.xml</c> file (if it exists) and overlays the
    /// user-level settings and per-tier tunables onto the supplied view-model. Call this in
    /// the window's Initialize step, after the view-model has been constructed but before
    /// the layout is applied so the toolbar bindings reflect the persisted state.
    /// </summary>
    public static void LoadInto(MicrostructureFeedViewModel vm) {
        string filePath = FilePath;
        // The existence check runs before the lock, so a first launch with no file returns at once
        // and leaves every seeded default in place.
        if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return;
        lock (FileLock) {
            try {
                XmlPersistFile root = new();
                root.LoadFromXmlFile(filePath, false, null);
                if (!string.Equals(root.Name, RootTag, StringComparison.OrdinalIgnoreCase)) return;
                int fileVersion;
                // A missing or non-numeric V leaves fileVersion at 0 from TryParse, which the
                // range check below refuses.
                int.TryParse(root["V"], NumberStyles.Integer, CultureInfo.InvariantCulture, out fileVersion);
                // Forward-protection: a file written by a newer format version is not applied
                // here, so the seeded defaults stay rather than a wrong attribute layout.
                if (fileVersion < 1 || fileVersion > CurrentVersion) return;

                long windowTicks;
                // Duration is stored as raw TimeSpan ticks, e.g. 600000000 ticks for a 60-second
                // window; an unparsable value skips the assignment entirely.
                if (long.TryParse(root["WINDOWDURATIONTICKS"], NumberStyles.Integer, CultureInfo.InvariantCulture, out windowTicks)) {
                    // An ArgumentOutOfRangeException from this assignment is caught here so the
                    // remaining attributes still load, and the duration keeps its prior value.
                    try { vm.WindowDuration = TimeSpan.FromTicks(windowTicks); }
                    catch (ArgumentOutOfRangeException) { /* keep default */ }
                }
                int chartYZoomInt;
                // The zoom mode is stored as its integer value; Enum.IsDefined rejects a number
                // that names no ChartYZoomMode member, so such a value keeps the current mode
                // instead of producing an undefined enum.
                if (int.TryParse(root["CHARTYZOOM"], NumberStyles.Integer, CultureInfo.InvariantCulture, out chartYZoomInt)
                    && Enum.IsDefined(typeof(ChartYZoomMode), chartYZoomInt)) {
                    vm.ChartYZoomMode = (ChartYZoomMode)chartYZoomInt;
                }

                // Children are handled in file order; a second TIER node with the same ID
                // overwrites what the first one set, and a repeated MAIN node does the same.
                for (int i = 0; i < root.NodeCount; i++) {
                    XmlPersistNode n = root[i];
                    if (string.Equals(n.Name, ChildMain, StringComparison.OrdinalIgnoreCase)) ReadMain(n, vm.Settings);
                    else if (string.Equals(n.Name, ChildTier, StringComparison.OrdinalIgnoreCase)) ReadTier(n, vm.Settings);
                }
            } catch (Exception e) {
                // Any failure is logged and swallowed. Values applied before the failing step stay
                // on the view-model, so a file that breaks partway through gives a partial load
                // mixed with the seeded defaults.
                Logging.LogException(e);
            }
        }
    }

    /// <summary>
    /// Writes the current window settings to the persistence file. Always overwrites -
    /// there is nothing on disk worth keeping if the in-memory snapshot diverged.
    /// </summary>
    public static void SaveFrom(MicrostructureFeedViewModel vm) {
        string filePath = FilePath;
        // Without a user files directory there is nowhere to write, so the current settings are
        // not saved and the caller is not told.
        if (string.IsNullOrEmpty(filePath)) return;
        lock (FileLock) {
            try {
                string dir = Path.GetDirectoryName(filePath);
                // GetDirectoryName can yield null or empty for a bare root path, hence the guard;
                // CreateDirectory builds any missing parents and does nothing when the directory
                // already exists.
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);

                XmlPersistFile root = new();
                root.CreateNew(RootTag);
                // Every number is formatted with the invariant culture so the file parses the same
                // way whatever the user's locale settings are.
                root["V"] = CurrentVersion.ToString(CultureInfo.InvariantCulture);
                // Ticks keep the full TimeSpan precision and match the long parse in LoadInto.
                root["WINDOWDURATIONTICKS"] = vm.WindowDuration.Ticks.ToString(CultureInfo.InvariantCulture);
                // Stored as the underlying integer, so renumbering ChartYZoomMode members would
                // change what existing files map to on load.
                root["CHARTYZOOM"] = ((int)vm.ChartYZoomMode).ToString(CultureInfo.InvariantCulture);

                // One MAIN node, then exactly three TIER nodes with IDs L, M and H; ReadTier
                // recognises only these three IDs, so a new tier needs both an extra write here
                // and a matching case there.
                WriteMain(root.AddNode(ChildMain), vm.Settings);
                WriteTier(root.AddNode(ChildTier), vm.Settings.TierLow, "L");
                WriteTier(root.AddNode(ChildTier), vm.Settings.TierMid, "M");
                WriteTier(root.AddNode(ChildTier), vm.Settings.TierHigh, "H");

                // Write to a temp file first then move it over the canonical name, so an
                // existing settings file is never truncated in place.
                string tempPath = filePath + ".tmp";
                root.SaveToXmlFile(tempPath);
                // File.Move without an overwrite argument throws when the destination exists,
                // which is why the old file is deleted first.
                if (File.Exists(filePath)) File.Delete(filePath);
                File.Move(tempPath, filePath);
            } catch (Exception e) {
                // Errors are logged and not rethrown, so a close or shutdown path calling this
                // carries on even when the save fails.
                Logging.LogException(e);
            }
        }
    }

    /// <summary>
    /// Writes each general setting as a MAIN attribute: enums as their integer value, flags through
    /// SetBoolAttr, doubles with the round-trip "R" format so a value such as 0.1 reads back as the
    /// identical double, and integers in invariant form. Each attribute name here must match the
    /// one ReadMain reads; a mismatch means the value is saved but never restored.
    /// </summary>
    private static void WriteMain(XmlPersistNode n, MicrostructureFeedSettings s) {
        n["ACTIVESENSITIVITYCOLUMN"] = ((int)s.ActiveSensitivityColumn).ToString(CultureInfo.InvariantCulture);
        n["MAXEVENTAGESEC"] = s.MaxEventAgeSec.ToString(CultureInfo.InvariantCulture);
        n["CHARTEVENTDISPLAY"] = ((int)s.ChartEventDisplay).ToString(CultureInfo.InvariantCulture);
        n.SetBoolAttr("SHOWHEATMAP", s.ShowHeatmap);
        n.SetBoolAttr("SHOWVOLUMECHART", s.ShowVolumeChart);
        n.SetBoolAttr("SHOWFUTUREGAP", s.ShowFutureGap);
        n.SetBoolAttr("STABLECHARTYAXIS", s.StableChartYAxis);
        n.SetBoolAttr("SHOWTRADEPRINTSONCHART", s.ShowTradePrintsOnChart);
        n.SetBoolAttr("SHOWTRADEPRINTTYPEABOVEASK", s.ShowTradePrintTypeAboveAsk);
        n.SetBoolAttr("SHOWTRADEPRINTTYPEATASK", s.ShowTradePrintTypeAtAsk);
        n.SetBoolAttr("SHOWTRADEPRINTTYPEINSIDE", s.ShowTradePrintTypeInside);
        n.SetBoolAttr("SHOWTRADEPRINTTYPEATBID", s.ShowTradePrintTypeAtBid);
        n.SetBoolAttr("SHOWTRADEPRINTTYPEBELOWBID", s.ShowTradePrintTypeBelowBid);
        n.SetBoolAttr("SHOWINTENTIONCHART", s.ShowIntentionChart);
        n.SetBoolAttr("SHOWINTENTIONBAR", s.ShowIntentionBar);
        n.SetBoolAttr("SHOWINTENTIONCALCULATIONS", s.ShowIntentionCalculations);
        n["INTENTIONSMOOTHINGALPHA"] = s.IntentionSmoothingAlpha.ToString("R", CultureInfo.InvariantCulture);
        n["INTENTIONDEADZONE"] = s.IntentionDeadZone.ToString("R", CultureInfo.InvariantCulture);
        n.SetBoolAttr("SHOWFLOWCHART", s.ShowFlowChart);
        n.SetBoolAttr("SHOWFLOWBAR", s.ShowFlowBar);
        n.SetBoolAttr("SHOWFLOWCALCULATIONS", s.ShowFlowCalculations);
        n.SetBoolAttr("SHOWCALCULATIONSPANEL", s.ShowCalculationsPanel);
        n["FLOWWINDOWSECONDS"] = s.FlowWindowSeconds.ToString("R", CultureInfo.InvariantCulture);
        n["FLOWSMOOTHINGALPHA"] = s.FlowSmoothingAlpha.ToString("R", CultureInfo.InvariantCulture);
        n["FLOWDEADZONE"] = s.FlowDeadZone.ToString("R", CultureInfo.InvariantCulture);
        n["FLOWCONFIDENCEFULLVOLUME"] = s.FlowConfidenceFullVolume.ToString(CultureInfo.InvariantCulture);
        n.SetBoolAttr("ENABLEDETECTORWALLS", s.EnableDetectorWalls);
        n.SetBoolAttr("ENABLEDETECTORDEPTHBOOK", s.EnableDetectorDepthBook);
        n.SetBoolAttr("ENABLEDETECTORIMBALANCE", s.EnableDetectorImbalance);
        n.SetBoolAttr("ENABLEDETECTORCLUSTER", s.EnableDetectorCluster);
        n.SetBoolAttr("ENABLEDETECTORLADDERSHIFT", s.EnableDetectorLadderShift);
        n.SetBoolAttr("ENABLEDETECTORPRESSURE", s.EnableDetectorPressure);
        n.SetBoolAttr("ENABLEDETECTORGAP", s.EnableDetectorGap);
        n.SetBoolAttr("ENABLEDETECTORSPREAD", s.EnableDetectorSpread);
        n.SetBoolAttr("ENABLEDETECTORLIQUIDITYBUILD", s.EnableDetectorLiquidityBuild);
        n.SetBoolAttr("ENABLEDETECTORMMCONCENTRATION", s.EnableDetectorMmConcentration);
        n.SetBoolAttr("ENABLEDETECTORMIGRATION", s.EnableDetectorMigration);
        n.SetBoolAttr("ENABLEDETECTORQUOTECHURN", s.EnableDetectorQuoteChurn);
        n.SetBoolAttr("ENABLEDETECTORABSORPTION", s.EnableDetectorAbsorption);
        n.SetBoolAttr("SHOWABSORPTIONONCHART", s.ShowAbsorptionOnChart);
        n.SetBoolAttr("SHOWABSORPTIONCHART", s.ShowAbsorptionChart);
        n.SetBoolAttr("SHOWABSORPTIONCALCULATIONS", s.ShowAbsorptionCalculations);
        n["ABSORPTIONPRICEMETRIC"] = ((int)s.AbsorptionPriceMetric).ToString(CultureInfo.InvariantCulture);
        n.SetBoolAttr("USEEXPANDEDTOOLBAR", s.UseExpandedToolbar);
        n.SetBoolAttr("WELCOMEDISMISSED", s.WelcomeDismissed);
        // Heights are written as they stand, but ReadMain restores one only when it parses as
        // greater than zero.
        n["INTENTIONCHARTHEIGHT"] = s.IntentionChartHeight.ToString("R", CultureInfo.InvariantCulture);
        n["VOLUMECHARTHEIGHT"] = s.VolumeChartHeight.ToString("R", CultureInfo.InvariantCulture);
        n["CALCPANELHEIGHT"] = s.CalcPanelHeight.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Mirrors WriteMain: an attribute overwrites its property only when present and parseable, and
    /// enum values must also name a defined member, so an absent, empty or garbled attribute leaves
    /// the value already on the settings object. Parsed numbers are taken as they stand, apart from
    /// the panel heights at the end.
    /// </summary>
    private static void ReadMain(XmlPersistNode n, MicrostructureFeedSettings s) {
        int colInt;
        // This parse, and those for CHARTEVENTDISPLAY and ABSORPTIONPRICEMETRIC, pass no culture
        // and so follow the current culture's integer rules, unlike the other numeric reads here.
        if (int.TryParse(n["ACTIVESENSITIVITYCOLUMN"], out colInt) && Enum.IsDefined(typeof(FeedSensitivityColumn), colInt))
            s.ActiveSensitivityColumn = (FeedSensitivityColumn)colInt;

        int maxEventAgeSec;
        if (int.TryParse(n["MAXEVENTAGESEC"], NumberStyles.Integer, CultureInfo.InvariantCulture, out maxEventAgeSec))
            s.MaxEventAgeSec = maxEventAgeSec;

        int chartEventDisplayInt;
        if (int.TryParse(n["CHARTEVENTDISPLAY"], out chartEventDisplayInt) && Enum.IsDefined(typeof(ChartEventDisplay), chartEventDisplayInt))
            s.ChartEventDisplay = (ChartEventDisplay)chartEventDisplayInt;

        // Each flag read hands GetBoolAttr the property's current value alongside the attribute
        // name, the same pattern for every flag below, so a flag absent from an older file keeps
        // what the settings object already had.
        s.ShowHeatmap = n.GetBoolAttr("SHOWHEATMAP", s.ShowHeatmap);
        s.ShowVolumeChart = n.GetBoolAttr("SHOWVOLUMECHART", s.ShowVolumeChart);
        s.ShowFutureGap = n.GetBoolAttr("SHOWFUTUREGAP", s.ShowFutureGap);
        s.StableChartYAxis = n.GetBoolAttr("STABLECHARTYAXIS", s.StableChartYAxis);
        s.ShowTradePrintsOnChart = n.GetBoolAttr("SHOWTRADEPRINTSONCHART", s.ShowTradePrintsOnChart);
        s.ShowTradePrintTypeAboveAsk = n.GetBoolAttr("SHOWTRADEPRINTTYPEABOVEASK", s.ShowTradePrintTypeAboveAsk);
        s.ShowTradePrintTypeAtAsk = n.GetBoolAttr("SHOWTRADEPRINTTYPEATASK", s.ShowTradePrintTypeAtAsk);
        s.ShowTradePrintTypeInside = n.GetBoolAttr("SHOWTRADEPRINTTYPEINSIDE", s.ShowTradePrintTypeInside);
        s.ShowTradePrintTypeAtBid = n.GetBoolAttr("SHOWTRADEPRINTTYPEATBID", s.ShowTradePrintTypeAtBid);
        s.ShowTradePrintTypeBelowBid = n.GetBoolAttr("SHOWTRADEPRINTTYPEBELOWBID", s.ShowTradePrintTypeBelowBid);
        s.ShowIntentionChart = n.GetBoolAttr("SHOWINTENTIONCHART", s.ShowIntentionChart);
        s.ShowIntentionBar = n.GetBoolAttr("SHOWINTENTIONBAR", s.ShowIntentionBar);
        s.ShowIntentionCalculations = n.GetBoolAttr("SHOWINTENTIONCALCULATIONS", s.ShowIntentionCalculations);
        // One scratch variable serves all the double reads; TryParse sets it to 0 on failure, but
        // the if keeps a failed parse from reaching the property.
        double dbl;
        if (double.TryParse(n["INTENTIONSMOOTHINGALPHA"], NumberStyles.Float, CultureInfo.InvariantCulture, out dbl))
            s.IntentionSmoothingAlpha = dbl;
        if (double.TryParse(n["INTENTIONDEADZONE"], NumberStyles.Float, CultureInfo.InvariantCulture, out dbl))
            s.IntentionDeadZone = dbl;
        s.ShowFlowChart = n.GetBoolAttr("SHOWFLOWCHART", s.ShowFlowChart);
        s.ShowFlowBar = n.GetBoolAttr("SHOWFLOWBAR", s.ShowFlowBar);
        s.ShowFlowCalculations = n.GetBoolAttr("SHOWFLOWCALCULATIONS", s.ShowFlowCalculations);
        s.ShowCalculationsPanel = n.GetBoolAttr("SHOWCALCULATIONSPANEL", s.ShowCalculationsPanel);
        if (double.TryParse(n["FLOWWINDOWSECONDS"], NumberStyles.Float, CultureInfo.InvariantCulture, out dbl))
            s.FlowWindowSeconds = dbl;
        if (double.TryParse(n["FLOWSMOOTHINGALPHA"], NumberStyles.Float, CultureInfo.InvariantCulture, out dbl))
            s.FlowSmoothingAlpha = dbl;
        if (double.TryParse(n["FLOWDEADZONE"], NumberStyles.Float, CultureInfo.InvariantCulture, out dbl))
            s.FlowDeadZone = dbl;
        // Integer overflow, e.g. 3000000000, makes int.TryParse fail, so the confidence volume
        // keeps its current value.
        int confidenceFullVolume;
        if (int.TryParse(n["FLOWCONFIDENCEFULLVOLUME"], NumberStyles.Integer, CultureInfo.InvariantCulture, out confidenceFullVolume))
            s.FlowConfidenceFullVolume = confidenceFullVolume;
        s.EnableDetectorWalls = n.GetBoolAttr("ENABLEDETECTORWALLS", s.EnableDetectorWalls);
        s.EnableDetectorDepthBook = n.GetBoolAttr("ENABLEDETECTORDEPTHBOOK", s.EnableDetectorDepthBook);
        s.EnableDetectorImbalance = n.GetBoolAttr("ENABLEDETECTORIMBALANCE", s.EnableDetectorImbalance);
        s.EnableDetectorCluster = n.GetBoolAttr("ENABLEDETECTORCLUSTER", s.EnableDetectorCluster);
        s.EnableDetectorLadderShift = n.GetBoolAttr("ENABLEDETECTORLADDERSHIFT", s.EnableDetectorLadderShift);
        s.EnableDetectorPressure = n.GetBoolAttr("ENABLEDETECTORPRESSURE", s.EnableDetectorPressure);
        s.EnableDetectorGap = n.GetBoolAttr("ENABLEDETECTORGAP", s.EnableDetectorGap);
        s.EnableDetectorSpread = n.GetBoolAttr("ENABLEDETECTORSPREAD", s.EnableDetectorSpread);
        s.EnableDetectorLiquidityBuild = n.GetBoolAttr("ENABLEDETECTORLIQUIDITYBUILD", s.EnableDetectorLiquidityBuild);
        s.EnableDetectorMmConcentration = n.GetBoolAttr("ENABLEDETECTORMMCONCENTRATION", s.EnableDetectorMmConcentration);
        s.EnableDetectorMigration = n.GetBoolAttr("ENABLEDETECTORMIGRATION", s.EnableDetectorMigration);
        s.EnableDetectorQuoteChurn = n.GetBoolAttr("ENABLEDETECTORQUOTECHURN", s.EnableDetectorQuoteChurn);
        s.EnableDetectorAbsorption = n.GetBoolAttr("ENABLEDETECTORABSORPTION", s.EnableDetectorAbsorption);
        s.ShowAbsorptionOnChart = n.GetBoolAttr("SHOWABSORPTIONONCHART", s.ShowAbsorptionOnChart);
        s.ShowAbsorptionChart = n.GetBoolAttr("SHOWABSORPTIONCHART", s.ShowAbsorptionChart);
        s.ShowAbsorptionCalculations = n.GetBoolAttr("SHOWABSORPTIONCALCULATIONS", s.ShowAbsorptionCalculations);
        int metricEnumInt;
        if (int.TryParse(n["ABSORPTIONPRICEMETRIC"], out metricEnumInt)
            && Enum.IsDefined(typeof(caltaVan.UI.MicrostructureFeed.Absorption.AbsorptionPriceMetric), metricEnumInt))
            s.AbsorptionPriceMetric = (caltaVan.UI.MicrostructureFeed.Absorption.AbsorptionPriceMetric)metricEnumInt;
        s.UseExpandedToolbar = n.GetBoolAttr("USEEXPANDEDTOOLBAR", s.UseExpandedToolbar);
        s.WelcomeDismissed = n.GetBoolAttr("WELCOMEDISMISSED", s.WelcomeDismissed);
        double heightVal;
        // Heights must parse and exceed zero: 0, negative values and NaN (since NaN > 0 is false)
        // are all skipped, so a collapsed or garbled height is not applied.
        if (double.TryParse(n["INTENTIONCHARTHEIGHT"], NumberStyles.Float, CultureInfo.InvariantCulture, out heightVal) && heightVal > 0)
            s.IntentionChartHeight = heightVal;
        if (double.TryParse(n["VOLUMECHARTHEIGHT"], NumberStyles.Float, CultureInfo.InvariantCulture, out heightVal) && heightVal > 0)
            s.VolumeChartHeight = heightVal;
        if (double.TryParse(n["CALCPANELHEIGHT"], NumberStyles.Float, CultureInfo.InvariantCulture, out heightVal) && heightVal > 0)
            s.CalcPanelHeight = heightVal;
    }

    /// <summary>
    /// Writes one tier's detector thresholds onto a TIER node, the ID first so ReadTier can route
    /// the node to TierLow, TierMid or TierHigh. Doubles use "R" and counts and share sizes use
    /// invariant integer form, matching the int, uint and double parses in ReadTier attribute by
    /// attribute.
    /// </summary>
    private static void WriteTier(XmlPersistNode n, MicrostructureFeedSensitivityTier t, string id) {
        n["ID"] = id;
        n["WALLSIZEMULTIPLIER"] = t.WallSizeMultiplier.ToString("R", CultureInfo.InvariantCulture);
        n["WALLABSOLUTEMINSIZE"] = t.WallAbsoluteMinSize.ToString(CultureInfo.InvariantCulture);
        n["WALLREMOVALPERCENT"] = t.WallRemovalPercent.ToString("R", CultureInfo.InvariantCulture);
        n["CLUSTERLEVELS"] = t.ClusterLevels.ToString(CultureInfo.InvariantCulture);
        n["CLUSTERSIZE"] = t.ClusterSize.ToString(CultureInfo.InvariantCulture);
        n["IMBALANCETHRESHOLDPERCENT"] = t.ImbalanceThresholdPercent.ToString("R", CultureInfo.InvariantCulture);
        n["PRESSURESIZECHANGEMULTIPLIER"] = t.PressureSizeChangeMultiplier.ToString("R", CultureInfo.InvariantCulture);
        n["PRESSUREMINSIZECHANGE"] = t.PressureMinSizeChange.ToString(CultureInfo.InvariantCulture);
        n["LIQUIDITYGAPMINLEVELS"] = t.LiquidityGapMinLevels.ToString(CultureInfo.InvariantCulture);
        n["LIQUIDITYGAPMAXSHARES"] = t.LiquidityGapMaxShares.ToString(CultureInfo.InvariantCulture);
        n["SPREADWIDENINGMULTIPLIER"] = t.SpreadWideningMultiplier.ToString("R", CultureInfo.InvariantCulture);
        n["QUOTEACTIVITYUPDATESPERSEC"] = t.QuoteActivityUpdatesPerSec.ToString(CultureInfo.InvariantCulture);
        n["QUOTEACTIVITYWINDOWSEC"] = t.QuoteActivityWindowSec.ToString("R", CultureInfo.InvariantCulture);
        n["LIQUIDITYBUILDWINDOWSEC"] = t.LiquidityBuildWindowSec.ToString("R", CultureInfo.InvariantCulture);
        n["LIQUIDITYBUILDMINSIZEINCREASE"] = t.LiquidityBuildMinSizeIncrease.ToString(CultureInfo.InvariantCulture);
        n["DEPTHDROPPERCENT"] = t.DepthDropPercent.ToString("R", CultureInfo.InvariantCulture);
        n["DEPTHDROPWINDOWSEC"] = t.DepthDropWindowSec.ToString("R", CultureInfo.InvariantCulture);
        n["BOOKCONTRACTIONMINPREVIOUSLEVELS"] = t.BookContractionMinPreviousLevels.ToString(CultureInfo.InvariantCulture);
        n["BOOKCONTRACTIONMINLEVELSDROPPED"] = t.BookContractionMinLevelsDropped.ToString(CultureInfo.InvariantCulture);
        n["BOOKCONTRACTIONLEVELDROPPERCENT"] = t.BookContractionLevelDropPercent.ToString("R", CultureInfo.InvariantCulture);
        n["ABSORPTIONFLOWTHRESHOLD"] = t.AbsorptionFlowThreshold.ToString("R", CultureInfo.InvariantCulture);
        n["ABSORPTIONSMALLMOVETICKS"] = t.AbsorptionSmallMoveTicks.ToString("R", CultureInfo.InvariantCulture);
        n["ABSORPTIONSMALLMOVEBPS"] = t.AbsorptionSmallMoveBps.ToString("R", CultureInfo.InvariantCulture);
        n["ABSORPTIONMINDURATIONSEC"] = t.AbsorptionMinDurationSec.ToString("R", CultureInfo.InvariantCulture);
        n["ABSORPTIONMINVOLUME"] = t.AbsorptionMinVolume.ToString(CultureInfo.InvariantCulture);
        n["ABSORPTIONWINDOWSEC"] = t.AbsorptionWindowSec.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Picks the target tier from the node's ID, trimmed and upper-cased so " m " or "m" both
    /// select TierMid; a missing ID becomes an empty string and, like any other unknown ID, causes
    /// the whole node to be ignored.
    /// </summary>
    private static void ReadTier(XmlPersistNode n, MicrostructureFeedSettings s) {
        string tierId = (n["ID"] ?? string.Empty).Trim().ToUpperInvariant();
        MicrostructureFeedSensitivityTier? t = tierId switch {
            "L" => s.TierLow,
            "M" => s.TierMid,
            "H" => s.TierHigh,
            _   => null,
        };
        if (t == null) return;
        // Each threshold is parsed with the type it was written with; a failed parse leaves that
        // one field unchanged while the rest still load.
        double d;
        if (double.TryParse(n["WALLSIZEMULTIPLIER"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.WallSizeMultiplier = d;
        uint u;
        // uint.TryParse fails on a negative value such as -5, so the share-size fields keep their
        // current value instead of taking a wrapped number.
        if (uint.TryParse(n["WALLABSOLUTEMINSIZE"], NumberStyles.Integer, CultureInfo.InvariantCulture, out u)) t.WallAbsoluteMinSize = u;
        if (double.TryParse(n["WALLREMOVALPERCENT"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.WallRemovalPercent = d;
        int i;
        if (int.TryParse(n["CLUSTERLEVELS"], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) t.ClusterLevels = i;
        if (uint.TryParse(n["CLUSTERSIZE"], NumberStyles.Integer, CultureInfo.InvariantCulture, out u)) t.ClusterSize = u;
        if (double.TryParse(n["IMBALANCETHRESHOLDPERCENT"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.ImbalanceThresholdPercent = d;
        if (double.TryParse(n["PRESSURESIZECHANGEMULTIPLIER"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.PressureSizeChangeMultiplier = d;
        if (uint.TryParse(n["PRESSUREMINSIZECHANGE"], NumberStyles.Integer, CultureInfo.InvariantCulture, out u)) t.PressureMinSizeChange = u;
        if (int.TryParse(n["LIQUIDITYGAPMINLEVELS"], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) t.LiquidityGapMinLevels = i;
        if (uint.TryParse(n["LIQUIDITYGAPMAXSHARES"], NumberStyles.Integer, CultureInfo.InvariantCulture, out u)) t.LiquidityGapMaxShares = u;
        if (double.TryParse(n["SPREADWIDENINGMULTIPLIER"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.SpreadWideningMultiplier = d;
        if (int.TryParse(n["QUOTEACTIVITYUPDATESPERSEC"], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) t.QuoteActivityUpdatesPerSec = i;
        if (double.TryParse(n["QUOTEACTIVITYWINDOWSEC"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.QuoteActivityWindowSec = d;
        if (double.TryParse(n["LIQUIDITYBUILDWINDOWSEC"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.LiquidityBuildWindowSec = d;
        if (uint.TryParse(n["LIQUIDITYBUILDMINSIZEINCREASE"], NumberStyles.Integer, CultureInfo.InvariantCulture, out u)) t.LiquidityBuildMinSizeIncrease = u;
        if (double.TryParse(n["DEPTHDROPPERCENT"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.DepthDropPercent = d;
        if (double.TryParse(n["DEPTHDROPWINDOWSEC"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.DepthDropWindowSec = d;
        if (int.TryParse(n["BOOKCONTRACTIONMINPREVIOUSLEVELS"], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) t.BookContractionMinPreviousLevels = i;
        if (int.TryParse(n["BOOKCONTRACTIONMINLEVELSDROPPED"], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) t.BookContractionMinLevelsDropped = i;
        if (double.TryParse(n["BOOKCONTRACTIONLEVELDROPPERCENT"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.BookContractionLevelDropPercent = d;
        if (double.TryParse(n["ABSORPTIONFLOWTHRESHOLD"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.AbsorptionFlowThreshold = d;
        if (double.TryParse(n["ABSORPTIONSMALLMOVETICKS"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.AbsorptionSmallMoveTicks = d;
        if (double.TryParse(n["ABSORPTIONSMALLMOVEBPS"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.AbsorptionSmallMoveBps = d;
        if (double.TryParse(n["ABSORPTIONMINDURATIONSEC"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.AbsorptionMinDurationSec = d;
        if (uint.TryParse(n["ABSORPTIONMINVOLUME"], NumberStyles.Integer, CultureInfo.InvariantCulture, out u)) t.AbsorptionMinVolume = u;
        if (double.TryParse(n["ABSORPTIONWINDOWSEC"], NumberStyles.Float, CultureInfo.InvariantCulture, out d)) t.AbsorptionWindowSec = d;
    }
}
