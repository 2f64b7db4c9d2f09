namespace RalvoLio.Models.Scanner.Results
{
    /// <summary>
    /// Scanner results under full property names, with Results defaulting to an empty array.
    /// </summary>
    public class ScannerResultsDto
    {
        public long TotalResults { get; set; }
        public int ReturnedResults { get; set; }


        public IReadOnlyCollection<ScannerItemDto> Results { get; set; } = Array.Empty<ScannerItemDto>();
    }
}
