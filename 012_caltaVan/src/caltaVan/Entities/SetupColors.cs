using BaseUtils;
using System.Collections.Generic;

namespace caltaVan.Entities
{
	/// <summary>
	/// Generic ComboBox item that stores both display name and value.
	/// </summary>
	/// <typeparam name="T">Type of the actual value amoung ComboBoxItem objects</typeparam>
	public class ComboBoxItem<T>
	{
		public ComboBoxItem(string name, T value)
		{
			Initialize(name, value);
		}

		public ComboBoxItem(T value)
		{
			Initialize(null, value);
		}

		/// <summary>
		/// Display name of ComboBoxItem
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Actual value of ComboBoxItem to sort/filter/bind the data
		/// </summary>
		public T Value { get; set; }

		private void Initialize(string name, T value)
		{
			// Enum values always take their description, so any name passed with an enum value is
			// ignored.
			if (value is System.Enum enumValue)
				this.Name = enumValue.GetDescription();
			else
				this.Name = string.IsNullOrEmpty(name) ? value.ToString() : name;
			this.Value = value;
		}

		/// <summary>
		/// Combo boxes display ToString(), so this returns the display name rather than the value.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}
	}

	/// <summary>
	/// Adds AddItem(name, value) method to simplify values and names of a specific object.
	/// This class simplify the ComboBoxItem definition by using AddItem method.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ComboBoxList<T> : List<ComboBoxItem<T>>
	{
		public void AddItem(string name, T value)
		{
			this.Add(new ComboBoxItem<T>(name, value));
		}
		// in Enums to use enums' Descriptions
		public void AddItem(T value)
		{
			// For enum values the item name comes from the enum's description.
			this.Add(new ComboBoxItem<T>(value));
		}
	}

	public class PreferencesTable
	{
		/// <summary>
		/// With a null grid every flag stays false.
		/// </summary>
		public PreferencesTable(Infragistics.Win.UltraWinGrid.UltraGrid grid)
		{
			if (grid == null)
				return;

			// Only the first band is read; child bands in a hierarchical grid are not considered.
			var _table = grid.DisplayLayout.Bands[0];
			// Default and None both count as no lines, so only an explicit border style turns
			// horizontal lines on.
			this.GridLinesHorizontal = _table.Override.BorderStyleRow != Infragistics.Win.UIElementBorderStyle.Default && _table.Override.BorderStyleRow != Infragistics.Win.UIElementBorderStyle.None;
			this.GridLinesVertical = _table.Override.BorderStyleCell != Infragistics.Win.UIElementBorderStyle.Default && _table.Override.BorderStyleCell != Infragistics.Win.UIElementBorderStyle.None;
			this.IsColHeadersLong = _table.ColHeadersVisible;
			// Row-select click mode highlights whole rows, so any other click action is treated as
			// showing the focus rectangle.
			this.ShowFocusRectangle = !(_table.Override.CellClickAction == Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect);
		}

		public bool GridLinesHorizontal { get; set; }
		public bool GridLinesVertical { get; set; }
		public bool IsColHeadersLong { get; set; }
		public bool ShowFocusRectangle { get; set; }
	}
}
