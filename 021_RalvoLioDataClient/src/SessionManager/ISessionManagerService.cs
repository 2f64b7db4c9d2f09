using System;
using Sessions;

namespace RalvoLio.DataClient.SessionManager
{
    /// <summary>
    /// The market session at the data server's time: which session is on and when the next one
    /// starts.
    /// </summary>
    public interface ISessionManagerService
    {
        /// <summary>Works the session out now and hands it to the listeners.</summary>
        SessionTimeData CalculateSessionTime();

        /// <summary>The session data, at most once a second while connected; the last one on subscribing.</summary>
        IObservable<SessionTimeData> SessionTimeDataObservable { get; }

        /// <summary>The session data as it changes, at most once a polling period.</summary>
        IObservable<SessionTimeData> ThrottledSessionTimeObservable { get; }
    }
}
