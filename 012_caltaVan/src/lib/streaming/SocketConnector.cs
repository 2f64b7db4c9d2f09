using System;
using System.ComponentModel;
using System.Net.Sockets;

namespace lib.streaming
{
    /// <summary>
    /// A client socket to hostName:portNo, connected on demand by ensureConnected, whose incoming
    /// messages are read by socketReader. parentControl, when set, is where receivers' callbacks
    /// are marshalled (a WinForms control).
    /// </summary>
    public class SocketConnector : Component
    {
        public ISynchronizeInvoke parentControl;
        public string hostName;
        public int portNo;

        protected Socket socket;
        protected HeaderMessageSocketReader socketReader;

        /// <summary>
        /// Connects when there is no live connection. True means a new connection was just made
        /// (the caller replays what the server must know); false means it was already connected.
        /// A failed connect throws.
        /// </summary>
        public virtual bool ensureConnected()
        {
            lock (this)
            {
                if (this.isConnected()) return false;
                this.closeSocket();
                Socket new_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                new_socket.NoDelay = true;
                new_socket.Connect(this.hostName, this.portNo);
                this.socket = new_socket;
                if (this.socketReader != null) this.socketReader.startReading(new_socket);
                return true;
            }
        }

        /// <summary>False once the far end has closed: the socket then reads as ready with nothing to read.</summary>
        public virtual bool isConnected()
        {
            Socket current = this.socket;
            if (current == null || !current.Connected) return false;
            try
            {
                return !(current.Poll(0, SelectMode.SelectRead) && current.Available == 0);
            }
            catch (SocketException) { return false; }
            catch (ObjectDisposedException) { return false; }
        }

        /// <summary>Sends the bytes as they are; the caller frames them.</summary>
        protected void sendMessage(byte[] a_data)
        {
            Socket current = this.socket;
            if (current == null) throw new SocketException((int)SocketError.NotConnected);
            int sent = 0;
            while (sent < a_data.Length)
            {
                sent += current.Send(a_data, sent, a_data.Length - sent, SocketFlags.None);
            }
        }

        /// <summary>Closes the connection; the reader then reports the socket disconnected.</summary>
        public virtual void disconnect()
        {
            lock (this)
            {
                this.closeSocket();
            }
        }

        private void closeSocket()
        {
            if (this.socket == null) return;
            try
            {
                this.socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            this.socket.Close();
            this.socket = null;
        }

        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                this.closeSocket();
            }
            base.Dispose(disposing);
        }
    }
}
