/*
 * A templated control whose only member is a bindable command, left for its style's template to
 * invoke.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace caltaVan.Controls
{
    public class SvgButton : Control
    {
        public SvgButton()
        {
            // Using GetType rather than typeof lets a subclass pick up a style keyed to its own
            // type.
            this.DefaultStyleKey = this.GetType();
        }
        public static readonly DependencyProperty ButtonCommandProperty =
            DependencyProperty.Register(nameof(ButtonCommand), typeof(ICommand), typeof(SvgButton), new FrameworkPropertyMetadata(null));
        public ICommand ButtonCommand
        {
            get { return (ICommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }
    }
}
