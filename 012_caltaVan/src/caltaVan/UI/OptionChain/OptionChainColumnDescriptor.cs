/*
 * Describes one grid column: the node field it binds, its header text, its display kind, and its
 * layout from the column definition.
 */
using caltaVan.Core.Columns;

namespace caltaVan.UI.OptionChain;

public sealed class OptionChainColumnDescriptor
{
    public required string FieldName { get; init; }

    public required string Header { get; init; }

    public required OptionChainColumnKind Kind { get; init; }

    public Column Layout { get; init; }
}
