using System;

namespace RalvoLio.Models.Scanner.Requests
{
    /// <summary>
    /// The sort of a scanner query: a field name and a direction, left unparsed like the filter
    /// parts. An empty FieldName means no sort.
    /// </summary>
    [Serializable]
    public class ScannerSearchOrderBy
    {
        public string FieldName { get; set; } = string.Empty;
        public string Direction { get; set; } = string.Empty;
    }
}
