/*
 * Immutable event payload for a chosen option contract: activation kind, expiry, put or call side,
 * strike, the selected data column and an optional price symbol.
 */
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.OptionsMontage;

public readonly struct SelectedContractChangeEventArgs
{
    public ActivationKind ActivationKind { get; }
    public DateTime Expiry { get; }
    public FixPutCall PutOrCall { get; }
    public decimal StrikePrice { get; }
    public OptionDataColumn SelectedColumn { get; }
    public OptionSymbol? SelectedPrice { get; }

    /// <summary>
    /// SelectedPrice is null when the caller omits it.
    /// </summary>
    public SelectedContractChangeEventArgs(ActivationKind activationKind, DateTime expiry, FixPutCall putOrCall,
        decimal strikePrice, OptionDataColumn selectedColumn, OptionSymbol? selectedPrice = null)
    {
        ActivationKind = activationKind;
        Expiry = expiry;
        PutOrCall = putOrCall;
        StrikePrice = strikePrice;
        SelectedColumn = selectedColumn;
        SelectedPrice = selectedPrice;
    }
}
