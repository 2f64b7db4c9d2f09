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

        // The numeric and true/false reads take the cell's text; an empty or unreadable cell
        // gives 0 or false.

        public static double GetDouble(this object value)
        {
            return double.TryParse(value.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double result) ? result : 0d;
        }

        public static int GetInt(this object value)
        {
            return int.TryParse(value.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : 0;
        }

        public static long GetInt64(this object value)
        {
            return long.TryParse(value.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long result) ? result : 0L;
        }

        /// <summary>
        /// "true"/"false" in any case, or a number (non-zero is true).
        /// </summary>
        public static bool GetBool(this object value)
        {
            string text = value.GetString();
            if (bool.TryParse(text, out bool result))
            {
                return result;
            }
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) && number != 0d;
        }
    }
}
