/*
 * Keeps a tree of settings nodes, each with its own lock, an optional value of its own, and child
 * nodes keyed by ordinal string. Dynamic member reads return either the existing child or a
 * detached node that is not stored. Any write goes through Resolve, which attaches that detached
 * node to its parent or forwards the write to the node already registered under the same key.
 * Every value write or removal raises a change on the node that changed and then on each of its
 * ancestors. ToJsonToken writes the tree in one JSON shape, and MergeJson reads that shape back,
 * merging column arrays entry by entry through their "Binding" values.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace caltaVan.Core.Settings;

/// <summary>
/// A component's settings node: a key, an optional value, and named child nodes.
/// </summary>
/// <remarks>
/// Children are keyed by ordinal string. Dynamic reads of missing keys return detached
/// <see cref="ComponentSettings"/> nodes that attach to their parent on first write.
/// Persistence is explicit via <see cref="ComponentSettings.ToJson"/>.
/// </remarks>
public sealed class ComponentSettings : DynamicObject, IComponentSettings
{
    /// <summary>
    /// Guards only this node's children, watchers and value fields; other nodes are reached through
    /// their own locks.
    /// </summary>
    private readonly object _gate = new();
    /// <summary>
    /// Ordinal keys, so "Width" and "width" are two different children.
    /// </summary>
    private readonly Dictionary<string, ComponentSettings> _children = new(StringComparer.Ordinal);
    /// <summary>
    /// A callback registered twice is stored twice, and each Unwatch removes one copy.
    /// </summary>
    private readonly List<Action<SettingsChange>> _watchers = new();

    private object? _value;
    /// <summary>
    /// Tells a stored null apart from no value: after Set(key, null), HasValue is true and ToJson
    /// writes null.
    /// </summary>
    private bool _hasOwnValue;
    /// <summary>
    /// False only for nodes made by PeekOrGhost, which are not in the parent's dictionary until
    /// their first write.
    /// </summary>
    private bool _attached;

    internal ComponentSettings(string key, ComponentSettings? parent, bool attached)
    {
        Key = key ?? throw new ArgumentNullException(nameof(key));
        Parent = parent;
        _attached = attached;
    }

    public IComponentSettings? Parent { get; private set; }

    public string Key { get; }

    /// <summary>
    /// Returns a copied list, so callers can enumerate it while other threads add or remove
    /// children.
    /// </summary>
    public IReadOnlyList<IComponentSettings> Children
    {
        get
        {
            lock (_gate)
            {
                return _children.Values.Cast<IComponentSettings>().ToList();
            }
        }
    }

    /// <summary>
    /// Plain reads never create children. A missing child, or one with no value of its own, yields
    /// defaultValue. For example, ValueOf("Width", 100) returns 100 when "abc" is stored, because
    /// the conversion fails and the generic ConvertTo falls back.
    /// </summary>
    public T ValueOf<T>(string key, T defaultValue = default!)
    {
        ArgumentException.ThrowIfNullOrEmpty(key);

        // Asking for a settings type returns the child node itself, creating and attaching it if
        // needed.
        if (IsSettingsType(typeof(T)))
        {
            return (T)(object)Child(key);
        }

        ComponentSettings? child;

        lock (_gate)
        {
            _children.TryGetValue(key, out child);
        }

        if (child is null || !child._hasOwnValue)
        {
            return defaultValue;
        }

        return ConvertTo(child._value, defaultValue);
    }

    /// <summary>
    /// Enum keys use the member name, so an enum member Width and the string "Width" address the
    /// same child.
    /// </summary>
    public T ValueOf<T, TKey>(TKey key, T defaultValue = default!) where TKey : Enum =>
        ValueOf(key.ToString(), defaultValue);

    /// <summary>
    /// Creates the child if it is missing, then stores the value and raises change notifications.
    /// </summary>
    public void Set<T>(string key, T value)
    {
        ArgumentException.ThrowIfNullOrEmpty(key);

        ((ComponentSettings)Child(key)).SetOwnValue(value);
    }

    public void Set<T, TKey>(TKey key, T value) where TKey : Enum => Set(key.ToString(), value);

    /// <summary>
    /// Checks under the lock, then calls Resolve outside it, then checks again before creating the
    /// child. A detached node hands the request to its resolved owner, so the new child always
    /// lands in the attached tree.
    /// </summary>
    public IComponentSettings Child(string key)
    {
        ArgumentException.ThrowIfNullOrEmpty(key);

        lock (_gate)
        {
            if (_children.TryGetValue(key, out ComponentSettings? existing))
            {
                return existing;
            }
        }

        ComponentSettings owner = Resolve();

        if (!ReferenceEquals(owner, this))
        {
            return owner.Child(key);
        }

        lock (_gate)
        {
            // Another thread may have added this key between the two locked sections; returning
            // that node keeps a single child per key.
            if (_children.TryGetValue(key, out ComponentSettings? raced))
            {
                return raced;
            }

            var child = new ComponentSettings(key, this, attached: true);
            _children[key] = child;

            return child;
        }
    }

    public IComponentSettings Child<TKey>(TKey key) where TKey : Enum => Child(key.ToString());

    /// <summary>
    /// Looks up the key without creating a child and without resolving detached nodes.
    /// </summary>
    public IComponentSettings? Find(string key)
    {
        ArgumentException.ThrowIfNullOrEmpty(key);

        lock (_gate)
        {
            return _children.GetValueOrDefault(key);
        }
    }

    public bool HasValue(string key) => Find(key) is ComponentSettings { _hasOwnValue: true };

    /// <summary>
    /// The removed child's value is reported as the old value with a new value of null. Watchers on
    /// this node and its ancestors see the change, but watchers on the removed child do not.
    /// </summary>
    public void Remove(string key)
    {
        ArgumentException.ThrowIfNullOrEmpty(key);

        ComponentSettings child;

        lock (_gate)
        {
            if (!_children.Remove(key, out child!))
            {
                return;
            }
        }

        Notify(key, child._value, null);
    }

    /// <summary>
    /// Because Notify walks up the ancestors, the callback also receives changes made anywhere
    /// below this node.
    /// </summary>
    public IDisposable Watch(Action<SettingsChange> onChanged)
    {
        ArgumentNullException.ThrowIfNull(onChanged);

        lock (_gate)
        {
            _watchers.Add(onChanged);
        }

        return new Watcher(this, onChanged);
    }

    public string ToJson() => ToJsonToken().ToString(Formatting.None);

    /// <summary>
    /// Always succeeds, so a chained dynamic read such as s.Grid.Columns on missing keys returns
    /// detached nodes instead of throwing, and adds nothing to the tree.
    /// </summary>
    public override bool TryGetMember(GetMemberBinder binder, out object? result)
    {
        result = PeekOrGhost(binder.Name);
        return true;
    }

    /// <summary>
    /// Writing s.Width = 5 stores 5 as the value of child "Width", creating it if needed.
    /// </summary>
    public override bool TrySetMember(SetMemberBinder binder, object? value)
    {
        ((ComponentSettings)Child(binder.Name)).SetOwnValue(value);
        return true;
    }

    /// <summary>
    /// Casting to a type the node already is returns the node. With no value stored, value types
    /// get their default (0 for int) and other types get null.
    /// </summary>
    public override bool TryConvert(ConvertBinder binder, out object? result)
    {
        if (binder.Type.IsInstanceOfType(this))
        {
            result = this;
            return true;
        }

        if (!_hasOwnValue)
        {
            result = binder.Type.IsValueType && Nullable.GetUnderlyingType(binder.Type) is null
                ? Activator.CreateInstance(binder.Type)
                : null;
            return true;
        }

        result = ConvertTo(_value, binder.Type);
        return true;
    }

    /// <summary>
    /// Writes to a detached node go to the attached node found by Resolve. The change is reported
    /// under this node's Key.
    /// </summary>
    internal void SetOwnValue(object? value)
    {
        ComponentSettings target = Resolve();

        if (!ReferenceEquals(target, this))
        {
            target.SetOwnValue(value);
            return;
        }

        object? oldValue;

        lock (_gate)
        {
            oldValue = _value;
            _value = value;
            _hasOwnValue = true;
        }

        Notify(Key, oldValue, value);
    }

    /// <summary>
    /// A leaf with a value becomes a bare token, and a node with neither value nor children becomes
    /// {}. Otherwise the value sits under "$" next to the children, so a node with value 3 and a
    /// child A holding true gives {"$":3,"A":true}.
    /// </summary>
    internal JToken ToJsonToken()
    {
        lock (_gate)
        {
            if (_children.Count == 0)
            {
                return _hasOwnValue ? ToToken(_value) : new JObject();
            }

            var json = new JObject();

            if (_hasOwnValue)
            {
                json["$"] = ToToken(_value);
            }

            foreach ((string key, ComponentSettings child) in _children)
            {
                json[key] = child.ToJsonToken();
            }

            return json;
        }
    }

    /// <summary>
    /// Adds or overwrites children but never removes existing ones, and each value it sets raises a
    /// notification.
    /// </summary>
    internal void MergeJson(JToken token)
    {
        // Scalar root: replaces this node's own value.
        if (token is JValue scalar)
        {
            SetOwnValue(NormalizeLeaf(scalar.Value));
            return;
        }

        // A root array or any other non-object token is ignored.
        if (token is not JObject jsonObject)
        {
            return;
        }

        foreach (JProperty property in jsonObject.Properties())
        {
            // "$" holds the node's own value alongside named children.
            if (property.Name == "$")
            {
                SetOwnValue(NormalizeLeaf(property.Value is JValue v ? v.Value : property.Value));
                continue;
            }

            if (property.Value is JArray array)
            {
                // A column list merges entry by entry, keyed by each entry's "Binding".
                if (LooksLikeColumnArray(array))
                {
                    MergeColumnArray(Child(property.Name), array);
                    continue;
                }

                // Ordered leaf list (e.g. SortedColumns): replace as a whole.
                ((ComponentSettings)Child(property.Name)).SetOwnValue(array.ToObject<object?>());
                continue;
            }

            ((ComponentSettings)Child(property.Name)).MergeJson(property.Value);
        }
    }

    /// <summary>
    /// Drops all children and the node's own value without raising any notification.
    /// </summary>
    internal void ClearChildren()
    {
        lock (_gate)
        {
            _children.Clear();
            _hasOwnValue = false;
            _value = null;
        }
    }

    /// <summary>
    /// The detached node is not stored, so two reads of the same missing key return two different
    /// objects.
    /// </summary>
    private ComponentSettings PeekOrGhost(string key)
    {
        lock (_gate)
        {
            if (_children.TryGetValue(key, out ComponentSettings? child))
            {
                return child;
            }
        }

        // Detached node — attaches to this parent on first write.
        return new ComponentSettings(key, this, attached: false);
    }

    private void Materialize()
    {
        if (_attached)
        {
            return;
        }

        if (Parent is ComponentSettings parent)
        {
            parent.AttachChild(this);
        }
    }

    /// <summary>
    /// Attaches under the parent's resolved owner, so a chain of detached nodes attaches from the
    /// top down. A key that is already taken leaves the child detached.
    /// </summary>
    private void AttachChild(ComponentSettings child)
    {
        ComponentSettings owner = Resolve();

        lock (owner._gate)
        {
            // A node already attached under that key is kept, including one created by a
            // concurrent Child call; the detached node then forwards its writes to it.
            if (!owner._children.ContainsKey(child.Key))
            {
                owner._children[child.Key] = child;
                child.Parent = owner;
                child._attached = true;
            }
        }
    }

    /// <summary>
    /// Suppose two ghosts for "Width" come from two reads. The first write attaches the first
    /// ghost. The second ghost's Materialize finds the key taken, so Resolve returns the first node
    /// instead.
    /// </summary>
    private ComponentSettings Resolve()
    {
        Materialize();

        // A root, which has no parent, always resolves to itself.
        if (_attached || Parent is not ComponentSettings parent)
        {
            return this;
        }

        ComponentSettings owner = parent.Resolve();

        lock (owner._gate)
        {
            return owner._children.TryGetValue(Key, out ComponentSettings? node) ? node : this;
        }
    }

    /// <summary>
    /// The same change object is raised on this node first and then on each ancestor up to the
    /// root.
    /// </summary>
    private void Notify(string key, object? oldValue, object? newValue)
    {
        SettingsChange change = new(this, key, oldValue, newValue);

        Raise(change);

        for (ComponentSettings? ancestor = Parent as ComponentSettings;
             ancestor is not null;
             ancestor = ancestor.Parent as ComponentSettings)
        {
            ancestor.Raise(change);
        }
    }

    /// <summary>
    /// Callbacks run on a copy of the watcher list taken under the lock. A callback can therefore
    /// Watch or dispose without changing the list being enumerated.
    /// </summary>
    private void Raise(SettingsChange change)
    {
        Action<SettingsChange>[] snapshot;

        lock (_gate)
        {
            snapshot = _watchers.ToArray();
        }

        foreach (Action<SettingsChange> callback in snapshot)
        {
            callback(change);
        }
    }

    private void Unwatch(Action<SettingsChange> onChanged)
    {
        lock (_gate)
        {
            _watchers.Remove(onChanged);
        }
    }

    private static bool IsSettingsType(Type type) =>
        type == typeof(IComponentSettings)
        || type == typeof(ComponentSettings)
        || typeof(IComponentSettings).IsAssignableFrom(type);

    /// <summary>
    /// Only the first element is checked for a "Binding" property.
    /// </summary>
    private static bool LooksLikeColumnArray(JArray array) =>
        array.Count > 0 && array[0] is JObject head && head["Binding"] is not null;

    /// <summary>
    /// Each object entry becomes a child named by its Binding, with its other properties set as
    /// grandchildren. For example, [{"Binding":"Price","Width":80}] sets Price.Width to 80. Entries
    /// with no Binding, and properties whose value is null, are skipped, so nothing already stored
    /// is overwritten with null.
    /// </summary>
    private static void MergeColumnArray(IComponentSettings columnsNode, JArray array)
    {
        foreach (JToken item in array)
        {
            if (item is not JObject entry)
            {
                continue;
            }

            string? binding = entry["Binding"]?.ToString();

            if (string.IsNullOrEmpty(binding))
            {
                continue;
            }

            var entryNode = (ComponentSettings)columnsNode.Child(binding);

            foreach (JProperty entryProp in entry.Properties())
            {
                if (entryProp.Name == "Binding" || entryProp.Value.Type == JTokenType.Null)
                {
                    continue;
                }

                ((ComponentSettings)entryNode.Child(entryProp.Name)).SetOwnValue(NormalizeLeaf(
                    entryProp.Value is JValue scalarValue ? scalarValue.Value : entryProp.Value));
            }
        }
    }

    /// <summary>
    /// Json.NET reads integers as long; values in int range become int, so 80 is stored as an int
    /// while 5000000000 stays a long.
    /// </summary>
    private static object? NormalizeLeaf(object? value) => value switch
    {
        JValue j => NormalizeLeaf(j.Value),
        long l when l is >= int.MinValue and <= int.MaxValue => (int)l,
        _ => value
    };

    private static JToken ToToken(object? value) =>
        value is null ? JValue.CreateNull() : JToken.FromObject(value);

    /// <summary>
    /// For a non-nullable value type T, the value is converted to T? instead. A failed conversion
    /// then gives null, the is-T test fails, and defaultValue is returned rather than default(T).
    /// </summary>
    private static T ConvertTo<T>(object? value, T defaultValue) =>
        ConvertTo(value, typeof(T).IsValueType && Nullable.GetUnderlyingType(typeof(T)) is null
            ? typeof(Nullable<>).MakeGenericType(typeof(T))
            : typeof(T)) is T typed ? typed : defaultValue;

    private static object? ConvertTo(object? value, Type targetType)
    {
        if (value is null)
        {
            return targetType.IsValueType && Nullable.GetUnderlyingType(targetType) is null
                ? Activator.CreateInstance(targetType)
                : null;
        }

        Type nonNullableType = Nullable.GetUnderlyingType(targetType) ?? targetType;

        // A value that is already the target type, or its underlying type, is returned unchanged.
        if (nonNullableType.IsInstanceOfType(value))
        {
            return value;
        }

        try
        {
            if (value is JToken token)
            {
                return token.ToObject(nonNullableType);
            }

            if (nonNullableType.IsEnum)
            {
                // Enum names are parsed case-insensitively, and numeric values are mapped with
                // Enum.ToObject.
                return value is string s ? Enum.Parse(nonNullableType, s, true) : Enum.ToObject(nonNullableType, value);
            }

            // Uses the invariant culture, so "1.5" converts the same way under every locale.
            return Convert.ChangeType(value, nonNullableType, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            // A stale leaf (type no longer matches) falls back to the default rather than throwing.
            return targetType.IsValueType && Nullable.GetUnderlyingType(targetType) is null
                ? Activator.CreateInstance(targetType)
                : null;
        }
    }

    /// <summary>
    /// Dispose clears both references first, so a second Dispose unregisters nothing.
    /// </summary>
    private sealed class Watcher : IDisposable
    {
        private ComponentSettings? _owner;
        private Action<SettingsChange>? _callback;

        public Watcher(ComponentSettings owner, Action<SettingsChange> callback)
        {
            _owner = owner;
            _callback = callback;
        }

        public void Dispose()
        {
            ComponentSettings? owner = _owner;
            Action<SettingsChange>? callback = _callback;

            _owner = null;
            _callback = null;

            if (owner is not null && callback is not null)
            {
                owner.Unwatch(callback);
            }
        }
    }
}
