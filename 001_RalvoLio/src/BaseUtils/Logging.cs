using System;
using System.Diagnostics;

namespace BaseUtils
{
    /// <summary>
    /// The program's log: each entry is one line of the fields type, area and message, separated
    /// by the control character 2 as in the log file, written to the trace listeners (the log
    /// file's listener adds time and thread); a flush request pushes the listeners out at once.
    /// </summary>
    public static class Logging
    {
        public static void Log(string type, string area, string message, bool flush = false)
        {
            Trace.WriteLine(string.Join((char)2, type, area, message));
            if (flush)
            {
                Trace.Flush();
            }
        }

        /// <summary>
        /// An information line of the area.
        /// </summary>
        public static void Log(string area, string message)
        {
            Log("Info", area, message);
        }

        public static void LogInfo(string type, string area, string message, bool flush = false)
        {
            Log(type, area, message, flush);
        }

        public static void LogDebug(string type, string area, string message, bool flush = false)
        {
            Log(type, area, message, flush);
        }

        public static void LogWarn(string type, string area, string message, bool flush = false)
        {
            Log(type, area, message, flush);
        }

        public static void LogError(string type, string area, string message, bool flush = false)
        {
            Log(type, area, message, flush);
        }

        public static void LogCritical(string type, string message)
        {
            Log(type, "Critical", message, true);
        }

        public static void LogException(this Exception ex, string message = null)
        {
            if (ex == null)
            {
                return;
            }
            Log("Exception", ex.GetType().Name, (message == null ? string.Empty : message + " ") + ex.Message + Environment.NewLine + ex.StackTrace, true);
        }

        /// <summary>Where the log lines go.</summary>
        public static class LoggingIntf
        {
            /// <summary>
            /// The log file written last (the program's or the performance log), or null while
            /// the log has gone to no file.
            /// </summary>
            public static string LastWrittenFileName()
            {
                return RalvoLio.Logging.PerfLogHelper.LastWrittenFileName;
            }
        }
    }
}
