/*
 * One scanner filter condition made of a field name, an operator and a value held as strings, each
 * defaulting to empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalvoLio.Models.Scanner.Requests
{
    [Serializable]
    public class ScannerSearchFilter
    {
        public string FieldName { get; set; } = string.Empty;
        public string Operator { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;



        /// <summary>
        /// Joins the non-blank parts with spaces, so FieldName "price", blank Operator and Value
        /// "5" give "price 5", and all blank gives an empty string.
        /// </summary>
        public override string ToString()
        {
            List<string> parts = new(3);
            if (!string.IsNullOrWhiteSpace(FieldName))
                parts.Add(FieldName);
            if (!string.IsNullOrWhiteSpace(Operator))
                parts.Add(Operator);
            if (!string.IsNullOrWhiteSpace(Value))
                parts.Add(Value);

            return parts.Count > 0
                ? string.Join(" ", parts)
                : string.Empty;
        }
    }
}
