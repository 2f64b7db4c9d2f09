/*
 * Defines parameter sets for three execution algos (VWAP, TWAP and POV), each reporting a fixed
 * AlgoType. Nullable fields mean "not set", so a caller can tell an omitted value from zero or
 * false. DisplayName attributes supply the labels that component-model tools, such as property
 * grids, show for each field. AlgoTypeHelper maps an algo name string to AlgoType and falls back
 * to None for anything it does not recognise.
 */
using System;
using System.ComponentModel;

namespace RalvoLio.Models.Algo
{
    public class VWAPAlgoParams : IAlgoParams
    {
        /// <summary>
        /// Fixed per class, so the parameter object alone identifies which algo an order uses.
        /// </summary>
        public AlgoType AlgoType => AlgoType.VWAP;
        [DisplayName("Start Time")]
        public DateTime? StartTime { get; set; }
        [DisplayName("Stop Time")]
        public DateTime? StopTime { get; set; }
        [DisplayName("%Vol (min)")]
        public int? MinVolPct { get; set; }
        [DisplayName("%Vol (max)")]
        public int? MaxVolPct { get; set; }
        [DisplayName("Urgency")]
        public Urgency? Urgency { get; set; }
        [DisplayName("Would If Px")]
        public decimal? WouldIfPx { get; set; }
        [DisplayName("Venue (lit)")]
        public bool? VenueLit { get; set; }
        [DisplayName("Venue (dark)")]
        public bool? VenueDark { get; set; }
        [DisplayName("Auction (open)")]
        public bool? OpenAuction { get; set; }
        [DisplayName("Auction (close)")]
        public bool? CloseAuction { get; set; }
        [DisplayName("I Would Px")]
        public decimal? IWouldPrice { get; set; }
    }

    /// <summary>
    /// Has the same fields as VWAPAlgoParams, differing only in its AlgoType.
    /// </summary>
    public class TWAPAlgoParams : IAlgoParams
    {
        public AlgoType AlgoType => AlgoType.TWAP;
        [DisplayName("Start Time")]
        public DateTime? StartTime { get; set; }
        [DisplayName("Stop Time")]
        public DateTime? StopTime { get; set; }
        [DisplayName("%Vol (min)")]
        public int? MinVolPct { get; set; }
        [DisplayName("%Vol (max)")]
        public int? MaxVolPct { get; set; }
        [DisplayName("Urgency")]
        public Urgency? Urgency { get; set; }
        [DisplayName("Would If Px")]
        public decimal? WouldIfPx { get; set; }
        [DisplayName("Venue (lit)")]
        public bool? VenueLit { get; set; }
        [DisplayName("Venue (dark)")]
        public bool? VenueDark { get; set; }
        [DisplayName("Auction (open)")]
        public bool? OpenAuction { get; set; }
        [DisplayName("Auction (close)")]
        public bool? CloseAuction { get; set; }
        [DisplayName("I Would Px")]
        public decimal? IWouldPrice { get; set; }
    }

    public class PovAlgoParams : IAlgoParams
    {
        public AlgoType AlgoType => AlgoType.POV;
        [DisplayName("Start Time")]
        public DateTime? StartTime { get; set; }
        [DisplayName("Stop Time")]
        public DateTime? StopTime { get; set; }
        /// <summary>
        /// Unlike the other percentages, this one is not nullable, so a POV set that is never
        /// assigned reports 0.
        /// </summary>
        [DisplayName("% Vol")]
        public int ParticipationPct { get; set; }
        [DisplayName("Urgency")]
        public Urgency? Urgency { get; set; }
        [DisplayName("Would If Px")]
        public decimal? WouldIfPx { get; set; }
        [DisplayName("Venue (lit)")]
        public bool? VenueLit { get; set; }
        [DisplayName("Venue (dark)")]
        public bool? VenueDark { get; set; }
        [DisplayName("Auction (open)")]
        public bool? OpenAuction { get; set; }
        [DisplayName("Auction (close)")]
        public bool? CloseAuction { get; set; }
        [DisplayName("I Would Px")]
        public decimal? IWouldPrice { get; set; }
    }

    public static class AlgoTypeHelper
    {
        private const string VWAP = "VWAP";
        private const string TWAP = "TWAP";
        private const string POV = "POV";

        /// <summary>
        /// Matches ordinal and case-insensitive, so "vwap" and "Pov" are recognised. Surrounding
        /// spaces are not trimmed, which means " VWAP" falls through to None.
        /// </summary>
        public static AlgoType ConvertFromString(string value)
        {
            // Checked first so the Equals calls below never run on null.
            if (value == null)
                return AlgoType.None;
            if (value.Equals(VWAP, StringComparison.OrdinalIgnoreCase))
                return AlgoType.VWAP;
            if (value.Equals(TWAP, StringComparison.OrdinalIgnoreCase))
                return AlgoType.TWAP;
            if (value.Equals(POV, StringComparison.OrdinalIgnoreCase))
                return AlgoType.POV;
            // Empty, unknown or padded names all end here.
            return AlgoType.None;
        }
    }
}
