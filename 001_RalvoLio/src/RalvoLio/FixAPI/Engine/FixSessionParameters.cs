/*
 * Holds one session's settings, which FixSession reads through its own same-named properties.
 */
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    /// <summary>
    /// Session parameters as read from settings.
    /// </summary>
    public class FixSessionParameters : IFixSessionParameters
    {
        public bool NewFileOnEveryConnection { get; set; }
        public bool NeedTransactTime { get; set; }
        public string SenderCompId { get; set; }
        public string SenderSubId { get; set; }
        public string TargetCompId { get; set; }
        public string TargetSubId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public FixField EncryptedField { get; set; }
        public string EncryptMethod { get; set; } = "0";
        /// <summary>
        /// Counted in seconds; FixSession sends it in the logon and times heartbeats and test
        /// requests from it.
        /// </summary>
        public int HeartbeatInterval { get; set; } = 30;
    }
}
