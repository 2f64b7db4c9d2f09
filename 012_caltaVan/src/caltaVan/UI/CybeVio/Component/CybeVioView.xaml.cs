using System.Windows;
using CybeVio;
using CybeVio.WpfControl;

namespace caltaVan.UI.CybeVio.Component
{
    public partial class CybeVioView
    {
        public CybeVioView()
        {
            InitializeComponent();
            
            Chart = new WpfChart { Focusable = true, Model = { ShowCopyrightText = false } };
            // This must follow InitializeComponent, which builds ChartHost.
            ChartHost.Children.Add(Chart);
      
        }
        public WpfChart Chart { get; }
        public DevExpress.Xpf.Bars.BarManager BarManager => Manager;
        public DevExpress.Xpf.Bars.PopupMenu ContextMenuPopup { set; get; }
    }
}
