using System;
using DynamicData.Kernel;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.OptionsMontage;

/// <summary>
/// Supplies live quote and position streams for each leg symbol shown in the options montage.
/// </summary>
public interface IOptionLegDataProvider {
  /// <summary>
  /// Whether this strategy is a standard option (single-leg) or a multi-leg strategy.
  /// </summary>
  bool IsSingleLeg { get; }

  /// <summary>
  /// The header layout the data provider wants to be presented with.
  /// </summary>
  SpreadViewStyle SpreadViewStyle { get; }

  /// <summary>
  /// Returns a stream of Level 1 data for one leg symbol.
  /// </summary>
  IObservable<ILevel1DataEx> Level1DataFor(string symbol);
  /// <summary>
  /// Optional lets the stream report that no aggregated position exists for the symbol.
  /// </summary>
  IObservable<Optional<IPortfolioPosition>> AggregatedPositionsFor(string symbol);
}
