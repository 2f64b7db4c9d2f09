/*
 * Describes the reply of the useractivity call: the user's summary data plus a list of events,
 * filled by Newtonsoft.Json with the client's snake_case naming, so NumEvents reads num_events and
 * DeviceIds reads device_ids.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalvoLio.BaseClasses.REST.Amplitude
{
    public class UserActivityResult
    {
        /// <summary>
        /// The explicit name keeps this field camelCase, since the naming strategy leaves
        /// explicitly given names as they are by default.
        /// </summary>
        [JsonProperty ("userData")]
        public UserData UserData { get; set; }

        public List<UserEvent> Events { get; set; }
    }

    public class UserData
    {
        public string UserId { get; set; }
        public string CanonicalAmplitudeId { get; set; }
        /// <summary>
        /// Numeric fields are nullable so a missing or null value reads as null rather than 0.
        /// </summary>
        public long? NumEvents { get; set; }
        public long? NumSessions { get; set; }
        public long? UsageTime { get; set; }
        /// <summary>
        /// Times are kept as the strings the reply gives; nothing here parses them.
        /// </summary>
        public string FirstUsed { get; set; }
        public string LastUsed { get; set; }
        public long? Purchases { get; set; }
        public decimal? Revenue { get; set; }
        public string Platform { get; set; }
        public string OS { get; set; }
        public string Version { get; set; }
        public string Device { get; set; }
        public string DeviceType { get; set; }
        public string Carrier { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        public string DMA { get; set; }
        public string Language { get; set; }
        public string StartVersion { get; set; }
        public List<string> DeviceIds { get; set; }
        public UserLocation LastLocation { get; set; }
        public Dictionary<string, string> Properties { get; set; }
    }

    public class UserLocation
    {
        /// <summary>
        /// Coordinates are kept as strings, not numbers.
        /// </summary>
        public string Lat { get; set; }
        public string Lon { get; set; }
    }

    public class UserEvent
    {
        public long? App { get; set; }
        public string DeviceId { get; set; }
        public string UserId { get; set; }
        public string ClientEventTime { get; set; }
        public long? EventId { get; set; }
        public long? SessionId { get; set; }
        public string EventType { get; set; }
        public string AmplitudeEventType { get; set; }
        public string VersionName { get; set; }
        public string Platform { get; set; }
        public Dictionary<string, string> EventProperties { get; set; }
        public Dictionary<string, string> UserProperties { get; set; }
        public Dictionary<string, string> GlobalUserProperties { get; set; }
        public Dictionary<string, string> GroupProperties { get; set; }
        public string EventTime { get; set; }
        public string ClientUploadTime { get; set; }
        public string ServerUploadTime { get; set; }
        public long? AmplitudeId { get; set; }
        /// <summary>
        /// Lowercase names such as idfa, adid, uuid and os stay unchanged under snake case, so they
        /// match lowercase reply fields directly.
        /// </summary>
        public string idfa { get; set; }
        public string adid { get; set; }
        /// <summary>
        /// Typed object, so Data and Groups accept any JSON shape without a matching class.
        /// </summary>
        public object Data { get; set; }
        public string Paying { get; set; }
        public string StartVersion { get; set; }
        public string UserCreationTime { get; set; }
        public string uuid { get; set; }
        public object Groups { get; set; }
        public string SampleRate { get; set; }
        /// <summary>
        /// Unlike the other fields this bool is not nullable, so a missing value leaves it false.
        /// </summary>
        public bool IsAttributionEvent { get; set; }
        public string RawEventType { get; set; }
        public string os { get; set; }
    }
}
