using System;
using System.Globalization;
using System.Text.Json;

namespace BaseUtils.RestHelpers
{
    public static class RestRowExtensions
    {
        /// <summary>
        /// A cell of a row a REST service returned, as text: empty for a missing cell, a JSON
        /// string's value without quotes, anything else in the invariant culture.
        /// </summary>
        public static string GetString(this object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case string text:
                    return text;
                case JsonElement element:
                    return element.ValueKind switch
                    {
                        JsonValueKind.String => element.GetString(),
                        JsonValueKind.Null or JsonValueKind.Undefined => string.Empty,
                        _ => element.GetRawText(),
                    };
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            }
        }
    }
}
