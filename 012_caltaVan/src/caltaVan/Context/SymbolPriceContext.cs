namespace caltaVan.Context;

/// <summary>
/// Context payload carrying an executable ticker symbol and observed price.
/// </summary>
/// <param name="LinkedGroupName">Executable link group carried by the context.</param>
/// <param name="Symbol">Ticker symbol to execute against.</param>
/// <param name="Price">Observed link price associated with the symbol.</param>
public sealed record SymbolPriceContext(string LinkedGroupName, string Symbol, double Price) : ISymbolPriceContext;
