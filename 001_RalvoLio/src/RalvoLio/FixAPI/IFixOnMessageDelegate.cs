using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Interface to delegate a message to someone that implements it - mainly used for external subscription to our session messages
    /// </summary>
    public interface IFixOnMessageDelegate
    {
        /// <summary>
        /// Subscribers get each session message passed on through this call.
        /// </summary>
        void OnMessage(IFixMessage message);
    }
}
