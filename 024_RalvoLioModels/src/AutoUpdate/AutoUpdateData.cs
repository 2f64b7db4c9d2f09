/*
 * Holds an update build's version, build number, date, download link and info as plain strings,
 * filled either by setters or from a positional field array. ReleaseNotesItem pairs a notes id
 * with its text.
 */
namespace RalvoLio.Models.AutoUpdate
{
    public class AutoUpdateData
    {
        public AutoUpdateData()
        {

        }

        /// <summary>
        /// Needs at least five elements, or indexing throws IndexOutOfRangeException. A non-string
        /// element throws InvalidCastException, while a null element just leaves that property
        /// null.
        /// </summary>
        public AutoUpdateData(object[] fields)
        {
            // subscript is field number
            VersionNumber = (string)fields[0];
            BuildNumber = (string)fields[1];
            BuildDate = (string)fields[2];
            DownloadLink = (string)fields[3];
            BuildInfo = (string)fields[4];
        }

        public string VersionNumber { get; set; }
        public string BuildNumber { get; set; }
        public string BuildDate { get; set; }
        public string DownloadLink { get; set; }
        public string BuildInfo { get; set; }
    }

    public class ReleaseNotesItem
    {
        public int ReleaseNotesId { get; set; }
        public string ReleaseNotes { get; set; }
    }
}
