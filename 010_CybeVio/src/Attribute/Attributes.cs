using System;
using System.Collections;
using System.Collections.Generic;

namespace CybeVio.Attribute
{
    /// <summary>
    /// The settable attributes of an indicator or chart object, in the order they were created.
    /// </summary>
    public class Attributes : IEnumerable<AttributeItem>
    {
        private readonly List<AttributeItem> _items = new List<AttributeItem>();

        public int Count => _items.Count;

        public AttributeItem this[int index] => _items[index];

        public void Add(AttributeItem item)
        {
            _items.Add(item);
        }

        public IEnumerator<AttributeItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    public abstract class AttributeItem
    {
        protected AttributeItem(Attributes owner, AttributeItem parent, string name, string id, int helpID)
        {
            Owner = owner;
            Parent = parent;
            Name = name;
            ID = id;
            HelpID = helpID;
            owner?.Add(this);
        }

        public Attributes Owner { get; }
        public AttributeItem Parent { get; }
        public string Name { get; }
        public string ID { get; }
        public int HelpID { get; }
    }

    /// <summary>
    /// A value with one setting for all securities, which a security may override through the
    /// indexer.
    /// </summary>
    public abstract class SecurityValueAttribute<T> : AttributeItem
    {
        private readonly Dictionary<int, T> _perSecurity = new Dictionary<int, T>();
        private T _value;

        protected SecurityValueAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, T defaultValue)
            : base(owner, parent, name, id, helpID)
        {
            DefaultValue = defaultValue;
            _value = Limit(defaultValue);
        }

        public T DefaultValue { get; }

        public T Value
        {
            get => _value;
            set => _value = Limit(value);
        }

        public T this[int securityIndex]
        {
            get => _perSecurity.TryGetValue(securityIndex, out var value) ? value : _value;
            set => _perSecurity[securityIndex] = Limit(value);
        }

        protected virtual T Limit(T value) => value;
    }

    public class IntegerAttribute : SecurityValueAttribute<int>
    {
        public IntegerAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, int defaultValue, int minValue, int maxValue)
            : base(owner, parent, name, id, helpID, defaultValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Value = defaultValue;
        }

        public int MinValue { get; }
        public int MaxValue { get; }

        protected override int Limit(int value) => MaxValue < MinValue ? value : Math.Clamp(value, MinValue, MaxValue);
    }

    public class FloatAttribute : SecurityValueAttribute<double>
    {
        public FloatAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, double defaultValue, double minValue, double maxValue)
            : base(owner, parent, name, id, helpID, defaultValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            Value = defaultValue;
        }

        public double MinValue { get; }
        public double MaxValue { get; }

        protected override double Limit(double value) => MaxValue < MinValue ? value : Math.Clamp(value, MinValue, MaxValue);
    }

    public class PickEnumAttribute<T> : SecurityValueAttribute<T> where T : struct, Enum
    {
        public PickEnumAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, T defaultValue)
            : base(owner, parent, name, id, helpID, defaultValue)
        {
        }

        public T[] Choices => Enum.GetValues<T>();
    }
}
