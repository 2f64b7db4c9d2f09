/*
 * Holds one watchlist row of market data for a symbol along with a status object, Locate, whose
 * view type is set from the symbol's ETB check, and an optional link to locate inventory found
 * through LocateManager. SetLocateInventory must be called after Symbol is set, because the
 * inventory key is built from Symbol and the selected account.
 */
using System;
using System.Diagnostics.Contracts;
using BaseUtils.Visuals;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.ShortLocates
{
    public class LocateWatchlist : IDisposable
    {
        public const int SymbolWidth = 48;
        public const int PriceWidth = 45;
        public const int TimeWidth = 60;
        /// <summary>
        /// Leaves Symbol empty, so Locate keeps its Undefined view type until a symbol is assigned.
        /// </summary>
        public LocateWatchlist()
        {
        }
        public LocateWatchlist(string symbol, double lastPrice, double nightlyRate, DateTime lastTime, double open,
            double prevClose, double change, double changeFromClose)
        {
            Symbol = symbol;
            LastPrice = lastPrice;
            NightlyRate = nightlyRate;
            LastTime = lastTime;
            Open = open;
            PrevClose = prevClose;
            Change = change;
            ChangeFromClose = changeFromClose;
            // The limit price starts at the last traded price passed in.
            LimitPrice = LastPrice;
        }

        [VisualField("Symbol", FormatType.AlphaNumeric, true, SymbolWidth), ColumnOptions(AllowEdit = false)]

        public string Symbol
        {
            get => _Symbol;
            // Locate is created by its initializer before any constructor body runs, so this
            // setter can use it even when called from the constructor.
            set
            {
                _Symbol = value;
                // A null, empty or whitespace symbol is stored but leaves Locate's view type as it
                // was; otherwise ETB symbols get ETB and all others Locating.
                if (!string.IsNullOrWhiteSpace(value))
                    Locate.ViewType = LocateManager.IsETB(Symbol) ? LocateViewType.ETB : LocateViewType.Locating;
            }
        }

        [VisualField("LastPrice", FormatType.Price, 4, true, PriceWidth), ColumnOptions(AllowEdit = false)]

        public double LastPrice { get; internal set; }

        [VisualField("NightlyRate", FormatType.Price, 4, true, PriceWidth), ColumnOptions(AllowEdit = false)]

        public double NightlyRate { get; private set; }

        [VisualField("LastTime", FormatType.Time, true, TimeWidth), ColumnOptions(AllowEdit = false)]

        public DateTime LastTime { get; internal set; }

        [VisualField("Open", FormatType.Price, 4, false, PriceWidth), ColumnOptions(AllowEdit = false)]

        public double Open { get; private set; }

        [VisualField("PrevClose", FormatType.Price, 4, false, PriceWidth), ColumnOptions(AllowEdit = false)]

        public double PrevClose { get; private set; }

        [VisualField("Change", FormatType.Price, 4, false, PriceWidth), ColumnOptions(AllowEdit = false)]

        public double Change { get; private set; }

        [VisualField("ChangeFromClose", FormatType.Price, 4, false, PriceWidth), ColumnOptions(AllowEdit = false)]

        public double ChangeFromClose { get; private set; }

        /// <summary>
        /// Reads 0 until SetLocateInventory has found an inventory entry.
        /// </summary>
        [VisualField("Available", FormatType.Number, true, 80), ColumnOptions(AllowEdit = false)]

        public long Available => LocateInventory == null ? 0 : LocateInventory.AvailableDisplay;

        [VisualField("Intraday", FormatType.Bool, false, 50), ColumnOptions(AllowEdit = false)]
        public bool Intraday { get; set; }

        [VisualField("LimitPrice", FormatType.Price, 2, false, 75), ColumnOptions(AllowEdit = false)]
        public double LimitPrice { get; set; }

        [VisualField("Locate", FormatType.AlphaNumeric, true, 75), ColumnOptions(AllowEdit = false)]
        public LocateStatusInfo Locate { get; } = new LocateStatusInfo(LocateViewType.Undefined);

        private LocateInventory LocateInventory;

        private string _Symbol = string.Empty;

        /// <summary>
        /// With no selected account the link is cleared; otherwise the entry for this symbol and
        /// account is looked up, and a miss also leaves it null.
        /// </summary>
        public void SetLocateInventory()
        {
            LocateInventory inventory = null;

            if (LocateManager.SelectedAccount != null)
            {
                LocateManager.LocateInventoryByLocateKey.TryGetValue(
                    LocateManager.GenerateInventoryLocateKey(Symbol, LocateManager.SelectedAccount.InternalAccountId),
                    out inventory);
            }

            LocateInventory = inventory;
        }

        #region Disposable

        protected bool _disposed;

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only marks the instance disposed, and a second call returns at once; there are no
        /// resources to release here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            _disposed = true;
        }

        #endregion
    }

}
