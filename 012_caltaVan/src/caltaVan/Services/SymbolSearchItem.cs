namespace caltaVan.Services;

/// <summary>One symbol a search offers or the recent list keeps: its ticker, company and exchange.</summary>
public sealed record SymbolSearchItem(string Ticker, string CompanyName, string Exchange);
