/*
 * Holds one audit entry for an API key: its owner, project, lifetime and revocation state, the
 * activity window and the recorded action.
 */
using System;

namespace RalvoLio.Models.Api
{
    public class ApiKeyAuditDto
    {
        public string ApiKey { get; set; }
        public string ProjectName { get; set; }
        public string LoginId { get; set; }
        public DateTime CreatedAt { get; set; }
        /// <summary>
        /// Null here means no expiry value was supplied.
        /// </summary>
        public DateTime? ExpiresAt { get; set; }
        public bool IsRevoked { get; set; }
        public string LoggedIn { get; set; }
        public DateTime ActiveFrom { get; set; }
        public DateTime ActiveTo { get; set; }
        public string Action { get; set; }
        public string? Description { get; set; }
    }
}
