/*
 * Holds a drawing's pen weight, style and colour and persists them as attributes of an XML persist
 * node. PopulateNode writes only the values that differ from DefaultStyle. LoadValues restores any
 * missing or unparsable attribute to its default, so omitted attributes round-trip to the same
 * values.
 */
using System;
using System.Drawing;
using BaseClasses;
using CybeVio;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.Data
{
    public class DrawingPersistenceProperties
    {
        #region Xml Persist - Attribute Names

        /// <summary>
        /// Attribute names read by LoadValues and written by PopulateNode; renaming one makes
        /// stored values load as defaults.
        /// </summary>
        private const string PenWeightXmlAttributeName = "PW";
        private const string PenStyleXmlAttributeName = "PS";
        private const string PenColorXmlAttributeName = "PC";

        #endregion

        public IndicatorPenWeight PenWeight { get; set; } = DefaultStyle.PenWeight;
        public PenStyle PenStyle { get; set; } = DefaultStyle.PenStyle;
        public ChartColor PenColor { get; set; } = DefaultStyle.PenColor;

        public bool IsDefaultValues => PenWeight == DefaultStyle.PenWeight &&
                                       PenStyle == DefaultStyle.PenStyle &&
                                       PenColor == DefaultStyle.PenColor;

        public void PopulateNode(XmlPersistNode node)
        {
            // A default value writes no attribute at all, which LoadValues reads back as that same
            // default.
            if (PenWeight != DefaultStyle.PenWeight)
                node[PenWeightXmlAttributeName] = $"{(Int32)PenWeight}";

            if (PenStyle != DefaultStyle.PenStyle)
                node[PenStyleXmlAttributeName] = $"{(Int32)PenStyle}";

            // The colour is an ARGB integer, and opaque colours such as the default red are
            // negative. Invariant culture keeps its minus sign readable by the matching invariant
            // parse in LoadValues.
            if (PenColor != DefaultStyle.PenColor)
                node[PenColorXmlAttributeName] = ((Int32)PenColor).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public void LoadValues(XmlPersistNode node)
        {
            // Each attribute is read independently, so one bad value resets only that property to
            // its default.
            PenWeight = Int32.TryParse(node[PenWeightXmlAttributeName], out var penWeight) ? (IndicatorPenWeight)penWeight : DefaultStyle.PenWeight;
            PenStyle = Int32.TryParse(node[PenStyleXmlAttributeName], out var penStyle) ? (PenStyle)penStyle : DefaultStyle.PenStyle;
            PenColor = Int32.TryParse(node[PenColorXmlAttributeName], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var penColor) ? (ChartColor)penColor : DefaultStyle.PenColor;
        }

        public static class DefaultStyle
        {
            public static PenStyle PenStyle { get; } = PenStyle.Solid;
            public static IndicatorPenWeight PenWeight { get; } = IndicatorPenWeight.Single;
            /// <summary>
            /// The default colour is opaque red, stored as its ARGB integer cast to ChartColor.
            /// </summary>
            public static ChartColor PenColor { get; } = (ChartColor)Color.Red.ToArgb();
        }
    }
}
