/*
 * Code-behind for the option chain view. Its constructor only loads the markup-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Platform;
using DevExpress.Xpf.Grid;
using caltaVan.Core.Behaviors;
using caltaVan.Core.Columns;
using caltaVan.UI.Spinners;
using RalvoLio.Models;

namespace caltaVan.UI.OptionChain;

public partial class OptionChainView : UserControl
{
    public OptionChainView()
    {
        InitializeComponent();
    }
}
