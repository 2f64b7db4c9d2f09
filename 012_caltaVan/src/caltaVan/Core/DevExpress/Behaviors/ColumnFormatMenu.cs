/*
 * Attached property for grid views that hooks the column header menu. It removes the menu item
 * named by MenuItemName when the column's data context is a Column accepted by
 * ColumnNumericFormat.CanCustomize.
 */
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using caltaVan.Core.Columns;

namespace caltaVan.Core.DevExpress.Behaviors {
	public static class ColumnFormatMenu {
		private const string MenuItemName = "ColumnFormatDecimals";

		public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(ColumnFormatMenu), new PropertyMetadata(false, OnEnableChanged));

		public static void SetEnable(DependencyObject element, bool value) {
			element.SetValue(EnableProperty, value);
		}

		public static bool GetEnable(DependencyObject element) {
			return (bool)element.GetValue(EnableProperty);
		}

		private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is not DataViewBase view)
				return;

			// Removing first keeps the static handler from being added twice when Enable is set
			// true again, and leaves it detached when set false.
			view.ShowGridMenu -= OnShowGridMenu;

			if (e.NewValue is bool enabled && enabled)
				view.ShowGridMenu += OnShowGridMenu;
		}

		private static void OnShowGridMenu(object sender, GridMenuEventArgs e) {
			if (e.MenuType != GridMenuType.Column)
				return;

			// Only column menu info carries a column; any other info yields null and the menu is
			// left unchanged.
			ColumnBase column = (e.MenuInfo as ColumnMenuInfoBase)?.Column;
			if (column == null)
				return;

			if (column.DataContext is not Column definition || !ColumnNumericFormat.CanCustomize(definition))
				return;

			e.Customizations.Add(new RemoveAction { ElementName = MenuItemName });
		}
	}
}
