/*
 * Code-behind for an Expander of button samples; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;

namespace caltaVan.Samples.SystemControls
{
    public partial class ButtonSamples : Expander
    {
        public ButtonSamples()
        {
            InitializeComponent();
        }
    }
}
