/*
 * Holds the display settings for one grid column: its positions in the available and visible
 * lists, hidden and always-visible flags, name and caption, number format, alignment, and two
 * tri-state check values for decimal places and comma display. The shorter constructor reuses the
 * name as the caption. Both constructors start the check values at Indeterminate. ToString yields
 * the name, so a list showing these objects shows the names.
 */
using Infragistics.Win;
using System;
using System.Windows.Forms;

namespace caltaVan {
    public class GridColumns {
        public int availablePosition { get; set; }
        public int visiblePosition { get; set; }
        public bool isHidden { get; set; }
        public String ColumnName { get; set; }
        public String ColumnCaption { get; set; }
        public bool isAlwaysVisible { get; set; }

        public System.Globalization.NumberFormatInfo FormatInfo { get; set; }
        public String Format { get ; set; }
        public HAlign Align { get; set; }

        public System.Windows.Forms.CheckState DecimalPlacesChecked { get; set; }
        public System.Windows.Forms.CheckState ShowCommasChecked { get; set; }

        public GridColumns(int availablePosition, int visiblePosition, bool isHidden, String columnName) {
            this.availablePosition = availablePosition;
            this.visiblePosition = visiblePosition;
            this.isHidden = isHidden;
            this.ColumnName = columnName;
            this.ColumnCaption = columnName;
            isAlwaysVisible = false;
            // Both check states start Indeterminate rather than Checked or Unchecked, and the
            // second constructor does the same.
            DecimalPlacesChecked = CheckState.Indeterminate;
            ShowCommasChecked = CheckState.Indeterminate;
        }

        /// <summary>
        /// isAlwaysVisible is optional and defaults to false, so callers may omit it.
        /// </summary>
        public GridColumns(int availablePosition, int visiblePosition, bool isHidden, String columnName, String columnCaption, bool isAlwaysVisible = false) {
            this.availablePosition = availablePosition;
            this.visiblePosition = visiblePosition;
            this.isHidden = isHidden;
            this.ColumnName = columnName;
            this.ColumnCaption = columnCaption;
            this.isAlwaysVisible = isAlwaysVisible;
            DecimalPlacesChecked = CheckState.Indeterminate;
            ShowCommasChecked = CheckState.Indeterminate;
        }

        /// <summary>
        /// Returns ColumnName, not ColumnCaption, so text built from this object shows the raw name
        /// even when a caption is set.
        /// </summary>
        public override string ToString() {
            return this.ColumnName;
        }
    }
}
