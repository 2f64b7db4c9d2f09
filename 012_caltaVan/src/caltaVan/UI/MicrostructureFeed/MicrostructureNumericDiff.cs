namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Compares two tier values read as objects (the settings dialog reads them by property name) to
/// tell whether a field differs from its default.
/// </summary>
public static class MicrostructureNumericDiff
{
    /// <summary>True when both values are doubles and differ; false for any other pair.</summary>
    public static bool DoublesDiffer(object a, object b) =>
        a is double x && b is double y && x != y;

    /// <summary>True when both values are integers of one type (int or uint) and differ; false for any other pair.</summary>
    public static bool IntegersDiffer(object a, object b) =>
        (a is int i && b is int j && i != j) || (a is uint u && b is uint v && u != v);
}
