namespace RalvoLio.Models.Charts
{
    /// <summary>
    /// Supported return formats of the chart API.
    /// </summary>
    public enum ReturnType
    {
        /// <summary>
        /// Numbers are explicit; keep them stable.
        /// </summary>
        Json = 0,
        CSV = 1,
        TSV = 2,
        CSV_With_BA = 3
    }
}
