/*
 * Chooses the popup row template from SymbolSearchPopupItem.Type, returning the header, recent or
 * search-result template. Any other object or Type value falls back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.Controls;

public class SymbolSearchPopupItemTemplateSelector
  : DataTemplateSelector
{
  /// <summary>
  /// Assigned from markup; a template left unset makes rows of that type receive null.
  /// </summary>
  public DataTemplate HeaderDataTemplate { get; set; }
  public DataTemplate RecentDataTemplate { get; set; }
  public DataTemplate SearchResultDataTemplate { get; set; }
  
  public override DataTemplate? SelectTemplate(
    object item,
    DependencyObject container)
  {
    if (item is SymbolSearchPopupItem spi)
    {
      switch (spi.Type)
      {
        case SymbolSearchPopupItemType.Header:
          return HeaderDataTemplate;
        case SymbolSearchPopupItemType.Recent:
          return RecentDataTemplate;
        case SymbolSearchPopupItemType.SearchResult:
          return SearchResultDataTemplate;
      }
    }

    return base.SelectTemplate(item, container);
  }
}
