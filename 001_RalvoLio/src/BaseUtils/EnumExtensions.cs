using System;
using System.ComponentModel;
using System.Reflection;

namespace BaseUtils
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The member whose [Description] (or, lacking one, whose name) is the text, ignoring case;
        /// the enum's default value when none is.
        /// </summary>
        public static T GetEnumValueFromDescription<T>(string description) where T : struct, Enum
        {
            if (!string.IsNullOrEmpty(description))
            {
                foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    string text = field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? field.Name;
                    if (string.Equals(text, description, StringComparison.OrdinalIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }
            return default;
        }
    }
}
