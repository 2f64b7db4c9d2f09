/*
 * Code-behind for the samples window; it only loads its XAML-defined content.
 */
using System.Windows;
using Application = System.Windows.Application;

namespace caltaVan.Samples
{
    public partial class SamplesWindow : Window
    {
        public SamplesWindow()
        {
            InitializeComponent();
        }
    }
}
