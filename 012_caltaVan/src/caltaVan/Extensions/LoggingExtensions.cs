using System.Diagnostics;

namespace caltaVan.Extensions
{
    /// <summary>Writes an information line, prefixed with who wrote it and where, to the trace log.</summary>
    public static class LoggingExtensions
    {
        public static void LogInfo(this object source, string context, string message)
        {
            Trace.TraceInformation($"{source}.{context}: {message}");
        }
    }
}
