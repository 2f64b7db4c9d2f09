/*
 * Holds the Market Watch display settings: the flash mode and toggles, per-column settings and a
 * watchlist document. Version starts at 1, flashing defaults to on and stretched groups default to
 * off.
 */
using System.Collections.Generic;
using caltaVan.Core.Columns;

namespace caltaVan.UI.MarketWatch
{
    public class MarketWatchSettingsData
    {
        public int Version { get; set; } = 1;

        // Global settings
        public FlashUpdateMode FlashUpdateMode { get; set; }
        public bool IsFlashingEnabled { get; set; } = true;
        public bool ShowGroupsStretched { get; set; } = false;

        /// <summary>
        /// Column settings.
        /// </summary>
        public List<ColumnSettings>? Columns { get; set; }

        /// <summary>
        /// Watchlist document.
        /// </summary>
        public WatchlistFileDocument? Watchlist { get; set; }
    }
}
