/*
 * Models one instrument line in the Market Watch grid. Symbol and Description are columns of this
 * row, while pricing, metrics, fundamentals and position columns live in four child rows created
 * once in the constructor. A level-1 snapshot reaches the three market-data children and
 * Description through SetLevel1. A portfolio position reaches only the Position child, through
 * SetPosition.
 */
using System;
#nullable enable
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.Models.DataClient.Interfaces;
using caltaVan.Core.Columns;
using caltaVan.UI.MarketWatch;

namespace caltaVan.UI.MarketWatch
{
    [ColumnGroup("General")]
    [System.Diagnostics.DebuggerDisplay("DataRow -> RowId: {RowId}, Parent: {ParentRowId}, Symbol: {Instrument.Symbol}")]
    public class MarketWatchDataRow : AbstractHierarchicalRowViewModel
    {
        private ILevel1DataEx? _level1Data;

        public MarketWatchDataRow(MarketInstrument instrument)
        {
            Instrument = instrument;
            // The children start with no data, so their columns stay null until SetLevel1 and
            // SetPosition supply it.
            LivePricing = new InstrumentLivePricingDataRow();
            InstrumentMetrics = new InstrumentMetricsDataRow();
            InstrumentFundamentals = new FundamentalDataRow();
            Position = new PositionDataRow();
        }

        #region symbol editing

        /// <summary>
        /// Raised when the user edits the Symbol column.
        /// </summary>
        public event EventHandler<string>? SymbolEdited;

        [ColumnDefinition("Symbol", Width = 100, ColumnType = ColumnType.Symbol, FixedPosition = FixedPosition.Left, Alignment = ColumnContentAlignment.Left)]
        public string Symbol
        {
            get => Instrument.Symbol;
            set
            {
                // With no handler the edited value is dropped: the getter still reads
                // Instrument.Symbol, so raising the change makes the cell show the old symbol
                // again. With a handler, the value goes to it and Instrument is left unchanged
                // here.
                if (SymbolEdited == null)
                {
                    OnPropertyChanged(nameof(Symbol));
                    return;
                }
                SymbolEdited.Invoke(this, value);
            }
        }

        /// <summary>
        /// Call this after programmatically updating Symbol to refresh the grid cell.
        /// </summary>
        public void NotifySymbolChanged()
        {
            OnPropertyChanged(nameof(Symbol));
        }

        #endregion

        [ColumnDefinition("Description", Width = 200, Alignment = ColumnContentAlignment.Left)]
        public string Description => _level1Data?.Description ?? string.Empty;

        public MarketInstrument Instrument { get; set; }

        public InstrumentLivePricingDataRow LivePricing { get; }
        public InstrumentMetricsDataRow InstrumentMetrics { get; }
        public FundamentalDataRow InstrumentFundamentals { get; }
        public PositionDataRow Position { get; }

        public void SetPosition(IPortfolioPosition? position)
        {
            Position.SetPosition(position);
        }

        public void SetLevel1(ILevel1DataEx? level1Data)
        {
            // Stored before Description's change is raised so that its getter reads the new
            // snapshot; a null snapshot makes Description an empty string.
            _level1Data = level1Data;
            LivePricing.SetLevel1(level1Data);
            InstrumentMetrics.SetLevel1(level1Data);
            InstrumentFundamentals.SetLevel1(level1Data);
            OnPropertyChanged(nameof(Description));
        }
    }
}
