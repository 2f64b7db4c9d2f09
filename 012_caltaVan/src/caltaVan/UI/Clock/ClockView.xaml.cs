/*
 * Registers ClockView's own type as its default style key, so the theme style for that type
 * supplies its look.
 */
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.Clock
{
	public class ClockView : UserControl
	{
		static ClockView()
		{
			var type = typeof(ClockView);

			DefaultStyleKeyProperty.OverrideMetadata(type, new FrameworkPropertyMetadata(type));
		}
	}
}
