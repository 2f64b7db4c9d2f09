/*
 * Outcome of reading one line: success, skip this line, or end of file.
 */
namespace RalvoLio.Logging.Viewer {
    public enum ReadLineStatus {
        Success,
        SkipLine,
        FileEnd
    }
}
