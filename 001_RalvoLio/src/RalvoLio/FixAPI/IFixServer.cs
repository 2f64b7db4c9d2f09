using System;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Server side of a FIX connection, dispatching logon, logout, new order and cancel messages to
    /// handlers.
    /// </summary>
    public interface IFixServer
    {
        /// <summary>
        /// Send a message to a client, must write a queue handler per implementation where the message is converted to its specific format and sent over the wire
        /// </summary>
        /// <param name="message"></param>
        void DoSendMessage(IFixMessage message);
        /// <summary>
        /// Handle a logon callback
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="session"></param>
        /// <param name="receivedTime">The utc time the logon call was received</param>
        /// <returns></returns>
        bool OnLogon(IFixSessionParameters parameters, IFixSession session, DateTime receivedTime);
        /// <summary>
        /// Handle a logout callback
        /// </summary>
        /// <param name="message"></param>
        void OnLogout(IFixMessage message);
        /// <summary>
        /// Handle an order callback
        /// </summary>
        /// <param name="message"></param>
        void OnNewOrder(IFixMessage message);
        /// <summary>
        /// Handle an order cancel
        /// </summary>
        /// <param name="message"></param>
        void OnRequestCancel(IFixMessage message);
    }
}
