/*
 * Declares a templated control with a Symbol property whose look comes entirely from its default
 * style.
 */
using caltaVan.Core;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.Controls
{
    public class SymbolPresenter : Control
    {
        public static readonly DependencyProperty SymbolProperty =
            DependencyProperty.Register(nameof(Symbol), typeof(string), typeof(SymbolPresenter), new PropertyMetadata(null));

        static SymbolPresenter()
        {
            var type = typeof(SymbolPresenter);

            // Makes WPF look up the implicit style keyed by this type, so a style for
            // SymbolPresenter must exist in the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
        }

        public string Symbol
        {
            get => (string)GetValue(SymbolProperty);
            set => SetValue(SymbolProperty, value);
        }
    }
}
