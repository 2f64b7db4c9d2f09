using BaseUtils;
using Sessions;

namespace DalmeTix.Tests.RalvoLio;

public class SessionCalculatorTests
{
    // The chain the session manager walks for a server date: pre-open, open, close, post-open,
    // post-close, next pre-open.
    private static DateTime[] SessionsOfDay(ISessionCalculator calculator, DateTime date)
    {
        double preOpen = calculator.CalcCurrentSessionOld(date.ToOADate());
        double open = calculator.CalcNextSessionOld(preOpen);
        double close = calculator.CalcCurrentSessionEndDateOld(open);
        double postOpen = calculator.CalcNextSessionOld(open);
        double postClose = calculator.CalcCurrentSessionEndDateOld(postOpen);
        double nextPreOpen = calculator.CalcNextSessionOld(postClose);
        return new[] { preOpen, open, close, postOpen, postClose, nextPreOpen }.Select(d => d.ToDate()).ToArray();
    }

    [Fact]
    public void NyseSessionsOfAShortDayBeforeAWeekendAndOfAHoliday()
    {
        var calculator = SessionCalculator.GetCalculator(DefaultMarketSessionsManager.DefaultSessionsManager, "NYSE", "*", Period.Everyday, 1, 0);

        // Friday after Thanksgiving 2016 closes at 12:55; the next pre-open is on Monday.
        var day = new DateTime(2016, 11, 25);
        Assert.Equal(new[]
        {
            day.AddHours(4), day.AddHours(9.5), day.AddMinutes(775), day.AddMinutes(775), day.AddHours(20),
            new DateTime(2016, 11, 28, 4, 0, 0),
        }, SessionsOfDay(calculator, day));

        // 4 July 2016 is a holiday: its date gives the sessions of the 5th.
        var sessions = SessionsOfDay(calculator, new DateTime(2016, 7, 4));
        Assert.Equal(new DateTime(2016, 7, 5, 4, 0, 0), sessions[0]);
        Assert.Equal(new DateTime(2016, 7, 5, 16, 0, 0), sessions[2]);

        Assert.Equal(SessionType.SessionStart, calculator.GetSessionTypeOld(new DateTime(2016, 7, 5, 15, 59, 0).ToOADate()));
        Assert.Equal(SessionType.PostSessionEnded, calculator.GetSessionTypeOld(new DateTime(2016, 7, 5, 21, 0, 0).ToOADate()));
        Assert.Null(SessionCalculator.GetCalculator(DefaultMarketSessionsManager.DefaultSessionsManager, "XETRA", "*", Period.Everyday, 1, 0));
    }
}
