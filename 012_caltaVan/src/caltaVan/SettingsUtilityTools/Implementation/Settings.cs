using System;
using System.Globalization;
using System.Xml.Serialization;
using caltaVan.SettingsUtilityTools.Collection;

namespace caltaVan.SettingsUtilityTools.Implementation;

/// <summary>
/// The saved settings of one window: its kind, its preferences, its layout (place, size,
/// visibility) and its colors. A layout file holds a list of these, one per window, as XML.
/// </summary>
[Serializable]
public class Settings
{
    /// <summary>For the XML serializer.</summary>
    public Settings()
    {
    }

    public Settings(FormTypeEnum formType, bool isDefault)
    {
        FormType = formType.ToString();
        IsDefault = isDefault;
    }

    /// <summary>Name of the window kind (a <see cref="FormTypeEnum"/> name, or "MainForm").</summary>
    public string FormType { get; set; } = string.Empty;

    /// <summary>True for a window kind's default settings rather than a window's own.</summary>
    public bool IsDefault { get; set; }

    public bool ShowDrawingToolbar { get; set; }

    public CustomHashtable PreferencesSettings { get; set; } = new();

    public CustomHashtable LayoutSettings { get; set; } = new();

    public CustomHashtable ColorsSettings { get; set; } = new();

    /// <summary>
    /// Runs <paramref name="apply"/> with the stored preference when there is one of (or
    /// convertible to) <typeparamref name="T"/>; true when it ran.
    /// </summary>
    public bool HandlePreference<T>(string key, Action<T> apply)
    {
        if (!TryGetPreference(key, out T value)) return false;
        apply(value);
        return true;
    }

    public bool HandlePreference<TKey, T>(TKey key, Action<T> apply) where TKey : Enum =>
        HandlePreference(key.ToString(), apply);

    /// <summary>Stores the preference, replacing any earlier value.</summary>
    public void ApplyPreference(string key, object value) => PreferencesSettings.AddOrUpdate(key, value);

    public void ApplyPreference<TKey>(TKey key, object value) where TKey : Enum => ApplyPreference(key.ToString(), value);

    /// <summary>The stored preference, or <paramref name="defaultValue"/> when it is absent or of another type.</summary>
    public T GetPreference<T>(string key, T defaultValue) => TryGetPreference(key, out T value) ? value : defaultValue;

    private bool TryGetPreference<T>(string key, out T value)
    {
        value = default;
        if (!PreferencesSettings.ExistsKey(key)) return false;

        var stored = PreferencesSettings.Get(key);
        if (stored is T typed)
        {
            value = typed;
            return true;
        }

        if (stored == null) return false;

        try
        {
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            object converted = target.IsEnum
                ? (stored is string text ? Enum.Parse(target, text, true) : Enum.ToObject(target, stored))
                : Convert.ChangeType(stored, target, CultureInfo.InvariantCulture);
            value = (T)converted;
            return true;
        }
        catch (Exception exception) when (exception is InvalidCastException or FormatException or OverflowException or ArgumentException)
        {
            return false;
        }
    }
}
