using System;
using System.Linq;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Connect a session to a counter party via a socket for bi-directional communications
    /// </summary>
    public interface IFixSocket : IFixNetworkInformation, IFixStreamEvents
    {
        /// <summary>
        /// Nagels algo off/on
        /// </summary>
        bool NoDelay { get; set; }
        /// <summary>
        /// Are we currently connection
        /// </summary>
        bool Connected { get; }
        /// <summary>
        /// TCP call back
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="bytesRead"></param>
        void OnRead(byte[] buffer, int bytesRead);
        /// <summary>
        /// Write a message to the socket
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        bool WriteMessage(String message);
        /// <summary>
        /// Close the socket
        /// </summary>
        void Close();
    }
    /// <summary>
    /// A handler for the interface
    /// </summary>
    public interface IFixSocketHandler
    {
        /// <summary>
        /// Are we connected
        /// </summary>
        bool ReadyToConnect { get; }
        /// <summary>
        /// Server's ip
        /// </summary>
        string ServerIp { get; }
        /// <summary>
        /// Server's port
        /// </summary>
        int ServerPort { get; }
        /// <summary>
        /// Use nagel's algorithm
        /// </summary>
        bool TCPNoDelay { get; }
        /// <summary>
        /// What to do before connecting
        /// </summary>
        /// <param name="socket"></param>
        void BeforeConnect(IFixSocket socket);
        /// <summary>
        /// What to do on connecting
        /// </summary>
        /// <param name="socket"></param>
        void OnConnect(IFixSocket socket);
        /// <summary>
        /// After connecting
        /// </summary>
        /// <param name="socket"></param>
        void DoExtraProcessing(IFixSocket socket);
        /// <summary>
        /// When disconnecting
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="ex"></param>
        void OnDisconnect(IFixSocket socket, Exception ex);
        /// <summary>
        /// In charge of getting bytes received from the callback, so the decoder can break said data down into message streams
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="bytesRead"></param>
        /// <param name="buffer"></param>
        void ReceiveFromSocket(IFixSocket socket, int bytesRead, byte[] buffer);
    }
}
