using System.Collections.Generic;
using System.Windows.Media;

namespace caltaVan.Context;

/// <summary>
/// The sixteen workspace context letters. Group <c>x</c> is the LC-less
/// "link off" value, a member of the set rather than a null marker.
/// </summary>
public static class ContextGroups
{
  /// <summary>
  /// Normalize and IsLinked compare against this letter, so it must stay in Names or every unknown
  /// value would map to a letter that is never offered.
  /// </summary>
  public const string UngroupedName = "x";

  public static readonly ContextGroup Ungrouped = new(UngroupedName);

  /// <summary>
  /// Menu order; index 0 is x. Normalize returns these instances, so any value matching a letter
  /// case-insensitively comes back in this exact spelling.
  /// </summary>
  public static readonly IReadOnlyList<string> Names = ["x", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O"];

  public static IReadOnlyList<ContextGroup> All { get; } = CreateAll();

  public static IReadOnlyDictionary<string, SolidColorBrush> Brushes { get; } = CreateBrushes();

  /// <summary>The canonical LC button colour for group <c>x</c>: 49, 49, 49.</summary>
  public static SolidColorBrush UngroupedBrush { get; } = Freeze(Color.FromRgb(49, 49, 49));

  /// <summary>The button-label colour for a linked group's light background.</summary>
  public static SolidColorBrush LinkedForeground { get; } = Freeze(Colors.Black);

  /// <summary>The button-label colour for group <c>x</c>' dark-grey background.</summary>
  public static SolidColorBrush UngroupedForeground { get; } = Freeze(Colors.White);

  /// <summary>
  /// The LC button background for a group: the group's fixed colour when it is
  /// linked, <see cref="UngroupedBrush"/> for <c>x</c> or anything unknown.
  /// </summary>
  public static SolidColorBrush GetBrush(string groupName)
  {
    // Normalizing first means " a " finds the "A" brush; x passes IsLinked false and never reaches
    // the dictionary.
    string normalized = Normalize(groupName);
    return IsLinked(normalized) && Brushes.TryGetValue(normalized, out var brush)
      ? brush
      : UngroupedBrush;
  }

  /// <summary>The button-label colour that pairs with the group's background.</summary>
  public static SolidColorBrush GetForeground(string groupName)
    => IsLinked(Normalize(groupName)) ? LinkedForeground : UngroupedForeground;

  /// <summary>True for a letter that can form a link; <c>x</c> and empty values are not.</summary>
  public static bool IsLinked(string groupName)
    => !string.IsNullOrWhiteSpace(groupName)
       && !string.Equals(groupName, UngroupedName, StringComparison.OrdinalIgnoreCase);

  public static bool IsLinked(ContextGroup group)
    => IsLinked(group.GroupName);

  /// <summary>
  /// Canonical badge text. Unknown values collapse to <c>x</c> rather than
  /// inventing a group you can never re-select.
  /// </summary>
  public static string Normalize(string groupName)
  {
    // Null, empty and whitespace all land on x, so callers never see a blank group.
    if (string.IsNullOrWhiteSpace(groupName))
    {
      return UngroupedName;
    }

    foreach (var name in Names)
    {
      // Trimming and ignoring case lets "b " select "B"; a value outside the sixteen falls through
      // to x.
      if (string.Equals(name, groupName.Trim(), StringComparison.OrdinalIgnoreCase))
      {
        return name;
      }
    }

    return UngroupedName;
  }

  /// <summary>
  /// Always yields one of the sixteen letters, so the struct's ordinal equality matches parsed
  /// values.
  /// </summary>
  public static ContextGroup Parse(string groupName) => new(Normalize(groupName));

  private static IReadOnlyList<ContextGroup> CreateAll()
  {
    var groups = new ContextGroup[Names.Count];
    for (int i = 0; i < Names.Count; i++)
    {
      groups[i] = new ContextGroup(Names[i]);
    }
    return groups;
  }

  /// <summary>
  /// The dictionary ignores case, but GetBrush already passes the normalized letter, so lookups hit
  /// on exact spelling anyway.
  /// </summary>
  private static IReadOnlyDictionary<string, SolidColorBrush> CreateBrushes()
  {
    // A..O take the fixed palette; x uses UngroupedBrush.
    return new Dictionary<string, SolidColorBrush>(StringComparer.OrdinalIgnoreCase)
    {
      ["A"] = Freeze(Colors.Orange),
      ["B"] = Freeze(Colors.GreenYellow),
      ["C"] = Freeze(Colors.Orchid),
      ["D"] = Freeze(Colors.LightBlue),
      ["E"] = Freeze(Color.FromRgb(255, 105, 105)),
      ["F"] = Freeze(Colors.Turquoise),
      ["G"] = Freeze(Colors.NavajoWhite),
      ["H"] = Freeze(Colors.DeepSkyBlue),
      ["I"] = Freeze(Colors.Peru),
      ["J"] = Freeze(Color.FromRgb(252, 105, 215)),
      ["K"] = Freeze(Colors.Lavender),
      ["L"] = Freeze(Colors.Aquamarine),
      ["M"] = Freeze(Colors.Khaki),
      ["N"] = Freeze(Colors.Tomato),
      ["O"] = Freeze(Colors.Plum),
    };
  }

  private static SolidColorBrush Freeze(Color color)
  {
    var brush = new SolidColorBrush(color);
    // Frozen brushes are immutable and may be shared across every host and used off the UI thread.
    if (brush.CanFreeze)
    {
      brush.Freeze();
    }
    return brush;
  }
}
