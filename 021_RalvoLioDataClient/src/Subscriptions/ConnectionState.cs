/*
 * Holds a connection's status and latest message; only this assembly can set them.
 */
namespace RalvoLio.DataClient.Subscriptions
{
    public class ConnectionState
    {
        public string LastMessage { get; internal set; }

        public ConnectionStateEnum Status { get; internal set; }
    }
}
