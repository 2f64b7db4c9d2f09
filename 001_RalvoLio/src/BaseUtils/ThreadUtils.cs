using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace BaseUtils
{
    public static class ThreadUtils
    {
        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        /// <summary>
        /// The operating system's id of the calling thread; 0 where it cannot be told.
        /// </summary>
        public static int GetCurrentOSThreadId()
        {
            if (OperatingSystem.IsWindows())
            {
                return GetCurrentThreadId();
            }
            // Linux: /proc/thread-self links to "<pid>/task/<tid>".
            string target = new FileInfo("/proc/thread-self").LinkTarget;
            return target != null && int.TryParse(Path.GetFileName(target), out int id) ? id : 0;
        }

        /// <summary>
        /// The process thread the caller runs on, for its CPU times; null when it is not found.
        /// </summary>
        public static ProcessThread GetCurrentProcessThread()
        {
            int id = GetCurrentOSThreadId();
            using (Process process = Process.GetCurrentProcess())
            {
                foreach (ProcessThread thread in process.Threads)
                {
                    if (thread.Id == id)
                    {
                        return thread;
                    }
                }
            }
            return null;
        }
    }
}
