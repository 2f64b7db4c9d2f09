using System;

namespace caltaVan.SettingsUtilityTools;

/// <summary>
/// The hi/low kinds a hi/low ticker shows; any combination may be set.
/// </summary>
[Flags]
public enum HiLowFilter
{
    None = 0,
    DayHigh = 1,
    DayLow = 2,
    FiftyTwoWeekHigh = 4,
    FiftyTwoWeekLow = 8,
}

/// <summary>
/// The hi/low ticker's saved filter (its properties dialog reads and writes it): the listing
/// exchanges shown, price, net change and percent change bounds (null = no bound), a volume limit
/// (0 = none) with its comparison (<see cref="VolumeType"/> 1 = greater than, 2 = less than) and
/// the hi/low kinds shown.
/// </summary>
[Serializable]
public class HiLowConditions
{
    public HiLowConditions()
    {
    }

    /// <summary>
    /// Takes over the older saved shape; its NaN bounds are kept as they are (they read as no
    /// bound).
    /// </summary>
    public HiLowConditions(HiLowTickerShowConditions conditions)
    {
        NYSE = conditions.NYSE;
        Amex = conditions.Amex;
        Nasdaq = conditions.Nasdaq;
        OTC = conditions.OTC;
        BATS = conditions.BATS;
        ISE = conditions.ISE;
        MinPrice = conditions.MinPrice;
        MaxPrice = conditions.MaxPrice;
        MinChange = conditions.MinChange;
        MaxChange = conditions.MaxChange;
        PctChangeLow = conditions.PctChangeLow;
        PctChangeHigh = conditions.PctChangeHigh;
        VolumeLimit = conditions.VolumeLimit;
        VolumeType = conditions.VolumeType;
        HiLowTypeFilter = conditions.HiLowTypeFilter;
    }

    public bool NYSE { get; set; }
    public bool Amex { get; set; }
    public bool Nasdaq { get; set; }
    public bool OTC { get; set; }
    public bool BATS { get; set; }
    public bool ISE { get; set; }

    public double? MinPrice { get; set; }
    public double? MaxPrice { get; set; }
    public double? MinChange { get; set; }
    public double? MaxChange { get; set; }
    public double? PctChangeLow { get; set; }
    public double? PctChangeHigh { get; set; }

    public int VolumeLimit { get; set; }
    public int VolumeType { get; set; }

    public HiLowFilter HiLowTypeFilter { get; set; }
}

/// <summary>
/// The older saved shape of <see cref="HiLowConditions"/>: plain numbers, NaN standing for no bound.
/// </summary>
[Serializable]
public class HiLowTickerShowConditions
{
    public bool NYSE { get; set; }
    public bool Amex { get; set; }
    public bool Nasdaq { get; set; }
    public bool OTC { get; set; }
    public bool BATS { get; set; }
    public bool ISE { get; set; }

    public double MinPrice { get; set; } = double.NaN;
    public double MaxPrice { get; set; } = double.NaN;
    public double MinChange { get; set; } = double.NaN;
    public double MaxChange { get; set; } = double.NaN;
    public double PctChangeLow { get; set; } = double.NaN;
    public double PctChangeHigh { get; set; } = double.NaN;

    public int VolumeLimit { get; set; }
    public int VolumeType { get; set; }

    public HiLowFilter HiLowTypeFilter { get; set; }
}
