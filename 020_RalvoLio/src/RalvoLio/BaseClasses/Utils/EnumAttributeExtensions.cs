using System;
using System.Reflection;
using BaseClasses.Reflection;

namespace RalvoLio.BaseClasses.Utils
{
    public static class EnumAttributeExtensions
    {
        /// <summary>
        /// The member's [Units] text, or null when it has none.
        /// </summary>
        public static string GetEnumUnits(this Enum value) => GetField(value)?.GetCustomAttribute<UnitsAttribute>()?.Units;

        /// <summary>
        /// The member's [Tooltip] text, or null when it has none.
        /// </summary>
        public static string GetEnumTooltip(this Enum value) => GetField(value)?.GetCustomAttribute<TooltipAttribute>()?.Tooltip;

        private static FieldInfo GetField(Enum value) => value == null ? null : value.GetType().GetField(value.ToString());
    }
}
