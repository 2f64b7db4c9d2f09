using System;
using System.Diagnostics;

namespace BaseUtils
{
    /// <summary>
    /// The program's log: each entry is one line "time [type] area: message" written to the trace
    /// listeners; a flush request pushes the listeners out at once.
    /// </summary>
    public static class Logging
    {
        public static void Log(string type, string area, string message, bool flush = false)
        {
            Trace.WriteLine(string.Format("{0:HH:mm:ss.fff} [{1}] {2}: {3}", DateTime.Now, type, area, message));
            if (flush)
            {
                Trace.Flush();
            }
        }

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
    }
}
