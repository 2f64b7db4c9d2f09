using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace BaseUtils
{
    /// <summary>
    /// One enum member as a list entry: its value and the name shown for it.
    /// </summary>
    public class EnumData
    {
        public EnumData(Enum value, string name)
        {
            Value = value;
            Name = name;
        }

        public Enum Value { get; }
        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class EnumUtils
    {
        /// <summary>
        /// Every member of the enum in declaration order, named by its [Description] when it has
        /// one, for combo boxes and value lists.
        /// </summary>
        public static List<EnumData> GetDataSource<T>() where T : struct, Enum
        {
            List<EnumData> items = new List<EnumData>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string name = field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? field.Name;
                items.Add(new EnumData((Enum)field.GetValue(null), name));
            }
            return items;
        }

        /// <summary>
        /// The member the text names (case ignored); empty or unknown text gives the enum's default.
        /// </summary>
        public static T ParseEnum<T>(this string value) where T : struct, Enum
        {
            return Enum.TryParse(value, true, out T result) ? result : default;
        }

        /// <summary>
        /// The members the names stand for (case ignored), in order; names of no member are skipped.
        /// </summary>
        public static IReadOnlyCollection<T> AsEnumValues<T>(this IEnumerable<string> names) where T : struct, Enum
        {
            List<T> values = new List<T>();
            if (names != null)
            {
                foreach (string name in names)
                {
                    if (Enum.TryParse(name, true, out T value))
                    {
                        values.Add(value);
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// The text of the member's [Description], or its name when it has none; a value that
        /// names no member gives its number.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>
        /// The member's attribute of type T, or null when it has none (or the value names no member).
        /// </summary>
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            FieldInfo field = value?.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<T>();
        }

        /// <summary>
        /// True when the member carries an attribute of type T.
        /// </summary>
        public static bool DoesAttributeExist<T>(this Enum value) where T : Attribute
        {
            return value.GetAttribute<T>() != null;
        }

        /// <summary>
        /// The member's name (its number when it names none).
        /// </summary>
        public static string AsString(this Enum value)
        {
            return value.ToString();
        }
    }
}
