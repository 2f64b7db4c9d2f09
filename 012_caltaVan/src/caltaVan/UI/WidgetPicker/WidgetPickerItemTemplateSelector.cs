/*
 * Picks an item template by the view model's concrete type. Windows and popup buttons fall back to
 * Default when their own template is unset; split buttons and separators get DropDown or Separator
 * as set, even if null. Any other item, null included, uses Default.
 */
using System.Windows;
using System.Windows.Controls;
using caltaVan.ViewModels.Ribbon;

namespace caltaVan.UI.WidgetPicker
{
    public sealed class WidgetPickerItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Default { get; set; }
        public DataTemplate DropDown { get; set; }
        public DataTemplate Popup { get; set; }
        public DataTemplate Windows { get; set; }
        public DataTemplate Separator { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return item switch
            {
                RibbonWindowsButtonViewModel => Windows ?? Default,
                RibbonSplitButtonViewModel => DropDown,
                RibbonPopupButtonViewModel => Popup ?? Default,
                RibbonSeparatorViewModel => Separator,
                _ => Default
            };
        }
    }
}
