using System.Linq;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Identity and logon settings for one counterparty session, read when a session is created.
    /// </summary>
    public interface IFixSessionParameters
    {
        /// <summary>
        /// When true, each reconnect starts a new log file rather than appending.
        /// </summary>
        bool NewFileOnEveryConnection { get; }
        /// <summary>
        /// When true, outgoing orders must carry a transaction time field.
        /// </summary>
        bool NeedTransactTime { get; }
        /// <summary>
        /// Our unique SenderCompId label to identify ourselves to the counter party
        /// </summary>
        string SenderCompId { get; }
        /// <summary>
        /// Our SubId to identify our desk individual within our firm that the counterparty is connecting to
        /// </summary>
        string SenderSubId { get; }
        /// <summary>
        /// The identifier this counterparty session has set for us (A targetcompid is a counter party's SenderCompId from their perspective)
        /// TARGET - CONTRAPARTY
        /// </summary>
        string TargetCompId { get; } // Target SenderCompId
        /// <summary>
        /// A subId that the counter party has setup for us
        /// TARGET - CONTRAPARTY
        /// </summary>
        string TargetSubId { get; } // Target SenderSubId
        /// <summary>
        /// Optional username provided to the counter party to identify ourselves. If there are multiple potential brokers
        /// using a common logon port, the username can be used by the other party to identify which firm / trader is about to logon
        /// </summary>
        string UserName { get; }
        /// <summary>
        /// Our password for the counterparty which will identify us
        /// </summary>
        string Password { get; }
        /// <summary>
        /// The fix field that has been encrypted, usually equal to the password field, if this password used encryption
        /// </summary>
        FixField EncryptedField { get; }
        /// <summary>
        /// The encryption method being used
        /// </summary>
        string EncryptMethod { get; } // not the field, just the value of the field 98=EncryptMethod
        /// <summary>
        /// Our heartbeat interval, the counter party will send us this very same interval when we logon
        /// </summary>
        int HeartbeatInterval { get; }
    }
}
