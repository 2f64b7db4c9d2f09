/*
 * Immutable event payload carrying the newly selected symbol.
 */
namespace caltaVan.UI.OptionsMontage;

public readonly struct SelectedSymbolChangedEventArgs
{
    public readonly string Symbol;

    public SelectedSymbolChangedEventArgs(string symbol)
    {
        Symbol = symbol;
    }
}
