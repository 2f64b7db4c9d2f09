/*
 * Two selectors: log layout (Original or Json) and version (V1 or V2).
 */
namespace RalvoLio.Logging.Viewer {
    public enum LoggerFormat {
        Original,
        Json
    }

    public enum LoggerVersion {
        V1,
        V2
    }
}
