/*
 * Scanner results in compact form; System.Text.Json writes the properties under the short names
 * tr, rr and res.
 */
using System.Text.Json.Serialization;

namespace RalvoLio.Models.Scanner.Results
{
    public class ScannerResultsCompactDto
    {
        [JsonPropertyName("tr")]
        public long TotalResults { get; set; }
        [JsonPropertyName("rr")]
        public int ReturnedResults { get; set; }


        //Compact
        [JsonPropertyName("res")]
        public IReadOnlyCollection<ScannerItemCompactDto> Results { get; set; } = Array.Empty<ScannerItemCompactDto>();
    }
}
