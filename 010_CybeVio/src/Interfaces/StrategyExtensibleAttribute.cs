using System;

namespace CybeVio.Interfaces
{
    /// <summary>
    /// Kinds of chart extensions. A custom extension is an indicator, so asking for indicators (or
    /// for indicators or strategies) finds it.
    /// </summary>
    [Flags]
    public enum ExtensibleType
    {
        Indicator = 1,
        IndicatorOrStrategy = Indicator | 2,
        Custom = Indicator | 4
    }

    /// <summary>
    /// Marks an indicator class with its id, names, menu category and whether a chart holds at
    /// most one of it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class StrategyExtensibleAttribute : System.Attribute
    {
        public StrategyExtensibleAttribute(ExtensibleType type, string objectID, string name, string friendlyName, string category, bool singleInstance)
        {
            Type = type;
            ObjectID = objectID;
            Name = name;
            FriendlyName = friendlyName;
            Category = category;
            SingleInstance = singleInstance;
        }

        public ExtensibleType Type { get; }
        public string ObjectID { get; }
        public string Name { get; }
        public string FriendlyName { get; }
        public string Category { get; }
        public bool SingleInstance { get; }
    }
}
