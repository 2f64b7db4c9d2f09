/*
 * Defines the colour schemes a chart profile can start from, along with the profile's settings
 * that the model reads. Construction builds every editable setting into one Attributes collection,
 * placing each item under the grouping item created last before it. It then subscribes to each
 * item's Changed event, so any edit increments TimesChanged and raises the profile's own Changed
 * event. Colours live in _colors: the owner constructor lays a scheme over the starting colours,
 * and the ColorName setter rebuilds them from a fresh profile's colours plus the chosen scheme
 * before raising Changed once. Dispose removes those subscriptions and drops every Changed
 * listener.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CybeVio.Attribute;
using CybeVio.ChartControl.ChartRenderer;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// A colour scheme the chart profile can start from: its name and the colours of the named
    /// chart colours.
    /// </summary>
    public class SystemColorsArray
    {
        /// <summary>
        /// Keeps the dictionary it is given, not a copy, so changes the caller makes to it later
        /// show through Colors.
        /// </summary>
        public SystemColorsArray(string name, IReadOnlyDictionary<ChartColor, Color> colors)
        {
            Name = name;
            Colors = colors;
        }

        public string Name { get; }

        public IReadOnlyDictionary<ChartColor, Color> Colors { get; }
    }

    /// <summary>
    /// The chart model's side of the profile: the settings the model and its objects read (as
    /// attributes the properties dialog edits and the layout saves), the colour schemes, and the
    /// Changed event the model repaints on.
    /// </summary>
    public partial class ChartProfile : IDisposable
    {
        /// <summary>
        /// The schemes offered: light, dark, and the user's own (last, never listed).
        /// </summary>
        public static readonly SystemColorsArray[] SystemColorsArray =
        {
            new SystemColorsArray("Light", new Dictionary<ChartColor, Color>()),
            new SystemColorsArray("Dark", new Dictionary<ChartColor, Color>
            {
                { ChartColor.ChartBackground, Color.Black },
                { ChartColor.ChartText, Color.Gainsboro },
                { ChartColor.ChartAxisText, Color.Gainsboro },
                { ChartColor.ChartTextOverlay, Color.DarkGray },
                { ChartColor.ChartCursor, Color.Silver },
                { ChartColor.ChartMajorGridLines, Color.FromArgb(48, 48, 48) },
                { ChartColor.ChartMinorGridLines, Color.FromArgb(32, 32, 32) },
                { ChartColor.ChartAfterHoursBackground, Color.FromArgb(20, 20, 28) },
                { ChartColor.CandleOutline, Color.Gainsboro },
            }),
            new SystemColorsArray("Custom", new Dictionary<ChartColor, Color>()),
        };

        /// <summary>
        /// Every attribute of the profile is created into this collection; the Attributes property
        /// returns this same instance.
        /// </summary>
        private readonly Attributes _attributes = new Attributes();

        public ChartProfile()
        {
            // Both AllAttributes and ShowHighLowVisiblePrices are built before the loop below. The
            // loop therefore reaches whatever items _attributes holds once both exist, and an item
            // added after it would raise no Changed event.
            AllAttributes = CreateAttributes(_attributes);
            // It is created with no grouping parent, so it sits at the top level of the
            // collection, and it starts on.
            ShowHighLowVisiblePrices = new BoolAttribute(_attributes, null, "Show High Low Visible Prices", "ShowHighLowVisiblePrices", 0, true);
            // Each attribute edit now runs OnAttributeChanged, which counts the change and raises
            // Changed.
            foreach (var item in _attributes)
                item.Changed += OnAttributeChanged;
        }

        /// <summary>
        /// A profile of the given name for a chart, in the colours of the scheme (the defaults
        /// where the scheme names none).
        /// </summary>
        public ChartProfile(ChartModel owner, string name, SystemColorsArray colors)
            : this()
        {
            Owner = owner;
            Name = name;
            // With a null scheme, _colorName stays null and the colours keep whatever the
            // parameterless constructor left.
            _colorName = colors?.Name;
            if (colors != null)
            {
                // Writes straight into _colors, so no Changed is raised. The Dark scheme has nine
                // entries, so nine keys take dark colours and every other key keeps its starting
                // colour. Light and Custom are empty and change nothing.
                foreach (var pair in colors.Colors)
                    _colors[pair.Key] = pair.Value;
            }
        }

        public ChartModel Owner { get; }

        /// <summary>
        /// The name of the colour scheme the profile was made from (null for none). Setting the
        /// name of a scheme puts the profile in that scheme's colours (the defaults where it names
        /// none); a name no scheme has changes nothing.
        /// </summary>
        public string ColorName
        {
            get => _colorName;
            set
            {
                // The match uses string ==, which is ordinal and case-sensitive: "dark" finds no
                // scheme, and a null value finds none either.
                var scheme = Array.Find(SystemColorsArray, s => s.Name == value);
                // An unknown name, or the name already set, returns before the colours are
                // touched, so no Changed is raised.
                if (scheme == null || value == _colorName)
                    return;

                // A throwaway profile is built only to read the colours a new profile starts with.
                // This also builds its full attribute set and reads the global setting again. The
                // using block disposes it, which removes its handlers.
                using (var defaults = new ChartProfile())
                {
                    // Clearing first lets keys set by the old scheme but absent from the new one
                    // return to the starting colours. Switching from Dark to Light clears, copies
                    // the starting colours, then adds nothing, so ChartBackground goes back to its
                    // starting colour.
                    _colors.Clear();
                    foreach (var pair in defaults._colors)
                        _colors[pair.Key] = pair.Value;
                }

                // The scheme's entries override the starting colours key by key.
                foreach (var pair in scheme.Colors)
                    _colors[pair.Key] = pair.Value;

                _colorName = value;
                // Raised through the same handler as attribute edits, so TimesChanged counts a
                // scheme switch, and listeners run only after both the colours and the name are
                // updated.
                OnAttributeChanged(this, EventArgs.Empty);
            }
        }

        private string _colorName;

        public Attributes Attributes => _attributes;

        public ChartProfileAttributes AllAttributes { get; }

        public event EventHandler Changed;

        public bool AutoScrollInRealTime { get; set; } = true;

        /// <summary>
        /// Empty bar slots kept right of the last bar.
        /// </summary>
        public int BarMarginToRight { get; set; } = 3;

        public bool ColorTitlesBasedOnCandle { get; set; }

        public GridLinesVisibility GridLinesVisibility { get; set; } = GridLinesVisibility.Both;

        public int MaxOrdersToRender { get; set; } = 200;

        public bool ShadePrePostSessions { get; set; } = true;

        public bool ShowBandAndTitleBorders { get; set; } = true;

        /// <summary>
        /// Marks the highest and lowest visible prices on the chart.
        /// </summary>
        public BoolAttribute ShowHighLowVisiblePrices { get; }

        public bool ShowOrders { get; set; } = true;

        public bool ShowSideIndicators { get; set; } = true;

        public bool ShowValuesInTitle { get; set; } = true;

        /// <summary>
        /// Size step of the trade tick icons (0 is the smallest).
        /// </summary>
        public int ShowTradeTickSize { get; set; }

        public ShowTradesStyle ShowTrades { get; set; } = ShowTradesStyle.TicksArrowsAndText;

        /// <summary>
        /// Pixels a point may miss an object by and still hit it.
        /// </summary>
        public int Tolerance { get; set; } = 4;

        /// <summary>
        /// Reads the attribute's Value on every call, so an edit takes effect immediately with
        /// nothing cached here.
        /// </summary>
        public PriceBandVerticalScalingBehavior PriceBandVerticalScaling => AllAttributes.PriceBandVerticalScaling.Value;

        public ShowPnlMode ShowPnlOnPriceAxis => AllAttributes.ShowPnlOnPriceAxis.Value;

        /// <summary>
        /// Pen weight in pixels of a chart line kind.
        /// </summary>
        public int PenWeight(ChartStylesType type)
        {
            // SecurityLine and MasterSessionLine are drawn 2 pixels wide; every other kind,
            // including any value the switch does not name, is drawn 1 pixel wide.
            switch (type)
            {
                case ChartStylesType.SecurityLine:
                case ChartStylesType.MasterSessionLine:
                    return 2;
                default:
                    return 1;
            }
        }

        public PenStyle Style(ChartStylesType type)
        {
            // Minor grid lines and second-session lines are dotted, major grid lines are dashed,
            // and everything else is solid.
            switch (type)
            {
                case ChartStylesType.MinorGridLines:
                case ChartStylesType.SecondSessionLine:
                    return PenStyle.Dot;
                case ChartStylesType.MajorGridLines:
                    return PenStyle.Dash;
                default:
                    return PenStyle.Solid;
            }
        }

        public void Dispose()
        {
            // Removes the handler added in the parameterless constructor from every item, so edits
            // made afterwards no longer reach this profile.
            foreach (var item in _attributes)
                item.Changed -= OnAttributeChanged;
            // Dropping all subscribers means even a later ColorName change raises Changed to
            // nobody.
            Changed = null;
        }

        private void OnAttributeChanged(object sender, EventArgs e)
        {
            // The count rises before listeners run, so a listener reading TimesChanged already
            // sees the new value.
            TimesChanged++;
            // The original sender is replaced with the profile itself, and the null-conditional
            // call makes a change with no listeners a no-op.
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private static ChartProfileAttributes CreateAttributes(Attributes a)
        {
            var all = new ChartProfileAttributes();
            // Each item is created with the grouping held in group as its parent. Items made while
            // group is still null, such as UseDefaults and ScrollBarMode, sit at the top level.
            AttributeItem group = null;
            all.UseDefaults = new BoolAttribute(a, group, "Use Defaults", "UseDefaults", 0, true);
            all.ScrollBarMode = new BoolAttribute(a, group, "Scroll Bar Mode", "ScrollBarMode", 0, true);
            // Grouping items are themselves created with a null parent and become the parent of
            // the items that follow once assigned to group.
            all.CurrentPriceGrouping = new GroupingAttribute(a, null, "Current Price Grouping", "CurrentPriceGrouping", 0);
            group = all.CurrentPriceGrouping;
            all.CurrentPriceShowIndicator = new BoolAttribute(a, group, "Current Price Show Indicator", "CurrentPriceShowIndicator", 0, true);
            all.CurrentPriceShowLine = new BoolAttribute(a, group, "Current Price Show Line", "CurrentPriceShowLine", 0, true);
            // ToArgb returns a signed int, and the cast keeps its 32 bits as the uint the colour
            // attribute takes; an opaque colour has its top byte set, so the int would be
            // negative.
            all.CurrentPriceColor = new ColorAttribute(a, group, "Current Price Color", "CurrentPriceColor", 0, (uint)Color.RoyalBlue.ToArgb());
            all.CurrentPriceLineWeight = new PickEnumAttribute<IndicatorPenWeight>(a, group, "Current Price Line Weight", "CurrentPriceLineWeight", 0, IndicatorPenWeight.VeryThin);
            all.CurrentPriceLineStyle = new PickEnumAttribute<PenStyle>(a, group, "Current Price Line Style", "CurrentPriceLineStyle", 0, default);
            all.BidPriceGrouping = new GroupingAttribute(a, null, "Bid Price Grouping", "BidPriceGrouping", 0);
            group = all.BidPriceGrouping;
            all.BidPriceShowIndicator = new BoolAttribute(a, group, "Bid Price Show Indicator", "BidPriceShowIndicator", 0, false);
            all.BidPriceShowLine = new BoolAttribute(a, group, "Bid Price Show Line", "BidPriceShowLine", 0, false);
            all.BidPriceColor = new ColorAttribute(a, group, "Bid Price Color", "BidPriceColor", 0, (uint)Color.Red.ToArgb());
            all.BidPriceLineWeight = new PickEnumAttribute<IndicatorPenWeight>(a, group, "Bid Price Line Weight", "BidPriceLineWeight", 0, IndicatorPenWeight.VeryThin);
            all.BidPriceLineStyle = new PickEnumAttribute<PenStyle>(a, group, "Bid Price Line Style", "BidPriceLineStyle", 0, default);
            all.AskPriceGrouping = new GroupingAttribute(a, null, "Ask Price Grouping", "AskPriceGrouping", 0);
            group = all.AskPriceGrouping;
            all.AskPriceShowIndicator = new BoolAttribute(a, group, "Ask Price Show Indicator", "AskPriceShowIndicator", 0, false);
            all.AskPriceShowLine = new BoolAttribute(a, group, "Ask Price Show Line", "AskPriceShowLine", 0, false);
            all.AskPriceColor = new ColorAttribute(a, group, "Ask Price Color", "AskPriceColor", 0, (uint)Color.Green.ToArgb());
            all.AskPriceLineWeight = new PickEnumAttribute<IndicatorPenWeight>(a, group, "Ask Price Line Weight", "AskPriceLineWeight", 0, IndicatorPenWeight.VeryThin);
            all.AskPriceLineStyle = new PickEnumAttribute<PenStyle>(a, group, "Ask Price Line Style", "AskPriceLineStyle", 0, default);
            // Because group still holds AskPriceGrouping here, this item is placed under the ask
            // price group; moving a line elsewhere in this method changes its group.
            all.SwitchToOhclOnZoomOut = new BoolAttribute(a, group, "Switch To Ohcl On Zoom Out", "SwitchToOhclOnZoomOut", 0, false);
            all.RemainingCandleTimeGrouping = new GroupingAttribute(a, null, "Remaining Candle Time Grouping", "RemainingCandleTimeGrouping", 0);
            group = all.RemainingCandleTimeGrouping;
            // The default is read from the global settings each time a profile is built, falling
            // back to None, so profiles made later pick up the setting as it is then.
            all.RemainingCandleTimeLocation = new PickEnumAttribute<RemainingCandleTimeLocation>(a, group, "Remaining Candle Time Location", "RemainingCandleTimeLocation", 0, Configuration.GlobalSettings.Get(Configuration.GlobalParameter.RemainingCandleTimeLocation, RemainingCandleTimeLocation.None));
            all.RemainingCandleTimeFlavor = new PickEnumAttribute<RemainingCandleTimeFlavor>(a, group, "Remaining Candle Time Flavor", "RemainingCandleTimeFlavor", 0, default);
            all.OtherPriceGrouping = new GroupingAttribute(a, null, "Other Price Grouping", "OtherPriceGrouping", 0);
            group = all.OtherPriceGrouping;
            all.PreviousDayGrouping = new GroupingAttribute(a, null, "Previous Day Grouping", "PreviousDayGrouping", 0);
            group = all.PreviousDayGrouping;
            all.PreviousDayHighLineWeight = new PickEnumAttribute<IndicatorPenWeight>(a, group, "Previous Day High Line Weight", "PreviousDayHighLineWeight", 0, default);
            all.PreviousDayHighLineColor = new ColorAttribute(a, group, "Previous Day High Line Color", "PreviousDayHighLineColor", 0, (uint)Color.SeaGreen.ToArgb());
            all.PreviousDayHighLineStyle = new PickEnumAttribute<PenStyle>(a, group, "Previous Day High Line Style", "PreviousDayHighLineStyle", 0, default);
            all.PreviousDayLowLineWeight = new PickEnumAttribute<IndicatorPenWeight>(a, group, "Previous Day Low Line Weight", "PreviousDayLowLineWeight", 0, default);
            all.PreviousDayLowLineStyle = new PickEnumAttribute<PenStyle>(a, group, "Previous Day Low Line Style", "PreviousDayLowLineStyle", 0, default);
            all.PreviousDayLowLineColor = new ColorAttribute(a, group, "Previous Day Low Line Color", "PreviousDayLowLineColor", 0, (uint)Color.IndianRed.ToArgb());
            all.TodayDayGrouping = new GroupingAttribute(a, null, "Today Day Grouping", "TodayDayGrouping", 0);
            group = all.TodayDayGrouping;
            all.TodayPreMarketHighLineWeight = new PickEnumAttribute<IndicatorPenWeight>(a, group, "Today Pre Market High Line Weight", "TodayPreMarketHighLineWeight", 0, default);
            all.TodayPreMarketHighLineStyle = new PickEnumAttribute<PenStyle>(a, group, "Today Pre Market High Line Style", "TodayPreMarketHighLineStyle", 0, default);
            all.TodayPreMarketHighLineColor = new ColorAttribute(a, group, "Today Pre Market High Line Color", "TodayPreMarketHighLineColor", 0, (uint)Color.SeaGreen.ToArgb());
            all.TodayPreMarketLowLineWeight = new PickEnumAttribute<IndicatorPenWeight>(a, group, "Today Pre Market Low Line Weight", "TodayPreMarketLowLineWeight", 0, default);
            all.TodayPreMarketLowLineStyle = new PickEnumAttribute<PenStyle>(a, group, "Today Pre Market Low Line Style", "TodayPreMarketLowLineStyle", 0, default);
            all.TodayPreMarketLowLineColor = new ColorAttribute(a, group, "Today Pre Market Low Line Color", "TodayPreMarketLowLineColor", 0, (uint)Color.IndianRed.ToArgb());
            all.DateSeparationGrouping = new GroupingAttribute(a, null, "Date Separation Grouping", "DateSeparationGrouping", 0);
            group = all.DateSeparationGrouping;
            all.ShowDateSeparationForOpen = new BoolAttribute(a, group, "Show Date Separation For Open", "ShowDateSeparationForOpen", 0, false);
            all.ShowDateSeparationForClose = new BoolAttribute(a, group, "Show Date Separation For Close", "ShowDateSeparationForClose", 0, false);
            all.ShowDateSeparationForDay = new BoolAttribute(a, group, "Show Date Separation For Day", "ShowDateSeparationForDay", 0, true);
            all.DateSeparationColor = new ColorAttribute(a, group, "Date Separation Color", "DateSeparationColor", 0, (uint)Color.Gray.ToArgb());
            // These two items follow DateSeparationGrouping, so they sit in that group.
            all.LockVerticalAutoZoom = new BoolAttribute(a, group, "Lock Vertical Auto Zoom", "LockVerticalAutoZoom", 0, false);
            all.PriceBandVerticalScaling = new PickEnumAttribute<PriceBandVerticalScalingBehavior>(a, group, "Price Band Vertical Scaling", "PriceBandVerticalScaling", 0, default);
            all.LogoGrouping = new GroupingAttribute(a, null, "Logo Grouping", "LogoGrouping", 0);
            group = all.LogoGrouping;
            all.ShowLogos = new BoolAttribute(a, group, "Show Logos", "ShowLogos", 0, true);
            all.SymbolGrouping = new GroupingAttribute(a, null, "Symbol Grouping", "SymbolGrouping", 0);
            group = all.SymbolGrouping;
            // Every item from here through OHLCLineWeight is created under SymbolGrouping, because
            // group is not reassigned again in this method.
            all.ShowSymbol = new BoolAttribute(a, group, "Show Symbol", "ShowSymbol", 0, false);
            all.SymbolFontFamily = new FontFamilyAttribute(a, group, "Symbol Font Family", "SymbolFontFamily", 0, "Segoe UI");
            all.SymbolOpacity = new IntegerAttribute(a, group, "Symbol Opacity", "SymbolOpacity", 0, 20, 0, 100);
            all.SymbolSize = new IntegerAttribute(a, group, "Symbol Size", "SymbolSize", 0, 48, 8, 200);
            all.ShowConfirmationOnReplacement = new BoolAttribute(a, group, "Show Confirmation On Replacement", "ShowConfirmationOnReplacement", 0, true);
            all.PriceLabelOverlapping = new BoolAttribute(a, group, "Price Label Overlapping", "PriceLabelOverlapping", 0, false);
            all.BandTitleVisibility = new PickEnumAttribute<ChartBandTitleVisibility>(a, group, "Band Title Visibility", "BandTitleVisibility", 0, default);
            // The title reads the pick as its count of decimals: two, as prices are shown.
            all.BandTitleValueDecimals = new PickEnumAttribute<BarSpacing>(a, group, "Band Title Value Decimals", "BandTitleValueDecimals", 0, (BarSpacing)2);
            all.ShowPnlOnPriceAxis = new PickEnumAttribute<ShowPnlMode>(a, group, "Show Pnl On Price Axis", "ShowPnlOnPriceAxis", 0, default);
            all.ShowCursorCross = new BoolAttribute(a, group, "Show Cursor Cross", "ShowCursorCross", 0, true);
            all.ShowCrosshairBarValues = new BoolAttribute(a, group, "Show Crosshair Bar Values", "ShowCrosshairBarValues", 0, true);
            all.CandleWidth = new PickEnumAttribute<CandleWidth>(a, group, "Candle Width", "CandleWidth", 0, default);
            all.DateAxisLabelSpacing = new PickEnumAttribute<DateAxisLabelSpacing>(a, group, "Date Axis Label Spacing", "DateAxisLabelSpacing", 0, default);
            all.UseShortNumbersFormat = new BoolAttribute(a, group, "Use Short Numbers Format", "UseShortNumbersFormat", 0, true);
            all.ShowInPositionShaded = new BoolAttribute(a, group, "Show In Position Shaded", "ShowInPositionShaded", 0, false);
            all.OHLCLineWeight = new PickEnumAttribute<IndicatorPenWeight>(a, group, "O H L C Line Weight", "OHLCLineWeight", 0, default);
            // Drawing defaults go into the same collection a, so the constructor's loop subscribes
            // to them as well and their edits also raise Changed.
            all.DrawingsDefaults = CreateDrawingsDefaults(a);
            return all;
        }

        private static DrawingsDefaultsAttributes CreateDrawingsDefaults(Attributes a)
        {
            var d = new DrawingsDefaultsAttributes();
            AttributeItem group = null;
            // The same pattern applies here: each grouping is made with a null parent, and the
            // items after it take that grouping as their parent until the next one.
            d.Grouping = new GroupingAttribute(a, null, "Grouping", "Grouping", 0);
            group = d.Grouping;
            d.HorizontalLineGrouping = new GroupingAttribute(a, null, "Horizontal Line Grouping", "HorizontalLineGrouping", 0);
            group = d.HorizontalLineGrouping;
            // The horizontal line's price location starts at the enum's default value.
            d.HorizontalLinePriceLocation = new PickEnumAttribute<PriceLocation>(a, group, "Horizontal Line Price Location", "HorizontalLinePriceLocation", 0, default);
            d.TextNoteGrouping = new GroupingAttribute(a, null, "Text Note Grouping", "TextNoteGrouping", 0);
            group = d.TextNoteGrouping;
            d.TextNoteFontFamily = new FontFamilyAttribute(a, group, "Text Note Font Family", "TextNoteFontFamily", 0, "Segoe UI");
            // The text note font size starts at 10.
            d.TextNoteFontSize = new IntegerAttribute(a, group, "Text Note Font Size", "TextNoteFontSize", 0, 10, 6, 72);
            d.TextNoteFontStyle = new PickEnumAttribute<ChartFontStyle>(a, group, "Text Note Font Style", "TextNoteFontStyle", 0, default);
            d.TextNoteShowLocation = new BoolAttribute(a, group, "Text Note Show Location", "TextNoteShowLocation", 0, false);
            return d;
        }
    }
}
