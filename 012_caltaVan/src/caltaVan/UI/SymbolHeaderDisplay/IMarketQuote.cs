/*
 * Pairs a quote's displayed text with its gain or loss status.
 */
namespace caltaVan.UI.SymbolHeaderDisplay;

public interface IMarketQuote {
  GainLossStatus Status { get; }
  string DisplayValue { get; }
}
