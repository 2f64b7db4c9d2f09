using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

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

        /// <summary>
        /// Writes each attribute's value to the node as an ATTR child (ATTRID, NAME, VALUE); the
        /// IDs are GUIDs, which cannot stand as XML attribute names.
        /// </summary>
        public void SaveAttributes(BaseClasses.XmlPersistNode node)
        {
            foreach (var item in _items)
            {
                string text = item.SaveValue();
                if (string.IsNullOrEmpty(item.ID) || text == null)
                    continue;

                var attr = node.AddNode("ATTR");
                attr["ATTRID"] = item.ID;
                attr["NAME"] = item.Name;
                attr["VALUE"] = text;
            }
        }

        /// <summary>
        /// Takes each attribute's value from the node's ATTR child with its ID; attributes the node
        /// lacks, or whose text is refused, keep their value.
        /// </summary>
        public void ReadAttributes(BaseClasses.XmlPersistNode node)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int n = 0; n < node.NodeCount; n++)
            {
                var child = node[n];
                if (child.Name == "ATTR" && child["ATTRID"] != null)
                    values[child["ATTRID"]] = child["VALUE"] ?? string.Empty;
            }

            foreach (var item in _items)
            {
                if (!string.IsNullOrEmpty(item.ID) && values.TryGetValue(item.ID, out var text))
                    item.LoadValue(text);
            }
        }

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

        public event EventHandler Changed;

        /// <summary>
        /// The value for the given security as the attribute editor shows it.
        /// </summary>
        public abstract string ValueAsString(int securityIndex);

        /// <summary>
        /// Sets the value for the given security from editor text; false when the text is refused.
        /// </summary>
        public abstract bool ValueAsString(int securityIndex, string value);

        /// <summary>
        /// The value as it is saved; null for an attribute without a value.
        /// </summary>
        internal virtual string SaveValue() => null;

        /// <summary>
        /// Sets the value from saved text; false when the text is refused.
        /// </summary>
        internal virtual bool LoadValue(string text) => false;

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A heading that groups the attributes below it; it holds no value.
    /// </summary>
    public class GroupingAttribute : AttributeItem
    {
        public GroupingAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID)
            : base(owner, parent, name, id, helpID)
        {
        }

        public override string ValueAsString(int securityIndex) => string.Empty;

        public override bool ValueAsString(int securityIndex, string value) => false;
    }

    /// <summary>
    /// A value with one setting for all securities, which a security may override through the
    /// indexer; security 0, the chart's main security, has the setting itself (what is saved and
    /// what the chart reads).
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
            set
            {
                T limited = Limit(value);
                if (EqualityComparer<T>.Default.Equals(_value, limited))
                    return;
                _value = limited;
                OnChanged();
            }
        }

        public T this[int securityIndex]
        {
            get => _perSecurity.TryGetValue(securityIndex, out var value) ? value : _value;
            set
            {
                if (securityIndex == 0)
                {
                    Value = value;
                    return;
                }

                T limited = Limit(value);
                if (_perSecurity.TryGetValue(securityIndex, out var old) && EqualityComparer<T>.Default.Equals(old, limited))
                    return;
                _perSecurity[securityIndex] = limited;
                OnChanged();
            }
        }

        protected virtual T Limit(T value) => value;

        public override string ValueAsString(int securityIndex) => Format(this[securityIndex]);

        internal override string SaveValue() => Format(Value);

        internal override bool LoadValue(string text)
        {
            if (!TryParse(text, out T parsed))
                return false;
            Value = parsed;
            return true;
        }

        public override bool ValueAsString(int securityIndex, string value)
        {
            if (!TryParse(value, out T parsed))
                return false;
            this[securityIndex] = parsed;
            return true;
        }

        protected virtual string Format(T value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        protected abstract bool TryParse(string text, out T value);
    }

    /// <summary>
    /// A yes/no value, written as 1 or 0.
    /// </summary>
    public class BoolAttribute : SecurityValueAttribute<bool>
    {
        public BoolAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, bool defaultValue)
            : base(owner, parent, name, id, helpID, defaultValue)
        {
        }

        protected override string Format(bool value) => value ? "1" : "0";

        protected override bool TryParse(string text, out bool value)
        {
            value = text == "1";
            return text == "1" || text == "0";
        }
    }

    /// <summary>
    /// A colour held as its ARGB value.
    /// </summary>
    public class ColorAttribute : SecurityValueAttribute<uint>
    {
        public ColorAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, uint defaultValue)
            : base(owner, parent, name, id, helpID, defaultValue)
        {
        }

        protected override bool TryParse(string text, out uint value) => uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    public class FontFamilyAttribute : SecurityValueAttribute<string>
    {
        public FontFamilyAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, string defaultValue)
            : base(owner, parent, name, id, helpID, defaultValue)
        {
        }

        protected override bool TryParse(string text, out string value)
        {
            value = text;
            return !string.IsNullOrWhiteSpace(text);
        }
    }

    /// <summary>
    /// A free text (empty allowed), as a text note's text.
    /// </summary>
    public class TextAttribute : SecurityValueAttribute<string>
    {
        public TextAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, string defaultValue)
            : base(owner, parent, name, id, helpID, defaultValue)
        {
        }

        protected override bool TryParse(string text, out string value)
        {
            value = text;
            return text != null;
        }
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

        protected override bool TryParse(string text, out int value) => int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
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

        protected override bool TryParse(string text, out double value) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    public class PickEnumAttribute<T> : SecurityValueAttribute<T> where T : struct, Enum
    {
        public PickEnumAttribute(Attributes owner, AttributeItem parent, string name, string id, int helpID, T defaultValue)
            : base(owner, parent, name, id, helpID, defaultValue)
        {
        }

        public T[] Choices => Enum.GetValues<T>();

        protected override bool TryParse(string text, out T value) => Enum.TryParse(text, true, out value) && Enum.IsDefined(value);
    }
}
