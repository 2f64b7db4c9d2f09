using System;
using System.Linq;
using RalvoLio.FixAPI.Enums;
using BaseUtils;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Interface for resolving session lookups on standing session lists
    /// </summary>
    public interface IFixSessionResolver
    {
        /// <summary>
        /// Find a session based on the provided compIds
        /// </summary>
        /// <param name="senderCompId"></param>
        /// <param name="senderSubId"></param>
        /// <param name="targetCompId"></param>
        /// <param name="targetSubId"></param>
        /// <returns></returns>
        IFixSession GetSession(string senderCompId, string senderSubId, string targetCompId, string targetSubId);
    }
    /// <summary>
    /// Interface for out sessions (a session that this application will connect to)
    /// </summary>
    public interface IFixSessions : IFixSessionResolver
    {
        /// <summary>
        /// Create a new session
        /// </summary>
        /// <param name="sessionType">Type of new session to create</param>
        /// <param name="senderCompId">This string should be our identifier assigned by the counter party</param>
        /// <param name="senderSubId">Set this to a desk specific identifier on our end. Ignore the "Sender" prefix, this is a target identifier that WE establish, the side specification is set by the session's type</param>
        /// <param name="targetCompId">This identifier is the identifier WE have defined and the counter party should have setup for us</param>
        /// <param name="targetSubId">Identifier setup by the counterparty on their end for our desk that is connecting</param>
        /// <param name="heartbeatInterval">The agreed upon identifier amongst the counter party, i.e if the counter party tells us to use 30 seconds, we should use 30 seconds when connecting to them</param>
        /// <returns></returns>
        IFixSession CreateSession(FixSessionType sessionType, string senderCompId, string senderSubId, string targetCompId, string targetSubId, int heartbeatInterval);
        /// <summary>
        /// Create a new session but use the default heartbeat interval
        /// </summary>
        /// <param name="sessionType">Type of new session to create</param>
        /// <param name="senderCompId">This string should be our identifier assigned by the counter party</param>
        /// <param name="senderSubId">Set this to a desk specific identifier on our end. Ignore the "Sender" prefix, this is a target identifier that WE establish, the side specification is set by the session's type</param>
        /// <param name="targetCompId">This identifier is the identifier WE have defined and the counter party should have setup for us</param>
        /// <param name="targetSubId">Identifier setup by the counterparty on their end for our desk that is connecting</param>
        /// <returns></returns>
        IFixSession CreateSession(FixSessionType sessionType, string senderCompId, string senderSubId, string targetCompId, string targetSubId);
        /// <summary>
        /// Create a new session but base it off a series of parameters 
        /// </summary>
        /// <param name="sessionType">Type of new session to create</param>
        /// <param name="parameters">An object that we can pass around that stores potentially only SessionParameters that are read from disk</param>
        /// <returns></returns>
        IFixSession CreateSession(FixSessionType sessionType, IFixSessionParameters parameters);
        /// <summary>
        /// How many sessions we have created
        /// </summary>
        int Size { get; }
    }
}
