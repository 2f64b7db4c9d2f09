namespace RalvoLio.Models.Scanner.Results
{
    /// <summary>
    /// One scanner result row; rows are keyed by Symbol.
    /// </summary>
    public class ScannerItemDto
    {
        public string Symbol { get; set; } = string.Empty;
    }

    /// <summary>
    /// One row of the compact (short-named) scanner results; no caller reads a field of it.
    /// </summary>
    public class ScannerItemCompactDto
    {
    }
}
