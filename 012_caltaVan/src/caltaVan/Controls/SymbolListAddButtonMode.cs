namespace caltaVan.Controls;

/// <summary>What the symbol list's add button shows: a plus sign or its AddButtonText.</summary>
public enum SymbolListAddButtonMode
{
    Plus,
    Text,
}
