/*
 * Each getter looks the name up in appSettings on every call and parses numbers with the invariant
 * culture, so results do not depend on the machine's locale.
 */
using System;
using System.Configuration;
using System.Globalization;

namespace BaseUtils
{
    /// <summary>
    /// Typed reads of the program's appSettings; a missing or unreadable value gives the default.
    /// </summary>
    public static class ConfigUtils
    {
        public static string GetConfigString(string name, string defaultValue = "")
        {
            string value = ConfigurationManager.AppSettings[name];
            // Only a missing setting gives the default; a setting that is present but empty
            // returns the empty string.
            return value ?? defaultValue;
        }

        public static int GetConfigInteger(string name, int defaultValue = 0)
        {
            // Allows a sign and surrounding spaces; a value outside the int range gives the
            // default, and the same holds for long below.
            return int.TryParse(ConfigurationManager.AppSettings[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
        }

        public static long GetConfigLong(string name, long defaultValue = 0)
        {
            return long.TryParse(ConfigurationManager.AppSettings[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : defaultValue;
        }

        public static bool GetConfigBoolean(string name, bool defaultValue = false)
        {
            // Accepts true or false in any case, with spaces around; 1, 0, yes and no give the
            // default.
            return bool.TryParse(ConfigurationManager.AppSettings[name], out bool value) ? value : defaultValue;
        }
    }
}
