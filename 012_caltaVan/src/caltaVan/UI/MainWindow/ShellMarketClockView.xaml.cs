/*
 * Header clock control whose only code-behind state is IsCompact, a bindable flag that defaults to
 * false.
 */
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.MainWindow
{
    /// <summary>Live session clock for the header bar.</summary>
    public partial class ShellMarketClockView : UserControl
    {
        public ShellMarketClockView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without a change callback, so nothing in this class reacts when the value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty IsCompactProperty = DependencyProperty.Register(
            nameof(IsCompact),
            typeof(bool),
            typeof(ShellMarketClockView),
            new PropertyMetadata(false));

        public bool IsCompact
        {
            get => (bool)GetValue(IsCompactProperty);
            set => SetValue(IsCompactProperty, value);
        }
    }
}
