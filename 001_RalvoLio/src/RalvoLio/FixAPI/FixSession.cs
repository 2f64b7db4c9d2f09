using System;
using System.Collections.Generic;
using System.Linq;
using RalvoLio.FixAPI.Enums;
using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// A session is also its own parameter set, so it can be passed wherever parameters are
    /// expected.
    /// </summary>
    public interface IFixSession : IFixSessionParameters
    {
        /// <summary>
        /// The type of session
        /// </summary>
        FixSessionType SessionType { get; }
        /// <summary>
        /// Does this session handle sessions for a corresponding drop copy? 
        /// </summary>
        bool HasDropCopySession { get; }
        /// <summary>
        /// A list of corresponding drop copy sessions to write to, these are standard fix sessions
        /// </summary>
        List<IFixSession> DropCopySessions { get; }
        /// <summary>
        /// Are we currently logged on?
        /// </summary>
        bool LoggedOn { get; }
        /// <summary>
        /// The expected next outgoing sequence number we should be writing to the session
        /// </summary>
        int OutgoingSeqNum { get; }
        /// <summary>
        /// The expected next incoming sequence number we are waiting to receive from the session
        /// </summary>
        int IncomingSeqNum { get; }
        /// <summary>
        /// The utc time of the last heartbeat event on the session
        /// </summary>
        DateTime UtcNow { get; set; }
        /// <summary>
        /// True when the session is reloading messages during session startup, this way we can adjust seqnums accordingly
        /// NO NEED FOR A MUTEX as we force the session to be single threaded - ONLY ONE THREAD(pump thread) IS RUNNING on this session - so no lock/mutex/semaphore needed when setting this ;)
        /// </summary>
        bool Reloading { get; set; }
        /// <summary>
        /// The identifier for this session to identify it in files etc
        /// </summary>
        string SessionKey { get; }
        /// <summary>
        /// Disconnect, shutdown and close out this FIX session
        /// </summary>
        void Disconnect();
        /// <summary>
        /// Create a new message for this session
        /// </summary>
        /// <param name="msgType">The type of message to create</param>
        /// <returns></returns>
        IFixMessage CreateMessageToSend(FixMsgType msgType);
        /// <summary>
        /// Overload the sengint op to set a message - you can craft the message by yourself if you like after calling CreateMessageToSend
        /// </summary>
        /// <param name="message">The message to send</param>
        /// <returns></returns>
        int SendMessage(IFixMessage message);
        /// <summary>
        /// Receive a message off the wire and process it accordingly - ignore writing to factory, session handles that
        /// </summary>
        /// <param name="messageHandler">The handler the session writes its replies to</param>
        /// <param name="message">The received message</param>
        /// <param name="loadingFromFile">Is this method being used to load the message by file reading? If so we need to adjust the sequence numbers accordingly when true</param>
        /// <returns></returns>
        bool ReceiveMessage(IFixMessageHandler messageHandler, IFixMessage message, bool loadingFromFile);
        /// <summary>
        /// Used by the socket to determine the incoming stream
        /// </summary>
        /// <returns></returns>
        IFixStreamDecoder GetReceiveStream();
        /// <summary>
        /// Evalulate the heartbeat and send heartbeats / test requests accordingly
        /// </summary>
        void PerformHeartbeatCheck();
        /// <summary>
        /// Set the fields from the order onto the provided new order message
        /// </summary>
        /// <param name="message">The message to set fields on</param>
        /// <param name="order">The order fields to use to define the message</param>
        /// <returns></returns>
        bool SetFieldsForNewOrder(IFixMessage message, IOrder order);
        /// <summary>
        /// Set the fields from the order onto the provided cancel messafe
        /// </summary>
        /// <param name="message">The message to set fields on</param>
        /// <param name="order">The order fields to use to define the message</param>
        /// <returns></returns>
        bool SetFieldsForRequestCancel(IFixMessage message, IOrder order);
    }
    /// <summary>
    /// Interface for a session that initiates the logon and connection process to a FIX party
    /// </summary>
    public interface IFixSessionInitiator : IFixSession
    {
        /// <summary>
        /// Do a logon for this session
        /// </summary>
        /// <param name="messageHandler"></param>
        void DoLogon(IFixMessageHandler messageHandler);
    }
}
