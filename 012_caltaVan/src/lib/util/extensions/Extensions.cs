using System;
using System.Globalization;
using Newtonsoft.Json;

namespace lib.util.extensions
{
    /// <summary>Extension forms of the Library conversions, and JSON for the settings kept in columns.</summary>
    public static class Extensions
    {
        public static bool IsEmpty(this string a_value)
        {
            return Library.isEmpty(a_value);
        }

        public static bool isEmpty(this string a_value)
        {
            return Library.isEmpty(a_value);
        }

        /// <summary>The value of the key, or the type's default when the key is missing.</summary>
        public static TValue TryGetValue<TKey, TValue>(this System.Collections.Generic.IDictionary<TKey, TValue> a_dict, TKey a_key)
        {
            return a_dict.TryGetValue(a_key, out var value) ? value : default;
        }

        public static int ToInt(this double a_value)
        {
            return (int)a_value;
        }

        /// <summary>The number in the text divided by the factor, in the format given; empty stays empty.</summary>
        public static string divideBy(this string a_value, decimal a_factor, string a_format)
        {
            return a_value.IsEmpty() ? a_value : (Library.toDecimal(a_value) / a_factor).ToString(a_format, CultureInfo.InvariantCulture);
        }

        /// <summary>Null, empty or unreadable text gives null (the default of T).</summary>
        public static T fromJson<T>(this string a_json, DefaultValueHandling a_default_value_handling)
        {
            if (a_json.IsEmpty()) return default;
            try
            {
                return JsonConvert.DeserializeObject<T>(a_json, new JsonSerializerSettings { DefaultValueHandling = a_default_value_handling });
            }
            catch (JsonException)
            {
                return default;
            }
        }

        public static string toJson(this object a_value, JsonSerializerSettings a_settings, bool a_indented, DateTimeZoneHandling a_date_time_zone_handling,
            DefaultValueHandling a_default_value_handling, NullValueHandling a_null_value_handling)
        {
            var settings = a_settings ?? new JsonSerializerSettings();
            settings.DateTimeZoneHandling = a_date_time_zone_handling;
            settings.DefaultValueHandling = a_default_value_handling;
            settings.NullValueHandling = a_null_value_handling;
            return JsonConvert.SerializeObject(a_value, a_indented ? Formatting.Indented : Formatting.None, settings);
        }
    }
}
