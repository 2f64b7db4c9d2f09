/*
 * Carries an activated quote's strike row, whether it is the call side, and its field name.
 */
using System;

namespace caltaVan.UI.OptionChain;

public sealed class OptionChainQuoteActivatedEventArgs : EventArgs
{
    public required OptionChainStrikeNode Strike { get; init; }

    public required bool IsCall { get; init; }

    public required string FieldName { get; init; }
}
