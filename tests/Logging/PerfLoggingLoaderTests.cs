using RalvoLio.Logging;
using RalvoLio.Logging.Viewer;
using RalvoLio.Logging.Viewer.Items;

namespace DalmeTix.Tests.Logging;

// Reads perf logs through the viewer's loader (PerfLoggingOriginalLoader), as the log viewer does.
public class PerfLoggingLoaderTests
{
    private static string WriteLog(params string[] lines)
    {
        var dir = Directory.CreateTempSubdirectory("perflog").FullName;
        var path = Path.Combine(dir, "2026-12-13_PerfLog.txt");
        File.WriteAllLines(path, lines);
        return path;
    }

    [Fact]
    public void ReadsTextMethodNotificationAndTrackerItems()
    {
        var path = WriteLog(
            "$V1$",
            "10:00:00.0000000\t7\tTrackers\tC1,ACC1,T1\t",
            "10:00:00.1000000\t7\tEntry\tonMessage.NewOrderSingle\tnew order",
            "10:00:00.1500000\t7\tInfo\tSending\ttook 00:00:00.0250000",
            "10:00:00.3000000\t7\tExit\tonMessage.NewOrderSingle\tdone",
            "",
            "10:00:01.0000000\t9\tEntry\tonMessage.ExecutionReport\tfill",
            "10:00:01.0500000\t9\tExit\tonMessage.ExecutionReport\tfill done");
        var loader = new PerfLoggingOriginalLoader();

        Assert.True(loader.Load(path, true, TimeSpan.Zero, TimeSpan.Zero));

        Assert.Equal(LoggerVersion.V1, loader.LoggerVersion);
        Assert.Equal(new[] { "Trackers", "Entry", "Info", "Exit", "Entry", "Exit" }, loader.AllLogItems.Select(i => i.Name));
        Assert.Equal(new[] { 7, 9 }, loader.AllThreads);
        var text = loader.AllLogItems[2];
        Assert.Equal(("Sending", "took 00:00:00.0250000", 1), (text.Value, text.Data, text.Indent));
        Assert.Equal(TimeSpan.FromMilliseconds(25), text.Elapsed);
        Assert.Equal(new TimeSpan(0, 10, 0, 0, 150), text.Time);

        // The tracker line names customer, account and track id; the line itself carries them.
        Assert.Equal(("C1", "ACC1", "T1"), (loader.AllLogItems[0].CustomerId, loader.AllLogItems[0].Account, loader.AllLogItems[0].TrackIdStr));

        // An exit is timed from its entry on the same thread.
        var exit = loader.AllLogItems[3];
        Assert.Equal(TimeSpan.FromMilliseconds(200), exit.Elapsed);
        var method = loader.AllMethodsByName["onMessage.NewOrderSingle"];
        Assert.Equal(1, method.Calls);
        Assert.Same(exit, method.FirstCallItem);
        Assert.Contains(loader.AllRootMethods, r => r.Name == "onMessage.NewOrderSingle" && r.TotalTime == TimeSpan.FromMilliseconds(200));
        // The method's time points at its entry and exit lines.
        var timed = Assert.Single(loader.AllMethodTimeInfo, m => m.TimeElapsed == TimeSpan.FromMilliseconds(200));
        Assert.Equal(new[] { 1, 3 }, timed.LogItemIndexes);

        // An execution report's exit resets the thread's nesting and is reported.
        var notification = Assert.Single(loader.AllNotifications);
        Assert.Equal((9, "onMessage.ExecutionReport"), (notification.ThreadId, notification.Value));
        Assert.Empty(loader.AllPotentialDeadlocks);
    }

    [Fact]
    public void SkipsAMalformedLineAndReadsOn()
    {
        var path = WriteLog(
            "10:00:00.0000000\t7\tEntry\tLoad\tstart",
            "10:00:00.5000000\t7",
            "10:00:01.0000000\t7\tExit\tLoad\tend");
        var loader = new PerfLoggingOriginalLoader();

        Assert.True(loader.Load(path, true, TimeSpan.Zero, TimeSpan.Zero));

        Assert.Equal(new[] { ("Entry", "Load"), ("Exit", "Load") }, loader.AllLogItems.Select(i => (i.Name, i.Value)));
    }

    // Shown in local time, each call of a method and of a looked-up text is shifted once by the
    // viewer's offset (a file name without a date keeps the offset given); the looked-up text's
    // lines carry their times (an exit's elapsed).
    [Fact]
    public void LocalTimesOfCallsAreShiftedOnce()
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory("perflog").FullName, "desk_PerfLog.txt");
        File.WriteAllLines(path, [
            "10:00:00.0000000\t7\tEntry\tLoad\tstart",
            "10:00:00.5000000\t7\tExit\tLoad\tend",
            "10:00:01.0000000\t7\tEntry\tLoad\tstart",
            "10:00:01.2000000\t7\tExit\tLoad\tend"]);
        var loader = new PerfLoggingOriginalLoader { LocalTimeOffset = TimeSpan.FromHours(-5) };

        Assert.True(loader.Load(path, false, TimeSpan.Zero, TimeSpan.Zero, "Load", LogTextType.Value));

        var method = loader.AllMethodsByName["Load"];
        Assert.Equal(new TimeSpan(0, 5, 0, 1, 200), method.LastCall);
        Assert.Equal(method.LastCall, Assert.Single(method.AllCalls).TimeOfDay);
        Assert.Equal([new TimeSpan(0, 5, 0, 0, 500), new TimeSpan(0, 5, 0, 1, 0), new TimeSpan(0, 5, 0, 1, 200)],
            loader.LogTextItem.AllLogText.Select(t => t.TimeOfDay));
        Assert.Equal(TimeSpan.FromMilliseconds(700), loader.LogTextItem.TotalTime);
    }

    // The start's logging configuration: a timed method goes to the perf log and a logged message
    // to the program's log, both in the log folder, and the viewer's loader reads them back.
    [Fact]
    public void ReadsBackWhatTheProgramLogs()
    {
        PerfLogHelper.LogFolder = Directory.CreateTempSubdirectory("perflog").FullName;
        PerfLogHelper.InitLoggingConfiguration(true, LogEnvironment.Dev);
        try
        {
            var start = PerfLogHelper.PerfLogEntry("L2OldProcessing", "Processing 20000 PendingUpdates");
            PerfLogHelper.PerfLogExit("L2OldProcessing", start, "Processing 20000 PendingUpdates");
            using (BaseUtils.EntryExitHelper.LogEntryExitAutoWithMessage("api/Accounts")) { }
            BaseUtils.Logging.Log("Info", "SubscriptionManager", "Login entered");
        }
        finally
        {
            PerfLogHelper.InitLoggingConfiguration(false, LogEnvironment.Dev);
        }
        var loader = new PerfLoggingOriginalLoader();

        Assert.True(loader.Load(PerfLogHelper.LogFileName, true, TimeSpan.Zero, TimeSpan.Zero));

        Assert.Equal(LoggerVersion.V2, loader.LoggerVersion);
        Assert.Equal(new[] { ("Entry", "L2OldProcessing", "Processing 20000 PendingUpdates"), ("Exit", "L2OldProcessing", "Processing 20000 PendingUpdates") },
            loader.AllLogItems.Select(i => (i.Name, i.Value, i.Data)));
        Assert.Equal(1, loader.AllMethodsByName["L2OldProcessing"].Calls);

        // The program's log is the newest file; other tests' trace lines may stand beside the message.
        var programLog = BaseUtils.Logging.LoggingIntf.LastWrittenFileName();
        Assert.Equal(PerfLogHelper.LogFolder, Path.GetDirectoryName(programLog));
        var programLoader = new PerfLoggingOriginalLoader();
        Assert.True(programLoader.Load(programLog, true, TimeSpan.Zero, TimeSpan.Zero));
        Assert.Contains(("Info", "SubscriptionManager", "Login entered"), programLoader.AllLogItems.Select(i => (i.Name, i.Value, i.Data)));
        // A REST call's entry and exit (EntryExitHelper) make a timed root call, and the lines after it are back at the root.
        Assert.Contains(programLoader.AllRootMethods, r => r.Name == nameof(ReadsBackWhatTheProgramLogs));
        Assert.Equal(0, programLoader.AllLogItems.Single(i => i.Data == "Login entered").Indent);
    }
}
