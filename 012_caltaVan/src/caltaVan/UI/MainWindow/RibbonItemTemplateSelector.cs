using System.Windows;
using System.Windows.Controls;

using caltaVan.ViewModels.Ribbon;

namespace caltaVan.UI.MainWindow;


/// <summary>
/// DataTemplateSelector for ribbon items; picks the DataTemplate to use per item based on its
/// view-model type.
/// </summary>
public sealed class RibbonItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate? Default { get; set; }

    public DataTemplate? DropDown { get; set; }

    public DataTemplate? Windows { get; set; }

    public DataTemplate? Separator { get; set; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        // Split buttons and separators have no fallback and can yield null, unlike the windows
        // button, which falls back to Default.
        return item switch
               {
                   RibbonWindowsButtonViewModel => Windows ?? Default,
                   RibbonSplitButtonViewModel => DropDown,
                   RibbonSeparatorViewModel => Separator,
                   _ => Default
               };
    }
}
