/*
 * Holds the option montage settings: how many strikes to show and which column template to use. It
 * also exposes the fixed choice lists for combo boxes. Both values raise change notifications
 * through SetField and are saved to and loaded from Settings, using the property names as keys.
 */
using System.Collections.Generic;
using System.Linq;
using caltaVan.Core;
using caltaVan.Entities;
using caltaVan.SettingsUtilityTools.Implementation;

namespace caltaVan.UI.OptionMontage
{
    internal class MontageControlSettingsViewModel : NotificationObject
    {
        /// <summary>
        /// The "ALL" choice is stored as 0.
        /// </summary>
        private static readonly IReadOnlyList<ComboBoxItem<int>> AllowableStrikesSelection =
        [
            new("2", 2),
            new("4", 4),
            new("6", 6),
            new("8", 8),
            new("10", 10),
            new("12", 12),
            new("14", 14),
            new("ALL", 0)
        ];

        /// <summary>
        /// The template values are 0, 1, 2, 4 and 5; no choice has the value 3.
        /// </summary>
        private static readonly IReadOnlyList<ComboBoxItem<int>> AllowableColumnsSelection =
        [
            new("Full View (All-in-One)", 0),
            new("Full View (All-in-One) Mirrored", 1),
            new("Bid, Ask, Last, Change, Volume", 2),
            new("Bid, Ask, Greeks, IV", 4),
            new("Bid, Ask, Greeks, IV Mirrored", 5),
        ];

        private const int DefaultMontageColumnTemplate = 0;
        private int _strikeCount;
        private int _montageColumnsSelection;
        /// <summary>
        /// StrikeCount is not checked against AllowableStrikesSelection, so any integer is kept.
        /// </summary>
        public int StrikeCount
        {
            get => _strikeCount;
            set => SetField(ref _strikeCount, value);
        }

        public int MontageColumnsSelection
        {
            get => _montageColumnsSelection;
            set
            {
                // An unlisted value falls back to the first entry. For example, 3 is not listed
                // and becomes 0.
                var selection = AllowableColumnsSelection.Any(c => c.Value == value) ? value // Is it a valid selection?
                    : AllowableColumnsSelection.Count > 0 ? AllowableColumnsSelection[0].Value // Default to the first one
                    : DefaultMontageColumnTemplate; // Failsafe
                SetField(ref _montageColumnsSelection, selection);
            }
        }

        public IReadOnlyList<ComboBoxItem<int>> AllowableStrikeCounts => AllowableStrikesSelection;

        public IReadOnlyList<ComboBoxItem<int>> MontageColumnsCounts => AllowableColumnsSelection;

        public void SavePreferences(Settings settings)
        {
            settings.ApplyPreference(nameof(StrikeCount), StrikeCount);
            settings.ApplyPreference(nameof(MontageColumnsSelection), MontageColumnsSelection);
        }
        
        public void LoadPreferences(Settings settings)
        {
            // Loaded values pass through the property setters, so a stored template number that is
            // not listed becomes the first choice.
            settings.HandlePreference<int>(nameof(StrikeCount), value => StrikeCount = value);
            settings.HandlePreference<int>(nameof(MontageColumnsSelection), value => MontageColumnsSelection = value);
        }
    }
}
