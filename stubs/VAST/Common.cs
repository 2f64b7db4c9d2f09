// Stand-in for VAST.Common of the VAST streaming-media library: its log settings and NTP clock.
// A plain stand-in: it keeps the settings the program makes and plays no media.
namespace VAST.Common
{
    public static class Log
    {
        public enum Level
        {
            Trace,
            Debug,
            Info,
            Warning,
            Error
        }

        public static Level LogLevel { get; set; } = Level.Info;
        public static long MaxLogFileSize { get; set; }
        public static int RotationHistorySize { get; set; }
        public static string LogFileName { get; set; }
    }

    /// <summary>
    /// Stands in for the library's network-time clock: with no time server it keeps the local
    /// clock, so the offset stays zero.
    /// </summary>
    public static class NtpTime
    {
        public static TimeSpan Offset { get; private set; }
        public static DateTime LastSync { get; private set; }

        public static void Sync()
        {
            Offset = TimeSpan.Zero;
            LastSync = DateTime.UtcNow;
        }
    }
}
