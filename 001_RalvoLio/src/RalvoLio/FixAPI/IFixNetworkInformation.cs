using System;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Interface of a network connection on a FIX session
    /// </summary>
    public interface IFixNetworkInformation
    {
        /// <summary>
        /// Our IP
        /// </summary>
        String Ip { get; }
        /// <summary>
        /// Our Port
        /// </summary>
        int Port { get; }
        /// <summary>
        /// The number of logon attempts made since connecting
        /// </summary>
        int ConnectionAttempts { get; }
        /// <summary>
        /// Time of last connection
        /// </summary>
        DateTime ConnectedAt { get; }
        /// <summary>
        /// Time since last connection
        /// </summary>
        TimeSpan connectedSince { get; }
    }
}
