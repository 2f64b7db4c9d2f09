/*
 * Code-behind for the group row editor; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace caltaVan.UI.MarketWatch.Grouping.GroupRowEditor;

public partial class GroupRowEditView : UserControl
{
    public GroupRowEditView()
    {
        InitializeComponent();
    }
}
