using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using caltaVan.UI.ConditionalOrders.ViewModels;

namespace caltaVan.UI.ConditionalOrders.Views
{
    /// <summary>
    /// The Conditional Orders window; binds ConditionalOrdersViewModel through its DataContext.
    /// </summary>
    public partial class ConditionalOrdersView : UserControl
    {
        public ConditionalOrdersView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A leg's price box that takes focus becomes the target of the next price picked in the
        /// symbol header (the box's Tag names its field).
        /// </summary>
        private void OnPriceFieldFocused(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is FrameworkElement { DataContext: ConditionalOrderLegViewModel leg, Tag: ConditionalOrderPriceField field })
                leg.ActivatePriceFieldCommand.Execute(field);
        }
    }
}
