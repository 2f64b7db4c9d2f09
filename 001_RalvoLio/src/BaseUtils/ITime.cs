using System;

namespace BaseUtils
{
    /// <summary>
    /// A clock that is sampled once and read many times, so one piece of work sees one time.
    /// </summary>
    public interface ITime
    {
        /// <summary>
        /// Take the current time as the sampled time.
        /// </summary>
        void SampleNow();
    }

    /// <summary>
    /// Gives the UTC time used to stamp outgoing messages.
    /// </summary>
    public interface ITimeProvider
    {
        DateTime UtcNow { get; }
    }
}
