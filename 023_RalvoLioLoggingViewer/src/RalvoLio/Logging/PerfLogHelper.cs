using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace RalvoLio.Logging {
    /// <summary>
    /// Writes the performance log that the log viewer (PerfLoggingOriginalLoader) reads: a "$V2$"
    /// header, then one line per entry with the fields time of day (UTC), thread id, name, value,
    /// data and, on exits, the elapsed time, separated by the control character 2. The file is
    /// named after its date, "yyyy-MM-dd_PerfLog.txt", as the viewer expects. Once configured, the
    /// program's log (what is written to Trace) goes in the same format to "yyyy-MM-dd_Log.txt"
    /// beside it.
    /// </summary>
    public static class PerfLogHelper {
        private const char Separator = (char)2;
        private static readonly object Sync = new object();

        /// <summary>
        /// The UTC date of the current log file; a new file is started when the date moves on.
        /// </summary>
        public static DateTime PerfLogDate { get; private set; } = DateTime.UtcNow.Date;

        public static bool Enabled { get; private set; }
        public static LogEnvironment Environment { get; private set; }
        public static string LogFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "PerfLogs");

        public static string LogFileName => FileOfDay("_PerfLog.txt");

        /// <summary>
        /// The log file written last, the program's or the performance log; null before the first entry.
        /// </summary>
        public static string LastWrittenFileName { get; private set; }

        public static void InitLoggingConfiguration(bool enabled, LogEnvironment environment) {
            Enabled = enabled;
            Environment = environment;
            if (enabled && !Trace.Listeners.OfType<ProgramLogListener>().Any())
                Trace.Listeners.Add(new ProgramLogListener());
        }

        /// <summary>
        /// Logs the entry into a timed block and returns its start, to hand to PerfLogExit.
        /// </summary>
        public static DateTime PerfLogEntry(string name, string value) {
            var start = DateTime.UtcNow;
            Write(start, "Entry", name, value, null);
            return start;
        }

        public static void PerfLogExit(string name, DateTime start, string value) {
            var now = DateTime.UtcNow;
            Write(now, "Exit", name, value, FormatTime(now - start));
        }

        public static void PerfLogException(Exception ex) {
            Write(DateTime.UtcNow, "Exception", ex.GetType().Name, ex.Message?.Replace('\n', ' ').Replace('\r', ' '), null);
        }

        internal static void Write(DateTime utcNow, string name, string value, string data, string elapsed) {
            var entry = string.Join(Separator.ToString(), name, value ?? string.Empty, data ?? string.Empty);
            if (elapsed != null)
                entry += Separator + elapsed;
            Append(utcNow, "_PerfLog.txt", entry);
        }

        private static void Append(DateTime utcNow, string fileSuffix, string entry) {
            if (!Enabled)
                return;

            var line = string.Join(Separator.ToString(), FormatTime(utcNow.TimeOfDay),
                Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture), entry);

            lock (Sync) {
                PerfLogDate = utcNow.Date;
                var file = FileOfDay(fileSuffix);
                Directory.CreateDirectory(LogFolder);
                var header = !File.Exists(file);
                using (var writer = new StreamWriter(file, true)) {
                    if (header)
                        writer.WriteLine("$V2$");
                    writer.WriteLine(line);
                }
                LastWrittenFileName = file;
            }
        }

        private static string FileOfDay(string suffix) {
            return Path.Combine(LogFolder, PerfLogDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + suffix);
        }

        private static string FormatTime(TimeSpan time) {
            return time.ToString(@"hh\:mm\:ss\.fffffff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes each trace message as an entry of the program's log: BaseUtils.Logging's entries
        /// bring their fields (type, area, message), other lines are one field; a trace event's
        /// fields are its type, source and message. An entry keeps to one line.
        /// </summary>
        private sealed class ProgramLogListener : TraceListener {
            public override void Write(string message) {
                WriteLine(message);
            }

            public override void WriteLine(string message) {
                if (!string.IsNullOrEmpty(message))
                    Append(DateTime.UtcNow, "_Log.txt", message.Replace('\r', ' ').Replace('\n', ' '));
            }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message) {
                WriteLine(string.Join(Separator.ToString(), eventType, source, message));
            }
        }
    }
}
