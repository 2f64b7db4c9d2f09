using System.Diagnostics;

namespace DalmeTix.Tests.EvtaVex;

// Runs the real updater (027) against a process named like the program and an installer script the test writes.
public class UpdaterTests
{
    private static Process RunUpdater(params string[] args)
    {
        var info = new ProcessStartInfo("dotnet") { UseShellExecute = false };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "EvtaVex.dll"));
        foreach (var arg in args) info.ArgumentList.Add(arg);
        return Process.Start(info)!;
    }

    private static string Script(string path, string body)
    {
        File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
        File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        return path;
    }

    [Fact]
    public void WaitsForTheProgramThenInstallsAndRestartsIt()
    {
        var dir = Directory.CreateTempSubdirectory("evtavex").FullName;
        // The running "program": a shell binary under the program's process name, alive until twenty seconds after the updater's process appears (longer than the updater takes to look on a busy machine).
        var program = Path.Combine(dir, "DalmeTix");
        File.Copy("/bin/sh", program);
        File.SetUnixFileMode(program, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        var running = Process.Start(program, new[] { "-c", "until pgrep -f 'EvtaVex[.]dll' >/dev/null; do sleep 0.1; done; sleep 20" });
        // The installer puts a new version of the program in place; the new version marks that it was started.
        var newVersion = Script(Path.Combine(dir, "new-version"), $"touch '{dir}/restarted'");
        var installer = Script(Path.Combine(dir, "installer.sh"),
            $"test -e '{dir}/program-gone' || {{ pgrep -x DalmeTix >/dev/null || touch '{dir}/program-gone'; }}\ncp '{newVersion}' '{program}'");

        using var updater = RunUpdater(installer);
        Assert.True(updater.WaitForExit(60_000));
        Assert.True(running.HasExited);
        Assert.True(File.Exists(Path.Combine(dir, "program-gone")), "the installer ran while the program still ran");
        var restarted = Path.Combine(dir, "restarted");
        for (var i = 0; i < 300 && !File.Exists(restarted); i++) Thread.Sleep(100);
        Assert.True(File.Exists(restarted), "the program was not started again from the path it ran from");
    }

    [Fact]
    public void DoesNothingWithoutAnInstaller()
    {
        var dir = Directory.CreateTempSubdirectory("evtavex").FullName;
        using var missing = RunUpdater(Path.Combine(dir, "no-such-installer"));
        Assert.True(missing.WaitForExit(30_000));
        using var none = RunUpdater();
        Assert.True(none.WaitForExit(30_000));
        Assert.Empty(Directory.GetFileSystemEntries(dir));
    }
}
