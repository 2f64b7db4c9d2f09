/*
 * Checks ZPVersion: its four numeric parts alone decide comparison and equality, dev and beta
 * together or a negative part are refused at construction, and ZPVersionsAvailable gives a current
 * version only when its second version matches the running build.
 */
using RalvoLio.Models.AutoUpdate;

namespace DalmeTix.Tests.Models;

public class AutoUpdateTests
{
    /// <summary>
    /// Fixes the date, link and notes so that only the parts and the dev and beta flags vary
    /// between cases.
    /// </summary>
    private static ZPVersion Build(int major, int minor, int release, int build, bool dev = false, bool beta = false) =>
        new(major, minor, release, build, new DateTime(2024, 5, 1), "https://127.0.0.1/setup.exe", dev, beta, false, false, "notes");

    [Fact]
    public void VersionsCompareByTheirFourParts()
    {
        Assert.True(Build(4, 2, 0, 10).NetVersion > Build(4, 1, 9, 99).NetVersion);
        // The beta flag plays no part in NetVersion, so a beta and a plain build with the same
        // numbers are equal there; only ToString adds the build kind.
        Assert.Equal(Build(4, 2, 0, 10).NetVersion, Build(4, 2, 0, 10, beta: true).NetVersion);
        Assert.Equal("4.2.0.10 beta build", Build(4, 2, 0, 10, beta: true).ToString());
        Assert.Equal((4, 2, 0, 10), (Build(4, 2, 0, 10).MajorVersion, Build(4, 2, 0, 10).MinorVersion, Build(4, 2, 0, 10).Release, Build(4, 2, 0, 10).Build));
    }

    [Fact]
    public void ABuildCannotBeBothDevAndBetaNorHaveANegativePart()
    {
        Assert.Throws<ArgumentException>(() => Build(1, 0, 0, 0, dev: true, beta: true));
        Assert.Throws<ArgumentOutOfRangeException>(() => Build(1, -1, 0, 0));
    }

    [Fact]
    public void TheCurrentVersionIsKnownOnlyWhenTheRunningBuildIsTheLatestOfItsMajor()
    {
        var running = BaseUtils.Version.ApplicationVersion.NetVersion;
        // The running version's Build and Revision fill the Release and Build slots, matching the
        // order in which NetVersion holds the four parts.
        var same = Build(running.Major, running.Minor, running.Build, running.Revision);
        var newer = Build(running.Major, running.Minor, running.Build, running.Revision + 1);

        Assert.Same(same, new ZPVersionsAvailable(newer, same).CurrentVersion);
        // When both versions given are newer than the running build, or the second is null, there
        // is no current version.
        Assert.Null(new ZPVersionsAvailable(newer, newer).CurrentVersion);
        Assert.Null(new ZPVersionsAvailable(newer, null).CurrentVersion);
    }
}
