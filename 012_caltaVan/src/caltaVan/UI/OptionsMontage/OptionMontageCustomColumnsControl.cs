/*
 * Lets the user choose which order-entry grid columns are shown and in what order, using an
 * available list box and a visible list box, with a matching option-chain pair that only supports
 * moving items between its lists. On load, the items in OrderEntryGridColumn are split by their
 * hidden flags and each gets a position in its list. The visible list is then rebuilt in the
 * column order of the grid's first band. Those stored positions decide where an item is
 * re-inserted when it moves between lists. OrderEntryGridColumn must be set before the control
 * loads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;

namespace caltaVan.UI.OptionsMontage
{
    public partial class OptionMontageCustomColumnsControl : PreferencesHostedControl
    {
        private readonly ComplexOptionsPreferences _preferences;
        /// <summary>
        /// Set to true only at the end of the constructor, once InitializeComponent has created the
        /// child controls.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Grid whose first band gives the on-screen column order used to rebuild the visible list
        /// during Load.
        /// </summary>
        private readonly UltraGrid _grid;

        public IReadOnlyList<GridColumns> OptionChainGridColumns { get; set; }
        /// <summary>
        /// Read by the Load handler; if it is still null when the control loads, both order-entry
        /// lists stay empty.
        /// </summary>
        public IReadOnlyList<GridColumns> OrderEntryGridColumn { get; set; }
        public IReadOnlyList<GridColumns> OptionChainSortColumns { get; set; }
        public IReadOnlyList<GridColumns> OrderEntrySortColumn { get; set; }

        /// <summary>
        /// Returns the list box itself, so callers see its current items rather than a copy.
        /// </summary>
        public ListBox OrderEntryAvailableColumns { get { return this.listOrderEntryAvailableColumns; } }
        public ListBox OrderEntryVisibleColumns { get { return this.listOrderEntryVisibleColumns; } }
        public OptionMontageCustomColumnsControl(ComplexOptionsPreferences preferences, UltraGrid multiLegGrid)
        {
            InitializeComponent();
            this._preferences = preferences;
            _grid = multiLegGrid;
            this._initialized = true;
        }

        private void ComplexOptionsCustomControl_Load(object sender, System.EventArgs e)
        {
            // Loading does nothing until a caller has assigned OrderEntryGridColumn.
            if (OrderEntryGridColumn == null)
                return;

            // Separate counters number each list in input order. For example, with A shown, B
            // hidden and C shown, A gets visiblePosition 0, C gets 1, and B gets availablePosition
            // 0.
            var natAvailablePosition = 0;
            var natVisiblePosition = 0;

            foreach (GridColumns col in OrderEntryGridColumn)
            {
                // Always-visible columns are forced unhidden, so they start in the visible list
                // even if saved as hidden.
                if (col.isAlwaysVisible)
                    col.isHidden = false;

                if (!col.isHidden)
                {
                    col.visiblePosition = natVisiblePosition;
                    natVisiblePosition++;
                    this.listOrderEntryVisibleColumns.Items.Add(col);
                }
                else
                {
                    col.availablePosition = natAvailablePosition;
                    natAvailablePosition++;
                    this.listOrderEntryAvailableColumns.Items.Add(col);
                }
            }

            //Reorder List items
            var columns = _grid.DisplayLayout.Bands[0].Columns;
            // Maps each unhidden grid column's header VisiblePosition to its column text; two
            // columns with the same position would make ToDictionary throw.
            var visColumns = columns.Cast<UltraGridColumn>().Where(column => !column.Hidden).ToDictionary(column => column.Header.VisiblePosition, column => column.Header.Column.ToString());
            var keys = visColumns.Keys.ToList();
            keys.Sort();
            // The visible list filled above is discarded and rebuilt in grid order, so the loop
            // above mainly assigns positions and fills the available list.
            this.listOrderEntryVisibleColumns.Items.Clear();
            foreach (var key in keys)
            {
                foreach (GridColumns col in OrderEntryGridColumn)
                {
                    // Items are matched to grid columns by their ToString text. For example, grid
                    // positions {2: "Qty", 0: "Price"} sort to keys [0, 2], so Price is added
                    // before Qty.
                    if (visColumns[key] != col.ToString())
                        continue;
                    this.listOrderEntryVisibleColumns.Items.Add(col);
                    this.listOrderEntryAvailableColumns.Items.Remove(col);
                }
            }

            // Columns that are in neither list by now are put in the available list, so no column
            // is lost. A column counts here if it was unhidden but the grid did not show it.
            foreach (GridColumns col in OrderEntryGridColumn)
            {
                if (!this.listOrderEntryVisibleColumns.Items.Contains(col) && !this.listOrderEntryAvailableColumns.Items.Contains(col))
                    this.listOrderEntryAvailableColumns.Items.Add(col);
            }
        }

        private void ulbVisibleColumnsOptionChain_Format(object sender, ListControlConvertEventArgs e)
        {
            // Shows each column's caption; items that are not GridColumns keep their default text.
            if (e.ListItem is GridColumns col)
                e.Value = col.ColumnCaption;
        }

        private void ulbAvailableColumnsOptionChain_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.ListItem is GridColumns col)
                e.Value = col.ColumnCaption;
        }

        private void ulbVisibleColumnsOrderEntry_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.ListItem is GridColumns col)
                e.Value = col.ColumnCaption;
        }

        private void ulbAvailableColumnsOrderEntry_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.ListItem is GridColumns col)
                e.Value = col.ColumnCaption;
        }

        private void ubtnMakeAllColVisibleOptionChain_Click(object sender, System.EventArgs e)
        {
            // Copies every item across first, then clears the source list in one step.
            foreach (var item in this.listOptionsChainAvailableColumns.Items)
                this.listOptionsChainVisibleColumns.Items.Add(item);
            this.listOptionsChainAvailableColumns.Items.Clear();
        }

        private void ubtnMakeAllColHiddenOptionChain_Click(object sender, System.EventArgs e)
        {
            foreach (var item in this.listOptionsChainVisibleColumns.Items)
                this.listOptionsChainAvailableColumns.Items.Add(item);
            this.listOptionsChainVisibleColumns.Items.Clear();
        }

        private void ubtnMakeAllColVisibleOrderEntry_Click(object sender, System.EventArgs e)
        {
            foreach (var item in this.listOrderEntryAvailableColumns.Items)
                this.listOrderEntryVisibleColumns.Items.Add(item);
            this.listOrderEntryAvailableColumns.Items.Clear();
        }

        private void ubtnMakeAllColHiddenOrderEntry_Click(object sender, System.EventArgs e)
        {
            foreach (var item in this.listOrderEntryVisibleColumns.Items)
                this.listOrderEntryAvailableColumns.Items.Add(item);
            this.listOrderEntryVisibleColumns.Items.Clear();
        }

        private void ubtnMakeColVisibleOptionChain_Click(object sender, System.EventArgs e)
        {
            // SelectedItems is copied with ToList because removing items while looping over the
            // live selection would change it mid-loop.
            foreach (var item in this.listOptionsChainAvailableColumns.SelectedItems.Cast<object>().ToList())
            {
                this.listOptionsChainVisibleColumns.Items.Add(item);
                this.listOptionsChainAvailableColumns.Items.Remove(item);
            }
        }

        private void ubtnMakeColHiddenOptionChain_Click(object sender, System.EventArgs e)
        {
            foreach (var item in this.listOptionsChainVisibleColumns.SelectedItems.Cast<object>().ToList())
            {
                this.listOptionsChainAvailableColumns.Items.Add(item);
                this.listOptionsChainVisibleColumns.Items.Remove(item);
            }
        }

        private void ubtnMakeColVisibleOrderEntry_Click(object sender, System.EventArgs e)
        {
            // Does nothing when no available column is selected.
            if (this.listOrderEntryAvailableColumns.SelectedItems.Count <= 0)
                return;

            var removedColumns = new List<GridColumns>();
            // Walks the list by index and only records which items to remove. Removing them
            // afterwards keeps the indices valid during the loop.
            for (var i = 0; i < this.listOrderEntryAvailableColumns.Items.Count; i++)
            {
                if (this.listOrderEntryAvailableColumns.SelectedIndices.Contains(i))
                {
                    // A column goes back to its stored visiblePosition if that index is valid; if
                    // the position is -1 or past the end, it is appended. For example,
                    // visiblePosition 2 with five visible items inserts it at index 2.
                    if (((GridColumns)this.listOrderEntryAvailableColumns.Items[i]).visiblePosition == -1 || ((GridColumns)this.listOrderEntryAvailableColumns.Items[i]).visiblePosition > this.listOrderEntryVisibleColumns.Items.Count)
                        this.listOrderEntryVisibleColumns.Items.Add((GridColumns)this.listOrderEntryAvailableColumns.Items[i]);
                    else
                        this.listOrderEntryVisibleColumns.Items.Insert(((GridColumns)this.listOrderEntryAvailableColumns.Items[i]).visiblePosition, (GridColumns)this.listOrderEntryAvailableColumns.Items[i]);
                    removedColumns.Add((GridColumns)this.listOrderEntryAvailableColumns.Items[i]);
                }
            }

            foreach (var column in removedColumns)
                this.listOrderEntryAvailableColumns.Items.Remove(column);

            // Selects the first remaining available column so the user can keep moving columns.
            if (this.listOrderEntryAvailableColumns.Items.Count > 0)
                this.listOrderEntryAvailableColumns.SelectedIndex = 0;
        }

        private void ubtnMakeColHiddenOrderEntry_Click(object sender, System.EventArgs e)
        {
            if (this.listOrderEntryVisibleColumns.SelectedItems.Count <= 0)
                return;

            var removedColumns = new List<GridColumns>();
            for (var i = 0; i < this.listOrderEntryVisibleColumns.Items.Count; i++)
            {
                // Unselected items are skipped, and so are always-visible columns even when
                // selected, so those columns can never be hidden.
                if (!this.listOrderEntryVisibleColumns.SelectedIndices.Contains(i) || ((GridColumns)this.listOrderEntryVisibleColumns.Items[i]).isAlwaysVisible)
                    continue;

                // Uses the availablePosition set at load, with the same rule: -1 or a position
                // past the end appends the column.
                if (((GridColumns)this.listOrderEntryVisibleColumns.Items[i]).availablePosition == -1 || ((GridColumns)this.listOrderEntryVisibleColumns.Items[i]).availablePosition > this.listOrderEntryAvailableColumns.Items.Count)
                    this.listOrderEntryAvailableColumns.Items.Add((GridColumns)this.listOrderEntryVisibleColumns.Items[i]);
                else
                    this.listOrderEntryAvailableColumns.Items.Insert(((GridColumns)this.listOrderEntryVisibleColumns.Items[i]).availablePosition, (GridColumns)this.listOrderEntryVisibleColumns.Items[i]);
                removedColumns.Add((GridColumns)this.listOrderEntryVisibleColumns.Items[i]);
            }
                
            foreach (var column in removedColumns)
                this.listOrderEntryVisibleColumns.Items.Remove(column);
        }

        private void ubtnBottomOrderEntry_Click(object sender, System.EventArgs e)
        {
            if (this.listOrderEntryVisibleColumns.SelectedItems.Count > 0)
            {
                // Works only on the first selected item (SelectedItem and SelectedIndex), even
                // when several items are selected.
                object selected = this.listOrderEntryVisibleColumns.SelectedItem;
                this.listOrderEntryVisibleColumns.Items.RemoveAt(this.listOrderEntryVisibleColumns.SelectedIndex);
                this.listOrderEntryVisibleColumns.Items.Add(selected);
                // Reselects the moved item at its new last index so repeated clicks keep acting on
                // it.
                this.listOrderEntryVisibleColumns.SelectedIndex = (this.listOrderEntryVisibleColumns.Items.Count - 1);
            }
        }

        private void ubtnDownOrderEntry_Click(object sender, System.EventArgs e)
        {
            if (this.listOrderEntryVisibleColumns.SelectedItems.Count > 0)
            {
                object selected = this.listOrderEntryVisibleColumns.SelectedItem;
                int index = this.listOrderEntryVisibleColumns.SelectedIndex;
                // An item that is already last stays where it is.
                if (index != this.listOrderEntryVisibleColumns.Items.Count - 1)
                {
                    this.listOrderEntryVisibleColumns.Items.RemoveAt(index);
                    int newPos = index + 1;
                    this.listOrderEntryVisibleColumns.Items.Insert(newPos, selected);
                    this.listOrderEntryVisibleColumns.SelectedIndex = newPos;
                }
            }
        }

        private void ubtnUpOrderEntry_Click(object sender, System.EventArgs e)
        {
            if (this.listOrderEntryVisibleColumns.SelectedItems.Count > 0)
            {
                object selected = this.listOrderEntryVisibleColumns.SelectedItem;
                int index = this.listOrderEntryVisibleColumns.SelectedIndex;
                this.listOrderEntryVisibleColumns.Items.RemoveAt(index);
                // At index 0 the item is put back at 0, so Up on the top item leaves the order
                // unchanged.
                int newPos = (index == 0) ? index : (index - 1);
                this.listOrderEntryVisibleColumns.Items.Insert(newPos, selected);
                this.listOrderEntryVisibleColumns.SelectedIndex = newPos;
            }
        }

        private void ubtnTopOrderEntry_Click(object sender, System.EventArgs e)
        {
            if (this.listOrderEntryVisibleColumns.SelectedItems.Count > 0)
            {
                object selected = this.listOrderEntryVisibleColumns.SelectedItem;
                // Removes the item and re-inserts it at index 0, then selects it there.
                this.listOrderEntryVisibleColumns.Items.RemoveAt(this.listOrderEntryVisibleColumns.SelectedIndex);
                this.listOrderEntryVisibleColumns.Items.Insert(0, selected);
                this.listOrderEntryVisibleColumns.SelectedIndex = 0;
            }
        }

        private void ubtnBottomOptionChain_Click(object sender, System.EventArgs e)
        {
        }

        private void ubtnDownOptionChain_Click(object sender, System.EventArgs e)
        {
        }

        private void ubtnUpOptionChain_Click(object sender, System.EventArgs e)
        {
        }

        private void ubtnTopOptionChain_Click(object sender, System.EventArgs e)
        {
        }
    }
}
