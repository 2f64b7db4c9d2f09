using System.Windows;

namespace caltaVan.UI.OptionChain.OrderConfirmation;

/// <summary>
/// Modal WPF window used by the option-chain host shell.
/// </summary>
public partial class OptionChainOrderConfirmationWindow : Window
{
    /// <summary>
    /// Creates the window from its XAML; the content is bound through DataContext.
    /// </summary>
    public OptionChainOrderConfirmationWindow()
    {
        InitializeComponent();
    }
}
