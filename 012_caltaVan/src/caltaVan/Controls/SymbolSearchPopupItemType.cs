namespace caltaVan.Controls;

/// <summary>Kinds of rows in the symbol search dropdown: section headers and selectable entries.</summary>
public enum SymbolSearchPopupItemType
{
    Header,
    Recent,
    RecentResult,
    SearchResult,
}
