/*
 * Shows the load balancer's data servers and their connected users in two grids, with per-build
 * summaries and a chart of how many users are connected. The protocol event handler only queues a
 * clone of each management message; a 50 ms Windows Forms timer, which ticks on the UI thread,
 * drains that queue and writes each message into a grid row looked up by key in a dictionary. The
 * same tick also polls: it asks for the data server list, then asks each known server for its user
 * list, marks rows red that did not answer the previous request, drops users that went silent and
 * rebuilds the build totals. The buttons send disconnect and redirect commands only after a Yes
 * confirmation, and closing the form just hides it so that its data survives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BaseUtils;
using BaseUtils.Algorithms;
using BaseUtils.Markets;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MktDataProtocol;
using MktDataProtocol.LegacyQuotesProtocol;
using caltaVan.DataManager;
using caltaVan.Forms;
using CybeVio;
using CybeVio.WinControl;
using Sessions;
using AllowMultiCellOperation = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation;
using AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving;
using AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping;
using Appearance = Infragistics.Win.Appearance;
using ButtonStyle = Infragistics.Win.UltraWinGrid.ButtonStyle;
using CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction;
using Column = Infragistics.Win.UltraWinGrid.UltraGridColumn;
using DefaultableBoolean = Infragistics.Win.DefaultableBoolean;
using FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType;
using HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction;
using Point = System.Drawing.Point;
using ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds;
using SelectType = Infragistics.Win.UltraWinGrid.SelectType;
using SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator;
using SummaryDisplayAreas = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas;
using SummaryPosition = Infragistics.Win.UltraWinGrid.SummaryPosition;
using Timer = System.Windows.Forms.Timer;
using UIElementBorderStyle = Infragistics.Win.UIElementBorderStyle;

namespace caltaVan.UI.DebugTools
{
    public partial class DataServerAdminForm : BaseForm
    {

        /// <summary>
        /// Ticks every 50 ms once Load has run and drives both queue draining and polling; the
        /// VisibleChanged handler starts and stops it.
        /// </summary>
        private readonly Timer TimerDebug = new Timer();

        /// <summary>
        /// Holds messages between the protocol callback and the timer tick; ProcessQueue handles
        /// only the LoadBalancerMan items and drops anything else it dequeues.
        /// </summary>
        private readonly EssorConcurrentQueue<object> MessageQueue = new EssorConcurrentQueue<object>("DataServerAdminForm", 500);

        /// <summary>
        /// Build key to aggregate lookup, so AddToBuild reuses one BuildInfo per key. Entries are
        /// never removed, so a build whose users have all gone stays listed with its counters at
        /// zero.
        /// </summary>
        public readonly Dictionary<string, BuildInfo> AllBuildsByBuildNumber = new Dictionary<string, BuildInfo>();
        public readonly Dictionary<string, BuildInfo> AllBuildsByMajors = new Dictionary<string, BuildInfo>();
        /// <summary>
        /// Bound to ugvBuilds in the constructor, so each BuildInfo added by AddToBuild shows up as
        /// a new grid row.
        /// </summary>
        public readonly BindingList<BuildInfo> AllBuilds = new BindingList<BuildInfo>();
        public readonly BindingList<BuildInfo> AllBuildMajor = new BindingList<BuildInfo>();

        /// <summary>
        /// Per-build aggregate of user rows. TimerDebug_Tick zeroes the counters, then AddToBuild
        /// adds to them again on each user-list pass.
        /// </summary>
        public class BuildInfo
        {
            /// <summary>
            /// Back reference that Percent needs so it can read the total number of user rows.
            /// </summary>
            private DataServerAdminForm Form { get; }

            public BuildInfo(string buildNumber, DataServerAdminForm form)
            {
                BuildNumber = buildNumber;
                Form = form;
            }

            public string BuildNumber { get; }
            public int Count { get; internal set; }
            /// <summary>
            /// Share of all user rows that belong to this build, to two decimals; for example, 3 of
            /// 8 rows gives 300 / 8 = 37.50%. The denominator is whatever udsConnectedUsers holds
            /// when the grid reads the value.
            /// </summary>
            public string Percent => $"{MathUtils.SafeDiv(Count * 100, Form.udsConnectedUsers.Rows.Count):F2}%";

            public long Symbols { get; internal set; }
            public long UsedBuffers { get; internal set; }
            /// <summary>
            /// Average of the summed MaxBuffers per user; for example, users with 200, 300 and 400
            /// give 900 / 3 = 300, and the cast to long drops any fraction.
            /// </summary>
            public long MaxBuffersAvg => (long)MathUtils.SafeDiv(MaxBuffers, Count);
            public long MaxBuffers { get; internal set; }
        }

        /// <summary>
        /// One row per data server, keyed by its param0 name. Rows are added here and never
        /// removed, so a server that goes silent stays in the grid, painted red.
        /// </summary>
        private readonly Dictionary<string, UltraDataRow> allDataServerRows = new Dictionary<string, UltraDataRow>();
        /// <summary>
        /// Keyed by "server&lt;-&gt;user", so one login on two servers gives two rows. A row is
        /// removed once it misses a user-list round.
        /// </summary>
        private readonly Dictionary<string, UltraDataRow> allUsersConnected = new Dictionary<string, UltraDataRow>();

        private MktDataProtocol.LegacyQuotesProtocol.QuotesProtocol NewsProtocol;

        private readonly List<UserStats> AllUserStats = new List<UserStats>();
        private global::CybeVio.WinControl.Chart m_Chart;

        /// <summary>
        /// UnhealthyAppearance has only a getter, so it can be assigned only here in the
        /// constructor. The build grids are bound to the BindingLists before any data arrives.
        /// </summary>
        public DataServerAdminForm()
        {
            InitializeComponent();
            UnhealthyAppearance = new Appearance();
            UnhealthyAppearance.BackColor = Color.Red;
            UnhealthyAppearance.ForeColor = Color.White;

            ugvBuildMajor.DataSource = AllBuildMajor;
            ugvBuilds.DataSource = AllBuilds;

            SetColorsOnControls(ugvBuildMajor);
            SetColorsOnControls(ugvBuilds);
        }


        /// <summary>
        /// Subscribes to management messages, starts the timer and builds the chart a single time;
        /// the null check keeps a second Load from creating another chart.
        /// </summary>
        private void DataServerMonitorForm_Load(object sender, EventArgs e)
        {
            NewsProtocol = DataManager.DataManager.QuotesProtocol;

           
            // The handler only enqueues; every grid change happens later in ProcessQueue on the
            // timer tick.
            NewsProtocol.OnProtocolOldLoadBalancerManMessage += OnLoadBalancerManagementEvent;

            TimerDebug.Interval = 50;
            TimerDebug.Tick += TimerDebug_Tick;
            TimerDebug.Enabled = true;


            if (m_Chart == null)
            {
                m_Chart = new global::CybeVio.WinControl.Chart();
                m_Chart.Parent = this.tabChart;
                m_Chart.Dock = DockStyle.Fill;
                // The try/finally makes EndDataUpdate run even if one of the chart settings
                // throws.
                m_Chart.BeginDataUpdate();
                try
                {
                    m_Chart.Positions = null;
                    m_Chart.Period = Period.MINUTES;
                    m_Chart.Interval = 1;
                    m_Chart.ChartType = global::CybeVio.ChartType.Line;
                    m_Chart.Symbol = "ConnectedUsers";
                    m_Chart.MainIndicator.Security.ValuesSet.ChartCalculator.SessionsVisible = 0xFFFFFF;
                }
                finally
                {
                    m_Chart.EndDataUpdate();
                }

                m_Chart.ChartChanged();

                // Completes the chart's value set and raises an update, so that TimerDebug_Tick
                // can later append user-count points with AddTrade.
                var val = m_Chart.MainSecurity.ValuesSet;
                val.InternalComplete();
                val.NotifyUpdate(true, true);
            }


        }

        /// <summary>
        /// Empties the whole queue on each tick. If an exception escapes, it is logged and the
        /// drain ends; items still in the queue wait for the next tick.
        /// </summary>
        private void ProcessQueue()
        {
            try
            {
                if (MessageQueue.Count > 0)
                {
                
                    object obj = null;
                    while (MessageQueue.TryDequeue(ref obj))
                    {
                        var loadBalancerMan = obj as LoadBalancerMan;
                        if (loadBalancerMan != null)
                        {
                            ProcessLoadBalancerMan(loadBalancerMan);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Runs in the protocol's event context and does no UI work, only queueing a clone for
        /// ProcessQueue.
        /// </summary>
        private void OnLoadBalancerManagementEvent(LoadBalancerMan current)
        {
            MessageQueue.Enqueue(current.Clone<LoadBalancerMan>());
        }

        /// <summary>
        /// cmdCode 1 updates the data server grid and cmdCode 2 updates the user grid; any other
        /// code is ignored.
        /// </summary>
        private void ProcessLoadBalancerMan(LoadBalancerMan loadBalancerMan)
        {
            try
            {
                // Skip server time for management cmds
                if (loadBalancerMan.Timing == 32)
                    return;

                if (loadBalancerMan.cmdCode == 1)
                {
                    var loadBalancerTime = ((long)loadBalancerMan.Time).ToDateTimeFromEpoch();
                    var nxCoreTime = loadBalancerMan.NxCoreTime.ToDateTimeFromEpoch();
                    var dataServerTime = loadBalancerMan.DataServerTime.ToDateTimeFromEpoch();

                    // Raw difference between the two timestamps in the message's own units. For
                    // example, 1005 − 1000 = 5 stays under the limit of 10 used below, so the
                    // status is Normal; feedDelay converts the same difference into a time for
                    // display.
                    var dstimeDelay = loadBalancerMan.DataServerTime - loadBalancerMan.NxCoreTime;
                    var globalDelay = (loadBalancerMan.Time + loadBalancerMan.DataServerTime).ToDateTimeFromEpoch();

                    var feedDelay = dstimeDelay.ToDateTimeFromEpoch();

                    try
                    {
                        // Each server reply resets this stamp, and TimerDebug_Tick waits for 2 s
                        // without replies before it re-requests the list and marks stale rows.
                        LastServerDataReceived = DateTime.UtcNow;


                        // The first message from a server adds its row; later messages update that
                        // row in place.
                        if (allDataServerRows.TryGetValue(loadBalancerMan.param0.AsString, out UltraDataRow row) == false)
                        {
                            row = udsDataServers.Rows.Add();
                            allDataServerRows.Add(loadBalancerMan.param0.AsString, row);
                        }

                        // TimerDebug_Tick compares this stamp with LastServerRequest to decide
                        // whether the row turns red.
                        row["LastUpdated"] = DateTime.UtcNow;
                        // These index writes follow the column order of udsDataServers: 0
                        // DataServer, 1–3 the int columns, 4–7 Order and News fields, 8–10 the
                        // three times, 11 Feed Delay, 12 Feed Delay [s], 13 Status. Reordering the
                        // designer columns would shift every value.
                        row[0] = loadBalancerMan.param0.AsString;
                        row[1] = loadBalancerMan.param1.AsString.ToInt();
                        row[2] = loadBalancerMan.param2.AsString.ToInt();
                        row[3] = loadBalancerMan.param3.AsString.ToInt();
                        row[4] = loadBalancerMan.param4.AsString;
                        row[5] = loadBalancerMan.param5.AsString;
                        row[6] = loadBalancerMan.param6.AsString;
                        row[7] = loadBalancerMan.param7.AsString;

                        row[8] = dataServerTime.ToString(RalvoLio.Controls.GlobalOptions.FormatStringTime);
                        row[9] = nxCoreTime.ToString(RalvoLio.Controls.GlobalOptions.FormatStringTime);
                        row[10] = loadBalancerTime.ToString(RalvoLio.Controls.GlobalOptions.FormatStringTime);
                        row[11] = feedDelay.ToString(RalvoLio.Controls.GlobalOptions.FormatStringTime);

                        row[12] = dstimeDelay.ToString();

                        // Status is reset to Normal on every message, so a server drops back from
                        // Warning once its delay is 10 or less again.
                        var status = "Normal";
                        row[13] = status;
                        if (dstimeDelay > 10)
                        {
                            status = "Warning";
                            row[13] = status;
                            // GetRowWithListIndex maps the data row to its grid row. Only the Feed
                            // Delay cell (11) and the Status cell (13) are recoloured.
                            ugvDataServer.Rows.GetRowWithListIndex(row.Index).Cells[11].Appearance.ForeColor = NegativeColor;
                            ugvDataServer.Rows.GetRowWithListIndex(row.Index).Cells[13].Appearance.ForeColor = NegativeColor;
                        }
                        else
                        {
                            ugvDataServer.Rows.GetRowWithListIndex(row.Index).Cells[11].Appearance.ForeColor = PositiveColor;
                            ugvDataServer.Rows.GetRowWithListIndex(row.Index).Cells[13].Appearance.ForeColor = PositiveColor;
                        }



                        // Re-sorts by DataServer after each update, so a newly added server moves
                        // into its alphabetical place.
                        ugvDataServer.DisplayLayout.Bands[0].Columns[0].SortIndicator = SortIndicator.Ascending;
                        ugvDataServer.DisplayLayout.Bands[0].SortedColumns.RefreshSort(true);
                    }
                    catch (Exception messageEx)
                    {
                        ExceptionLogging.LogException(messageEx);
                    }
                }
                else if (loadBalancerMan.cmdCode == 2)
                {
                    try
                    {
                        // For example, server "A" and user "u1" give the key "A<->u1".
                        if (allUsersConnected.TryGetValue(loadBalancerMan.param0.AsString + "<->" + loadBalancerMan.param1.AsString, out UltraDataRow row) == false)
                        {
                            // A new user's row is inserted at the top of the data source rather
                            // than appended.
                            row = udsConnectedUsers.Rows.Insert(0);
                            allUsersConnected.Add(loadBalancerMan.param0.AsString + "<->" + loadBalancerMan.param1.AsString, row);
                        }

                        row["LastUpdated"] = DateTime.UtcNow;
                        row["DataServer"] = loadBalancerMan.param0.AsString;
                        row["User"] = loadBalancerMan.param1.AsString;
                        row["IP"] = loadBalancerMan.param2.AsString;

                        int L1Count = 0, L2Count = 0, L3Count = 0;
                        var statusColor = PositiveColor;
                        var status = "Normal";

                        var matches = false;
                        // Two payload layouts. If param3 splits into exactly three parts, such as
                        // "120;3;7", the counts are L1 120, L2 3 and Opt 7. Otherwise the older
                        // layout applies: L1 comes from param3 and L2 from param4, Opt stays 0, KB
                        // values are copied as text, and the buffer and ConnectTime columns are
                        // not written.
                        var newfmt = loadBalancerMan.param3.AsString.Split(';');
                        if (newfmt.Length == 3)
                        {
                            matches = true;
                            L1Count = newfmt[0].ToInt();
                            L2Count = newfmt[1].ToInt();
                            L3Count = newfmt[2].ToInt();
                        }

                        if (matches == false)
                        {
                            L1Count = loadBalancerMan.param3.AsString.ToInt();
                            L2Count = loadBalancerMan.param4.AsString.ToInt();

                            row["KBRecv"] = loadBalancerMan.param5.AsString;
                            row["KBSent"] = loadBalancerMan.param6.AsString;
                        }
                        else
                        {
                            // Newer layout: param4 holds "used;max" buffers (two or more parts),
                            // param5 the KB received and sent (exactly two parts), param9 the
                            // buffer-pool pair, and param6 the connected seconds.
                            newfmt = loadBalancerMan.param4.AsString.Split(';');
                            if (newfmt.Length >= 2)
                            {
                                matches = true;
                                row["Used Buffers"] = newfmt[0].ToInt();
                                row["Max Buffers"] = newfmt[1].ToInt();
                            }

                            newfmt = loadBalancerMan.param5.AsString.Split(';');
                            if (newfmt.Length == 2)
                            {
                                row["KBRecv"] = newfmt[0].ToInt();
                                row["KBSent"] = newfmt[1].ToInt();
                            }
                            newfmt = loadBalancerMan.param9.AsString.Split(';');
                            if (newfmt.Length == 2)
                            {
                                row["BuffPool Used"] = newfmt[0].ToInt();
                                row["MaxBuffPool"] = newfmt[1].ToInt();
                            }

                            // Connected seconds become a TimeSpan string; for example, 3725
                            // becomes "01:02:05".
                            row["ConnectTime"] = TimeSpan.FromSeconds(loadBalancerMan.param6.AsString.ToInt()).ToString();
                        }

                        row["L1 Sym"] = L1Count;
                        row["L2 Sym"] = L2Count;
                        row["Opt Sym"] = L3Count;

                        var Exceptions = string.Empty;

                        // Above 750 L1 symbols or 10 L2 symbols the status is Warning. When both
                        // limits are passed the note becomes "Warning: L1 Sym Count Warning/L2 Sym
                        // Count Warning"; otherwise the note is empty and the status is Normal.
                        if (L1Count > 750)
                        {
                            status = "Warning";
                            Exceptions = status + ": L1 Sym Count Warning";
                            statusColor = NegativeColor;
                        }


                        if (L2Count > 10)
                        {
                            if (string.IsNullOrEmpty(Exceptions))
                            {
                                status = "Warning";
                                Exceptions = status + ": L2 Sym Count Warning";
                            }
                            else
                                Exceptions += "/" + "L2 Sym Count Warning";

                            statusColor = NegativeColor;
                        }

                        row["Note"] = Exceptions;

                        row["Status"] = status;

                        // Only the Status cell is coloured, and it gets PositiveColor again when
                        // no limit is passed.
                        ugvUsersList.Rows.GetRowWithListIndex(row.Index).Cells["Status"].Appearance.ForeColor = statusColor;

                        row["SenderSubID"] = loadBalancerMan.param7.AsString;
                        row["Description"] = loadBalancerMan.param8.AsString;
                        row["SectionName"] = loadBalancerMan.param9.AsString;
                        row["OrderConnection"] = loadBalancerMan.param10.AsString;

                    }
                    catch (Exception ex)
                    {

                    }
                }


            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// These request and reply stamps gate the polls in TimerDebug_Tick. They start at
        /// DateTime.MinValue, so the first tick polls at once.
        /// </summary>
        public DateTime LastServerRequest { get; set; }
        public DateTime LastServerDataReceived { get; set; }

        public DateTime LastUsersListRequest { get; set; }
        public DateTime LastUsersListDataReceived { get; set; }


        /// <summary>
        /// Adds one user row to the aggregate for buildNumber in both the given dictionary and the
        /// given list, creating the entry the first time the key appears. A null or empty key adds
        /// nothing.
        /// </summary>
        private void AddToBuild(UltraDataRow row, string buildNumber, int symbols, long usedBuffers, long maxBuffers, Dictionary<string, BuildInfo> dict, BindingList<BuildInfo> list)
        {
            if (string.IsNullOrEmpty(buildNumber) == false)
            {
                if (dict.TryGetValue(buildNumber, out BuildInfo build) == false)
                {
                    build = new BuildInfo(buildNumber, this);
                    dict.Add(buildNumber, build);
                    list.Add(build);
                }
                build.Count++;

                build.Symbols += symbols;
                build.UsedBuffers += usedBuffers;
                build.MaxBuffers += maxBuffers;
            }
        }

        /// <summary>
        /// Server poll: once more than 5 s have passed since the last request and more than 2 s
        /// since the last reply, rows not updated since that request turn red and the rest are
        /// cleared. Only then is the new request sent, because the marking must compare against the
        /// previous request time before it is overwritten.
        /// </summary>
        private void TimerDebug_Tick(object sender, EventArgs e)
        {
            var now = DateTime.UtcNow;
            ProcessQueue();

            var elapsed = now.Subtract(LastServerRequest);
            if (elapsed.TotalSeconds > 5)
            {
                elapsed = now.Subtract(LastServerDataReceived);
                if (elapsed.TotalSeconds > 2)
                {
                    foreach (var row in allDataServerRows)
                    {
                        try
                        {
                            var dataRow = row.Value;
                            var gridRow = ugvDataServer.Rows.GetRowWithListIndex(dataRow.Index);
                            if ((DateTime)dataRow["LastUpdated"] < LastServerRequest)
                            {
                                gridRow.Appearance = UnhealthyAppearance;
                            }
                            else
                            {
                                gridRow.Appearance = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogging.LogException(ex);
                        }
                    }

                    LastServerRequest = now;
                    DataManager.DataManager.QuotesProtocol.Request_LoadBalancer_MNG(QuotesProtocol.LoadBalancerCommand.GetDataServers, "");
                }
            }

            elapsed = now.Subtract(LastUsersListRequest);
            if (elapsed.TotalSeconds > 30)
            {
                elapsed = now.Subtract(LastUsersListDataReceived);
                if (elapsed.TotalSeconds > 10)
                {
                    // With no servers known yet, the stamp is back-dated by 25 s so the next try
                    // comes after about 5 s instead of 30; for example, now 12:00:00 gives
                    // 11:59:35, and the next try comes after 12:00:05.
                    if (udsDataServers.Rows.Count == 0)
                    {
                        LastUsersListRequest = now.Subtract(TimeSpan.FromSeconds(25));
                        return;
                    }

                    // Row synchronization stays suspended while rows are updated and removed; the
                    // finally block resumes it even if something throws.
                    ugvUsersList.SuspendRowSynchronization();
                    try
                    {
                        // Counters are zeroed first, so the totals reflect only the users seen in
                        // this pass.
                        foreach (var item in AllBuilds)
                        {
                            item.Count = 0;
                            item.MaxBuffers = 0;
                            item.Symbols = 0;
                            item.UsedBuffers = 0;
                        }
                        foreach (var item in AllBuildMajor)
                        {
                            item.Count = 0;
                            item.MaxBuffers = 0;
                            item.Symbols = 0;
                            item.UsedBuffers = 0;
                        }

                        var elapsedUsers = new List<string>();

                        foreach (var row in allUsersConnected)
                        {
                            try
                            {
                                var dataRow = row.Value;
                                // A row not updated since the previous user-list request missed
                                // that round. Its key is collected here and removed after the
                                // loop, because the dictionary cannot change while it is
                                // enumerated.
                                if ((DateTime)dataRow["LastUpdated"] < LastUsersListRequest)
                                {
                                    elapsedUsers.Add(row.Key);
                                }
                                else
                                {
                                    var senderSubId = dataRow["SenderSubID"].ToString();
                                    // The major key is "v" plus the second character; for example,
                                    // "v7.2.1" becomes "v7", and ids not starting with "v" go to
                                    // "Others". An id of just "v" throws here; the catch below
                                    // logs it, and that row is left out of the aggregates.
                                    var senderSubIdMajor = senderSubId.StartsWith("v") ? "v" + senderSubId[1] : "Others";
                                    int l1Sym = dataRow["L1 Sym"].ToString().ToInt(0);
                                    int l2Sym = dataRow["L2 Sym"].ToString().ToInt(0);
                                    int opSym = dataRow["Opt Sym"].ToString().ToInt(0);
                                    long usedBuffers = dataRow["Used Buffers"].ToString().ToLong(0);
                                    long maxBuffers = dataRow["Max Buffers"].ToString().ToLong(0);


                                    // Each user counts once under its full build and once under
                                    // its major; the symbols passed are the sum of the three
                                    // counts, for example 120 + 3 + 7 = 130.
                                    AddToBuild(dataRow, senderSubId, l1Sym + l2Sym + opSym, usedBuffers, maxBuffers, AllBuildsByBuildNumber, AllBuilds);
                                    AddToBuild(dataRow, senderSubIdMajor, l1Sym + l2Sym + opSym, usedBuffers, maxBuffers, AllBuildsByMajors, AllBuildMajor);

                                    // A row with more than 500 used buffers gets the red
                                    // appearance.
                                    if (dataRow["Used Buffers"].ToString().ToInt() > 500)
                                    {
                                        ugvUsersList.Rows.GetRowWithListIndex(dataRow.Index).Appearance = UnhealthyAppearance;
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                ExceptionLogging.LogException(ex);
                            }
                        }
                        foreach (var key in elapsedUsers)
                        {
                            var row = allUsersConnected[key];
                            udsConnectedUsers.Rows.Remove(row);
                            allUsersConnected.Remove(key);
                        }



                        // After stale users are removed, the count is plotted as one point whose
                        // open, high, low and close all equal it. A count of zero adds no point.
                        int SubCount = allUsersConnected.Count;

                        if (SubCount > 0)
                        {
                            bool result = false;
                            m_Chart.MainSecurity.ValuesSet.AddTrade(DateTime.Now.ToOADate(), SubCount, 1, SubCount, 1, SubCount, 1, USExchID.INDEX, VolumeType.PRE_MARKET
                                , SubCount, false, ref result);
                        }

                    }
                    finally
                    {
                        ugvUsersList.ResumeRowSynchronization();
                    }

                    // The request time is stamped before the requests go out; one GetUserList
                    // request is then sent per known server, with its trimmed name as the
                    // argument.
                    LastUsersListRequest = now;
                    for (var i = 0; i < udsDataServers.Rows.Count; i++)
                    {
                        var ds = udsDataServers.Rows[i][0].ToString();
                        DataManager.DataManager.QuotesProtocol.Request_LoadBalancer_MNG(QuotesProtocol.LoadBalancerCommand.GetUserList, ds.Trim());
                    }
                }
            }
        }

        /// <summary>
        /// Works only while Enable is checked, and only on Return. "clear" empties the output
        /// without sending anything; any other text is put above the earlier output, so the newest
        /// command appears first, and is then sent trimmed.
        /// </summary>
        private void txtLocalServerComands_KeyUp(object sender, KeyEventArgs e)
        {
            if (checkBoxEnableLocalServerCMD.Checked)
            {
                if (e.KeyCode == Keys.Return)
                {
                    if (txtLocalServerComands.Text.Trim().Equals("clear"))
                    {
                        txtLocalServerOutput.Text = "";
                        return;
                    }
                    string text = "cmd>" + txtLocalServerComands.Text.Trim();
                    text += "\n" + txtLocalServerOutput.Text;
                    txtLocalServerOutput.Text = text;
                    DataManager.DataManager.QuotesProtocol.Request_ManagementCmd(txtLocalServerComands.Text.Trim());
                }
            }
        }

        /// <summary>
        /// Resetting both stamps to MinValue makes the next tick's user-list conditions true, so
        /// the list refreshes at once, provided at least one data server is known.
        /// </summary>
        private void LBbtnShowConnectedusers_Click(object sender, EventArgs e)
        {
            LastUsersListRequest = DateTime.MinValue;
            LastUsersListDataReceived = DateTime.MinValue;
        }

        private void ugvDataServer_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {

        }

        /// <summary>
        /// Sends "server user" separated by a space. Only Yes sends; No and Cancel do nothing.
        /// </summary>
        private void btnDisconnectUser_Click(object sender, EventArgs e)
        {
            if (ugvUsersList.ActiveRow != null)
            {
                var row = ugvUsersList.ActiveRow.ListObject as UltraDataRow;
                if (row != null)
                {
                    var user = row["User"].ToString();
                    var dataServer = row["DataServer"].ToString();
                    var result = MessageBox.Show($"Are you sure you want to disconnect user [{user}] from [{dataServer}]", "Confirmation", MessageBoxButtons.YesNoCancel);
                    if (result == DialogResult.Yes)
                    {
                        DataManager.DataManager.QuotesProtocol.Request_LoadBalancer_MNG(QuotesProtocol.LoadBalancerCommand.DisconnectUser, dataServer + " " + user);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the server name from the first cell of the active data server row;
        /// AfterSelectChange enables this button only when that name is not empty.
        /// </summary>
        private void btnDisconnectAllUsersFromServer_Click(object sender, EventArgs e)
        {
            var dataServer = ugvDataServer.ActiveRow.Cells[0].Text;
            var result = MessageBox.Show($"Are you sure you want to disconnect users from [{dataServer}]", "Confirmation", MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Yes)
            {
                DataManager.DataManager.QuotesProtocol.Request_LoadBalancer_MNG(QuotesProtocol.LoadBalancerCommand.DisconnectServerUsers, dataServer);
            }
        }

        /// <summary>
        /// Sends "user target", where the target is the raw text of LBtxtParams.
        /// </summary>
        private void btnRedirectUserTo_Click(object sender, EventArgs e)
        {
            if (ugvUsersList.ActiveRow != null)
            {
                var row = ugvUsersList.ActiveRow.ListObject as UltraDataRow;
                if (row != null)
                {

                    var user = row["User"].ToString();
                    var redirectServer = LBtxtParams.Text;
                    var result = MessageBox.Show($"Are you sure you want to redirect user [{user}] to [{redirectServer}]", "Confirmation", MessageBoxButtons.YesNoCancel);
                    if (result == DialogResult.Yes)
                    {
                        DataManager.DataManager.QuotesProtocol.Request_LoadBalancer_MNG(QuotesProtocol.LoadBalancerCommand.RedirectUser, user + " " + redirectServer);
                    }
                }
            }
        }

        /// <summary>
        /// Sends only the target text from LBtxtParams as the argument.
        /// </summary>
        private void LBbtnRedirectAll_Click(object sender, EventArgs e)
        {
            var redirectServer = LBtxtParams.Text;
            var result = MessageBox.Show($"Are you sure you want to redirect All Users to [{redirectServer}]", "Confirmation", MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Yes)
            {
                DataManager.DataManager.QuotesProtocol.Request_LoadBalancer_MNG(QuotesProtocol.LoadBalancerCommand.RedirectAll, redirectServer);
            }
        }

        /// <summary>
        /// Red background with white text, built in the constructor; the same instance is shared by
        /// every row that is marked.
        /// </summary>
        private Appearance UnhealthyAppearance { get; }

        /// <summary>
        /// Visible here is the form's own property, not the tab control's, so the timer runs only
        /// while the form is shown.
        /// </summary>
        private void ultraTabControl1_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                TimerDebug.Start();
            }
            else
            {
                TimerDebug.Stop();
            }
        }

        /// <summary>
        /// Closing is cancelled and the form is hidden instead, so the instance, its subscription
        /// and its grid data remain for the next time it is shown; hiding also stops the timer
        /// through the VisibleChanged handler.
        /// </summary>
        private void DataServerMonitorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Visible = false;
            e.Cancel = true;

        }

        /// <summary>
        /// Ctrl+C copies the selected rows together with their headers.
        /// </summary>
        private void ugvUsersList_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.C && e.Control)
                {
                    ugvUsersList.PerformAction(UltraGridAction.CopyWithHeaders);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogging.LogException(ex);
            }
        }

        /// <summary>
        /// Puts the active server's name on the button and enables it only when that name is not
        /// empty; with no active row, the caption shows "** None **".
        /// </summary>
        private void ugvDataServer_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            var enabled = false;
            var user = "** None **";
            if (ugvDataServer.ActiveRow != null)
            {
                user = ugvDataServer.ActiveRow.Cells[0].Text;
                if (!string.IsNullOrEmpty(user))
                    enabled = true;
            }

            btnDisconnectAllUsersFromServer.Text = $"Disconnect All Users from [{user}]";
            btnDisconnectAllUsersFromServer.Enabled = enabled;

        }

        private void ugvDataServer_InitializeRow(object sender, InitializeRowEventArgs e)
        {

        }

        private void ugvDataServer_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {

        }

        private void udsDataServers_CellDataRequested(object sender, CellDataRequestedEventArgs e)
        {

        }

        public class UserStats
        {
            public DateTime Time { get; internal set; }
            public int Count { get; internal set; }
        }
    }
}
