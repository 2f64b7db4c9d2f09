using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace RalvoLio.Logging {
    /// <summary>
    /// Writes the performance log that the log viewer (PerfLoggingOriginalLoader) reads: a "$V2$"
    /// header, then one line per entry with the fields time of day (UTC), thread id, name, value,
    /// data and, on exits, the elapsed time, separated by the control character 2. The file is
    /// named after its date, "yyyy-MM-dd_PerfLog.txt", as the viewer expects.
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

        public static string LogFileName => Path.Combine(LogFolder, PerfLogDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "_PerfLog.txt");

        public static void InitLoggingConfiguration(bool enabled, LogEnvironment environment) {
            Enabled = enabled;
            Environment = environment;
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
            if (!Enabled)
                return;

            var line = string.Join(Separator.ToString(), FormatTime(utcNow.TimeOfDay),
                Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture), name, value ?? string.Empty, data ?? string.Empty);
            if (elapsed != null)
                line += Separator + elapsed;

            lock (Sync) {
                PerfLogDate = utcNow.Date;
                var file = LogFileName;
                Directory.CreateDirectory(LogFolder);
                var header = !File.Exists(file);
                using (var writer = new StreamWriter(file, true)) {
                    if (header)
                        writer.WriteLine("$V2$");
                    writer.WriteLine(line);
                }
            }
        }

        private static string FormatTime(TimeSpan time) {
            return time.ToString(@"hh\:mm\:ss\.fffffff", CultureInfo.InvariantCulture);
        }
    }
}
