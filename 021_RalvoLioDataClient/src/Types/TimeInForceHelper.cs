using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Types;

/// <summary>
/// This encapsulates the couples enum of FixTimeInForce that is available and the display name
/// for the GUI.  THe GUI should mot display the enum as the name for the TIF.  We use Fix's enums for programming,
/// and the display names when we display.  For each display name as a key, there is only one FIX
/// enum in its set.
/// </summary>
public class TimeInForceHelper
{
    /// <summary>
    /// Static initializers run in textual order. These collections must stay declared above
    /// allInternalTIFs, because its constructors add to them.
    /// </summary>
    private static Dictionary<FixTimeInForce, string> tifByEnumTif { get; } = [];
    private static Dictionary<string, FixTimeInForce> tifByDisplay { get; } = [];
    private static List<string> allDisplays { get; } = [];
    private static List<FixTimeInForce> _allTifs { get; } = [];

    private static List<TimeInForceHelper> allInternalTIFs { get; } =
    [
        new((FixTimeInForce)BaseTimeInForce.DayTest),

        new(FixTimeInForce.Day, "DAY"),
        new(FixTimeInForce.GoodTillCancel, "GTC"),
        new(FixTimeInForce.AtTheOpening, "OPG"),
        new(FixTimeInForce.GoodTillCrossing, "GTX"),
        new(FixTimeInForce.Day_Plus, "DAY+"),
        new(FixTimeInForce.GoodTillCancel_Plus, "GTC+")
    ];

    public static FixTimeInForce TIFByDisplay(string display)
    {
        // The lookup is case-sensitive. An unknown display returns the DayTest value rather than
        // throwing.
        if (!tifByDisplay.TryGetValue(display, out var val)) return (FixTimeInForce)BaseTimeInForce.DayTest;
        return val;
    }

    public static string DisplayByTif(FixTimeInForce tif)
    {
        if (!tifByEnumTif.TryGetValue(tif, out var val)) return ((FixTimeInForce)BaseTimeInForce.DayTest).ToString();
        return val;
    }

    public static List<string> AllDisplays()
    {
        return allDisplays.Where(o => o != ((FixTimeInForce)BaseTimeInForce.DayTest).ToString()).ToList();
    }

    public static List<FixTimeInForce> AllTifs()
    {
        return _allTifs.Where(o => o != (FixTimeInForce)BaseTimeInForce.DayTest).ToList();
    }

    private TimeInForceHelper(FixTimeInForce tif, string? display = null)
    {
        TimeInForce = tif;
        Display = string.IsNullOrEmpty(display) ? TimeInForce.ToString()! : display;
        allDisplays.Add(Display);
        _allTifs.Add(tif);
        // A repeated TIF or display name throws from Add, which makes the type initializer fail.
        tifByEnumTif.Add(TimeInForce, Display);
        tifByDisplay.Add(Display, TimeInForce);
    }

    public FixTimeInForce TimeInForce { get; }
    public string Display { get; }

    public override string ToString()
    {
        return Display;
    }
}
