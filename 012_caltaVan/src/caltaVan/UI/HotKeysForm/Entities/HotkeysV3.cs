/*
 * Holds the XML-serialized hotkey package: a versioned list of Hotkey definitions, plus decks that
 * place hotkeys on a grid of cells. Each Hotkey keeps its settings in a private string dictionary
 * that XmlSerializer does not write. The persisted form is the KeyValuePair list of "key#@#value"
 * strings. After loading, InitValues must run to fill the dictionary from that list, and before
 * saving, PrepareForSaving must rebuild the list from the dictionary. The typed Get/Set methods
 * read and write only the dictionary, and Verbose turns the stored settings into a one-line
 * description of what a key does.
 */
using BaseUtils;
using DevExpress.DataProcessing;
using caltaVan.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Enums;

namespace caltaVan.UI.HotKeysForm.Entities
{
    [Serializable]
    [XmlRoot("HotkeysV3")]
    public class HotkeysV3
    {
        public const string DefaultHotKeyDeckName = "{Default}";
        public const string DefaultHotKeyDeckDescription = "Default HotKey Deck";
        public static readonly string CurrentHotKeyVersion = "2.2";

        /// <summary>
        /// The copy gets the default Version, not this one's. Decks and hot keys are copied with
        /// their own cell lists and buttons, so editing the copy leaves the source as it is.
        /// </summary>
        public HotkeysV3 Clone()
        {
            var copy = new HotkeysV3();
            foreach (var hk in Hotkeys) copy.Hotkeys.Add(hk.Clone());
            foreach (var hkd in HotKeyDecks) copy.HotKeyDecks.Add(hkd.Clone());
            return copy;
        }

        /// <summary>
        /// New and cloned packages start at CurrentHotKeyVersion; XmlSerializer replaces it with
        /// the stored Version element when the file has one, so after loading it holds the file's
        /// value rather than the current one.
        /// </summary>
        public string Version { get; set; } = CurrentHotKeyVersion;
        public List<Hotkey> Hotkeys { get; set; } = new List<Hotkey>();

        public List<HotKeyDeckData> HotKeyDecks { get; set; } = new List<HotKeyDeckData>();
    }

    [Serializable]
    public class HotKeyDeckData
    {
        /// <summary>
        /// Defaults for a new deck are a 4 by 4 grid with cell outlines shown and no button
        /// spacing. Guid stays Guid.Empty and Description stays null unless they are set
        /// afterwards.
        /// </summary>
        public HotKeyDeckData()
        {
            Name = "";
            Columns = 4;
            Rows = 4;
            ShowCellOutlines = true;
            BackColorString = "#3B3B3B";
            ButtonSpacing = 0;
        }

        /// <summary>
        /// The XmlElement names are the names used on disk, e.g. ShowCellOutlines is written as
        /// ShowGridLines and BackColorString as BackColor. Changing any of these strings stops
        /// existing files from loading those values.
        /// </summary>
        [XmlElement("Guid")]
        public Guid Guid { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("Description")]
        public string Description { get; set; }

        [XmlElement("BackColor")]
        public string BackColorString { get; set; }

        [XmlElement("ShowGridLines")]
        public bool ShowCellOutlines { get; set; }

        [XmlElement("ShowOutline")]
        public bool ShowOutline { get; set; }

        /// <summary>
        /// Columns and Rows are public fields rather than properties; XmlSerializer writes both
        /// kinds the same way.
        /// </summary>
        [XmlElement("Columns")]
        public int Columns;

        [XmlElement("Rows")]
        public int Rows;

        [XmlElement("ButtonSpacing")]
        public int ButtonSpacing { get; set; }

        [XmlElement("Size")]
        public Size Size { get; set; }

        /// <summary>
        /// With XmlElement on a list, each entry is written as a repeated &lt;HotKey&gt; element
        /// directly inside the deck, with no wrapping list element.
        /// </summary>
        [XmlElement("HotKey")]
        public List<HotKey> HotKeys = new List<HotKey>();

        /// <summary>
        /// One placed key: a Guid paired with a table-layout cell, which holds a column and a row.
        /// </summary>
        public class HotKey
        {
            public Guid HotKeyGuid;
            public TableLayoutPanelCellPosition PanelCoordinates;
        }

        /// <summary>
        /// HotKeys?.ToList() gives the copy its own list, so adding or removing cells on the copy
        /// leaves the source list alone. The HotKey entries inside are the same objects in both
        /// lists, so changing an entry's fields shows in both. A null list stays null.
        /// </summary>
        internal HotKeyDeckData Clone()
        {
            return new HotKeyDeckData
            {
                BackColorString = BackColorString, ButtonSpacing = ButtonSpacing, Columns = Columns,
                Description = Description, Guid = Guid, HotKeys = HotKeys?.ToList(), Name = Name, Rows = Rows,
                ShowCellOutlines = ShowCellOutlines, ShowOutline = ShowOutline, Size = Size
            };
        }
    }

    [Serializable]
    public class Hotkey
    {
        /// <summary>
        /// Side, Route and TimeInForce values equal to this marker are left out of the Verbose
        /// text.
        /// </summary>
        public const string NoChange = "<No Change>";

        /// <summary>
        /// Live settings keyed by HotkeyValueName names. The field is private, so XmlSerializer
        /// skips it; InitValues and PrepareForSaving carry it to and from KeyValuePair.
        /// </summary>
        private readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        /// <summary>
        /// The array form is needed for the string.Split(string[], StringSplitOptions) overload
        /// that InitValues and MassageValues call.
        /// </summary>
        private readonly string[] KeyValuePairSeparators = new[] { KeyValuePairSeparator };
        private const string KeyValuePairSeparator = "#@#";

        [XmlElement("Id")]
        public Guid Id { get; set; } = Guid.Empty;

        /// <summary>
        /// IsValid, ActualHotkey and ErrorMsg have no XmlElement attribute, but they are public, so
        /// XmlSerializer still writes them under their property names.
        /// </summary>
        public bool IsValid { get; set; }

        public string ActualHotkey { get; set; } = string.Empty;

        [XmlElement("DisplayAs")]
        public string DisplayAs { get; set; } = string.Empty;

        public string ErrorMsg { get; set; } = string.Empty;

        [XmlElement("Description")]
        public string Description { get; set; } = string.Empty;

        [XmlElement("Name")]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Persisted settings, one "key#@#value" string each, e.g. "TimeInForce#@#DAY". The list
        /// matches Values only right after InitValues or PrepareForSaving.
        /// </summary>
        [XmlElement("KeyValuePair")]
        public List<string> KeyValuePair { get; set; } = new List<string>();

        [XmlElement("HotKeyAction")]
        public HotKeyAction HotKeyAction { get; set; }

        [XmlElement("Button")]
        public HotKeyButtonPrimitive HotKeyButtonPrimitive { get; set; }

        /// <summary>
        /// Not persisted; the internal setter limits assignment to this assembly.
        /// </summary>
        [XmlIgnore]
        public string CurrentSymbol { get; internal set; }

        /// <summary>
        /// Sets IsValid, ActualHotkey and ErrorMsg together from one KeysSequenceProcessor.IsValid
        /// call on DisplayAs, so the three agree after each call.
        /// </summary>
        internal void Validate()
        {
            IsValid = KeysSequenceProcessor.IsValid(DisplayAs, out var hotKey, out var errorMessage);
            ActualHotkey = hotKey;
            ErrorMsg = errorMessage;
        }

        /// <summary>
        /// The copy gets its own Values dictionary and, when a button is present, a new
        /// HotKeyButtonPrimitive carrying the four style strings. Its KeyValuePair list starts
        /// empty, so PrepareForSaving must run on the copy before it is serialized.
        /// </summary>
        internal Hotkey Clone()
        {
            var hotkey = new Hotkey
            {
                IsValid = IsValid, ActualHotkey = ActualHotkey, ErrorMsg = ErrorMsg, Id = Id,
                HotKeyAction = HotKeyAction, DisplayAs = DisplayAs, Description = Description, Name = Name,
                HotKeyButtonPrimitive = HotKeyButtonPrimitive == null ? null : new HotKeyButtonPrimitive
                {
                    Caption = HotKeyButtonPrimitive.Caption, BackColorString = HotKeyButtonPrimitive.BackColorString,
                    ForeColorString = HotKeyButtonPrimitive.ForeColorString, FontString = HotKeyButtonPrimitive.FontString
                }
            };
            hotkey.Values.Clear();

            foreach (var kvp in Values)
                hotkey.Values.Add(kvp.Key, kvp.Value);

            return hotkey;
        }

        /// <summary>
        /// Empties both stores, so a later PrepareForSaving or InitValues cannot bring the old
        /// settings back.
        /// </summary>
        public void ClearValues()
        {
            Values.Clear();
            KeyValuePair.Clear();
        }

        /// <summary>
        /// Rebuilds KeyValuePair entirely from Values, dropping any list entries that are not in
        /// the dictionary. For example, Route = "R1" becomes "Route#@#R1".
        /// </summary>
        public void PrepareForSaving()
        {
            KeyValuePair.Clear();
            foreach (var kvp in Values)
                KeyValuePair.Add(kvp.Key + KeyValuePairSeparator + kvp.Value);
        }

        /// <summary>
        /// Adds each well-formed list entry to Values. An entry must split into exactly two parts,
        /// so "Route" with no separator and "a#@#b#@#c" are both skipped. The first entry for a key
        /// wins and keys already in Values are kept, so a second call adds nothing.
        /// </summary>
        public void InitValues()
        {
            // Edits the split array in place before it is stored: for TimeInForce, "Day" becomes
            // "DAY" and "Day+" becomes "DAY+". Other keys and values pass through unchanged.
            void FixLegacyValues(string[] keyValuePair)
            {
                if (keyValuePair[0] == nameof(HotkeyValueName.TimeInForce))
                {
                    if (keyValuePair[1] == "Day")
                        keyValuePair[1] = "DAY";
                    if (keyValuePair[1] == "Day+")
                        keyValuePair[1] = "DAY+";
                }
            }

            foreach (var keyVal in KeyValuePair)
            {
                var kv = keyVal.Split(KeyValuePairSeparators, StringSplitOptions.None);
                if (kv.Length == 2 && !Values.ContainsKey(kv[0]))
                {
                    FixLegacyValues(kv);
                    Values.Add(kv[0], kv[1]);
                }
            }
        }

        public void MassageValues(string version)
        {
            void FixLegacyValues(string[] keyValuePair)
            {
                if (version == "2.0" && keyValuePair[0] == nameof(HotkeyValueName.TimeInForce))
                {
                    if (keyValuePair[1] == "Day")
                        keyValuePair[1] = "DAY";
                    if (keyValuePair[1] == "Day+")
                        keyValuePair[1] = "DAY+";
                }
            }

            foreach (var keyVal in KeyValuePair)
            {
                var kv = keyVal.Split(KeyValuePairSeparators, StringSplitOptions.None);
                if (kv.Length == 2 && !Values.ContainsKey(kv[0]))
                {
                    FixLegacyValues(kv);
                }
            }
        }

        /// <summary>
        /// TryGetValue leaves val null for a missing key; a missing or empty entry both come back
        /// as "" rather than null.
        /// </summary>
        public string GetString(HotkeyValueName name)
        {
            Values.TryGetValue(name.ToString(), out var val);

            if (!string.IsNullOrEmpty(val))
                return val;
            return string.Empty;
        }

        /// <summary>
        /// Removing first means Add cannot throw on an existing key. A null or empty value only
        /// clears the key, so this method never stores an empty string.
        /// </summary>
        public void SetString(HotkeyValueName name, string value)
        {
            var kvName = name.ToString();
            Values.Remove(kvName);
            if (!string.IsNullOrEmpty(value))
                Values.Add(kvName, value);
        }

        /// <summary>
        /// True is stored as "1"; false removes the key instead of storing "0".
        /// </summary>
        public void SetBoolean(HotkeyValueName name, bool value)
        {
            var kvName = name.ToString();
            Values.Remove(kvName);
            if (value)
                Values.Add(kvName, "1");
        }

        /// <summary>
        /// Only the exact text "1" reads as true; "true", "0" or a missing key all read as false.
        /// </summary>
        public bool GetBoolean(HotkeyValueName name)
        {
            var value = GetString(name);

            return !string.IsNullOrEmpty(value) && value == "1";
        }

        /// <summary>
        /// A missing or empty entry gives null rather than 0, so callers can tell an unset value
        /// from zero.
        /// </summary>
        public int? GetInt(HotkeyValueName name)
        {
            var val = GetString(name);
            return string.IsNullOrEmpty(val) ? null : (int?)ConvertUtils.ToInt(val, 0);
        }

        /// <summary>
        /// Passing null clears the key through SetString.
        /// </summary>
        public void SetInt(HotkeyValueName name, int? value)
        {
            SetString(name, value == null ? null : value.ToString());
        }

        public double? GetDouble(HotkeyValueName name)
        {
            var val = GetString(name);
            return string.IsNullOrEmpty(val) ? null : (double?)ConvertUtils.ToDouble(val, 0.0);
        }

        public void SetDouble(HotkeyValueName name, double? value)
        {
            // Invariant, as the readers (ConvertUtils) parse it.
            SetString(name, value?.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Maps the stored name "EntryPrice" to "AvgPx" before it is parsed as PriceType; every
        /// other string, null included, is returned unchanged.
        /// </summary>
        public static string CheckRemapPriceSource(string priceSource)
        {
            return priceSource == "EntryPrice" ? "AvgPx" : priceSource;
        }

        /// <summary>
        /// Returns true for every action except ToggleCharts and ToggleMarketDepths.
        /// </summary>
        public bool RequiresSymbol()
        {
            return (HotKeyAction != HotKeyAction.ToggleCharts && HotKeyAction != HotKeyAction.ToggleMarketDepths);
        }

        /// <summary>
        /// Rewrites short OrderType codes to FixOrderType names, e.g. "LMT" becomes "Limit" and
        /// "Stop_MKT" becomes "Stop". Other keys and unlisted codes are copied unchanged. Results
        /// go into a new dictionary first because Values cannot be modified while it is being
        /// enumerated. Only Values changes, so PrepareForSaving must run to persist the result.
        /// </summary>
        public void Migrate608EnumStrings()
        {
            Dictionary<string, string> migrated = new Dictionary<string, string>();

            foreach (var kvp in Values)
            {
                var key = kvp.Key;
                var val = kvp.Value;

                if (key == nameof(HotkeyValueName.OrderType))
                {
                    switch (val)
                    {
                        case "MKT": val = nameof(FixOrderType.Market); break;
                        case "LMT": val = nameof(FixOrderType.Limit); break;
                        case "Stop_LMT": val = nameof(FixOrderType.StopLimit); break;
                        case "Stop_MKT": val = nameof(FixOrderType.Stop); break;
                        case "MKT_on_Close": val = nameof(FixOrderType.MarketOnClose); break;
                        case "Range": val = nameof(FixOrderType.RangeOrder); break;
                        case "LMT_on_Close": val = nameof(FixOrderType.LimitOnClose); break;
                        case "LOO": val = nameof(FixOrderType.LimitOnOpen); break;
                        case "MOO": val = nameof(FixOrderType.MarketOnOpen); break;
                    }
                }

                migrated.Add(key, val);
            }

            Values.Clear();
            foreach (var kvp in migrated)
                Values.Add(kvp.Key, kvp.Value);
        }

        /// <summary>
        /// Builds text of the form "key" followed by the action. With no OrderType set, this might
        /// read "\"F 5\" AutoSend Buy 100 Shares on R1 for DAY ". When ActualHotkey is null or
        /// empty, a fixed message is returned instead. For SymbolLocate or any unlisted action, the
        /// action text is empty.
        /// </summary>
        public string Verbose()
        {
            string keyText = ActualHotkey;
            // Only F1 to F9 get the space, e.g. "F5" becomes "F 5". "F10" is not in the list and
            // stays as it is.
            var FKeys = "F1, F2, F3, F4, F5, F6, F7, F8, F9".Split(',').Select(k => k.Trim()).ToList();
            if (FKeys.Contains(keyText))
            {
                //Splitting function key addes space between 'F' and the function key number.
                keyText = keyText.Substring(0, 1) + " " + keyText.Substring(1);
            }
            if (string.IsNullOrEmpty(keyText))
            {
                return "(No keyboard shortcut was defined for this HotKey.)";
            }
            string actionString = string.Empty;
            switch (HotKeyAction)
            {
                case HotKeyAction.ToggleCharts:
                    actionString = "to Toggle Chart Windows";
                    break;
                case HotKeyAction.ToggleMarketDepths:
                    actionString = "to Toggle MarketDepth Windows";
                    break;
                // Only AllOrdersAction adds the confirm wording when OrderConfirm is "1";
                // SymbolOrdersAction never does.
                case HotKeyAction.AllOrdersAction:
                case HotKeyAction.SymbolOrdersAction:
                    // If the selection fails to parse, selectionType is left at the enum default.
                    Enum.TryParse(GetString(HotkeyValueName.OrderSelection), out OrderSelectionType selectionType);
                    var cancelConfirmText = string.Empty;
                    if (HotKeyAction == HotKeyAction.AllOrdersAction && GetString(HotkeyValueName.OrderConfirm) == "1")
                    {
                        cancelConfirmText = " with Confirm Prompt";
                    }
                    var cancelTarget = (HotKeyAction == HotKeyAction.AllOrdersAction) ? "All" : "Active Symbol";
                    actionString = $"to Cancel {selectionType.GetDescription()} on {cancelTarget}{cancelConfirmText}";
                    break;
                case HotKeyAction.LiquidateAll:
                case HotKeyAction.SymbolLiquidate:
                    var liquidateRoute = GetString(HotkeyValueName.Route);
                    var liquidatePercent = ConvertUtils.ToInt(GetString(HotkeyValueName.LiquidateQtyPct), 0);
                    // A missing or zero percentage is described as 100%.
                    if (liquidatePercent == 0) liquidatePercent = 100;
                    var liquidateConfirmText = string.Empty;
                    if (GetString(HotkeyValueName.OrderConfirm) == "1")
                    {
                        liquidateConfirmText = " with Confirm Prompt";
                    }
                    string liquidateText;
                    if (HotKeyAction == HotKeyAction.LiquidateAll)
                    {
                        // A missing LiquidateSecurityType falls back to 1 before the cast to the
                        // enum.
                        liquidateText = ((LiquidateSecurityType)GetInt(HotkeyValueName.LiquidateSecurityType).GetValueOrDefault(1)).GetDescription();
                    }
                    else liquidateText = "Liquidate Active Symbol";
                    actionString = $"to {liquidateText} by {liquidatePercent}% using {liquidateRoute}{liquidateConfirmText}";
                    break;
                case HotKeyAction.SetupOrSendOrder:
                    // actionString is still empty here, so this starts the text with the send
                    // mode.
                    actionString += (GetString(HotkeyValueName.AutoSendOrder) == "1") ? "AutoSend " : "Setup ";
                    var side = GetString(HotkeyValueName.Side);
                    if (!string.IsNullOrEmpty(side) && !side.Equals(NoChange))
                    {
                        actionString += side + " ";
                    }
                    var quantity = ConvertUtils.ToInt(GetString(HotkeyValueName.Quantity), 0);
                    if (quantity > 0)
                    {
                        // Missing or unparseable QuantityType text, matched ignoring case, falls
                        // back to Shares. The whole quantity part is left out unless the quantity
                        // is above zero.
                        if (!Enum.TryParse(GetString(HotkeyValueName.QuantityType), true, out QuantityType quantityType)) quantityType = QuantityType.Shares;
                        switch (quantityType)
                        {
                            case QuantityType.Position:
                                actionString += $"{quantity}% of Position ";
                                break;
                            case QuantityType.Shares:
                                actionString += $"{quantity} Shares ";
                                break;
                            case QuantityType.BuyPower:
                                actionString += $"{quantity}% of Buying Power ";
                                break;
                            case QuantityType.Dollar:
                                actionString += $"{quantity} Dollars ";
                                break;
                            case QuantityType.LocateAvailable:
                                actionString += $"{quantity}% of Available Locates ";
                                break;
                        }
                    }
                    var priceText = string.Empty;
                    if (Enum.TryParse(GetString(HotkeyValueName.OrderType), out FixOrderType orderType))
                    {
                        actionString += orderType.DisplayName() + " ";
                        // priceSource and stopPriceSource hold the parsed PriceType's numeric
                        // value and stay 0.0 when parsing fails. Only values below -1 are
                        // described by name and offset; any other value is described as a
                        // user-loaded price.
                        double priceSource = 0.0;
                        if (Enum.TryParse(CheckRemapPriceSource(GetString(HotkeyValueName.PriceSource)), out PriceType priceType))
                        {
                            priceSource = (int)priceType;
                        }
                        double stopPriceSource = 0.0;
                        if (Enum.TryParse(CheckRemapPriceSource(GetString(HotkeyValueName.StopPriceSource)), out PriceType stopPriceType))
                        {
                            stopPriceSource = (int)stopPriceType;
                        }
                        var priceOffset = ConvertUtils.ToDouble(GetString(HotkeyValueName.PriceOffset), 0.0);
                        var stopPriceOffset = ConvertUtils.ToDouble(GetString(HotkeyValueName.StopPriceOffset), 0.0);
                        switch (orderType)
                        {
                            case FixOrderType.Market:
                            case FixOrderType.MarketOnClose:
                                break;
                            case FixOrderType.Limit:
                            case FixOrderType.Pegged:
                                if (priceSource < -1)
                                {
                                    // The +0.00;-0.00 format always shows a sign and two decimals:
                                    // 0.05 gives "+0.05", -0.1 gives "-0.10", and 0 gives "+0.00".
                                    priceText =
                                        $"at ({priceType}{priceOffset:+0.00;-0.00})";
                                }
                                else
                                    priceText += "at UserLoaded Price";
                                break;
                            case FixOrderType.Stop:
                                if (stopPriceSource < -1)
                                {
                                    priceText =
                                        $"at Stop ({stopPriceType}{stopPriceOffset:+0.00;-0.00})";
                                }
                                else
                                    priceText += "at UserLoaded StopPrice";
                                break;
                            case FixOrderType.StopLimit:
                                if (stopPriceSource < -1)
                                {
                                    priceText =
                                        $"at Stop ({stopPriceType}{stopPriceOffset:+0.00;-0.00})";
                                }
                                else
                                    priceText += "at UserLoaded StopPrice";
                                if (priceSource < -1)
                                {
                                    priceText +=
                                        $" LMT at ({priceType}{priceOffset:+0.00;-0.00})";
                                }
                                else
                                    priceText += " LMT at UserLoaded Price";
                                break;
                            case FixOrderType.TrailingStopLimit:
                                priceText = $"for Price Type of {priceType} and Trail Amount of {GetString(HotkeyValueName.TrailAmount):+0.00;-0.00})";
                                break;
                        }
                    }

                    // Route and TimeInForce are appended after the order type, and priceText goes
                    // last even though it was built first.
                    var route = GetString(HotkeyValueName.Route);
                    if (!string.IsNullOrEmpty(route) && !route.Equals(NoChange))
                    {
                        actionString += "on " + route + " ";
                    }
                    var timeInForce = GetString(HotkeyValueName.TimeInForce);
                    if (!string.IsNullOrEmpty(timeInForce) && !timeInForce.Equals(NoChange))
                    {
                        actionString += "for " + timeInForce + " ";
                    }

                    actionString += priceText;
                    break;
                case HotKeyAction.SymbolLocate:
                    break;
            }
            return "\"" + keyText + "\" " + actionString;
        }
    }

    public static class HotKeyEnums
    {
        /// <summary>
        /// Both "All Orders" and "All Order" give AllOrders. Any other text, null included, gives
        /// LastOrder.
        /// </summary>
        public static OrderSelectionType OrderSelectionFromDisplayName(string orderSelectionType)
        {
            switch (orderSelectionType)
            {
                case "First Order":
                    return OrderSelectionType.FirstOrder;
                case "Last Order":
                    return OrderSelectionType.LastOrder;
                case "All Sells":
                    return OrderSelectionType.AllSells;
                case "All Buys":
                    return OrderSelectionType.AllBuys;
                case "All Shorts":
                    return OrderSelectionType.AllShorts;
                case "All Covers":
                    return OrderSelectionType.AllCovers;
                case "All Orders":
                case "All Order":
                    return OrderSelectionType.AllOrders;
                default:
                    return OrderSelectionType.LastOrder;
            }
        }

        /// <summary>
        /// Each HotkeyType paired with its display text, held in a static list that every caller
        /// shares.
        /// </summary>
        public static List<Tuple<HotkeyType, string>> HotkeyTypes = new List<Tuple<HotkeyType, string>>
        {
            new Tuple<HotkeyType, string>(HotkeyType.OSSystemWide, "System Wide"),
            new Tuple<HotkeyType, string>(HotkeyType.Application, "DalmeTix"),
            new Tuple<HotkeyType, string>(HotkeyType.Window, "Window"),
        };
    }

    public static class HotkeyExtensions
    {
        /// <summary>
        /// Reads the setting as an int and converts it with To&lt;T&gt;. A missing or empty entry
        /// returns defaultValue, and a null hotkey throws ArgumentNullException.
        /// </summary>
        public static T ValueOf<T>(this Hotkey hotkey, HotkeyValueName name, T defaultValue) 
            where T : Enum
        {
            ArgumentNullException.ThrowIfNull(hotkey, nameof(hotkey));

            var value = hotkey.GetInt(name);
            return value == null ? defaultValue : value.To<T>();
        }
    }
}
