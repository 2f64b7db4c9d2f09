namespace caltaVan.Context;

/// <summary>
/// One member of the fixed 16-letter link set. <c>x</c> is not "no group" but
/// group X, the LC-less state, addressable like any other.
/// </summary>
public readonly record struct ContextGroup(string GroupName)
{
  /// <summary>
  /// Ordinal and case-sensitive, so "a" and "A" are different groups; Parse or Normalize first to
  /// get the canonical letter.
  /// </summary>
  public bool Equals(ContextGroup other)
      => EqualityComparer<string>.Default.Equals(GroupName, other.GroupName);

  public override int GetHashCode()
      => EqualityComparer<string>.Default.GetHashCode(GroupName);
}
