/*
 * Builds this Expander by loading its XAML-defined content through InitializeComponent.
 */
using System.Windows.Controls;

namespace caltaVan.Samples.SystemControls;

public partial class CheckBoxSamples : Expander
{
    public CheckBoxSamples()
    {
        InitializeComponent();
    }
}
