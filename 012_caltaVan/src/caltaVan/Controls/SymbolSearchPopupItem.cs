/*
 * A bindable popup row. IsSelected and Type raise change notifications so keyboard highlighting
 * updates the view, while the symbol, descriptive text, command and source item are fixed when the
 * row is created.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Services;

namespace caltaVan.Controls;

public class SymbolSearchPopupItem
  : ObservableObject
{
  private bool _isSelected;

  public bool IsSelected
  {
    get => _isSelected;
    set => SetProperty(ref _isSelected, value);
  }

  private SymbolSearchPopupItemType _type;

  public SymbolSearchPopupItemType Type
  {
    get => _type;
    set => SetProperty(ref _type, value);
  }

  public required string Symbol { get; init; }
  public string? CompanyName { get; init; }
  public string? Exchange { get; init; }
  public required ICommand SelectCommand { get; init; }
  public SymbolSearchItem? SearchItem { get; init; }
}
