using System;

namespace CybeVio.Interfaces
{
    public enum ExtensibleType
    {
        Custom,
        Indicator,
        IndicatorOrStrategy
    }

    /// <summary>
    /// Marks an indicator class with its id, names and menu category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class StrategyExtensibleAttribute : System.Attribute
    {
        public StrategyExtensibleAttribute(ExtensibleType type, string objectID, string name, string friendlyName, string category, bool hidden)
        {
            Type = type;
            ObjectID = objectID;
            Name = name;
            FriendlyName = friendlyName;
            Category = category;
            Hidden = hidden;
        }

        public ExtensibleType Type { get; }
        public string ObjectID { get; }
        public string Name { get; }
        public string FriendlyName { get; }
        public string Category { get; }
        public bool Hidden { get; }
    }
}
