using System;
using System.IO;

namespace BaseUtils
{
    /// <summary>
    /// Process-wide places and the shared time sampler.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Folder of the program, ending with a separator so file names can be appended directly.
        /// </summary>
        public static string ApplicationPath
        {
            get
            {
                string path = AppContext.BaseDirectory;
                return path.EndsWith(Path.DirectorySeparatorChar) ? path : path + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>
        /// Per-user folder for layouts, drawings and downloads; created on first use.
        /// </summary>
        public static string ApplicationUserFiles
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalmeTix");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static HighPerformanceTime Time { get; } = new HighPerformanceTime();
    }
}
