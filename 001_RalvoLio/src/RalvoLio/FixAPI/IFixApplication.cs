using BaseUtils;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// The application that hosts FIX sessions and receives their messages
    /// </summary>
    public interface IFixApplication : ITime, ITimeProvider
    {
        /// <summary>
        /// Binds a venue name to the session that carries its outbound orders.
        /// </summary>
        void RegisterOutboundVenue(string name, IFixSession session);
        void OnNewSession(IFixSession session);
        /// <summary>
        /// Session-level messages and application messages arrive through separate callbacks.
        /// </summary>
        void OnSessionMessage(IFixSession session, IFixMessage message);
        void OnApplicationMessage(IFixSession session, IFixMessage message);
        string LogFolder { get; }
        string DateStringForLogs { get; }
    }
}
