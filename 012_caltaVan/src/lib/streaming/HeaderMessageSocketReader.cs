using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;

namespace lib.streaming
{
    /// <summary>
    /// Reads length-prefixed messages from a connected socket on a thread of its own: a header of
    /// headerSize bytes (the length, little-endian as Library.convertNumberToByteArray writes it)
    /// followed by that many bytes. Each message raises MessageReceived; when the socket closes or
    /// fails, SocketDisconnected is raised once and the thread ends.
    /// </summary>
    public class HeaderMessageSocketReader : Component
    {
        public event HeaderMessageSocketReaderEventHandler MessageReceived;
        public event HeaderMessageSocketReaderEventHandler SocketDisconnected;

        private int _headerSize = 4;
        private Socket readingSocket;

        public HeaderMessageSocketReader(IContainer container)
        {
            container.Add(this);
        }

        public HeaderMessageSocketReader()
        {
        }

        [DefaultValue(4)]
        public int headerSize
        {
            get { return this._headerSize; }
            set { this._headerSize = value; }
        }

        /// <summary>Starts reading the socket; a reader reads one socket at a time.</summary>
        public void startReading(Socket a_socket)
        {
            this.readingSocket = a_socket;
            Thread thread = new Thread(() => this.readLoop(a_socket));
            thread.IsBackground = true;
            thread.Name = "HeaderMessageSocketReader";
            thread.Start();
        }

        private void readLoop(Socket a_socket)
        {
            try
            {
                byte[] header = new byte[this.headerSize];
                while (readFully(a_socket, header))
                {
                    long length = lib.util.Library.convertByteArrayToLong(header, 0, header.Length);
                    byte[] message = new byte[length];
                    if (!readFully(a_socket, message)) break;
                    MessageReceived?.Invoke(this, new HeaderMessageSocketReaderEventArgs(message));
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                // A reader moved on to a newer socket does not report the old one.
                if (this.readingSocket == a_socket)
                {
                    SocketDisconnected?.Invoke(this, new HeaderMessageSocketReaderEventArgs(null));
                }
            }
        }

        /// <summary>False when the socket closed before the buffer was filled.</summary>
        private static bool readFully(Socket a_socket, byte[] a_buffer)
        {
            int read = 0;
            while (read < a_buffer.Length)
            {
                int count = a_socket.Receive(a_buffer, read, a_buffer.Length - read, SocketFlags.None);
                if (count == 0) return false;
                read += count;
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            this.readingSocket = null;
            base.Dispose(disposing);
        }
    }

    public class HeaderMessageSocketReaderEventArgs : EventArgs
    {
        public byte[] message;

        public HeaderMessageSocketReaderEventArgs(byte[] a_message)
        {
            this.message = a_message;
        }
    }

    public delegate void HeaderMessageSocketReaderEventHandler(object sender, HeaderMessageSocketReaderEventArgs e);
}
