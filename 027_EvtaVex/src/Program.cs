/*
 * Waits up to about two minutes for every process named DalmeTix to exit, noting the executable
 * path of one it sees, then starts the given installer through the shell. If a path was captured
 * and the installer exits within the timeout, it restarts that executable.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace EvtaVex
{
    class Program
    {
        private const int InstallTimeout = 600000; // 10 min
        static void Main(string[] args)
        {
            // Any argument count other than one does nothing.
            if (args.Length == 1)
            {
                ManageInstall(args[0]);
            }
        }

        private static void ManageInstall(string installPath)
        {
            string currentPath = null;
            if (!File.Exists(installPath))
            {
                return;
            }
            bool open = true;
            int failsafe = 0;
            Process.GetProcesses();
            // Polls once a second, so at most 120 checks before giving up.
            while (open && failsafe < 120)
            {
                var processes = Process.GetProcessesByName("DalmeTix");
                open = processes.Length > 0;
                if (open)
                {
                    if (string.IsNullOrEmpty(currentPath))
                    {
                        try
                        {
                            // Reading MainModule can throw when access is denied or the process
                            // has exited; the path then stays null and a later pass retries.
                            currentPath = processes[0].MainModule?.FileName;
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                        }
                        catch (System.InvalidOperationException)
                        {
                        }
                    }
                    Thread.Sleep(1000);
                    failsafe++;
                }
            }
            // Still running after the last check means the installer is never started.
            if (open)
            {
                return;
            }
            var pr = new Process()
            {
                StartInfo = new ProcessStartInfo(installPath) { UseShellExecute = true }
            };
            pr.Start();
            // Without a captured path there is nothing to relaunch, so the installer is not
            // awaited.
            if (string.IsNullOrEmpty(currentPath))
                return;

            if (pr.WaitForExit(InstallTimeout))
            {
                Process nextProcess = new Process()
                {
                    StartInfo = new ProcessStartInfo(currentPath)
                };
                // Starts the relaunched executable in its own folder rather than this helper's.
                nextProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName(currentPath) ?? string.Empty;
                nextProcess.Start();
            }
        }
    }
}
