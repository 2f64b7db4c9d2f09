/*
 * One message sent on the scanner WebSocket. The full and compact shapes share this type: Action,
 * SubscriptionId and SearchResult serve the full form, while the compact properties serialize as
 * act, id and res.
 */
using BaseUtils;
using System.Text.Json.Serialization;
using RalvoLio.Models.Scanner.Results;

namespace RalvoLio.Models.Scanner.WebSockets
{
    public class ScannerWebSocketResponse
    {
        /// <summary>
        /// Set at construction from DateTime.UtcNow using ToEpochMillisFromDate, so each instance
        /// records the moment it was created unless reassigned.
        /// </summary>
        public ulong Ts { get; set; } = (ulong)DateTime.UtcNow.ToEpochMillisFromDate();


        // JSON
        public string? Error { get; set; }
        public ScannerWebSocketResponseActionType? Action { get; set; }
        public string? SubscriptionId { get; set; }
        public ScannerResultsDto? SearchResult { get; set; }


        // Compact JSON
        [JsonPropertyName("act")]
        public ScannerWebSocketResponseActionType? CompactAction { get; set; }
        [JsonPropertyName("id")]
        public string? CompactSubscriptionId { get; set; }
        [JsonPropertyName("res")]
        public ScannerResultsCompactDto? CompactSearchResult { get; set; }
    }
}
