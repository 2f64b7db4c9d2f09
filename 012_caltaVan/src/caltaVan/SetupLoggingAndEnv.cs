using System;
using System.IO;
using BaseUtils;

namespace caltaVan
{
    /// <summary>
    /// Sets the process environment the program runs in before logging starts: the deploy
    /// environment (application setting "DeployEnvironment", default "Production") and the folder
    /// of the user's files under the user's application data. Calling it again gives the same
    /// result.
    /// </summary>
    public static class SetupLoggingAndEnv
    {
        public const string DefaultDeployEnvironment = "Production";

        public static void ConfigureEnvironment(string platformName)
        {
            var environment = ConfigUtils.GetConfigString("DeployEnvironment", DefaultDeployEnvironment);
            Global.DeployEnvironment = string.IsNullOrWhiteSpace(environment) ? DefaultDeployEnvironment : environment.Trim();

            var userFiles = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), platformName);
            Directory.CreateDirectory(userFiles);
            ApplicationUtils.UserFilesFolder = userFiles;
        }
    }
}
