/*
 * Loads a performance log line by line through a derived reader and rebuilds each thread's call
 * structure from it. Load drives the abstract StartReader, ReadLine and EndReader, and expects
 * each ReadLine to fill the protected Current* properties. From those values it tracks call depth
 * per thread from Entry and Exit lines and times each call from its entry to its exit. It also
 * attaches customer trackers to the lines of a root call and gathers method, root-call,
 * thread-time and text-match statistics. The results go into the public All* collections when the
 * file ends or reading fails, and GetFormat picks the reader format from the file's first
 * non-newline character.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using RalvoLio.Logging.Viewer.Items;
using BaseUtils;

namespace RalvoLio.Logging.Viewer
{
    /// <summary>
    /// One instance holds the results of one load. Load clears or replaces most collections each
    /// time, but this class only reads the Unique* sets and never clears them.
    /// </summary>
    public abstract class PerfLoggingLoaderBase
    {
        public LoggerVersion LoggerVersion;
        public LoggerFormat LoggerFormat;
        /// <summary>
        /// Starts as the local zone's base offset, which ignores daylight saving. Load may replace
        /// it with an offset derived from a date in the file name.
        /// </summary>
        public TimeSpan LocalTimeOffset = TimeZoneInfo.Local.BaseUtcOffset;

        /// <summary>
        /// The range filter applies only when both bounds are nonzero; see IsNotWithinTimeRange.
        /// </summary>
        private TimeSpan FromTime { get; set; } = TimeSpan.Zero;
        private TimeSpan ToTime { get; set; } = TimeSpan.Zero;

        public List<string> AllCustIds { get; private set; } = new List<string>();
        public List<string> AllAccounts { get; private set; } = new List<string>();
        public List<string> AllTrackIds { get; private set; } = new List<string>();

        /// <summary>
        /// Load reads these sets to build the sorted All* lists. Nothing in this class adds to them
        /// or clears them, so their values persist across loads on the same instance.
        /// </summary>
        public HashSet<string> UniqueCustIds { get; private set; } = new HashSet<string>();
        public HashSet<string> UniqueAccounts { get; private set; } = new HashSet<string>();
        public HashSet<string> UniqueTrackIds { get; private set; } = new HashSet<string>();

        public List<int> AllThreads { get; private set; } = new List<int>();
        public List<LogItem> AllLogItems { get; private set; } = new List<LogItem>();
        public LogTextItem LogTextItem = new LogTextItem(string.Empty, LogTextType.Name);
        public Dictionary<TrackerItem, List<LogItem>> AllTrackers { get; private set; } = new Dictionary<TrackerItem, List<LogItem>>();
        public Dictionary<string, MethodCallItem> AllMethodsByName { get; private set; } = new Dictionary<string, MethodCallItem>();
        public List<MethodCallItem> AllMethods { get; private set; } = new List<MethodCallItem>();
        public List<PotentialDeadLockItem> AllPotentialDeadlocks { get; private set; } = new List<PotentialDeadLockItem>();
        public List<ThreadTimeItem> AllThreadTimes { get; private set; } = new List<ThreadTimeItem>();
        public List<NotificationItem> AllNotifications { get; private set; } = new List<NotificationItem>();

        /// <summary>
        /// Holds each thread's lines in file order. The loop appends to the same list object it
        /// stores here, and AddThreadOrderInfo walks it backwards.
        /// </summary>
        public Dictionary<int, List<LogItem>> LogItemsByThreadId { get; private set; } = new Dictionary<int, List<LogItem>>();
        public List<MethodTimeItem> AllMethodTimeInfo { get; private set; } = new List<MethodTimeItem>();
        public List<RootMethodCallItem> AllRootMethods { get; private set; } = new List<RootMethodCallItem>();

        /// <summary>
        /// Load calls StartReader once, then ReadLine until it returns FileEnd, and EndReader once
        /// in a finally block even if reading throws. Each ReadLine that is not a skip must fill
        /// the Current* properties.
        /// </summary>
        protected abstract bool StartReader();
        protected abstract ReadLineStatus ReadLine();
        protected abstract void EndReader();

        protected string FileName { get; set; }
        protected string CurrentName { get; set; } = string.Empty;
        protected string CurrentValue { get; set; } = string.Empty;
        protected string CurrentData { get; set; } = string.Empty;
        protected string CurrentAppName { get; set; } = string.Empty;
        protected string CurrentHostName { get; set; } = string.Empty;
        /// <summary>
        /// The number of fields in the current line. For V2 original-format lines, Load reads the
        /// elapsed time from the field at index 5 only when at least six fields are present.
        /// </summary>
        protected long LineItemsLength { get; set; }
        private bool OnlyTimeRange { get; set; }
        private bool DebuggingOn { get; set; }
        private bool IsDebugging { get; set; }
        private uint DebuggingCount { get; set; }

        /// <summary>
        /// The tracker parts of the current line. Load resets them to null after each line, so a
        /// tracker applies only to the line that carried it.
        /// </summary>
        protected string CurrentCustomerId { get; set; }
        protected string CurrentAccount { get; set; }
        protected string CurrentTrackId { get; set; }
        protected TimeSpan CurrentElapsed { get; set; }
        protected TimeSpan CurrentTime { get; set; }
        protected DateTime CurrentDateTime { get; set; }
        protected int CurrentThreadId { get; set; }

        protected PerfLoggingLoaderBase()
        {
        }

        /// <summary>
        /// Skips only leading '\n' characters, so a file that begins with '\r\n' or a space reports
        /// Original. An empty file peeks -1 and also reports Original. FileShare.ReadWrite lets the
        /// check open a log that another process is still writing.
        /// </summary>
        public static LoggerFormat GetFormat(string filename)
        {
            using (var fs = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var sr = new StreamReader(fs))
                {
                    var nextChar = sr.Peek();
                    while (nextChar == '\n')
                    {
                        sr.Read();
                        nextChar = sr.Peek();
                    }
                    return nextChar == '{' ? LoggerFormat.Json : LoggerFormat.Original;
                }
            }
        }

        /// <summary>
        /// Creates an empty per-method time map for the thread and registers it. Dictionary.Add
        /// throws if the thread already has a map, so callers check first.
        /// </summary>
        private Dictionary<string, TimeSpan> AddNewMethodStats(int threadId, Dictionary<int, Dictionary<string, TimeSpan>> methodEntryExitByThread)
        {
            var threadData = new Dictionary<string, TimeSpan>();
            methodEntryExitByThread.Add(threadId, threadData);
            return threadData;
        }

        /// <summary>
        /// LogPosition divided by LogLength gives the percentage printed every 250000 lines.
        /// </summary>
        protected string JsonLineText { get; set; }
        protected long LogPosition { get; set; }
        protected long LogLength { get; set; }

        /// <summary>
        /// Returns false when an exception escapes the read loop, yet the results gathered so far
        /// are still published afterwards. isUtcTime is passed to every item created. fromTime and
        /// toTime only configure IsNotWithinTimeRange. When logTextToFind is not blank, lines whose
        /// selected field equals it, ignoring case, are collected into LogTextItem.
        /// </summary>
        public virtual bool Load(string filename, bool isUtcTime, TimeSpan fromTime, TimeSpan toTime, string logTextToFind = "", LogTextType logTextType = LogTextType.Name)
        {
            var start = DateTime.UtcNow;
            OnlyTimeRange = fromTime != TimeSpan.Zero && toTime != TimeSpan.Zero;
            FromTime = fromTime;
            ToTime = toTime;
            var line = 0;
            var success = true;

            FileName = filename;

            // Derives LocalTimeOffset from a date at the start of the file name. If the name has
            // an underscore, the first part is parsed as yyyy-MM-dd; that string has no offset, so
            // it is taken as local time and the offset includes that day's daylight saving.
            // Otherwise the first three dash-separated parts are read as year, month and day.
            if (!string.IsNullOrWhiteSpace(FileName))
            {
                var underscoreSeparatedParts = Path.GetFileName(FileName).Split(CharArrayConst.Underscore);
                if (underscoreSeparatedParts.Length > 1)
                {
                    // If the parse fails, the offset keeps its previous value and is not reset.
                    if (DateTimeOffset.TryParseExact(underscoreSeparatedParts[0], "yyyy-MM-dd", null, DateTimeStyles.None, out var dtOffset))
                        LocalTimeOffset = dtOffset.Offset;
                }
                else
                {
                    var dashSeparatedParts = Path.GetFileName(FileName).Split(CharArrayConst.DashOrMinus);
                    if (dashSeparatedParts.Length >= 3)
                    {
                        try
                        {
                            // A part that ToInt cannot read becomes 0, and a zero year, month or
                            // day makes the DateTime constructor throw, which lands in the catch.
                            var dtTemp = new DateTime(dashSeparatedParts[0].ToInt(0), dashSeparatedParts[1].ToInt(0), dashSeparatedParts[2].ToInt(0));
                            dtTemp = new DateTime(dtTemp.Ticks, DateTimeKind.Local);
                            LocalTimeOffset = new DateTimeOffset(dtTemp).Offset;
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            // A default DateTimeOffset has a zero offset, so the offset becomes
                            // zero.
                            LocalTimeOffset = new DateTimeOffset().Offset;
                        }
                    }
                    else
                    {
                        LocalTimeOffset = new DateTimeOffset().Offset;
                    }
                }
            }

            // These locals collect this load's results and replace the public collections only
            // after the loop.
            var allLogItems = new List<LogItem>();
            var allMethods = new Dictionary<string, MethodCallItem>();
            var allRootMethods = new List<RootMethodCallItem>();
            var allTrackers = new Dictionary<string, TrackerItem>();
            var allThreadTimes = new Dictionary<int, ThreadTimeItem>();

            var logTextItem = new LogTextItem(logTextToFind, logTextType);

            // AllPotentialDeadlocks, AllNotifications, LogItemsByThreadId and AllMethodTimeInfo
            // are filled in place during the loop, so they are emptied first.
            AllTrackers.Clear();
            AllPotentialDeadlocks.Clear();
            AllNotifications.Clear();
            LogItemsByThreadId.Clear();
            AllMethodTimeInfo.Clear();

            // Counts the lines whose value equals DebuggingText; the count is printed after
            // loading.
            DebuggingOn = true;
            IsDebugging = false;
            DebuggingCount = 0;
            var DebuggingText = @"onMessage.NewOrderSingle";
            try
            {
                // Per-thread state, keyed by thread id. indents is the current call depth,
                // lastExits the time of the thread's previous in-call line, and lastTrackers the
                // tracker of its current root call. methodEntryTotalTime holds each method's
                // latest entry time and methodEntryExitByThread its latest exit time.
                // logItemIndexes maps thread, then depth, to indexes into allLogItems.
                var indents = new Dictionary<int, int>();
                var lastExits = new Dictionary<int, TimeSpan>();
                var lastTrackers = new Dictionary<int, TrackerItem>();
                var methodEntryTotalTime = new Dictionary<int, Dictionary<string, TimeSpan>>();
                var methodEntryExitByThread = new Dictionary<int, Dictionary<string, TimeSpan>>();
                var logItemIndexes = new Dictionary<int, Dictionary<int, List<int>>>();
                LogItem logItem = null;
                // atLastEntry is set when an Exit brings a thread back to depth zero and is
                // consumed later in the same iteration. lastIndent is not per thread: it holds the
                // starting depth of the previous processed line, whichever thread that line came
                // from.
                var atLastEntry = false;
                var lastIndent = 0;
                var sw = new Stopwatch();
                var swOut = new Stopwatch();
                var swAdd = new Stopwatch();
                var swGet = new Stopwatch();

                var textFilter = !string.IsNullOrWhiteSpace(logTextToFind);
                StartReader();
                try
                {
                    for (var status = ReadLine(); status != ReadLineStatus.FileEnd; status = ReadLine())
                    {
                        line++;

                        // Skipped lines still count here, so the progress figure reflects raw
                        // lines read.
                        if (line % 250000 == 0)
                        {
                            var percent = MathUtils.SafeDiv(LogPosition, LogLength) * 100.0;
                            Console.WriteLine($"{DateTime.Now.TimeOfDay} loaded {line} lines, {percent:F2}% of the file loaded");
                            sw.Reset(); swOut.Reset(); swAdd.Reset(); swGet.Reset();
                        }

                        if (status == ReadLineStatus.SkipLine)
                            continue;

                        if (DebuggingOn && CurrentValue == DebuggingText)
                        {
                            IsDebugging = true;
                            DebuggingCount++;
                        }
                        else IsDebugging = false;

                        List<LogItem> logItems = null;
                        // A thread's first line creates all its per-thread entries at once, so
                        // later lookups into lastExits and lastTrackers by thread id cannot miss.
                        if (!indents.ContainsKey(CurrentThreadId))
                        {
                            indents.Add(CurrentThreadId, 0);
                            lastExits.Add(CurrentThreadId, TimeSpan.Zero);
                            lastTrackers.Add(CurrentThreadId, default(TrackerItem));
                            logItems = new List<LogItem>();
                            LogItemsByThreadId.Add(CurrentThreadId, logItems);
                        }
                        else
                        {
                            logItems = LogItemsByThreadId[CurrentThreadId];
                        }

                        if (!allThreadTimes.TryGetValue(CurrentThreadId, out var thread))
                        {
                            thread = new ThreadTimeItem(CurrentThreadId, CurrentTime);
                            allThreadTimes.Add(CurrentThreadId, thread);
                        }

                        var lastExit = TimeSpan.Zero;

                        Dictionary<int, List<int>> thLogItemIndexes = null;
                        List<int> methodsIndex = null;
                        // lastIndentTemp is the depth before this line. The LogItem records that
                        // depth, and Entry or Exit then moves indents for the lines that follow.
                        // For example, on a thread at depth 0, an Entry line gets indent 0 and
                        // leaves depth 1, and its matching Exit gets indent 1 and leaves depth 0.
                        var lastIndentTemp = indents[CurrentThreadId];
                        var indent = lastIndentTemp;

                        logItem = new LogItem(
                            this, isUtcTime, CurrentDateTime, CurrentThreadId, lastIndentTemp,
                            CurrentName, CurrentValue, CurrentData, JsonLineText, CurrentHostName, CurrentAppName);

                        switch (CurrentName)
                        {
                            case "Trackers":
                            case "OrdID":
                                {
                                    // A blank value leaves the tracker parts as the reader set
                                    // them.
                                    if (string.IsNullOrWhiteSpace(CurrentValue)) break;

                                    CurrentCustomerId = null;
                                    CurrentAccount = null;
                                    CurrentTrackId = null;

                                    // OrdID supplies only the track id; customer id and account
                                    // stay null.
                                    if (CurrentName == "OrdID")
                                    {
                                        CurrentCustomerId = null;
                                        CurrentAccount = null;
                                        CurrentTrackId = CurrentValue;
                                        break;
                                    }

                                    // A Trackers value must have exactly three comma-separated
                                    // parts, customer id, account and track id, such as C1,A1,T1.
                                    // Any other count leaves all three null.
                                    var items = CurrentValue.Split(CharArrayConst.Comma);
                                    if (items.Length != 3) break;

                                    CurrentCustomerId = items[0];
                                    CurrentAccount = items[1];
                                    CurrentTrackId = items[2];
                                }
                                break;
                            case "Entry":
                                swOut.Start();
                                // Entering a call clears the thread's last-exit time, so the Entry
                                // line itself gets no MsPlus.
                                lastExits[CurrentThreadId] = TimeSpan.Zero;
                                indent = ++indents[CurrentThreadId];

                                if (!logItemIndexes.TryGetValue(CurrentThreadId, out thLogItemIndexes)) // Get Thread dictionary
                                {
                                    thLogItemIndexes = new Dictionary<int, List<int>>();
                                    logItemIndexes.Add(CurrentThreadId, thLogItemIndexes);
                                }

                                // An Entry line is indexed under the depth its call starts from.
                                // Its matching Exit uses the same key after decrementing, so both
                                // ends of the call share one list.
                                if (!thLogItemIndexes.TryGetValue(lastIndentTemp, out methodsIndex)) // Get Indent dictionary
                                {
                                    methodsIndex = new List<int>();
                                    thLogItemIndexes.Add(lastIndentTemp, methodsIndex);
                                }

                                // Records this method's latest entry time on the thread. A
                                // repeated or recursive entry overwrites the earlier time, so the
                                // elapsed time measured at Exit runs from the most recent entry.
                                if (!methodEntryTotalTime.TryGetValue(CurrentThreadId, out var methodEntryTime))
                                {
                                    methodEntryTime = AddNewMethodStats(CurrentThreadId, methodEntryTotalTime);
                                    methodEntryTime.Add(CurrentValue, CurrentTime);

                                    if (!methodEntryExitByThread.ContainsKey(CurrentThreadId))
                                        AddNewMethodStats(CurrentThreadId, methodEntryExitByThread);
                                }
                                methodEntryTime[CurrentValue] = CurrentTime;

                                // lastExit is the gap since this method last exited on this
                                // thread, and zero on its first entry. For example, an exit at
                                // 10.000 s followed by a re-entry at 10.250 s gives 250 ms.
                                if (!methodEntryExitByThread.TryGetValue(CurrentThreadId, out methodEntryTime))
                                    AddNewMethodStats(CurrentThreadId, methodEntryExitByThread);
                                else if (!methodEntryTime.TryGetValue(CurrentValue, out var methodExitTime))
                                {
                                    lastExit = TimeSpan.Zero;
                                    methodEntryTime.Add(CurrentValue, CurrentTime);
                                }
                                else
                                {
                                    lastExit = CurrentTime.Subtract(methodExitTime);
                                }
                                swOut.Stop();

                                break;
                            case "Exit":
                                swAdd.Start();
                                // Reaching depth zero means the thread's root call has finished;
                                // the thread's index lists are cleared further down the loop.
                                indent = --indents[CurrentThreadId];

                                if (indent == 0)
                                    atLastEntry = true; // RootCall completed

                                // An ExecutionReport exit forces the thread's stored depth back to
                                // zero, whatever it was, and adds a notification saying so.
                                if (CurrentValue == "onMessage.ExecutionReport")
                                {
                                    indents[CurrentThreadId] = 0;
                                    AllNotifications.Add(
                                        new NotificationItem(this, isUtcTime, CurrentThreadId, CurrentTime,
                                            "OnMessage.ExecutionReport received, resetting ThreadIndents to zero", CurrentName,
                                            CurrentValue, CurrentData));
                                }

                                // Stores this method's latest exit time on the thread; the next
                                // Entry of the same method uses it to compute lastExit.
                                if (!methodEntryExitByThread.TryGetValue(CurrentThreadId, out methodEntryTime))
                                {
                                    methodEntryTime = AddNewMethodStats(CurrentThreadId, methodEntryExitByThread);
                                    methodEntryTime.Add(CurrentValue, CurrentTime);

                                    if (!methodEntryTotalTime.ContainsKey(CurrentThreadId))
                                        AddNewMethodStats(CurrentThreadId, methodEntryTotalTime);
                                }
                                methodEntryTime[CurrentValue] = CurrentTime;

                                if (!methodEntryTotalTime.TryGetValue(CurrentThreadId, out methodEntryTime))
                                    AddNewMethodStats(CurrentThreadId, methodEntryExitByThread);
                                else
                                {
                                    // An Exit with no recorded entry gets zero elapsed time, and
                                    // its time is stored as an entry. It is therefore not added to
                                    // the method statistics.
                                    if (!methodEntryTime.TryGetValue(CurrentValue, out var methodEntryTotal))
                                    {
                                        CurrentElapsed = TimeSpan.Zero;
                                        methodEntryTime.Add(CurrentValue, CurrentTime);
                                    }
                                    else
                                    {
                                        if (CurrentValue == "onMessage.NewOrderSingle")
                                            Trace.Write("");

                                        // For the original format, V2 lines with at least six
                                        // fields carry their own elapsed time in the field at
                                        // index 5. Other original-format lines use exit time minus
                                        // the latest entry time. For other formats the value the
                                        // reader set is kept.
                                        if (LoggerFormat == LoggerFormat.Original)
                                        {
                                            if (LoggerVersion == LoggerVersion.V2 && LineItemsLength >= 6)
                                                CurrentElapsed = ((PerfLoggingOriginalLoader)this).LineItems[5].ToTimeSpan();
                                            else
                                                CurrentElapsed = CurrentTime.Subtract(methodEntryTotal);
                                        }
                                        // Passes the starting depth of this line, so a call whose
                                        // Exit starts at depth 1 counts as a root call.
                                        AddMethodTracking(allMethods, allRootMethods, CurrentValue, isUtcTime, CurrentTime, CurrentElapsed, lastIndentTemp, logItem);
                                    }
                                }
                                // Every Exit counts toward the thread's totals, including Exits
                                // with zero elapsed time.
                                thread.TimeSpent += CurrentElapsed;
                                thread.EntryExitCnt++;
                                thread.LastTime = CurrentTime;

                                swAdd.Stop();
                                break;
                        }

                        // Lines that carry tracker parts are deduplicated by the Tracker key, so
                        // all lines of one order share one TrackerItem instance. The tracker is
                        // then spread back over the thread's current root call.
                        var customerInfo = new TrackerItem(CurrentCustomerId, CurrentAccount, CurrentTrackId);
                        if (!customerInfo.Empty)
                        {
                            if (!allTrackers.TryGetValue(customerInfo.Tracker, out var custInfo))
                            {
                                custInfo = customerInfo;
                                allTrackers.Add(customerInfo.Tracker, custInfo);
                            }
                            AddThreadOrderInfo(lastTrackers, CurrentThreadId, custInfo, logItems);
                        }
                        swAdd.Start();
                        // When this line and the previous processed line both start at depth zero,
                        // the thread's last-exit time is cleared.
                        if (lastIndentTemp == 0 && lastIndent == 0)
                        {
                            lastExits[CurrentThreadId] = TimeSpan.Zero;
                        }

                        lastIndent = lastIndentTemp;

                        // When no elapsed time is known yet, the elapsed time can come from the
                        // end of the data. The data must end in a 16-character time such as
                        // 00:00:01.5000000, with colons 14 and 11 characters from the end and a
                        // dot 8 from the end. ToTimeSpan converts that ending.
                        if (CurrentElapsed == TimeSpan.Zero && CurrentData.Length > 18 && CurrentData[CurrentData.Length - 8] == '.' && CurrentData[CurrentData.Length - 11] == ':' &&
                            CurrentData[CurrentData.Length - 14] == ':')
                        {
                            CurrentElapsed = CurrentData.Substring(CurrentData.Length - 16).ToTimeSpan();
                        }

                        // The match is against the whole field, ignoring case, and is not a
                        // substring search. Searching for entry matches a Name of Entry but not
                        // EntryPoint.
                        if (textFilter)
                        {
                            var lookup = string.Empty;
                            switch (logTextType)
                            {
                                case LogTextType.Name: lookup = logItem.Name; break;
                                case LogTextType.Value: lookup = logItem.Value; break;
                                case LogTextType.Data: lookup = logItem.Data; break;
                            }
                            if (string.Compare(logTextToFind, lookup, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                logTextItem.AddLogText(this, isUtcTime, CurrentTime, CurrentElapsed, logItem);
                            }
                        }

                        // The tracker comes from the thread's current root call, set by an earlier
                        // line or by AddThreadOrderInfo just above.
                        logItem.Tracker = lastTrackers[CurrentThreadId];
                        logItem.Elapsed = CurrentElapsed;
                        logItem.LastExitTime = lastExit;
                        // MsPlus is the gap in milliseconds since the thread's previous line
                        // inside a call. It stays unset when there was no such line.
                        if (lastExits[CurrentThreadId] != TimeSpan.Zero)
                        {
                            logItem.MsPlus = CurrentTime.Subtract(lastExits[CurrentThreadId]).TotalMilliseconds;
                        }

                        // Lines other than Exit that carry an elapsed time, such as one parsed
                        // from their data, are also tracked as calls. All Fill lines are grouped
                        // under the single name Fill instead of their values.
                        if (CurrentElapsed != TimeSpan.Zero)
                        {
                            if (!CurrentName.Equals("Exit"))
                            {
                                var value = CurrentName == "Fill" ? string.Intern("Fill") : CurrentValue;
                                AddMethodTracking(allMethods, allRootMethods, value, isUtcTime, CurrentTime, CurrentElapsed, lastIndentTemp, logItem);
                            }
                        }

                        // Only lines inside a call set the thread's last-exit time, so MsPlus
                        // never spans the idle time between root calls.
                        if (lastIndentTemp == 0)
                        {
                            lastExits[CurrentThreadId] = TimeSpan.Zero;
                        }
                        else
                        {
                            lastExits[CurrentThreadId] = CurrentTime;
                        }

                        // lastIndent equals this line's starting depth here. After a top-level
                        // line the thread's tracker is dropped, so the next root call does not
                        // inherit it.
                        if (lastIndent == 0) lastTrackers[CurrentThreadId] = default(TrackerItem);

                        // Entry lines reuse the lists found above. Other lines look up the list
                        // for their depth after this line, so a line inside a call at depth 1 goes
                        // under key 1. The stored value is the index this line will get in
                        // allLogItems a few lines below.
                        if (thLogItemIndexes != null || logItemIndexes.TryGetValue(CurrentThreadId, out thLogItemIndexes))
                            if (methodsIndex != null || thLogItemIndexes.TryGetValue(indent, out methodsIndex))
                            {
                                methodsIndex.Add(allLogItems.Count); //we add indexes whether or not the method has completed (zero-time)
                                if (CurrentElapsed != TimeSpan.Zero)
                                {
                                    if (CurrentName == "Exit")
                                    {
                                        // For an Exit with elapsed time, the call's indexes are
                                        // gathered from its own list and then from each deeper
                                        // depth in turn, stopping at the first missing depth. For
                                        // example, Entry A, Entry B, Exit B, Exit A store A's
                                        // lines under key 0 and B's under key 1, so Exit A
                                        // collects both.
                                        var allMethod = new MethodTimeItem(CurrentElapsed, methodsIndex);
                                        AllMethodTimeInfo.Add(allMethod);

                                        var index = lastIndentTemp++;
                                        for (List<int> nested; thLogItemIndexes.TryGetValue(index, out nested); index++)
                                        {
                                            allMethod.LogItemIndexes.AddRange(nested);
                                        }
                                    }
                                }

                                // Once a root call finishes, the thread's index lists are emptied
                                // and removed, so the next root call starts with none.
                                if (atLastEntry)
                                {
                                    logItemIndexes.Remove(CurrentThreadId);
                                    thLogItemIndexes.Clear();
                                    methodsIndex.Clear();
                                    atLastEntry = false;
                                }
                            }
                        swAdd.Stop();

                        swGet.Start();
                        // The line is appended after its index was recorded, which keeps every
                        // stored index equal to the line's position in allLogItems.
                        logItems.Add(logItem);
                        allLogItems.Add(logItem);
                        swGet.Stop();

                        // Tracker parts, name, value, data and app name are reset, so any of them
                        // the reader does not set on the next line stay empty or null.
                        CurrentCustomerId = null;
                        CurrentAccount = null;
                        CurrentTrackId = null;
                        CurrentName = string.Empty;
                        CurrentValue = string.Empty;
                        CurrentData = string.Empty;
                        CurrentAppName = string.Empty;
                    }
                }
                finally
                {
                    // Runs even if reading throws, so EndReader always follows StartReader.
                    EndReader();
                }

                // The thread ids are the keys created on each thread's first line, sorted
                // ascending.
                AllThreads = indents.Keys.ToList();
                AllThreads.Sort();

                AllCustIds = UniqueCustIds.ToList();
                AllCustIds.Sort();

                AllAccounts = UniqueAccounts.ToList();
                AllAccounts.Sort();

                AllTrackIds = UniqueTrackIds.ToList();
                AllTrackIds.Sort();

                // A thread still above depth zero at the end of the file has calls that were
                // entered but never exited. Each such thread becomes a potential deadlock, with
                // the times of its first and last lines. The thread's list is never empty, because
                // the list is created for a line that is then appended.
                foreach (var indent in indents)
                {
                    if (indent.Value > 0)
                    {
                        if (LogItemsByThreadId.TryGetValue(indent.Key, out var logItemsThread))
                        {
                            var potentialDeadLock = new PotentialDeadLockItem(indent.Key, indent.Value, logItemsThread[0].Time, logItemsThread[logItemsThread.Count - 1].Time);
                            AllPotentialDeadlocks.Add(potentialDeadLock);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is reported and logged, but the assignments below still run, so
                // partial results from before the exception are published.
                success = false;

                PerfLogHelper.PerfLogException(ex);
            }

            AllMethodsByName = allMethods;
            AllMethods = AllMethodsByName.Values.ToList();
            AllThreadTimes = allThreadTimes.Values.ToList();

            // Each method's recorded calls are sorted. Root calls are then ordered by total time,
            // largest first, because the comparison is negated.
            foreach (var method in AllMethods)
            {
                method.Sort();
            }

            allRootMethods.Sort((x, y) => -x.TotalTime.CompareTo(y.TotalTime));
            AllRootMethods = allRootMethods;

            LogTextItem = logTextItem;
            AllLogItems = allLogItems;

            Console.WriteLine($@"Time to load the file: {DateTime.UtcNow.Subtract(start)}  [{filename}]");
            if (DebuggingOn) Console.WriteLine($@"DebuggingCount: {DebuggingCount}");
            return success;
        }

        /// <summary>
        /// True only when both bounds were given and the current line's time falls outside them;
        /// times equal to a bound count as inside. Protected, for derived readers.
        /// </summary>
        protected bool IsNotWithinTimeRange()
        {
            return OnlyTimeRange && (CurrentTime < FromTime || CurrentTime > ToTime);
        }

        /// <summary>
        /// Makes trackerItem the thread's current tracker. It then stamps the tracker on the
        /// thread's lines from the newest back to the most recent depth-zero line, inclusive, so
        /// the whole root call so far carries it. The line being processed is not in the list yet;
        /// it takes the tracker from threadOrderId.
        /// </summary>
        protected void AddThreadOrderInfo(Dictionary<int, TrackerItem> threadOrderId, int threadId, TrackerItem trackerItem, List<LogItem> logItemsByThread)
        {
            threadOrderId[threadId] = trackerItem;
            for (var idx = logItemsByThread.Count - 1; idx >= 0; idx--)
            {
                logItemsByThread[idx].Tracker = trackerItem;

                if (logItemsByThread[idx].Indent == 0) break;
            }
        }

        /// <summary>
        /// A call at starting depth 1 with elapsed time adds its own RootMethodCallItem, so
        /// repeated root calls appear separately. MethodCallItem aggregates all calls with the same
        /// name at any depth.
        /// </summary>
        private void AddMethodTracking(Dictionary<string, MethodCallItem> allMethodsByName, List<RootMethodCallItem> allRootMethods, string value, bool isUtcTime, TimeSpan lastEntry, TimeSpan elapsed, int indent, LogItem logItem)
        {
            //add to all methods
            if (indent == 1 && elapsed != TimeSpan.Zero)
            {
                var methodRoot = new RootMethodCallItem(value);
                allRootMethods.Add(methodRoot);
                methodRoot.AddCall(this, isUtcTime, lastEntry, elapsed, logItem);
            }

            if (!allMethodsByName.TryGetValue(value, out var methodExits))
            {
                methodExits = new MethodCallItem(value);
                allMethodsByName.Add(value, methodExits);
            }
            methodExits.AddCall(this, isUtcTime, lastEntry, elapsed, indent, logItem);
        }
    }
}
