using System.Windows;
using DevExpress.Xpf.Docking;

namespace caltaVan.UI.MainWindow;

public static class WorkspaceTitle
{
    public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.RegisterAttached(
        "DisplayName", typeof(string), typeof(WorkspaceTitle), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty IsCustomProperty = DependencyProperty.RegisterAttached(
        "IsCustom", typeof(bool), typeof(WorkspaceTitle), new PropertyMetadata(false));

    public static void SetDisplayName(FloatGroup group, string value)
    {
        // A null value is stored as an empty string, so readers never see null from a set.
        group.SetValue(DisplayNameProperty, value ?? string.Empty);
    }

    // Returns the stored name regardless of IsCustom; use GetEffectiveName for display purposes.
    public static string GetDisplayName(FloatGroup group)
    {
        // A null group gives an empty string instead of throwing.
        string? value = group != null ? (string?)group.GetValue(DisplayNameProperty) : null;
        return value ?? string.Empty;
    }

    public static void SetIsCustom(FloatGroup group, bool value)
    {
        group.SetValue(IsCustomProperty, value);
    }

    public static bool GetIsCustom(FloatGroup group)
    {
        return group != null && (bool)group.GetValue(IsCustomProperty);
    }

    public static string GetEffectiveName(FloatGroup group)
    {
        // A stored name only counts as the effective name while IsCustom is true.
        return GetIsCustom(group) ? GetDisplayName(group) : string.Empty;
    }

    public static void Copy(FloatGroup from, FloatGroup to)
    {
        SetIsCustom(to, GetIsCustom(from));
        SetDisplayName(to, GetDisplayName(from));
    }

    // Raised after a name has been applied to a group.
    public static event Action<FloatGroup>? Applied;

    /// <summary>
    /// Commits a typed name to a group and notifies listeners. An empty or blank name clears the custom title.
    /// </summary>
    public static void Apply(FloatGroup group, string? name)
    {
        // Surrounding whitespace is removed: "  Desk 1 " is stored as "Desk 1", and "   " clears
        // the custom title.
        string trimmed = name?.Trim() ?? string.Empty;
        if (trimmed.Length == 0)
        {
            SetIsCustom(group, false);
            SetDisplayName(group, string.Empty);
        }
        else
        {
            SetIsCustom(group, true);
            SetDisplayName(group, trimmed);
        }

        // Raised after both properties have been written, so listeners see the final state,
        // including after a clear.
        Applied?.Invoke(group);
    }
}
