using System.Reactive.Linq;
using System.Reflection;
using caltaVan.Components.Clock;
using caltaVan.SessionManager;
using DalmeTix.Tests.caltaVan;
using RalvoLio.DataClient.SessionManager;
using Sessions;

namespace DalmeTix.Tests.Shell;

public class SessionClockTests
{
    // The session managers build the boundaries of a server date with the NYSE calculator.
    private static SessionsForDate SessionsOf(DateTime date)
    {
        var calculator = SessionCalculator.GetCalculator(DefaultMarketSessionsManager.DefaultSessionsManager, "NYSE", "*", Period.Everyday, 1, 0);
        calculator.SessionsVisible = int.MaxValue;
        var ctor = typeof(SessionsForDate).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic,
            [typeof(DateTime), typeof(ISessionCalculator)])!;
        return (SessionsForDate)ctor.Invoke([date, calculator]);
    }

    [Fact]
    public void TheClockCountsDownToTheNextSessionOfTheDayAndOverTheWeekend()
    {
        var tuesday = new DateTime(2026, 3, 10);
        var sessions = SessionsOf(tuesday);

        var preMarket = sessions.SessionTimeAt(tuesday.AddHours(9));
        Assert.Equal(SessionType.PreSession, preMarket.CurrentSession);
        Assert.Equal(SessionType.SessionStart, preMarket.NextSession);
        Assert.Equal(TimeSpan.FromMinutes(30), preMarket.TimeToNextSession);

        var regular = sessions.SessionTimeAt(tuesday.AddHours(15));
        Assert.Equal(SessionType.SessionStart, regular.CurrentSession);
        // The clock windows show the session by the name the enum gives it.
        Assert.Equal("SessionStart", regular.CurrentSession.ToString());
        Assert.Equal(TimeSpan.FromHours(1), regular.TimeToNextSession);

        // Before the pre-open the next session is today's pre-open, after the post close the next
        // day's.
        Assert.Equal(TimeSpan.FromHours(1), sessions.SessionTimeAt(tuesday.AddHours(3)).TimeToNextSession);
        var night = sessions.SessionTimeAt(tuesday.AddHours(21));
        Assert.Equal(SessionType.PostSessionEnded, night.CurrentSession);
        Assert.Equal(SessionType.PreSession, night.NextSession);
        Assert.Equal(TimeSpan.FromHours(7), night.TimeToNextSession);

        // Friday night counts to Monday's pre-open.
        var friday = new DateTime(2026, 3, 13);
        var weekend = SessionsOf(friday).SessionTimeAt(friday.AddHours(20.5));
        Assert.Equal(new TimeSpan(2, 7, 30, 0), weekend.TimeToNextSession);
        // Over the weekend the clocks go forward (8 March 2026) the countdown is an hour shorter
        // than the clock times say.
        var springFriday = new DateTime(2026, 3, 6);
        Assert.Equal(new TimeSpan(2, 6, 30, 0), SessionsOf(springFriday).SessionTimeAt(springFriday.AddHours(20.5)).TimeToNextSession);

        // Not connected: no countdown.
        Assert.Equal(TimeSpan.Zero, SessionTimeData.Default.TimeToNextSession);
    }

    private sealed class FixedSession(SessionTimeData data) : ISessionManagerService
    {
        public SessionTimeData CalculateSessionTime() => data;
        public IObservable<SessionTimeData> SessionTimeDataObservable => Observable.Never<SessionTimeData>();
        public IObservable<SessionTimeData> ThrottledSessionTimeObservable => Observable.Never<SessionTimeData>();
    }

    // The Market Clock window as it ticks (its timer is a WPF dispatcher timer, so the tick is run
    // without it): the session and countdown it shows for a server time, and the markup that shows
    // them binds the view model and names session kinds that stand.
    [Fact]
    public void TheClockWindowShowsTheSessionAndCountdownOfTheServerTime()
    {
        var friday = new DateTime(2026, 3, 13);
        var clock = LinkGroupTests.Uninitialized<ClockViewModel>();
        typeof(ClockViewModel).GetField("<SessionManagerService>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!
            .SetValue(clock, new FixedSession(SessionsOf(friday).SessionTimeAt(friday.AddHours(20.5))));
        typeof(ClockViewModel).GetMethod("ApplyTick", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(clock, null);

        Assert.Equal((friday.AddHours(20.5), SessionType.Closed, "2 days + 7:30:00"), (clock.CurrentTime, clock.CurrentSession, clock.TimeToNextSession));

        var markup = SourceMarkup.Read("012_caltaVan/src/caltaVan/Components/Clock/ClockView.xaml");
        Assert.Equal("{Binding Mode=OneTime}", markup.Root!.Elements().Single(e => e.Name.LocalName == "ContentControl").Attribute("Content")!.Value);
        var triggers = markup.Descendants().Where(e => e.Name.LocalName == "DataTrigger").ToList();
        Assert.All(triggers, trigger => Assert.Equal("CurrentSession", SourceMarkup.BindingPath(trigger, "Binding")));
        var shown = triggers.Single(trigger => Enum.Parse<SessionType>(trigger.Attribute("Value")!.Value) == clock.CurrentSession)
            .Elements().Single(setter => setter.Attribute("Property")!.Value == "Text").Attribute("Value")!.Value;
        Assert.Equal("Closed", shown);
    }
}
