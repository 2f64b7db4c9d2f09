// Stand-in for VAST.Common of the VAST streaming-media library: its log settings.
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
}
