/*
 * Pairs the newest new-major build with the newest build of the current major. It reports the
 * latter as current only if it matches the running application's version.
 */
using BaseUtils;
namespace RalvoLio.Models.AutoUpdate
{
    public class ZPVersionsAvailable
    {
        public ZPVersion LatestNewMajor { get; set; }
        public ZPVersion LatestCurrentMajor { get; set; }
        public ZPVersion CurrentVersion => LatestCurrentMajor?.NetVersion == BaseUtils.Version.ApplicationVersion.NetVersion ? LatestCurrentMajor : null;

        public ZPVersionsAvailable(ZPVersion latestVersion, ZPVersion latestCurrentMajorVersion)
        {
            LatestNewMajor = latestVersion;
            LatestCurrentMajor = latestCurrentMajorVersion;
        }
    }
}
