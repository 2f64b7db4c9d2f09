using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using caltaVan.UI.HotKeysForm.Entities;

namespace caltaVan.UI.Util
{
    /// <summary>
    /// Helpers of the hot key decks: the package's decks in display order, finding and adding a
    /// deck, and the button font as stored in the package (a string) and as WPF draws it.
    /// </summary>
    public static class HotKeysUtility
    {
        private static readonly TypeConverter FontConverter = TypeDescriptor.GetConverter(typeof(Font));

        /// <summary>
        /// The package's decks with the default deck first, then by name.
        /// </summary>
        public static IEnumerable<HotKeyDeckData> SortHotKeyDeckNames(HotkeysV3 package) =>
            (package?.HotKeyDecks ?? new List<HotKeyDeckData>())
                .OrderBy(d => d?.Name != HotkeysV3.DefaultHotKeyDeckName)
                .ThenBy(d => d?.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();

        /// <summary>
        /// The deck with the Guid, or null when the package has none; for Guid.Empty a new default
        /// deck (not added to the package) when the package has none.
        /// </summary>
        public static HotKeyDeckData GetHotKeyDeckData(HotkeysV3 package, Guid deckGuid) =>
            package?.HotKeyDecks.FirstOrDefault(d => d != null && d.Guid == deckGuid)
            ?? (deckGuid == Guid.Empty ? new HotKeyDeckData { Name = HotkeysV3.DefaultHotKeyDeckName, Description = HotkeysV3.DefaultHotKeyDeckDescription } : null);

        /// <summary>
        /// Adds an empty deck of the default layout under the Guid, name and description.
        /// </summary>
        public static HotKeyDeckData AddDeckToPackage(HotkeysV3 package, Guid deckGuid, string name, string description)
        {
            var deck = new HotKeyDeckData { Guid = deckGuid, Name = name, Description = description };
            package.HotKeyDecks.Add(deck);
            return deck;
        }

        /// <summary>
        /// The font as the package stores it ("Segoe UI, 9pt, style=Bold").
        /// </summary>
        public static string FontSerializeToString(Font font) => FontConverter.ConvertToInvariantString(font);

        /// <summary>
        /// The stored font, or null when the string is empty or cannot be read.
        /// </summary>
        public static Font FontDeserializeFromString(string fontString)
        {
            if (string.IsNullOrWhiteSpace(fontString)) return null;
            try
            {
                return FontConverter.ConvertFromInvariantString(fontString) as Font;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static double GetFontPointSize(Font font) => font.SizeInPoints;

        /// <summary>
        /// The font's size in points, a size in pixels (or world units) taken at the given DPI.
        /// </summary>
        public static double GetFontPointSize(Font font, double dpi) => font.Unit switch
        {
            GraphicsUnit.Point => font.Size,
            GraphicsUnit.Inch => font.Size * 72.0,
            GraphicsUnit.Document => font.Size * 72.0 / 300.0,
            GraphicsUnit.Millimeter => font.Size * 72.0 / 25.4,
            _ => font.Size * 72.0 / dpi
        };

        /// <summary>
        /// The size the caption takes when drawn word-wrapped in the given area; empty without a font.
        /// </summary>
        public static Size GetRenderedTextSize(string text, Font font, Size area) =>
            font == null ? Size.Empty : System.Windows.Forms.TextRenderer.MeasureText(text, font, area, System.Windows.Forms.TextFormatFlags.WordBreak);

        /// <summary>
        /// Renames the deck with the Guid and sets its description.
        /// </summary>
        public static void EditDeck(HotkeysV3 package, Guid deckGuid, string name, string description)
        {
            var deck = GetHotKeyDeckData(package, deckGuid);
            if (deck == null) return;
            deck.Name = name;
            deck.Description = description;
        }

        /// <summary>
        /// WPF sizes are in device-independent pixels (1/96 inch), points are 1/72 inch.
        /// </summary>
        public static double ToWpfFontSize(double points) => points * 96.0 / 72.0;
    }
}
