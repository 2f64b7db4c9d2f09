using System;

namespace BaseUtils.Sessions2.Interfaces
{
    /// <summary>
    /// One trading session: when it starts and ends (exchange time) and its kind.
    /// </summary>
    public interface ISessionInfo
    {
        DateTime Start { get; }

        DateTime End { get; }

        Sessions.SessionType Type { get; }
    }
}
