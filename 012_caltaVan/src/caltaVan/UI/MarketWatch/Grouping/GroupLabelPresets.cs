/*
 * Holds the fixed catalog of group-label presets and looks them up by id. Custom is declared
 * before All because static initializers run in textual order, so the list can include the
 * sentinel as its last entry. Because Custom is in the list, a lookup for "custom" returns it, and
 * its IsCustom flag tells brush builders and the editor to use manually chosen colors. Find
 * returns null for blank or unknown ids. Resolve turns that null into Custom for callers that need
 * a preset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace caltaVan.UI.MarketWatch.Grouping;

/// <summary>
/// Catalog of built-in group-label background presets.
/// </summary>
public static class GroupLabelPresets
{
    /// <summary>
    /// Matches the Id of the Custom preset below.
    /// </summary>
    public const string CustomId = "custom";

    /// <summary>
    /// Sentinel entry for manual color editing.
    /// </summary>
    public static GroupLabelPreset Custom { get; } = new()
    {
        Id = "custom",
        Name = "Custom",
        Kind = GroupLabelStyleKind.Solid,
        Primary = Color.FromRgb(45, 45, 48),
        Secondary = Color.FromRgb(45, 45, 48),
        Foreground = Colors.White,
        IsCustom = true
    };

    /// <summary>
    /// Built-in presets shown in the group row editor.
    /// </summary>
    public static IReadOnlyList<GroupLabelPreset> All { get; } =
    [
        Create("graphite", "Graphite", GroupLabelStyleKind.SoftGradient,
            Color.FromRgb(74, 78, 84),
            Color.FromRgb(30, 32, 36),
            Colors.White),

        Create("emerald", "Emerald", GroupLabelStyleKind.SoftGradient,
            Color.FromRgb(31, 111, 74),
            Color.FromRgb(18, 36, 27),
            Colors.White),

        Create("signal", "Signal", GroupLabelStyleKind.SoftGradient,
            Color.FromRgb(139, 34, 34),
            Color.FromRgb(48, 30, 30),
            Colors.White),

        Create("amber", "Amber", GroupLabelStyleKind.DualTone,
            Color.FromRgb(184, 134, 11),
            Color.FromRgb(92, 61, 8),
            Colors.White),

        Create("ocean", "Ocean", GroupLabelStyleKind.SoftGradient,
            Color.FromRgb(0, 90, 158),
            Color.FromRgb(13, 27, 42),
            Colors.White),

        Create("violet", "Violet", GroupLabelStyleKind.SoftGradient,
            Color.FromRgb(107, 63, 160),
            Color.FromRgb(34, 22, 51),
            Colors.White),

        Create("teal", "Teal", GroupLabelStyleKind.Sheen,
            Color.FromRgb(42, 111, 111),
            Color.FromRgb(16, 40, 40),
            Colors.White),

        Create("copper", "Copper", GroupLabelStyleKind.DualTone,
            Color.FromRgb(160, 90, 44),
            Color.FromRgb(61, 34, 18),
            Colors.White),

        Create("midnight", "Midnight", GroupLabelStyleKind.Sheen,
            Color.FromRgb(42, 58, 85),
            Color.FromRgb(13, 13, 18),
            Color.FromRgb(222, 222, 222)),

        Create("primary", "Primary", GroupLabelStyleKind.SoftGradient,
            Color.FromRgb(30, 194, 111),
            Color.FromRgb(18, 36, 27),
            Colors.White),

        Custom
    ];

    /// <summary>
    /// Linear scan over All using a case-insensitive ordinal comparison, so "Ocean" finds "ocean".
    /// Null, empty or whitespace ids return null without scanning, and an unmatched id also returns
    /// null.
    /// </summary>
    public static GroupLabelPreset Find(string styleId)
        => string.IsNullOrWhiteSpace(styleId)
            ? null
            : All.FirstOrDefault(p => string.Equals(p.Id, styleId, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Never returns null: blank or unknown ids fall back to the Custom sentinel, so Resolve("")
    /// gives Custom with its dark gray solid colors.
    /// </summary>
    public static GroupLabelPreset Resolve(string styleId)
        => Find(styleId) ?? Custom;

    /// <summary>
    /// Entries built here leave IsCustom false; in this catalog only the Custom entry sets it.
    /// </summary>
    private static GroupLabelPreset Create(
        string id,
        string name,
        GroupLabelStyleKind kind,
        Color primary,
        Color secondary,
        Color foreground)
        => new()
        {
            Id = id,
            Name = name,
            Kind = kind,
            Primary = primary,
            Secondary = secondary,
            Foreground = foreground
        };
}
