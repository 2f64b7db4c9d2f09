/*
 * Describes one available build. It keeps a four-part System.Version plus the build date, download
 * URL, release notes and flags for dev, beta, required and hidden. All state is set once in the
 * constructor, which rejects a build flagged as both dev and beta. ToString renders the version
 * with its channel tag.
 */
using System;

namespace RalvoLio.Models.AutoUpdate
{
    public class ZPVersion
    {
        private readonly Version _version;

        public Version NetVersion => _version;
        public int MajorVersion => _version.Major;
        public int MinorVersion => _version.Minor;
        /// <summary>
        /// Release reads the third Version component and Build the fourth, so Build here is not
        /// Version.Build.
        /// </summary>
        public int Release => _version.Build;
        public int Build => _version.Revision;
        public DateTime BuildDateTime { get; private set; }
        public string DownloadUrl { get; private set; }
        public bool IsDevBuild { get; private set; }
        public bool IsBetaBuild { get; private set; }
        public bool IsRequiredUpdate { get; private set; }
        public bool IsHidden { get; private set; }
        public string ReleaseNotes { get; private set; }

        public ZPVersion(
            int majorVersion,
            int minorVersion,
            int release,
            int build,
            DateTime buildDateTime,
            string downloadUrl,
            bool isDevBuild,
            bool isBetaBuild,
            bool isRequiredUpdate,
            bool isHidden,
            string releaseNotes)
        {
            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&.
            if (isDevBuild & isBetaBuild)
                throw new ArgumentException("Build can not be both dev and beta");

            // System.Version throws ArgumentOutOfRangeException if any component is negative.
            _version = new Version(majorVersion, minorVersion, release, build);
            BuildDateTime = buildDateTime;
            DownloadUrl = downloadUrl;
            IsDevBuild = isDevBuild;
            IsBetaBuild = isBetaBuild;
            IsRequiredUpdate = isRequiredUpdate;
            IsHidden = isHidden;
            ReleaseNotes = releaseNotes;
        }

        public override string ToString()
        {
            return $"{NetVersion} {(IsBetaBuild ? "beta" : "")}{(IsDevBuild ? "dev" : "")} build";
        }
    }
}
