/*
 * Holds the identity and expand state of one row in a parent/child row tree. RowId and ParentRowId
 * link rows together, and each setter raises change notification only when the value really
 * changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.MarketWatch
{
    public abstract class AbstractHierarchicalRowViewModel : ObservableObject
    {
        private int _rowId;
        private int _parentRowId;

        public int ParentRowId
        {
            get => _parentRowId;
            set => SetProperty(ref _parentRowId, value);
        }

        public int RowId
        {
            get => _rowId;
            set => SetProperty(ref _rowId, value);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        /// <summary>
        /// A new row starts expanded, so its children show until IsExpanded is set to false.
        /// </summary>
        private bool _isExpanded = true;
    }
}
