using System;
using System.IO;
using BaseUtils;
using RalvoLio.Logging;

namespace caltaVan
{
    /// <summary>
    /// Sets the process environment the program runs in before logging starts: the deploy
    /// environment (application setting "DeployEnvironment": Dev, UAT, QA or Prod, default Prod), the folder
    /// of the user's files (<see cref="Global.ApplicationUserFiles"/>), and the user's log folder (the
    /// platform's "Logs" under the local application data). Calling it again gives the same result.
    /// </summary>
    public static class SetupLoggingAndEnv
    {
        public static void ConfigureEnvironment(string platformName)
        {
            var environment = ConfigUtils.GetConfigString("DeployEnvironment", nameof(LogEnvironment.Prod));
            Global.DeployEnvironment = Enum.TryParse(environment?.Trim(), true, out LogEnvironment parsed) ? parsed : LogEnvironment.Prod;

            ApplicationUtils.UserFilesFolder = Global.ApplicationUserFiles;
            PerfLogHelper.LogFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), platformName, "Logs");
        }
    }
}
