using System;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Stream interface to decode bytes sent over a socket
    /// </summary>
    public interface IFixStreamDecoder
    {
        /// <summary>
        /// Length of the stream
        /// </summary>
        int Length { get; }
        /// <summary>
        /// Discard the current stream
        /// </summary>
        void Reset();
        /// <summary>
        /// Transfer the currently decoded bytes to another stream
        /// </summary>
        /// <param name="destination"></param>
        void CopyDataTo(IFixStreamDecoder destination);
        /// <summary>
        /// Add data to the stream to be processed
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        void AddData(byte[] data, int length);
        /// <summary>
        /// Add data to the stream to be processed
        /// </summary>
        /// <param name="data"></param>
        /// <param name="position"></param>
        /// <param name="length"></param>
        void AddData(byte[] data, int position, int length);
        /// <summary>
        /// Toggle debugging
        /// </summary>
        /// <param name="enabled"></param>
        /// <param name="name"></param>
        void SetOutputDebugging(bool enabled, String name);
    }
    /// <summary>
    /// Event interface when decoding a stream of bytes to convert to an event to do things with
    /// </summary>
    public interface IFixStreamEvents
    {
        /// <summary>
        /// Event when an error occurs in the stream
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        /// <param name="position"></param>
        /// <param name="length"></param>
        void OnResetOnError(IFixStreamDecoder sender, byte[] data, int position, int length);
        /// <summary>
        /// Event when data was added to the stream
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        /// <param name="position"></param>
        /// <param name="length"></param>
        void OnAddData(IFixStreamDecoder sender, byte[] data, int position, int length);
        /// <summary>
        /// Event when a message was decoded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="messageStr">The entire decoded message</param>
        void OnMessage(IFixStreamDecoder sender, string messageStr);
    }
}
