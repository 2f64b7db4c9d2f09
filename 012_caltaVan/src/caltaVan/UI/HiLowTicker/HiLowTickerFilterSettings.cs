/*
 * Holds the Hi/Low ticker filter: exchange switches, alarm-type switches, optional price, change
 * and percent-change bounds, and a volume limit with a comparison mode. FromLegacy converts the
 * older conditions types into this shape, replacing NaN bounds with null and turning the bit-flag
 * type filter into four booleans. Clone, Equals and GetHashCode all cover the same eighteen
 * properties, so a clone compares equal to its source and equal instances hash alike.
 */
using System;
using caltaVan.SettingsUtilityTools;
using BaseUtils;

namespace caltaVan.UI.HiLowTicker
{
    public sealed class HiLowTickerFilterSettings : IEquatable<HiLowTickerFilterSettings>
    {
        public const string SettingsKey = "Filter";

        /// <summary>
        /// Every exchange and alarm type starts enabled, all six bounds are null, and VolumeLimit
        /// is 0.
        /// </summary>
        public static HiLowTickerFilterSettings CreateDefault() => new HiLowTickerFilterSettings();

        public static HiLowTickerFilterSettings FromLegacy(caltaVan.SettingsUtilityTools.HiLowConditions legacy)
        {
            var settings = new HiLowTickerFilterSettings
            {
                Nyse = legacy.NYSE,
                Amex = legacy.Amex,
                Nasdaq = legacy.Nasdaq,
                Otc = legacy.OTC,
                Bats = legacy.BATS,
                Ise = legacy.ISE,
                MinPrice = Sanitize(legacy.MinPrice),
                MaxPrice = Sanitize(legacy.MaxPrice),
                MinChange = Sanitize(legacy.MinChange),
                MaxChange = Sanitize(legacy.MaxChange),
                MinPctChange = Sanitize(legacy.PctChangeLow),
                MaxPctChange = Sanitize(legacy.PctChangeHigh),
                VolumeLimit = legacy.VolumeLimit,
                VolumeComparison = legacy.VolumeType switch
                {
                    1 => HiLowTickerVolumeComparison.GreaterThan,
                    2 => HiLowTickerVolumeComparison.LessThan,
                    _ => HiLowTickerVolumeComparison.None
                }
            };

            // Each alarm-type switch is true when its flag bit is set. A filter with only DayHigh
            // set gives DayHigh true and the other three false.
            var filter = legacy.HiLowTypeFilter;
            settings.DayHigh = filter.HasFlag(HiLowFilter.DayHigh);
            settings.DayLow = filter.HasFlag(HiLowFilter.DayLow);
            settings.FiftyTwoWeekHigh = filter.HasFlag(HiLowFilter.FiftyTwoWeekHigh);
            settings.FiftyTwoWeekLow = filter.HasFlag(HiLowFilter.FiftyTwoWeekLow);

            return settings;
        }

        /// <summary>
        /// The show-conditions form is first wrapped in a HiLowConditions and then goes through the
        /// same conversion.
        /// </summary>
        public static HiLowTickerFilterSettings FromLegacy(caltaVan.SettingsUtilityTools.HiLowTickerShowConditions legacy) =>
            FromLegacy(new HiLowConditions(legacy));

        public bool Nyse { get; set; } = true;

        public bool Amex { get; set; } = true;

        public bool Nasdaq { get; set; } = true;

        public bool Otc { get; set; } = true;

        public bool Bats { get; set; } = true;

        public bool Ise { get; set; } = true;

        public bool DayHigh { get; set; } = true;

        public bool DayLow { get; set; } = true;

        public bool FiftyTwoWeekHigh { get; set; } = true;

        public bool FiftyTwoWeekLow { get; set; } = true;

        /// <summary>
        /// A null bound means no limit on that side. The setters accept any value, including NaN,
        /// which only FromLegacy filters out.
        /// </summary>
        public double? MinPrice { get; set; }

        public double? MaxPrice { get; set; }

        public double? MinChange { get; set; }

        public double? MaxChange { get; set; }

        public double? MinPctChange { get; set; }

        public double? MaxPctChange { get; set; }

        public int VolumeLimit { get; set; }

        public HiLowTickerVolumeComparison VolumeComparison { get; set; }

        /// <summary>
        /// Every property is a value type or a nullable value type, so the copy shares no state
        /// with the source.
        /// </summary>
        public HiLowTickerFilterSettings Clone() => new HiLowTickerFilterSettings
        {
            Nyse = Nyse,
            Amex = Amex,
            Nasdaq = Nasdaq,
            Otc = Otc,
            Bats = Bats,
            Ise = Ise,
            DayHigh = DayHigh,
            DayLow = DayLow,
            FiftyTwoWeekHigh = FiftyTwoWeekHigh,
            FiftyTwoWeekLow = FiftyTwoWeekLow,
            MinPrice = MinPrice,
            MaxPrice = MaxPrice,
            MinChange = MinChange,
            MaxChange = MaxChange,
            MinPctChange = MinPctChange,
            MaxPctChange = MaxPctChange,
            VolumeLimit = VolumeLimit,
            VolumeComparison = VolumeComparison
        };

        /// <summary>
        /// True only when all four alarm-type switches are on.
        /// </summary>
        public bool AllAlarmTypesEnabled => DayHigh && DayLow && FiftyTwoWeekHigh && FiftyTwoWeekLow;

        public bool Equals(HiLowTickerFilterSettings other)
        {
            if (other is null)
                return false;

            // The nullable doubles go through NullableEquals rather than ==, so two NaN bounds
            // count as equal. This matches how HashCode treats them.
            return Nyse == other.Nyse &&
                   Amex == other.Amex &&
                   Nasdaq == other.Nasdaq &&
                   Otc == other.Otc &&
                   Bats == other.Bats &&
                   Ise == other.Ise &&
                   DayHigh == other.DayHigh &&
                   DayLow == other.DayLow &&
                   FiftyTwoWeekHigh == other.FiftyTwoWeekHigh &&
                   FiftyTwoWeekLow == other.FiftyTwoWeekLow &&
                   NullableEquals(MinPrice, other.MinPrice) &&
                   NullableEquals(MaxPrice, other.MaxPrice) &&
                   NullableEquals(MinChange, other.MinChange) &&
                   NullableEquals(MaxChange, other.MaxChange) &&
                   NullableEquals(MinPctChange, other.MinPctChange) &&
                   NullableEquals(MaxPctChange, other.MaxPctChange) &&
                   VolumeLimit == other.VolumeLimit &&
                   VolumeComparison == other.VolumeComparison;
        }

        public override bool Equals(object obj) => Equals(obj as HiLowTickerFilterSettings);

        /// <summary>
        /// Uses exactly the fields that Equals compares, which keeps equal instances on equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = new HashCode();
            hash.Add(Nyse);
            hash.Add(Amex);
            hash.Add(Nasdaq);
            hash.Add(Otc);
            hash.Add(Bats);
            hash.Add(Ise);
            hash.Add(DayHigh);
            hash.Add(DayLow);
            hash.Add(FiftyTwoWeekHigh);
            hash.Add(FiftyTwoWeekLow);
            hash.Add(MinPrice);
            hash.Add(MaxPrice);
            hash.Add(MinChange);
            hash.Add(MaxChange);
            hash.Add(MinPctChange);
            hash.Add(MaxPctChange);
            hash.Add(VolumeLimit);
            hash.Add(VolumeComparison);
            return hash.ToHashCode();
        }

        /// <summary>
        /// Turns NaN into null and leaves everything else unchanged: NaN gives null, 3.5 gives 3.5,
        /// and null gives null.
        /// </summary>
        private static double? Sanitize(double? value) =>
            value.HasValue && !double.IsNaN(value.Value) ? value : null;

        /// <summary>
        /// If both values are null, the result is true. If only one is null, the result is false.
        /// If both have values, double.Equals decides, and unlike == it treats NaN as equal to NaN,
        /// so (NaN, NaN) gives true.
        /// </summary>
        private static bool NullableEquals(double? left, double? right)
        {
            if (left.HasValue != right.HasValue)
                return false;

            return !left.HasValue || left.Value.Equals(right.Value);
        }
    }
}
