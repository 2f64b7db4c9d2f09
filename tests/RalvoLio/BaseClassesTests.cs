/*
 * Covers base classes: an emailer that gathers messages into one mail and shuts itself off after
 * too many sends, a named thread wrapper with its list of running threads, mapping between legacy
 * and current user type codes, and range helpers over arrays. The emailer takes its gateway and
 * recipients from an XML file in the application base directory, so the file is written first.
 */
using BaseClasses;
using BaseClasses.Framework;
using RalvoLio.BaseClasses;
using RalvoLio.BaseClasses.Extensions;

namespace DalmeTix.Tests.RalvoLio;

public class BaseClassesTests
{
    [Fact]
    public void EmailerSendsWhatItCollectedThroughTheConfiguredGatewayAndShutsOffWhenFlooded()
    {
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "RalvoLio.TZEmailer.xml"), """
            <TZEmailer>
              <Config Smtp="127.0.0.1" From="app@desk.test" To="ops@desk.test" Cc="" />
              <Emails>
                <Error><Email Address="err1@desk.test" /></Error>
                <Error><Email Address="err2@desk.test" /></Error>
              </Emails>
            </TZEmailer>
            """);
        using var smtp = new SmtpPeer();
        var emailer = new TZEmailer { Subject = "Alerts" };

        emailer.EmailMessage("Order server down");
        emailer.EmailMessage("Feed stale");
        emailer.SendEmailsNow();

        Assert.True(smtp.Mails.TryTake(out var mail, 10000));
        Assert.Equal("app@desk.test", mail!.From);
        // Every Error entry becomes a recipient, in file order.
        Assert.Equal(["err1@desk.test", "err2@desk.test"], mail.To);
        Assert.Contains("Subject: Alerts", mail.Data);
        Assert.Contains("Order server down", mail.Data);
        Assert.Contains("Feed stale", mail.Data);

        // Nothing queued: no mail, but the send still counts; the 13th send within 3 minutes is the shut-off notice.
        for (var i = 2; i <= 12; i++) emailer.SendEmailsNow();
        emailer.EmailMessage("one more");
        emailer.SendEmailsNow();
        Assert.True(smtp.Mails.TryTake(out var notice, 10000));
        Assert.Contains("Auto-Shutoff", notice!.Data);
        emailer.EmailMessage("after shut-off");
        emailer.SendEmailsNow();
        // After the shut-off a queued message goes out no more; the test waits 300 ms to be sure.
        Assert.False(smtp.Mails.TryTake(out _, 300));
    }

    [Fact]
    public void ThreadRunsItsDelegateIsListedWhileRunningAndStopsWhenTerminated()
    {
        var started = new ManualResetEventSlim();
        TZThread? thread = null;
        // The delegate reads the variable it is assigned to, so the variable is declared first; it
        // spins until Terminate sets IsTerminated.
        thread = new TZThread("worker", () =>
        {
            started.Set();
            while (!thread!.IsTerminated) Thread.Sleep(5);
        });
        thread.Start();
        Assert.True(started.Wait(5000));
        Assert.Contains(thread, TZThread.GetAllRunningThreads());
        Assert.True(thread.OSThreadId > 0);
        thread.Terminate();
        // Removal from the running list is polled for up to two seconds, 200 tries of 10 ms.
        for (var i = 0; i < 200 && TZThread.GetAllRunningThreads().Contains(thread); i++) Thread.Sleep(10);
        Assert.DoesNotContain(thread, TZThread.GetAllRunningThreads());

        // A crash in the delegate is kept, not thrown.
        var failing = new TZThread("failing", _ => throw new InvalidOperationException("boom"), null);
        failing.Start();
        for (var i = 0; i < 200 && failing.LastException == null; i++) Thread.Sleep(10);
        Assert.Equal("boom", failing.LastException!.Message);
    }

    [Fact]
    public void UserTypesMapBetweenLegacyAndCurrentCodes()
    {
        Assert.Equal(ConnectedUserTypeEnum.SuperUser, UserTypeUtils.ValidateConnectedUserTypeEnum(ConnectedUserTypeEnum.OldSuperUser));
        Assert.Equal(ConnectedUserTypeEnum.BranchManager, UserTypeUtils.ValidateConnectedUserTypeEnum(ConnectedUserTypeEnum.OldBranchManager));
        // A code with no known meaning maps to Unknown rather than throwing.
        Assert.Equal(ConnectedUserTypeEnum.Unknown, UserTypeUtils.ValidateConnectedUserTypeEnum((ConnectedUserTypeEnum)7));
        Assert.Equal(ConnectedUserTypeEnum.OldFirmManager, UserTypeUtils.ReverseValidateConnectedUserTypeEnum(ConnectedUserTypeEnum.FirmManager));
        // Trader has no legacy code, so the reverse mapping gives Unknown.
        Assert.Equal(ConnectedUserTypeEnum.Unknown, UserTypeUtils.ReverseValidateConnectedUserTypeEnum(ConnectedUserTypeEnum.Trader));
    }

    [Fact]
    public void LinqExtensionsWorkOnClampedHalfOpenRanges()
    {
        double[] values = [1, 2, 3, 4];
        // Ranges are half-open: indices 1 and 2 give (2 + 3) / 2 = 2.5; a start after the end
        // gives 0, and an end of 99 is clamped to 4, giving (3 + 4) / 2 = 3.5.
        Assert.Equal(2.5, values.RangeAverage(1, 3));
        Assert.Equal(0, values.RangeAverage(3, 2));
        Assert.Equal(3.5, new[] { 1, 2, 3, 4 }.RangeAverage(2, 99));

        // The start of -5 is clamped to 0, so only 1 and 2 are scanned.
        values.RangeMinMax(-5, 2, out var min, out var max);
        Assert.Equal((1d, 2d), (min, max));
        int seededMin = 0, seededMax = 4;
        // The seeds are compared, not replaced: the minimum stays 0 and only the maximum rises to
        // 5.
        new[] { 3, 5 }.MinMaxNoInit(ref seededMin, ref seededMax);
        Assert.Equal((0, 5), (seededMin, seededMax));
    }
}
