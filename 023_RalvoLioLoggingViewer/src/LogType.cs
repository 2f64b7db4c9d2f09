/*
 * Lists five log categories: OrdID, Entry, Exit, Fill and Trackers.
 */
namespace RalvoLio.Logging.Viewer {
    public enum LogType {
        OrdID,
        Entry,
        Exit,
        Fill,
        Trackers
    }
}
