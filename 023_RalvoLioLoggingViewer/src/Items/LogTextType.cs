/*
 * Declares three labels, Name, Value and Data, for kinds of log text.
 */
namespace RalvoLio.Logging.Viewer.Items {
    public enum LogTextType {
        Name,
        Value,
        Data
    }
}
