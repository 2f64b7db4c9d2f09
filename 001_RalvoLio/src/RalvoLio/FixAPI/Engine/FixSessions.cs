/*
 * Creates outbound FixSession objects, keeps them in a list that is guarded by locking the list
 * itself, and finds them again by their four ids. Every creation overload ends in the parameters
 * overload. That overload builds the session with the shared application, adds it and then calls
 * OnNewSession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// The sessions this application connects out on; each new one is announced to the application.
    /// </summary>
    public class FixSessions : IFixSessions
    {
        /// <summary>
        /// In seconds; used when a caller gives no interval.
        /// </summary>
        public const int DefaultHeartbeatInterval = 30;

        private readonly IFixApplication m_Application;
        private readonly List<IFixSession> m_Sessions = new List<IFixSession>();

        public FixSessions(IFixApplication application)
        {
            m_Application = application;
        }

        public int Size
        {
            get { lock (m_Sessions) { return m_Sessions.Count; } }
        }

        public IFixSession CreateSession(FixSessionType sessionType, string senderCompId, string senderSubId, string targetCompId, string targetSubId, int heartbeatInterval)
        {
            return CreateSession(sessionType, new FixSessionParameters
            {
                SenderCompId = senderCompId,
                SenderSubId = senderSubId,
                TargetCompId = targetCompId,
                TargetSubId = targetSubId,
                HeartbeatInterval = heartbeatInterval,
            });
        }

        public IFixSession CreateSession(FixSessionType sessionType, string senderCompId, string senderSubId, string targetCompId, string targetSubId)
        {
            return CreateSession(sessionType, senderCompId, senderSubId, targetCompId, targetSubId, DefaultHeartbeatInterval);
        }

        public IFixSession CreateSession(FixSessionType sessionType, IFixSessionParameters parameters)
        {
            FixSession session = new FixSession(sessionType, parameters, m_Application);
            lock (m_Sessions)
            {
                // The list does not check for an existing session with the same ids, so GetSession
                // returns the one created first.
                m_Sessions.Add(session);
            }
            // Called outside the lock, after the session can already be found through GetSession.
            m_Application?.OnNewSession(session);
            return session;
        }

        /// <summary>
        /// The ids are ours as the session has them; a missing sub id matches an empty one.
        /// </summary>
        public IFixSession GetSession(string senderCompId, string senderSubId, string targetCompId, string targetSubId)
        {
            lock (m_Sessions)
            {
                return m_Sessions.FirstOrDefault(s => Same(s.SenderCompId, senderCompId) && Same(s.SenderSubId, senderSubId)
                    && Same(s.TargetCompId, targetCompId) && Same(s.TargetSubId, targetSubId));
            }
        }

        private static bool Same(string a, string b)
        {
            // Null and empty compare equal and the comparison is ordinal, so case matters: "abc"
            // does not match "ABC".
            return string.Equals(a ?? string.Empty, b ?? string.Empty, StringComparison.Ordinal);
        }
    }
}
