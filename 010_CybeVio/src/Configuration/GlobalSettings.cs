/*
 * Process-wide table of settings keyed by GlobalParameter, read through typed getters that fall
 * back to a default when the key is absent.
 */
using System;
using System.Collections.Generic;

namespace CybeVio.Configuration
{
    public static class GlobalSettings
    {
        public static T Get<T>(GlobalParameter parameter, T defaultValue)
        {
            // The cast unboxes, so the stored object's type must match T exactly or the call
            // throws.
            return Settings.TryGetValue(parameter, out var value) ? (T)value : defaultValue;
        }

        /// <summary>
        /// The factory runs only when the key is missing.
        /// </summary>
        public static T Get<T>(GlobalParameter parameter, Func<T> defaultValue)
        {
            return Settings.TryGetValue(parameter, out var value) ? (T)value : defaultValue();
        }

        public static T Get<T>(GlobalParameter parameter)
        {
            return Settings.TryGetValue(parameter, out var value) ? (T)value : default(T);
        }

        public static IDictionary<GlobalParameter, object> Settings = new Dictionary<GlobalParameter, object>();
    }
}
