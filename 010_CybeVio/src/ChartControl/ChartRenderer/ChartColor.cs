using System;
using System.Drawing;

namespace CybeVio.ChartControl.ChartRenderer
{
    /// <summary>
    /// A chart colour: either one of the named profile colours (small values, resolved through the
    /// chart profile) or a raw ARGB value cast in, as the canvases do with Color.ToArgb().
    /// </summary>
    public readonly struct ChartColor : IEquatable<ChartColor>
    {
        private readonly int _value;

        private ChartColor(int value)
        {
            _value = value;
        }

        public static readonly ChartColor ChartBackground = new ChartColor(1);
        public static readonly ChartColor ChartText = new ChartColor(2);
        public static readonly ChartColor ChartAxisText = new ChartColor(3);
        public static readonly ChartColor ChartTextOverlay = new ChartColor(4);
        public static readonly ChartColor ChartCopyrightText = new ChartColor(5);
        public static readonly ChartColor ChartCursor = new ChartColor(6);
        public static readonly ChartColor ChartMajorGridLines = new ChartColor(7);
        public static readonly ChartColor ChartMinorGridLines = new ChartColor(8);
        public static readonly ChartColor ChartAfterHoursBackground = new ChartColor(9);
        public static readonly ChartColor ChartOverlay = new ChartColor(10);
        public static readonly ChartColor ChartPivotLines = new ChartColor(11);
        public static readonly ChartColor ChartUpBar = new ChartColor(12);
        public static readonly ChartColor ChartDownBar = new ChartColor(13);
        public static readonly ChartColor CandleUp = new ChartColor(14);
        public static readonly ChartColor CandleDown = new ChartColor(15);
        public static readonly ChartColor CandleOutline = new ChartColor(16);

        /// <summary>
        /// Number of named profile colours; values from 1 to this are looked up in the profile.
        /// </summary>
        public const int NamedCount = 16;

        /// <summary>
        /// The fixed palette the indicators pick their series colours from, indexed by
        /// <see cref="KnownColor"/> value; each entry holds the raw ARGB of that colour.
        /// </summary>
        public static readonly ChartColor[] Colors = CreatePalette();

        private static ChartColor[] CreatePalette()
        {
            var values = (KnownColor[])Enum.GetValues(typeof(KnownColor));
            int max = 0;
            foreach (var known in values)
                max = Math.Max(max, (int)known);

            var palette = new ChartColor[max + 1];
            foreach (var known in values)
                palette[(int)known] = new ChartColor(Color.FromKnownColor(known).ToArgb());
            return palette;
        }

        /// <summary>
        /// True for the named profile colours, false for raw ARGB values.
        /// </summary>
        public bool IsNamed => _value > 0 && _value <= NamedCount;

        public static explicit operator ChartColor(int value) => new ChartColor(value);

        public static explicit operator int(ChartColor color) => color._value;

        /// <summary>
        /// An ARGB value as System.Drawing gives it (Color.ToArgb() cast to uint).
        /// </summary>
        public static implicit operator ChartColor(uint argb) => new ChartColor(unchecked((int)argb));

        public bool Equals(ChartColor other) => _value == other._value;

        public override bool Equals(object obj) => obj is ChartColor other && Equals(other);

        public override int GetHashCode() => _value;

        public static bool operator ==(ChartColor left, ChartColor right) => left._value == right._value;

        public static bool operator !=(ChartColor left, ChartColor right) => left._value != right._value;

        public override string ToString() => _value.ToString();
    }
}
