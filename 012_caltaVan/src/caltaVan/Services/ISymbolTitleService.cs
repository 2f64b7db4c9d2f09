namespace caltaVan.Services;

/// <summary>The title a symbol is shown with (its name or description), as it changes.</summary>
public interface ISymbolTitleService
{
    IObservable<string> ObserveTitle(string symbol);
}
