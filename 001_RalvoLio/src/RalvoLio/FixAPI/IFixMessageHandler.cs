using RalvoLio.FixAPI.Enums;
using BaseUtils;


namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Allows the trader object outbound orders to dark pool's via a FIX session
    /// </summary>
    public interface IFixMessageHandler
    {
        /// <summary>
        /// The heartbeat interval agreed with the counterparty.
        /// </summary>
        int ContraHeartbeatInterval { get; }
        /// <summary>
        /// Send a message to where ever this handler is attached
        /// </summary>
        /// <param name="message"></param>
        /// <returns>Returns true when the message was sent, false otherwise</returns>
        bool SendMessage(string message);
    }
}
