using System.Windows.Forms;
using CommunityToolkit.Mvvm.Input;
using caltaVan.ViewModels.Ribbon;

namespace DraleNex.UI.Squawk
{
    /// <summary>
    /// The popup of the "Squawk" toolbar entry: a squawk player (<see cref="SquawkUserControl"/>) per
    /// popup. The main form's toolbar drops the control down from its tool; in the WPF shell the
    /// entry's button drops it down under the mouse.
    /// </summary>
    public sealed class SquawkPopupContentFactory : IRibbonPopupContentFactory
    {
        public string ComponentKey => "Squawk";

        public object CreateContent(RibbonPopupButtonViewModel popup)
        {
            var squawk = new SquawkUserControl();
            ToolStripDropDown dropDown = null;
            popup.Command = new RelayCommand(() => (dropDown ??= new ToolStripDropDown { Items = { new ToolStripControlHost(squawk) } }).Show(Cursor.Position));
            return squawk;
        }
    }
}
