using System;
using System.Collections.Generic;
using RalvoLio.FixAPI.Enums;
using BaseUtils.Markets;
using BaseUtils;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Base message that should exist in all FIX protocols and implementations of TCP FIX sessions
    /// </summary>
    public interface IFixMessage
    {
        IFixSessionParameters SessionParameters { get; }
        IFixSession Session { get; }
        int FieldCount { get; }
        DateTime SendingTime { get; }
        DateTime ReceiveTime { get; }
        /// <summary>
        /// The only settable time stamp, for the handler to record when processing ended.
        /// </summary>
        DateTime ProcessedTime { get; set; }

        /// <summary>
        /// type of message 
        /// D = NEW, F = CANCEL_REQUEST, 8 = EXEC_REPORT, etc
        /// </summary>
        FixMsgType MsgType { get; }
        /// <summary>
        /// Literal: "New Order", "Cancel Order"
        /// </summary>
        string MsgTypeVerbose { get; }
        string SenderCompId { get; }
        string TargetCompId { get; }
        /// <summary>
        /// The message's sequence number, which session sequence checks compare against.
        /// </summary>
        int SequenceNumber { get; }
        /// <summary>
        /// used for msgId in redis - in case retrans, fpGW can ask for specific message. 
        /// </summary>
        string MessageRaw { get; }
        
        /// <summary>
        /// See if the contains the provided field
        /// </summary>
        bool ContainsField(FixField id);
        /// <summary>
        /// Try to retreive any field
        /// </summary>
        /// <param name="id">FIX field identifier</param>
        /// <param name="value">output string value</param>
        /// <returns>Returns true when the value was found, false otherwise</returns>
        bool GetField(FixField id, out String value);
        /// <summary>
        /// Try to retreive any field
        /// </summary>
        /// <param name="id">FIX field identifier</param>
        /// <param name="value">output integer value</param>
        /// <returns>Returns true when the value was found, false otherwise</returns>
        bool GetField(FixField id, out int value);
        /// <summary>
        /// Try to retreive any field
        /// </summary>
        /// <param name="id">FIX field identifier</param>
        /// <param name="value">output double value</param>
        /// <returns>Returns true when the value was found, false otherwise</returns>
        bool GetField(FixField id, out double value);
        /// <summary>
        /// Try to retreive any field
        /// </summary>
        /// <param name="id">FIX field identifier</param>
        /// <param name="value">output char value</param>
        /// <returns>Returns true when the value was found, false otherwise</returns>
        bool GetField(FixField id, out char value);
        /// <summary>
        /// Try to retreive any field
        /// </summary>
        /// <param name="id">FIX field identifier</param>
        /// <param name="value">output string value</param>
        /// <returns>Returns true when the value was found, false otherwise</returns>
        bool GetField(int id, out String value);
        /// <summary>
        /// Try to retreive any field
        /// </summary>
        /// <param name="id">FIX field identifier</param>
        /// <param name="value">output integer value</param>
        /// <returns>Returns true when the value was found, false otherwise</returns>
        bool GetField(int id, out int value);
        /// <summary>
        /// Try to retreive any field
        /// </summary>
        /// <param name="id">FIX field identifier</param>
        /// <param name="value">output double value</param>
        /// <returns>Returns true when the value was found, false otherwise</returns>
        bool GetField(int id, out double value);
        /// <summary>
        /// Try to retreive any field
        /// </summary>
        /// <param name="id">FIX field identifier</param>
        /// <param name="value">output char value</param>
        /// <returns>Returns true when the value was found, false otherwise</returns>
        bool GetField(int id, out char value);
        
        /// <summary>
        /// Return a string representation of this fields value, throws exception when not available
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        String GetStringField(FixField id); 
        /// <summary>
        /// Like GetStringField, these throw when the field is missing, so check ContainsField or
        /// use GetField when the tag is optional.
        /// </summary>
        int GetIntegerField(FixField id);
        double GetDoubleField(FixField id);
        char GetCharField(FixField id);
        /// <summary>
        /// Return a string representation of this fields value, throws exception when not available
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        String GetStringField(int id); 
        int GetIntegerField(int id);
        double GetDoubleField(int id);
        char GetCharField(int id);

        /// <summary>
        /// Set a string value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(FixField id, String value);
        /// <summary>
        /// Set a double value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(FixField id, double value);
        /// <summary>
        /// Set a, character value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(FixField id, char value);        
        /// <summary>
        /// Set an integer value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(FixField id, int value);
        /// <summary>
        /// Set a boolean value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(FixField id, bool value);
        
        /// <summary>
        /// Writes an enum's numeric value for the tag without checking that it is a member of that
        /// enum.
        /// </summary>
        void SetEnumField(FixField id, int value);

        /// <summary>
        /// Set a string value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(int id, String value);
        /// <summary>
        /// Set a double value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(int id, double value);
        /// <summary>
        /// Set a, character value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(int id, char value);
        /// <summary>
        /// Set an integer value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(int id, int value);
        /// <summary>
        /// Set a boolean value on this message
        /// </summary>
        /// <param name="id">Fix tag/field</param>
        /// <param name="value">Value of the field to set to</param>
        void SetField(int id, bool value);

        /// <summary>
        /// Callers must pass a value already valid for the tag, since nothing checks it.
        /// </summary>
        void SetEnumField(int id, int value); // no need to worry about validation here, ASSUME program wrote correct to this var


        /// <summary>
        /// Builds out the message fields and stamps the current UTC date time at the last minute
        /// </summary>
        String buildMessage(ITimeProvider timeProvider, int outSequenceNumber); //Checks if we have a proper overwrite sequence number
        /// <summary>
        /// Should serialize and rebuild a new message object (for redis retransmit logic) accurately
        /// </summary>
        /// <returns></returns>
        IFixMessage CloneMessage();
        /// <summary>
        /// Every field on this message
        /// </summary>
        List<IFixFieldGroupPair> AllMessageFields { get; }
        /// <summary>
        /// Time taken to process this message
        /// </summary>
        TimeSpan TimeToProcess { get; }
        
        /// <summary>
        /// False when decoding found the message malformed; callers check it before acting on
        /// fields.
        /// </summary>
        bool ValidMessage { get; }
        /// <summary>
        /// Parses the sending time from its field on demand.
        /// </summary>
        void DecodeSendingTime();
    }
}
