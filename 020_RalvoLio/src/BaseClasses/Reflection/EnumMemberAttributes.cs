using System;

namespace BaseClasses.Reflection
{
    /// <summary>
    /// The unit an enum member's quantity is entered in, as shown beside the entry field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UnitsAttribute : Attribute
    {
        public UnitsAttribute(string units)
        {
            Units = units;
        }

        public string Units { get; }
    }

    /// <summary>
    /// The tooltip shown for an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
            Tooltip = tooltip;
        }

        public string Tooltip { get; }
    }
}
