/*
 * Holds one labeled, fixed-width field for the order confirmation display. Label and Width are set
 * at construction, while Value starts empty and raises change notification through SetProperty.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.OptionChain.OrderConfirmation
{
    public sealed class OptionChainOrderConfirmationField : ObservableObject
    {
        private string _value = string.Empty;

        public OptionChainOrderConfirmationField(string label, double width)
        {
            Label = label;
            Width = width;
        }

        public string Label { get; }
        public double Width { get; }

        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }
    }
}
