using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace caltaVan.SettingsUtilityTools.Collection;

/// <summary>
/// String-keyed table of untyped values that keeps the order keys were added in. In a layout file
/// each entry is written with its key and value type, so values of any XML-serializable type and
/// nested tables read back as they were.
/// </summary>
[Serializable]
public class CustomHashtable : ICustomHashtable, IXmlSerializable
{
    private const string EntryElement = "Entry";
    private const string KeyAttribute = "Key";
    private const string TypeAttribute = "Type";

    private readonly Dictionary<string, object> _values = new(StringComparer.Ordinal);
    private readonly List<string> _keys = new();

    /// <summary>The keys in the order they were added.</summary>
    public IReadOnlyList<string> Keys => _keys;

    public int Count => _keys.Count;

    public void Clear()
    {
        _values.Clear();
        _keys.Clear();
    }

    /// <summary>Adds the key; a key already present keeps its value.</summary>
    public void Add(string key, object value)
    {
        ArgumentNullException.ThrowIfNull(key);
        if (_values.TryAdd(key, value)) _keys.Add(key);
    }

    public void Remove(string key)
    {
        if (key != null && _values.Remove(key)) _keys.Remove(key);
    }

    /// <summary>Replaces the value of a key that is present; does nothing otherwise.</summary>
    public void Update(string key, object value)
    {
        if (key != null && _values.ContainsKey(key)) _values[key] = value;
    }

    public void AddOrUpdate(string key, object value)
    {
        ArgumentNullException.ThrowIfNull(key);
        if (_values.ContainsKey(key)) _values[key] = value;
        else Add(key, value);
    }

    /// <summary>Stores the value under the enum member's name, as <see cref="Implementation.Settings.HandlePreference{TKey, T}"/> reads it.</summary>
    public void AddOrUpdate<TKey>(TKey key, object value) where TKey : Enum => AddOrUpdate(key.ToString(), value);

    /// <summary>The value of the key; null when the key is absent.</summary>
    public object Get(string key) => key != null && _values.TryGetValue(key, out var value) ? value : null;

    public bool ExistsKey(string key) => key != null && _values.ContainsKey(key);

    public XmlSchema GetSchema() => null;

    public void ReadXml(XmlReader reader)
    {
        Clear();
        if (reader.IsEmptyElement)
        {
            reader.Read();
            return;
        }

        reader.ReadStartElement();
        reader.MoveToContent();
        while (reader.NodeType == XmlNodeType.Element)
        {
            if (reader.LocalName != EntryElement)
            {
                reader.Skip();
                reader.MoveToContent();
                continue;
            }

            var key = reader.GetAttribute(KeyAttribute);
            var typeName = reader.GetAttribute(TypeAttribute);
            object value = null;

            if (reader.IsEmptyElement)
            {
                reader.Read();
            }
            else
            {
                reader.ReadStartElement();
                reader.MoveToContent();
                var type = ResolveType(typeName);
                if (type != null && reader.NodeType == XmlNodeType.Element)
                {
                    value = Serializer(type).Deserialize(reader);
                    reader.MoveToContent();
                }

                // Anything not read (an unknown type) is passed over up to the entry's end.
                while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
                {
                    reader.Skip();
                    reader.MoveToContent();
                }
                reader.ReadEndElement();
            }

            if (key != null) AddOrUpdate(key, value);
            reader.MoveToContent();
        }

        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        foreach (var key in _keys)
        {
            var value = _values[key];
            writer.WriteStartElement(EntryElement);
            writer.WriteAttributeString(KeyAttribute, key);
            if (value != null)
            {
                var type = value.GetType();
                writer.WriteAttributeString(TypeAttribute, $"{type.FullName}, {type.Assembly.GetName().Name}");
                Serializer(type).Serialize(writer, value);
            }
            writer.WriteEndElement();
        }
    }

    private static readonly Dictionary<Type, XmlSerializer> Serializers = new();

    private static XmlSerializer Serializer(Type type)
    {
        lock (Serializers)
        {
            if (!Serializers.TryGetValue(type, out var serializer))
            {
                serializer = new XmlSerializer(type);
                Serializers[type] = serializer;
            }
            return serializer;
        }
    }

    private static Type ResolveType(string typeName)
    {
        if (string.IsNullOrEmpty(typeName)) return null;

        var type = Type.GetType(typeName, throwOnError: false);
        if (type != null) return type;

        // The assembly may be loaded under another version or name; look the type up by its full name.
        var fullName = typeName.Split(',')[0].Trim();
        return AppDomain.CurrentDomain.GetAssemblies()
            .Select(assembly => assembly.GetType(fullName, throwOnError: false))
            .FirstOrDefault(found => found != null);
    }
}
