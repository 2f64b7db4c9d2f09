/*
 * Holds the state of one grid as a flat set of named values. Each value lives in a private field
 * behind a property whose setter stores the value and then calls the inherited MarkDirty with that
 * property's C# name. The properties share no logic and no state beyond their own fields, so
 * setting one never changes another and no call order is required. Each property also carries a
 * ClientName attribute whose key is the property name with its first letter lowered; the trailing
 * string properties also carry NativeProperty. The Type override reports a fixed identifier, and
 * the empty constructor leaves every field at its language default.
 */
using Infragistics.Portable;
using Infragistics.Portable.Runtime;

namespace Infragistics.Win.Description
{
    /// <summary>
    /// Every property in this class follows one pattern: a private backing field, a getter that
    /// returns it unchanged, and a setter that assigns first and calls MarkDirty second. Because of
    /// that order, if MarkDirty reads a property it already sees the new value. Setters never
    /// compare old and new values, so assigning the value already held still reaches MarkDirty.
    /// </summary>
    [DontHide]
    [DontObfuscate]
    public class WebGridTypeDescription : WebGridDataBindableDescription
    {
		
        		
        /// <summary>
        /// Overrides the base Type with a constant, so every instance reports "WebGridType" no
        /// matter which of its properties have been set. This override defines only a getter and
        /// has no backing field.
        /// </summary>
        public override string Type
        {
            get
            {
                return "WebGridType";
            }
        }
		
        /// <summary>
        /// Does no work of its own beyond the implicit base constructor call. Fields start at their
        /// defaults: null for strings, objects, descriptions and arrays, false for bools and 0.0
        /// for doubles. MarkDirty is not called for any property until its setter runs.
        /// </summary>
        public WebGridTypeDescription ()
        {

        }

        /// <summary>
        /// Backing field for DisplayDensity, null until assigned. The setter stores any string,
        /// including null or an empty string, and does not compare it with a list of allowed
        /// values.
        /// </summary>
        private string _displayDensity;

        /// <summary>
        /// The ClientName key is "displayDensity" in camelCase, while the setter below passes
        /// "DisplayDensity" to MarkDirty. Both are plain literals rather than nameof, so renaming
        /// the property changes neither string, and each must be edited by hand.
        /// </summary>
        [ClientName("displayDensity")]
        public string DisplayDensity
        {
            get
            {
                return _displayDensity;
            }

            set
            {
                _displayDensity = value;
                // Example: setting DisplayDensity to the same string twice calls
                // MarkDirty("DisplayDensity") twice, because no equality check guards the call.
                MarkDirty("DisplayDensity");
            }
        }

        /// <summary>
        /// Stored as a plain string. This class does no parsing or culture lookup on it, so
        /// whatever text is assigned is what the getter returns.
        /// </summary>
        private string _locale;

        [ClientName("locale")]
        public string Locale
        {
            get
            {
                return _locale;
            }

            set
            {
                _locale = value;
                // Marks only "Locale". LocaleChangeRef near the end of the class is a separate
                // field, and this setter neither reads nor changes it.
                MarkDirty("Locale");
            }
        }

        /// <summary>
        /// Holds a reference to a nested description object. The setter keeps the reference it is
        /// given, so later changes made inside that object do not pass through this setter and do
        /// not produce a MarkDirty("ResourceStrings") call.
        /// </summary>
        private WebGridResourceStringsDescription _resourceStrings;

        [ClientName("resourceStrings")]
        public WebGridResourceStringsDescription ResourceStrings
        {
            get
            {
                return _resourceStrings;
            }

            set
            {
                _resourceStrings = value;
                MarkDirty("ResourceStrings");
            }
        }

        /// <summary>
        /// Defaults to false. Reading RowEditable before any assignment returns false, and at that
        /// point no MarkDirty call has been made for "RowEditable".
        /// </summary>
        private bool _rowEditable;

        [ClientName("rowEditable")]
        public bool RowEditable
        {
            get
            {
                return _rowEditable;
            }

            set
            {
                _rowEditable = value;
                MarkDirty("RowEditable");
            }
        }

        /// <summary>
        /// Independent of HasSummarizedColumns, SummaryPosition and the summary height properties
        /// further down. Setting it changes none of them, and they do not change it.
        /// </summary>
        private bool _rootSummariesEnabled;

        [ClientName("rootSummariesEnabled")]
        public bool RootSummariesEnabled
        {
            get
            {
                return _rootSummariesEnabled;
            }

            set
            {
                _rootSummariesEnabled = value;
                MarkDirty("RootSummariesEnabled");
            }
        }

        /// <summary>
        /// Separate from AllowAdvancedFiltering. Neither setter reads the other field, so any of
        /// the four true/false combinations can be stored.
        /// </summary>
        private bool _allowFiltering;

        [ClientName("allowFiltering")]
        public bool AllowFiltering
        {
            get
            {
                return _allowFiltering;
            }

            set
            {
                _allowFiltering = value;
                MarkDirty("AllowFiltering");
            }
        }

        /// <summary>
        /// Stored apart from RowDragging and DragRowID. The class keeps no rule tying the three
        /// together, so RowDragging can be true while this is false, or the reverse.
        /// </summary>
        private bool _rowDraggable;

        [ClientName("rowDraggable")]
        public bool RowDraggable
        {
            get
            {
                return _rowDraggable;
            }

            set
            {
                _rowDraggable = value;
                MarkDirty("RowDraggable");
            }
        }

        /// <summary>
        /// Typed as object, so it accepts a string, a number, an array or null. The getter returns
        /// exactly the object that was assigned, with no conversion, and a boxed number stays
        /// boxed.
        /// </summary>
        private object _primaryKey;

        [ClientName("primaryKey")]
        public object PrimaryKey
        {
            get
            {
                return _primaryKey;
            }

            set
            {
                _primaryKey = value;
                MarkDirty("PrimaryKey");
            }
        }

        /// <summary>
        /// Holds the string stored under the client key "id". Nothing here checks uniqueness across
        /// instances, so two descriptions can carry the same Id.
        /// </summary>
        private string _id;

        [ClientName("id")]
        public string Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                MarkDirty("Id");
            }
        }

        /// <summary>
        /// Has its own field, separate from RowHeight and DefaultRowHeight further down. Assigning
        /// one of the three leaves the other two as they were and calls MarkDirty with only that
        /// property's name.
        /// </summary>
        private double _renderedRowHeight;

        [ClientName("renderedRowHeight")]
        public double RenderedRowHeight
        {
            get
            {
                return _renderedRowHeight;
            }

            set
            {
                _renderedRowHeight = value;
                MarkDirty("RenderedRowHeight");
            }
        }

        /// <summary>
        /// Any double is stored as given, including negatives, fractions, infinities and NaN. For
        /// example, 1.5 is read back as 1.5, with no rounding.
        /// </summary>
        private double _pipeTrigger;

        [ClientName("pipeTrigger")]
        public double PipeTrigger
        {
            get
            {
                return _pipeTrigger;
            }

            set
            {
                _pipeTrigger = value;
                MarkDirty("PipeTrigger");
            }
        }

        /// <summary>
        /// Has its own field, apart from PipeTrigger and FilteringPipeTrigger. Assigning one of the
        /// three never changes the other two.
        /// </summary>
        private double _summaryPipeTrigger;

        [ClientName("summaryPipeTrigger")]
        public double SummaryPipeTrigger
        {
            get
            {
                return _summaryPipeTrigger;
            }

            set
            {
                _summaryPipeTrigger = value;
                MarkDirty("SummaryPipeTrigger");
            }
        }

        private double _filteringPipeTrigger;

        [ClientName("filteringPipeTrigger")]
        public double FilteringPipeTrigger
        {
            get
            {
                return _filteringPipeTrigger;
            }

            set
            {
                _filteringPipeTrigger = value;
                // Marks "FilteringPipeTrigger" only. The PipeTrigger and SummaryPipeTrigger
                // setters pass their own names and never this one.
                MarkDirty("FilteringPipeTrigger");
            }
        }

        /// <summary>
        /// Defaults to false. The class does not derive this flag from ColumnList or any other
        /// property; it changes only when this setter is called.
        /// </summary>
        private bool _hasColumnLayouts;

        [ClientName("hasColumnLayouts")]
        public bool HasColumnLayouts
        {
            get
            {
                return _hasColumnLayouts;
            }

            set
            {
                _hasColumnLayouts = value;
                MarkDirty("HasColumnLayouts");
            }
        }

        /// <summary>
        /// A plain flag with no link to ColumnInDrag or the column-moving Ref strings at the end of
        /// the class. Each of those is set on its own.
        /// </summary>
        private bool _moving;

        [ClientName("moving")]
        public bool Moving
        {
            get
            {
                return _moving;
            }

            set
            {
                _moving = value;
                MarkDirty("Moving");
            }
        }

        /// <summary>
        /// Defaults to false. Assigning true and later false calls MarkDirty("IsLoading") twice,
        /// once per assignment.
        /// </summary>
        private bool _isLoading;

        [ClientName("isLoading")]
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }

            set
            {
                _isLoading = value;
                MarkDirty("IsLoading");
            }
        }

        /// <summary>
        /// Keeps a reference to the assigned strategy description, or null. Replacing it with a new
        /// object calls MarkDirty here, but editing the existing object in place does not go
        /// through this setter.
        /// </summary>
        private WebDataCloneStrategyDescription _dataCloneStrategy;

        [ClientName("dataCloneStrategy")]
        public WebDataCloneStrategyDescription DataCloneStrategy
        {
            get
            {
                return _dataCloneStrategy;
            }

            set
            {
                _dataCloneStrategy = value;
                MarkDirty("DataCloneStrategy");
            }
        }

        /// <summary>
        /// Holds a WebGridServiceTypeDescription reference under the client key "gridAPI". Its
        /// acronym casing is kept in the ClientName, the property name and the MarkDirty literal
        /// alike.
        /// </summary>
        private WebGridServiceTypeDescription _gridAPI;

        [ClientName("gridAPI")]
        public WebGridServiceTypeDescription GridAPI
        {
            get
            {
                return _gridAPI;
            }

            set
            {
                _gridAPI = value;
                MarkDirty("GridAPI");
            }
        }

        /// <summary>
        /// A free string with no fixed set of values enforced here. An empty string and null are
        /// both stored as given and stay distinct when read back.
        /// </summary>
        private string _filterMode;

        [ClientName("filterMode")]
        public string FilterMode
        {
            get
            {
                return _filterMode;
            }

            set
            {
                _filterMode = value;
                MarkDirty("FilterMode");
            }
        }

        /// <summary>
        /// The first of many untyped object slots. The getter returns whatever was assigned, so
        /// callers must cast the value themselves, and a wrong cast fails in the caller, not here.
        /// </summary>
        private object _theadRow;

        [ClientName("theadRow")]
        public object TheadRow
        {
            get
            {
                return _theadRow;
            }

            set
            {
                _theadRow = value;
                MarkDirty("TheadRow");
            }
        }

        /// <summary>
        /// Separate from TreeGroupArea further down. Each of the two has its own field and its own
        /// MarkDirty name.
        /// </summary>
        private object _groupArea;

        [ClientName("groupArea")]
        public object GroupArea
        {
            get
            {
                return _groupArea;
            }

            set
            {
                _groupArea = value;
                MarkDirty("GroupArea");
            }
        }

        /// <summary>
        /// Ends in Ref like the trailing event-style properties, but it has only ClientName and no
        /// NativeProperty. Its field name also keeps the full property name, unlike those later
        /// fields.
        /// </summary>
        private string _filterCellListRef;

        [ClientName("filterCellListRef")]
        public string FilterCellListRef
        {
            get
            {
                return _filterCellListRef;
            }

            set
            {
                _filterCellListRef = value;
                MarkDirty("FilterCellListRef");
            }
        }

        /// <summary>
        /// An object slot separate from FilterCellListRef and FilteringService. Setting it updates
        /// none of them.
        /// </summary>
        private object _filteringRow;

        [ClientName("filteringRow")]
        public object FilteringRow
        {
            get
            {
                return _filteringRow;
            }

            set
            {
                _filteringRow = value;
                MarkDirty("FilteringRow");
            }
        }

        /// <summary>
        /// An untyped slot, null until assigned. Assigning null after a value calls
        /// MarkDirty("ActionStrip") just as assigning a value does.
        /// </summary>
        private object _actionStrip;

        [ClientName("actionStrip")]
        public object ActionStrip
        {
            get
            {
                return _actionStrip;
            }

            set
            {
                _actionStrip = value;
                MarkDirty("ActionStrip");
            }
        }

        /// <summary>
        /// An object slot with no relation to ColumnResizedRef or any width property. Only this
        /// setter changes it.
        /// </summary>
        private object _resizeLine;

        [ClientName("resizeLine")]
        public object ResizeLine
        {
            get
            {
                return _resizeLine;
            }

            set
            {
                _resizeLine = value;
                MarkDirty("ResizeLine");
            }
        }

        /// <summary>
        /// A single untyped Paginator, kept apart from PaginatorList below. Setting one does not
        /// add to, remove from or replace the other.
        /// </summary>
        private object _paginator;

        [ClientName("paginator")]
        public object Paginator
        {
            get
            {
                return _paginator;
            }

            set
            {
                _paginator = value;
                MarkDirty("Paginator");
            }
        }

        /// <summary>
        /// Stores the array reference itself. Writing PaginatorList[0] = x afterwards changes the
        /// held array without calling the setter, so MarkDirty("PaginatorList") runs only when a
        /// whole array is assigned.
        /// </summary>
        private WebPaginatorDescription[] _paginatorList;

        [ClientName("paginatorList")]
        public WebPaginatorDescription[] PaginatorList
        {
            get
            {
                return _paginatorList;
            }

            set
            {
                _paginatorList = value;
                MarkDirty("PaginatorList");
            }
        }

        /// <summary>
        /// One of several service slots typed as object, alongside SummaryService, SelectionService
        /// and FilteringService. Each has its own field and its own MarkDirty name.
        /// </summary>
        private object _crudService;

        [ClientName("crudService")]
        public object CrudService
        {
            get
            {
                return _crudService;
            }

            set
            {
                _crudService = value;
                MarkDirty("CrudService");
            }
        }

        /// <summary>
        /// Untyped, like CrudService. Assigning the same object instance again still reaches
        /// MarkDirty("SummaryService"), because no equality check guards the call.
        /// </summary>
        private object _summaryService;

        [ClientName("summaryService")]
        public object SummaryService
        {
            get
            {
                return _summaryService;
            }

            set
            {
                _summaryService = value;
                MarkDirty("SummaryService");
            }
        }

        /// <summary>
        /// Holds a WebForOfStateDescription reference. Later changes made inside that object do not
        /// pass through this setter, so they produce no MarkDirty("VirtualizationState") call.
        /// </summary>
        private WebForOfStateDescription _virtualizationState;

        [ClientName("virtualizationState")]
        public WebForOfStateDescription VirtualizationState
        {
            get
            {
                return _virtualizationState;
            }

            set
            {
                _virtualizationState = value;
                MarkDirty("VirtualizationState");
            }
        }

        /// <summary>
        /// An untyped slot unrelated to the string properties CellSelection, RowSelection and
        /// ColumnSelection further down. Setting this one updates none of them.
        /// </summary>
        private object _selectionService;

        [ClientName("selectionService")]
        public object SelectionService
        {
            get
            {
                return _selectionService;
            }

            set
            {
                _selectionService = value;
                MarkDirty("SelectionService");
            }
        }

        /// <summary>
        /// An object slot; its value is returned exactly as assigned.
        /// </summary>
        private object _navigation;

        [ClientName("navigation")]
        public object Navigation
        {
            get
            {
                return _navigation;
            }

            set
            {
                _navigation = value;
                MarkDirty("Navigation");
            }
        }

        /// <summary>
        /// Separate from FilterStrategy, FilteringLogic and the filtering expression trees. This
        /// setter touches only _filteringService.
        /// </summary>
        private object _filteringService;

        [ClientName("filteringService")]
        public object FilteringService
        {
            get
            {
                return _filteringService;
            }

            set
            {
                _filteringService = value;
                MarkDirty("FilteringService");
            }
        }

        /// <summary>
        /// An untyped slot, null after construction until the setter runs.
        /// </summary>
        private object _outlet;

        [ClientName("outlet")]
        public object Outlet
        {
            get
            {
                return _outlet;
            }

            set
            {
                _outlet = value;
                MarkDirty("Outlet");
            }
        }

        /// <summary>
        /// Stored independently of HasColumnLayouts and Moving. No property here is computed from
        /// another.
        /// </summary>
        private bool _hasMovableColumns;

        [ClientName("hasMovableColumns")]
        public bool HasMovableColumns
        {
            get
            {
                return _hasMovableColumns;
            }

            set
            {
                _hasMovableColumns = value;
                MarkDirty("HasMovableColumns");
            }
        }

        /// <summary>
        /// Separate from IsCellSelectable and IsMultiRowSelectionEnabled further down. The three
        /// flags can hold any combination.
        /// </summary>
        private bool _isRowSelectable;

        [ClientName("isRowSelectable")]
        public bool IsRowSelectable
        {
            get
            {
                return _isRowSelectable;
            }

            set
            {
                _isRowSelectable = value;
                MarkDirty("IsRowSelectable");
            }
        }

        /// <summary>
        /// Defaults to false. The class does not read IsRowSelectable when this is set, so
        /// ShowRowSelectors can be true while IsRowSelectable is false.
        /// </summary>
        private bool _showRowSelectors;

        [ClientName("showRowSelectors")]
        public bool ShowRowSelectors
        {
            get
            {
                return _showRowSelectors;
            }

            set
            {
                _showRowSelectors = value;
                MarkDirty("ShowRowSelectors");
            }
        }

        /// <summary>
        /// A flag kept apart from IsRowPinningToTop and the Pinning description. Each has its own
        /// field and MarkDirty name.
        /// </summary>
        private bool _isPinningToStart;

        [ClientName("isPinningToStart")]
        public bool IsPinningToStart
        {
            get
            {
                return _isPinningToStart;
            }

            set
            {
                _isPinningToStart = value;
                MarkDirty("IsPinningToStart");
            }
        }

        /// <summary>
        /// Untyped, so it can hold a column description or any other object. The class does not
        /// check the value against Columns or ColumnList.
        /// </summary>
        private object _columnInDrag;

        [ClientName("columnInDrag")]
        public object ColumnInDrag
        {
            get
            {
                return _columnInDrag;
            }

            set
            {
                _columnInDrag = value;
                MarkDirty("ColumnInDrag");
            }
        }

        /// <summary>
        /// Stored apart from UnpinnedWidth. For example, PinnedWidth 120 and UnpinnedWidth 480 are
        /// kept as two separate numbers; nothing here adds them or compares either with OuterWidth.
        /// </summary>
        private double _pinnedWidth;

        [ClientName("pinnedWidth")]
        public double PinnedWidth
        {
            get
            {
                return _pinnedWidth;
            }

            set
            {
                _pinnedWidth = value;
                MarkDirty("PinnedWidth");
            }
        }

        /// <summary>
        /// Independent of PinnedWidth and of the PinnedColumns and UnpinnedColumns arrays. Changing
        /// those arrays leaves this number unchanged.
        /// </summary>
        private double _unpinnedWidth;

        [ClientName("unpinnedWidth")]
        public double UnpinnedWidth
        {
            get
            {
                return _unpinnedWidth;
            }

            set
            {
                _unpinnedWidth = value;
                MarkDirty("UnpinnedWidth");
            }
        }

        /// <summary>
        /// Any double is accepted, including negative values; a margin of -4 is stored and returned
        /// as -4.
        /// </summary>
        private double _summariesMargin;

        [ClientName("summariesMargin")]
        public double SummariesMargin
        {
            get
            {
                return _summariesMargin;
            }

            set
            {
                _summariesMargin = value;
                MarkDirty("SummariesMargin");
            }
        }

        /// <summary>
        /// A string held under the key "headSelectorBaseAriaLabel". Nothing here combines it with
        /// HeadSelectorTemplateRef or any other property.
        /// </summary>
        private string _headSelectorBaseAriaLabel;

        [ClientName("headSelectorBaseAriaLabel")]
        public string HeadSelectorBaseAriaLabel
        {
            get
            {
                return _headSelectorBaseAriaLabel;
            }

            set
            {
                _headSelectorBaseAriaLabel = value;
                MarkDirty("HeadSelectorBaseAriaLabel");
            }
        }

        /// <summary>
        /// Not derived from VisibleColumns. Assigning an empty array to VisibleColumns leaves this
        /// flag as it was, and false stays false until this setter sets it true.
        /// </summary>
        private bool _hasVisibleColumns;

        [ClientName("hasVisibleColumns")]
        public bool HasVisibleColumns
        {
            get
            {
                return _hasVisibleColumns;
            }

            set
            {
                _hasVisibleColumns = value;
                MarkDirty("HasVisibleColumns");
            }
        }

        /// <summary>
        /// Stored apart from ShowExpandAll and ExpansionDepth. Each is set only through its own
        /// setter.
        /// </summary>
        private bool _hasExpandableChildren;

        [ClientName("hasExpandableChildren")]
        public bool HasExpandableChildren
        {
            get
            {
                return _hasExpandableChildren;
            }

            set
            {
                _hasExpandableChildren = value;
                MarkDirty("HasExpandableChildren");
            }
        }

        /// <summary>
        /// Defaults to false and changes only when assigned.
        /// </summary>
        private bool _showExpandAll;

        [ClientName("showExpandAll")]
        public bool ShowExpandAll
        {
            get
            {
                return _showExpandAll;
            }

            set
            {
                _showExpandAll = value;
                MarkDirty("ShowExpandAll");
            }
        }

        /// <summary>
        /// A count stored as a double, so a fractional value such as 2.5 is kept unrounded. It is
        /// not recomputed when the column arrays change.
        /// </summary>
        private double _hiddenColumnsCount;

        [ClientName("hiddenColumnsCount")]
        public double HiddenColumnsCount
        {
            get
            {
                return _hiddenColumnsCount;
            }

            set
            {
                _hiddenColumnsCount = value;
                MarkDirty("HiddenColumnsCount");
            }
        }

        /// <summary>
        /// Kept apart from PinnedColumns. Assigning a three-element array to PinnedColumns leaves
        /// this at whatever it held, or 0.0 if it was never set.
        /// </summary>
        private double _pinnedColumnsCount;

        [ClientName("pinnedColumnsCount")]
        public double PinnedColumnsCount
        {
            get
            {
                return _pinnedColumnsCount;
            }

            set
            {
                _pinnedColumnsCount = value;
                MarkDirty("PinnedColumnsCount");
            }
        }

        /// <summary>
        /// The first of a run of template reference strings, each with its own field. Setting one
        /// template Ref leaves every other Ref unchanged.
        /// </summary>
        private string _iconTemplateRef;

        [ClientName("iconTemplateRef")]
        public string IconTemplateRef
        {
            get
            {
                return _iconTemplateRef;
            }

            set
            {
                _iconTemplateRef = value;
                MarkDirty("IconTemplateRef");
            }
        }

        /// <summary>
        /// A string reference. Null and empty are both accepted and are returned exactly as stored.
        /// </summary>
        private string _groupRowTemplateRef;

        [ClientName("groupRowTemplateRef")]
        public string GroupRowTemplateRef
        {
            get
            {
                return _groupRowTemplateRef;
            }

            set
            {
                _groupRowTemplateRef = value;
                MarkDirty("GroupRowTemplateRef");
            }
        }

        /// <summary>
        /// Independent of RowSelectorTemplateRef and HeadSelectorTemplateRef. Each of these setters
        /// marks only its own name.
        /// </summary>
        private string _groupByRowSelectorTemplateRef;

        [ClientName("groupByRowSelectorTemplateRef")]
        public string GroupByRowSelectorTemplateRef
        {
            get
            {
                return _groupByRowSelectorTemplateRef;
            }

            set
            {
                _groupByRowSelectorTemplateRef = value;
                MarkDirty("GroupByRowSelectorTemplateRef");
            }
        }

        /// <summary>
        /// Stored as given; no lookup or validation of the referenced name happens in this class.
        /// </summary>
        private string _rowLoadingIndicatorTemplateRef;

        [ClientName("rowLoadingIndicatorTemplateRef")]
        public string RowLoadingIndicatorTemplateRef
        {
            get
            {
                return _rowLoadingIndicatorTemplateRef;
            }

            set
            {
                _rowLoadingIndicatorTemplateRef = value;
                MarkDirty("RowLoadingIndicatorTemplateRef");
            }
        }

        /// <summary>
        /// A separate string from HeadSelectorBaseAriaLabel above, with no coupling between them.
        /// </summary>
        private string _headSelectorTemplateRef;

        [ClientName("headSelectorTemplateRef")]
        public string HeadSelectorTemplateRef
        {
            get
            {
                return _headSelectorTemplateRef;
            }

            set
            {
                _headSelectorTemplateRef = value;
                MarkDirty("HeadSelectorTemplateRef");
            }
        }

        /// <summary>
        /// Follows the same assign-then-mark pattern, with MarkDirty receiving
        /// "RowSelectorTemplateRef" and the client key being "rowSelectorTemplateRef".
        /// </summary>
        private string _rowSelectorTemplateRef;

        [ClientName("rowSelectorTemplateRef")]
        public string RowSelectorTemplateRef
        {
            get
            {
                return _rowSelectorTemplateRef;
            }

            set
            {
                _rowSelectorTemplateRef = value;
                MarkDirty("RowSelectorTemplateRef");
            }
        }

        /// <summary>
        /// One of three sort-icon template strings, alongside the ascending and descending variants
        /// below. Setting this one does not fill in either of the others.
        /// </summary>
        private string _sortHeaderIconTemplateRef;

        [ClientName("sortHeaderIconTemplateRef")]
        public string SortHeaderIconTemplateRef
        {
            get
            {
                return _sortHeaderIconTemplateRef;
            }

            set
            {
                _sortHeaderIconTemplateRef = value;
                MarkDirty("SortHeaderIconTemplateRef");
            }
        }

        /// <summary>
        /// Independent of SortHeaderIconTemplateRef. If only this one is set, the other two stay
        /// null.
        /// </summary>
        private string _sortAscendingHeaderIconTemplateRef;

        [ClientName("sortAscendingHeaderIconTemplateRef")]
        public string SortAscendingHeaderIconTemplateRef
        {
            get
            {
                return _sortAscendingHeaderIconTemplateRef;
            }

            set
            {
                _sortAscendingHeaderIconTemplateRef = value;
                MarkDirty("SortAscendingHeaderIconTemplateRef");
            }
        }

        /// <summary>
        /// Its own field, so an ascending and a descending reference can be assigned in either
        /// order with the same result.
        /// </summary>
        private string _sortDescendingHeaderIconTemplateRef;

        [ClientName("sortDescendingHeaderIconTemplateRef")]
        public string SortDescendingHeaderIconTemplateRef
        {
            get
            {
                return _sortDescendingHeaderIconTemplateRef;
            }

            set
            {
                _sortDescendingHeaderIconTemplateRef = value;
                MarkDirty("SortDescendingHeaderIconTemplateRef");
            }
        }

        /// <summary>
        /// Paired in name with HeaderExpandIndicatorTemplateRef, but stored separately; neither
        /// setter reads the other.
        /// </summary>
        private string _headerCollapseIndicatorTemplateRef;

        [ClientName("headerCollapseIndicatorTemplateRef")]
        public string HeaderCollapseIndicatorTemplateRef
        {
            get
            {
                return _headerCollapseIndicatorTemplateRef;
            }

            set
            {
                _headerCollapseIndicatorTemplateRef = value;
                MarkDirty("HeaderCollapseIndicatorTemplateRef");
            }
        }

        /// <summary>
        /// Null until assigned, and it changes only through this setter.
        /// </summary>
        private string _headerExpandIndicatorTemplateRef;

        [ClientName("headerExpandIndicatorTemplateRef")]
        public string HeaderExpandIndicatorTemplateRef
        {
            get
            {
                return _headerExpandIndicatorTemplateRef;
            }

            set
            {
                _headerExpandIndicatorTemplateRef = value;
                MarkDirty("HeaderExpandIndicatorTemplateRef");
            }
        }

        /// <summary>
        /// Unlike the template Ref strings above, this slot is typed as object and has no Ref
        /// suffix, so it can hold any value.
        /// </summary>
        private object _dragIndicatorIconTemplate;

        [ClientName("dragIndicatorIconTemplate")]
        public object DragIndicatorIconTemplate
        {
            get
            {
                return _dragIndicatorIconTemplate;
            }

            set
            {
                _dragIndicatorIconTemplate = value;
                MarkDirty("DragIndicatorIconTemplate");
            }
        }

        /// <summary>
        /// Another untyped slot. Its getter returns the assigned object unchanged.
        /// </summary>
        private object _dragIndicatorIconBase;

        [ClientName("dragIndicatorIconBase")]
        public object DragIndicatorIconBase
        {
            get
            {
                return _dragIndicatorIconBase;
            }

            set
            {
                _dragIndicatorIconBase = value;
                MarkDirty("DragIndicatorIconBase");
            }
        }

        /// <summary>
        /// A plain flag, false by default.
        /// </summary>
        private bool _disableTransitions;

        [ClientName("disableTransitions")]
        public bool DisableTransitions
        {
            get
            {
                return _disableTransitions;
            }

            set
            {
                _disableTransitions = value;
                MarkDirty("DisableTransitions");
            }
        }

        /// <summary>
        /// Defaults to false. This class does no currency formatting with it; the value is only
        /// stored and returned.
        /// </summary>
        private bool _currencyPositionLeft;

        [ClientName("currencyPositionLeft")]
        public bool CurrencyPositionLeft
        {
            get
            {
                return _currencyPositionLeft;
            }

            set
            {
                _currencyPositionLeft = value;
                MarkDirty("CurrencyPositionLeft");
            }
        }

        /// <summary>
        /// Set only through this setter. Assigning widths elsewhere in this class does not switch
        /// it to true.
        /// </summary>
        private bool _columnWidthSetByUser;

        [ClientName("columnWidthSetByUser")]
        public bool ColumnWidthSetByUser
        {
            get
            {
                return _columnWidthSetByUser;
            }

            set
            {
                _columnWidthSetByUser = value;
                MarkDirty("ColumnWidthSetByUser");
            }
        }

        /// <summary>
        /// A double stored without bounds. Zero, which is also the default, cannot be told apart
        /// from a value explicitly set to zero by reading the property.
        /// </summary>
        private double _headerFeaturesWidth;

        [ClientName("headerFeaturesWidth")]
        public double HeaderFeaturesWidth
        {
            get
            {
                return _headerFeaturesWidth;
            }

            set
            {
                _headerFeaturesWidth = value;
                MarkDirty("HeaderFeaturesWidth");
            }
        }

        /// <summary>
        /// Kept apart from CalcWidth. For example, assigning CalcHeight 600 leaves CalcWidth at its
        /// previous value, 0.0 if it was never set.
        /// </summary>
        private double _calcHeight;

        [ClientName("calcHeight")]
        public double CalcHeight
        {
            get
            {
                return _calcHeight;
            }

            set
            {
                _calcHeight = value;
                MarkDirty("CalcHeight");
            }
        }

        /// <summary>
        /// Independent of OuterWidth, PinnedWidth and UnpinnedWidth. None of these is computed from
        /// the others here.
        /// </summary>
        private double _calcWidth;

        [ClientName("calcWidth")]
        public double CalcWidth
        {
            get
            {
                return _calcWidth;
            }

            set
            {
                _calcWidth = value;
                MarkDirty("CalcWidth");
            }
        }

        /// <summary>
        /// Stored as given; this class does no arithmetic on it.
        /// </summary>
        private double _outerWidth;

        [ClientName("outerWidth")]
        public double OuterWidth
        {
            get
            {
                return _outerWidth;
            }

            set
            {
                _outerWidth = value;
                MarkDirty("OuterWidth");
            }
        }

        /// <summary>
        /// Has its own field, apart from RenderedRowHeight and DefaultRowHeight. The three can hold
        /// different numbers at the same time.
        /// </summary>
        private double _rowHeight;

        [ClientName("rowHeight")]
        public double RowHeight
        {
            get
            {
                return _rowHeight;
            }

            set
            {
                _rowHeight = value;
                MarkDirty("RowHeight");
            }
        }

        /// <summary>
        /// A double with no range check, so 0, negatives and fractions are all kept.
        /// </summary>
        private double _multiRowLayoutRowSize;

        [ClientName("multiRowLayoutRowSize")]
        public double MultiRowLayoutRowSize
        {
            get
            {
                return _multiRowLayoutRowSize;
            }

            set
            {
                _multiRowLayoutRowSize = value;
                MarkDirty("MultiRowLayoutRowSize");
            }
        }

        /// <summary>
        /// Typed as object rather than double, so it can hold a number, a string or null as
        /// assigned, with no conversion.
        /// </summary>
        private object _defaultHeaderGroupMinWidth;

        [ClientName("defaultHeaderGroupMinWidth")]
        public object DefaultHeaderGroupMinWidth
        {
            get
            {
                return _defaultHeaderGroupMinWidth;
            }

            set
            {
                _defaultHeaderGroupMinWidth = value;
                MarkDirty("DefaultHeaderGroupMinWidth");
            }
        }

        /// <summary>
        /// A depth stored as a double; 2.0 and 2.5 are both accepted and kept unrounded.
        /// </summary>
        private double _maxLevelHeaderDepth;

        [ClientName("maxLevelHeaderDepth")]
        public double MaxLevelHeaderDepth
        {
            get
            {
                return _maxLevelHeaderDepth;
            }

            set
            {
                _maxLevelHeaderDepth = value;
                MarkDirty("MaxLevelHeaderDepth");
            }
        }

        /// <summary>
        /// The default row height field is not used as a fallback for RowHeight anywhere in this
        /// class; each getter returns only its own field.
        /// </summary>
        private double _defaultRowHeight;

        [ClientName("defaultRowHeight")]
        public double DefaultRowHeight
        {
            get
            {
                return _defaultRowHeight;
            }

            set
            {
                _defaultRowHeight = value;
                MarkDirty("DefaultRowHeight");
            }
        }

        /// <summary>
        /// Stored and returned unchanged.
        /// </summary>
        private double _scrollSize;

        [ClientName("scrollSize")]
        public double ScrollSize
        {
            get
            {
                return _scrollSize;
            }

            set
            {
                _scrollSize = value;
                MarkDirty("ScrollSize");
            }
        }

        /// <summary>
        /// A free string, kept apart from the Validation description and ValidationStatusChangeRef.
        /// </summary>
        private string _validationTrigger;

        [ClientName("validationTrigger")]
        public string ValidationTrigger
        {
            get
            {
                return _validationTrigger;
            }

            set
            {
                _validationTrigger = value;
                MarkDirty("ValidationTrigger");
            }
        }

        /// <summary>
        /// Holds a WebPinningConfigDescription reference. Later changes made inside that object
        /// bypass this setter and its MarkDirty("Pinning") call.
        /// </summary>
        private WebPinningConfigDescription _pinning;

        [ClientName("pinning")]
        public WebPinningConfigDescription Pinning
        {
            get
            {
                return _pinning;
            }

            set
            {
                _pinning = value;
                MarkDirty("Pinning");
            }
        }

        /// <summary>
        /// An untyped slot, returned exactly as assigned.
        /// </summary>
        private object _parentVirtDir;

        [ClientName("parentVirtDir")]
        public object ParentVirtDir
        {
            get
            {
                return _parentVirtDir;
            }

            set
            {
                _parentVirtDir = value;
                MarkDirty("ParentVirtDir");
            }
        }

        /// <summary>
        /// An object slot named Tbody. The ClientName "tbody" is simply the property name with its
        /// first letter lowered.
        /// </summary>
        private object _tbody;

        [ClientName("tbody")]
        public object Tbody
        {
            get
            {
                return _tbody;
            }

            set
            {
                _tbody = value;
                MarkDirty("Tbody");
            }
        }

        /// <summary>
        /// Another untyped slot, null until set.
        /// </summary>
        private object _verticalScrollContainer;

        [ClientName("verticalScrollContainer")]
        public object VerticalScrollContainer
        {
            get
            {
                return _verticalScrollContainer;
            }

            set
            {
                _verticalScrollContainer = value;
                MarkDirty("VerticalScrollContainer");
            }
        }

        /// <summary>
        /// Separate from RowList, SummariesRowList and the data Ref strings; each has its own
        /// field.
        /// </summary>
        private object _dataRowList;

        [ClientName("dataRowList")]
        public object DataRowList
        {
            get
            {
                return _dataRowList;
            }

            set
            {
                _dataRowList = value;
                MarkDirty("DataRowList");
            }
        }

        /// <summary>
        /// An object slot, independent of DataRowList.
        /// </summary>
        private object _rowList;

        [ClientName("rowList")]
        public object RowList
        {
            get
            {
                return _rowList;
            }

            set
            {
                _rowList = value;
                MarkDirty("RowList");
            }
        }

        /// <summary>
        /// The first of five separate WebColumnTypeDescription arrays. None is filtered or derived
        /// from another, so Columns, VisibleColumns, UnpinnedColumns and PinnedColumns stay as
        /// assigned even after ColumnList changes.
        /// </summary>
        private WebColumnTypeDescription[] _columnList;

        [ClientName("columnList")]
        public WebColumnTypeDescription[] ColumnList
        {
            get
            {
                return _columnList;
            }

            set
            {
                _columnList = value;
                MarkDirty("ColumnList");
            }
        }

        /// <summary>
        /// Stores the array reference. Swapping elements of the held array does not call this
        /// setter, so MarkDirty("Columns") runs only when a whole array is assigned.
        /// </summary>
        private WebColumnTypeDescription[] _columns;

        [ClientName("columns")]
        public WebColumnTypeDescription[] Columns
        {
            get
            {
                return _columns;
            }

            set
            {
                _columns = value;
                MarkDirty("Columns");
            }
        }

        /// <summary>
        /// Not computed from Columns. A column present in Columns need not appear here unless it is
        /// assigned here as well.
        /// </summary>
        private WebColumnTypeDescription[] _visibleColumns;

        [ClientName("visibleColumns")]
        public WebColumnTypeDescription[] VisibleColumns
        {
            get
            {
                return _visibleColumns;
            }

            set
            {
                _visibleColumns = value;
                MarkDirty("VisibleColumns");
            }
        }

        /// <summary>
        /// Independent of PinnedColumns. The class does not check that the two arrays are disjoint,
        /// so the same column object can sit in both.
        /// </summary>
        private WebColumnTypeDescription[] _unpinnedColumns;

        [ClientName("unpinnedColumns")]
        public WebColumnTypeDescription[] UnpinnedColumns
        {
            get
            {
                return _unpinnedColumns;
            }

            set
            {
                _unpinnedColumns = value;
                MarkDirty("UnpinnedColumns");
            }
        }

        /// <summary>
        /// Kept apart from PinnedColumnsCount and PinnedWidth; the array length is not written into
        /// either of them.
        /// </summary>
        private WebColumnTypeDescription[] _pinnedColumns;

        [ClientName("pinnedColumns")]
        public WebColumnTypeDescription[] PinnedColumns
        {
            get
            {
                return _pinnedColumns;
            }

            set
            {
                _pinnedColumns = value;
                MarkDirty("PinnedColumns");
            }
        }

        /// <summary>
        /// A string reference, distinct from the header group Refs that follow.
        /// </summary>
        private string _headerCellListRef;

        [ClientName("headerCellListRef")]
        public string HeaderCellListRef
        {
            get
            {
                return _headerCellListRef;
            }

            set
            {
                _headerCellListRef = value;
                MarkDirty("HeaderCellListRef");
            }
        }

        /// <summary>
        /// Its own field, separate from HeaderGroupsListRef. The two names differ only by "List",
        /// so they are easy to confuse when editing.
        /// </summary>
        private string _headerGroupsRef;

        [ClientName("headerGroupsRef")]
        public string HeaderGroupsRef
        {
            get
            {
                return _headerGroupsRef;
            }

            set
            {
                _headerGroupsRef = value;
                MarkDirty("HeaderGroupsRef");
            }
        }

        /// <summary>
        /// Marks "HeaderGroupsListRef" only.
        /// </summary>
        private string _headerGroupsListRef;

        [ClientName("headerGroupsListRef")]
        public string HeaderGroupsListRef
        {
            get
            {
                return _headerGroupsListRef;
            }

            set
            {
                _headerGroupsListRef = value;
                MarkDirty("HeaderGroupsListRef");
            }
        }

        /// <summary>
        /// An untyped slot, independent of the summary heights and summary flags.
        /// </summary>
        private object _summariesRowList;

        [ClientName("summariesRowList")]
        public object SummariesRowList
        {
            get
            {
                return _summariesRowList;
            }

            set
            {
                _summariesRowList = value;
                MarkDirty("SummariesRowList");
            }
        }

        /// <summary>
        /// An object slot, null until assigned.
        /// </summary>
        private object _headerContainer;

        [ClientName("headerContainer")]
        public object HeaderContainer
        {
            get
            {
                return _headerContainer;
            }

            set
            {
                _headerContainer = value;
                MarkDirty("HeaderContainer");
            }
        }

        /// <summary>
        /// A flag stored apart from CellSelection. The string mode and this bool are not kept in
        /// step here.
        /// </summary>
        private bool _isCellSelectable;

        [ClientName("isCellSelectable")]
        public bool IsCellSelectable
        {
            get
            {
                return _isCellSelectable;
            }

            set
            {
                _isCellSelectable = value;
                MarkDirty("IsCellSelectable");
            }
        }

        /// <summary>
        /// Stored apart from RowSelection and IsRowSelectable, with no coupling between them.
        /// </summary>
        private bool _isMultiRowSelectionEnabled;

        [ClientName("isMultiRowSelectionEnabled")]
        public bool IsMultiRowSelectionEnabled
        {
            get
            {
                return _isMultiRowSelectionEnabled;
            }

            set
            {
                _isMultiRowSelectionEnabled = value;
                MarkDirty("IsMultiRowSelectionEnabled");
            }
        }

        /// <summary>
        /// Not derived from PinnedRecordsCount. Assigning a count of 3 leaves this flag false until
        /// it is set directly.
        /// </summary>
        private bool _hasPinnedRecords;

        [ClientName("hasPinnedRecords")]
        public bool HasPinnedRecords
        {
            get
            {
                return _hasPinnedRecords;
            }

            set
            {
                _hasPinnedRecords = value;
                MarkDirty("HasPinnedRecords");
            }
        }

        /// <summary>
        /// A count stored as a double. Nothing here compares it with HasPinnedRecords or the pinned
        /// Ref strings.
        /// </summary>
        private double _pinnedRecordsCount;

        [ClientName("pinnedRecordsCount")]
        public double PinnedRecordsCount
        {
            get
            {
                return _pinnedRecordsCount;
            }

            set
            {
                _pinnedRecordsCount = value;
                MarkDirty("PinnedRecordsCount");
            }
        }

        /// <summary>
        /// The first of a group of pinned and unpinned data Ref strings, each with its own field.
        /// </summary>
        private string _pinnedRecordsRef;

        [ClientName("pinnedRecordsRef")]
        public string PinnedRecordsRef
        {
            get
            {
                return _pinnedRecordsRef;
            }

            set
            {
                _pinnedRecordsRef = value;
                MarkDirty("PinnedRecordsRef");
            }
        }

        /// <summary>
        /// Its own field; assigning PinnedRecordsRef does not change it.
        /// </summary>
        private string _unpinnedRecordsRef;

        [ClientName("unpinnedRecordsRef")]
        public string UnpinnedRecordsRef
        {
            get
            {
                return _unpinnedRecordsRef;
            }

            set
            {
                _unpinnedRecordsRef = value;
                MarkDirty("UnpinnedRecordsRef");
            }
        }

        /// <summary>
        /// Stored separately from DataViewRef below, even though the names share a suffix.
        /// </summary>
        private string _pinnedDataViewRef;

        [ClientName("pinnedDataViewRef")]
        public string PinnedDataViewRef
        {
            get
            {
                return _pinnedDataViewRef;
            }

            set
            {
                _pinnedDataViewRef = value;
                MarkDirty("PinnedDataViewRef");
            }
        }

        /// <summary>
        /// Marks "PinnedRowsRef" only.
        /// </summary>
        private string _pinnedRowsRef;

        [ClientName("pinnedRowsRef")]
        public string PinnedRowsRef
        {
            get
            {
                return _pinnedRowsRef;
            }

            set
            {
                _pinnedRowsRef = value;
                MarkDirty("PinnedRowsRef");
            }
        }

        /// <summary>
        /// A string reference, null until assigned.
        /// </summary>
        private string _dataViewRef;

        [ClientName("dataViewRef")]
        public string DataViewRef
        {
            get
            {
                return _dataViewRef;
            }

            set
            {
                _dataViewRef = value;
                MarkDirty("DataViewRef");
            }
        }

        /// <summary>
        /// Independent of DataViewRef and FlatDataRef. Each of these setters writes a single field.
        /// </summary>
        private string _filteredSortedDataRef;

        [ClientName("filteredSortedDataRef")]
        public string FilteredSortedDataRef
        {
            get
            {
                return _filteredSortedDataRef;
            }

            set
            {
                _filteredSortedDataRef = value;
                MarkDirty("FilteredSortedDataRef");
            }
        }

        /// <summary>
        /// The longest property name in this group; its ClientName and its MarkDirty literal must
        /// match it letter for letter apart from the first letter's case.
        /// </summary>
        private string _dataWithAddedInTransactionRowsRef;

        [ClientName("dataWithAddedInTransactionRowsRef")]
        public string DataWithAddedInTransactionRowsRef
        {
            get
            {
                return _dataWithAddedInTransactionRowsRef;
            }

            set
            {
                _dataWithAddedInTransactionRowsRef = value;
                MarkDirty("DataWithAddedInTransactionRowsRef");
            }
        }

        /// <summary>
        /// Holds a WebTransactionServiceDescription reference. Assigning a different object calls
        /// MarkDirty; changes made inside the held object do not go through this setter.
        /// </summary>
        private WebTransactionServiceDescription _transactions;

        [ClientName("transactions")]
        public WebTransactionServiceDescription Transactions
        {
            get
            {
                return _transactions;
            }

            set
            {
                _transactions = value;
                MarkDirty("Transactions");
            }
        }

        /// <summary>
        /// Separate from ValidationTrigger and ValidationStatusChangeRef.
        /// </summary>
        private WebGridValidationServiceDescription _validation;

        [ClientName("validation")]
        public WebGridValidationServiceDescription Validation
        {
            get
            {
                return _validation;
            }

            set
            {
                _validation = value;
                MarkDirty("Validation");
            }
        }

        /// <summary>
        /// Kept apart from SummaryRowHeight. For example, DefaultSummaryHeight 36 and
        /// SummaryRowHeight 48 can coexist, and neither setter adjusts the other.
        /// </summary>
        private double _defaultSummaryHeight;

        [ClientName("defaultSummaryHeight")]
        public double DefaultSummaryHeight
        {
            get
            {
                return _defaultSummaryHeight;
            }

            set
            {
                _defaultSummaryHeight = value;
                MarkDirty("DefaultSummaryHeight");
            }
        }

        /// <summary>
        /// Stored unchanged, with no fallback to DefaultSummaryHeight in its getter.
        /// </summary>
        private double _summaryRowHeight;

        [ClientName("summaryRowHeight")]
        public double SummaryRowHeight
        {
            get
            {
                return _summaryRowHeight;
            }

            set
            {
                _summaryRowHeight = value;
                MarkDirty("SummaryRowHeight");
            }
        }

        /// <summary>
        /// Holds a WebToggleDirectiveDescription reference, null until assigned.
        /// </summary>
        private WebToggleDirectiveDescription _rowEditingOverlay;

        [ClientName("rowEditingOverlay")]
        public WebToggleDirectiveDescription RowEditingOverlay
        {
            get
            {
                return _rowEditingOverlay;
            }

            set
            {
                _rowEditingOverlay = value;
                MarkDirty("RowEditingOverlay");
            }
        }

        /// <summary>
        /// A count stored as a double and not recomputed when FilteringExpressionsTree changes.
        /// </summary>
        private double _totalRowsCountAfterFilter;

        [ClientName("totalRowsCountAfterFilter")]
        public double TotalRowsCountAfterFilter
        {
            get
            {
                return _totalRowsCountAfterFilter;
            }

            set
            {
                _totalRowsCountAfterFilter = value;
                MarkDirty("TotalRowsCountAfterFilter");
            }
        }

        /// <summary>
        /// A free string, independent of Page, PerPage and PagingState.
        /// </summary>
        private string _pagingMode;

        [ClientName("pagingMode")]
        public string PagingMode
        {
            get
            {
                return _pagingMode;
            }

            set
            {
                _pagingMode = value;
                MarkDirty("PagingMode");
            }
        }

        /// <summary>
        /// An untyped slot, returned exactly as assigned.
        /// </summary>
        private object _pagingState;

        [ClientName("pagingState")]
        public object PagingState
        {
            get
            {
                return _pagingState;
            }

            set
            {
                _pagingState = value;
                MarkDirty("PagingState");
            }
        }

        /// <summary>
        /// Another object slot, separate from the row edit Ref strings at the end of the class.
        /// </summary>
        private object _rowEditTabs;

        [ClientName("rowEditTabs")]
        public object RowEditTabs
        {
            get
            {
                return _rowEditTabs;
            }

            set
            {
                _rowEditTabs = value;
                MarkDirty("RowEditTabs");
            }
        }

        /// <summary>
        /// Holds a WebSearchInfoDescription reference; later edits inside it bypass this setter.
        /// </summary>
        private WebSearchInfoDescription _lastSearchInfo;

        [ClientName("lastSearchInfo")]
        public WebSearchInfoDescription LastSearchInfo
        {
            get
            {
                return _lastSearchInfo;
            }

            set
            {
                _lastSearchInfo = value;
                MarkDirty("LastSearchInfo");
            }
        }

        /// <summary>
        /// Page and PerPage are independent doubles. Assigning Page = 3 leaves PerPage as it was
        /// and calls only MarkDirty("Page").
        /// </summary>
        private double _page;

        [ClientName("page")]
        public double Page
        {
            get
            {
                return _page;
            }

            set
            {
                _page = value;
                MarkDirty("Page");
            }
        }

        /// <summary>
        /// Any double is accepted, including 0 and negatives; nothing here divides by it or checks
        /// its range.
        /// </summary>
        private double _perPage;

        [ClientName("perPage")]
        public double PerPage
        {
            get
            {
                return _perPage;
            }

            set
            {
                _perPage = value;
                MarkDirty("PerPage");
            }
        }

        /// <summary>
        /// Untyped, so a string, a number or a composite key can be stored as given.
        /// </summary>
        private object _dragRowID;

        [ClientName("dragRowID")]
        public object DragRowID
        {
            get
            {
                return _dragRowID;
            }

            set
            {
                _dragRowID = value;
                MarkDirty("DragRowID");
            }
        }

        /// <summary>
        /// A flag kept apart from RowDraggable and DragRowID above.
        /// </summary>
        private bool _rowDragging;

        [ClientName("rowDragging")]
        public bool RowDragging
        {
            get
            {
                return _rowDragging;
            }

            set
            {
                _rowDragging = value;
                MarkDirty("RowDragging");
            }
        }

        /// <summary>
        /// One of two class-string properties. EvenRowCSS and OddRowCSS have separate fields and
        /// are not combined here.
        /// </summary>
        private string _evenRowCSS;

        [ClientName("evenRowCSS")]
        public string EvenRowCSS
        {
            get
            {
                return _evenRowCSS;
            }

            set
            {
                _evenRowCSS = value;
                MarkDirty("EvenRowCSS");
            }
        }

        /// <summary>
        /// Its ClientName "oddRowCSS" keeps the uppercase CSS, matching the pattern of lowering
        /// only the first letter of the property name.
        /// </summary>
        private string _oddRowCSS;

        [ClientName("oddRowCSS")]
        public string OddRowCSS
        {
            get
            {
                return _oddRowCSS;
            }

            set
            {
                _oddRowCSS = value;
                MarkDirty("OddRowCSS");
            }
        }

        /// <summary>
        /// Stored as a double with no ordering rule against LastEditableColumnIndex. Assigning 5
        /// here and 2 there keeps both values as given.
        /// </summary>
        private double _firstEditableColumnIndex;

        [ClientName("firstEditableColumnIndex")]
        public double FirstEditableColumnIndex
        {
            get
            {
                return _firstEditableColumnIndex;
            }

            set
            {
                _firstEditableColumnIndex = value;
                MarkDirty("FirstEditableColumnIndex");
            }
        }

        /// <summary>
        /// Independent of FirstEditableColumnIndex and HasEditableColumns.
        /// </summary>
        private double _lastEditableColumnIndex;

        [ClientName("lastEditableColumnIndex")]
        public double LastEditableColumnIndex
        {
            get
            {
                return _lastEditableColumnIndex;
            }

            set
            {
                _lastEditableColumnIndex = value;
                MarkDirty("LastEditableColumnIndex");
            }
        }

        /// <summary>
        /// Separate from IsPinningToStart and HasPinnedRecords.
        /// </summary>
        private bool _isRowPinningToTop;

        [ClientName("isRowPinningToTop")]
        public bool IsRowPinningToTop
        {
            get
            {
                return _isRowPinningToTop;
            }

            set
            {
                _isRowPinningToTop = value;
                MarkDirty("IsRowPinningToTop");
            }
        }

        /// <summary>
        /// A plain flag, false by default.
        /// </summary>
        private bool _hasDetails;

        [ClientName("hasDetails")]
        public bool HasDetails
        {
            get
            {
                return _hasDetails;
            }

            set
            {
                _hasDetails = value;
                MarkDirty("HasDetails");
            }
        }

        /// <summary>
        /// Not derived from the column arrays or RootSummariesEnabled.
        /// </summary>
        private bool _hasSummarizedColumns;

        [ClientName("hasSummarizedColumns")]
        public bool HasSummarizedColumns
        {
            get
            {
                return _hasSummarizedColumns;
            }

            set
            {
                _hasSummarizedColumns = value;
                MarkDirty("HasSummarizedColumns");
            }
        }

        /// <summary>
        /// Stored apart from HasColumnLayouts; the two flags can differ.
        /// </summary>
        private bool _hasColumnGroups;

        [ClientName("hasColumnGroups")]
        public bool HasColumnGroups
        {
            get
            {
                return _hasColumnGroups;
            }

            set
            {
                _hasColumnGroups = value;
                MarkDirty("HasColumnGroups");
            }
        }

        /// <summary>
        /// Not computed from FirstEditableColumnIndex or LastEditableColumnIndex.
        /// </summary>
        private bool _hasEditableColumns;

        [ClientName("hasEditableColumns")]
        public bool HasEditableColumns
        {
            get
            {
                return _hasEditableColumns;
            }

            set
            {
                _hasEditableColumns = value;
                MarkDirty("HasEditableColumns");
            }
        }

        /// <summary>
        /// Paired in name with RowCollapsedIndicatorTemplateRef, but each has its own field and
        /// setter.
        /// </summary>
        private string _rowExpandedIndicatorTemplateRef;

        [ClientName("rowExpandedIndicatorTemplateRef")]
        public string RowExpandedIndicatorTemplateRef
        {
            get
            {
                return _rowExpandedIndicatorTemplateRef;
            }

            set
            {
                _rowExpandedIndicatorTemplateRef = value;
                MarkDirty("RowExpandedIndicatorTemplateRef");
            }
        }

        /// <summary>
        /// Null until assigned, and it changes only through this setter.
        /// </summary>
        private string _rowCollapsedIndicatorTemplateRef;

        [ClientName("rowCollapsedIndicatorTemplateRef")]
        public string RowCollapsedIndicatorTemplateRef
        {
            get
            {
                return _rowCollapsedIndicatorTemplateRef;
            }

            set
            {
                _rowCollapsedIndicatorTemplateRef = value;
                MarkDirty("RowCollapsedIndicatorTemplateRef");
            }
        }

        /// <summary>
        /// A template Ref string, independent of the sort icon Refs above.
        /// </summary>
        private string _excelStyleHeaderIconTemplateRef;

        [ClientName("excelStyleHeaderIconTemplateRef")]
        public string ExcelStyleHeaderIconTemplateRef
        {
            get
            {
                return _excelStyleHeaderIconTemplateRef;
            }

            set
            {
                _excelStyleHeaderIconTemplateRef = value;
                MarkDirty("ExcelStyleHeaderIconTemplateRef");
            }
        }

        /// <summary>
        /// A flag stored apart from RowSelection and IsRowSelectable.
        /// </summary>
        private bool _selectRowOnClick;

        [ClientName("selectRowOnClick")]
        public bool SelectRowOnClick
        {
            get
            {
                return _selectRowOnClick;
            }

            set
            {
                _selectRowOnClick = value;
                MarkDirty("SelectRowOnClick");
            }
        }

        /// <summary>
        /// The first of three selection mode strings. Each setter marks only its own name, and no
        /// value list is enforced.
        /// </summary>
        private string _cellSelection;

        [ClientName("cellSelection")]
        public string CellSelection
        {
            get
            {
                return _cellSelection;
            }

            set
            {
                _cellSelection = value;
                MarkDirty("CellSelection");
            }
        }

        /// <summary>
        /// Separate from CellSelection and ColumnSelection.
        /// </summary>
        private string _rowSelection;

        [ClientName("rowSelection")]
        public string RowSelection
        {
            get
            {
                return _rowSelection;
            }

            set
            {
                _rowSelection = value;
                MarkDirty("RowSelection");
            }
        }

        /// <summary>
        /// Stored as given, including null.
        /// </summary>
        private string _columnSelection;

        [ClientName("columnSelection")]
        public string ColumnSelection
        {
            get
            {
                return _columnSelection;
            }

            set
            {
                _columnSelection = value;
                MarkDirty("ColumnSelection");
            }
        }

        /// <summary>
        /// A free string kept apart from SummaryPosition.
        /// </summary>
        private string _summaryCalculationMode;

        [ClientName("summaryCalculationMode")]
        public string SummaryCalculationMode
        {
            get
            {
                return _summaryCalculationMode;
            }

            set
            {
                _summaryCalculationMode = value;
                MarkDirty("SummaryCalculationMode");
            }
        }

        /// <summary>
        /// Independent of SummaryCalculationMode and the summary heights.
        /// </summary>
        private string _summaryPosition;

        [ClientName("summaryPosition")]
        public string SummaryPosition
        {
            get
            {
                return _summaryPosition;
            }

            set
            {
                _summaryPosition = value;
                MarkDirty("SummaryPosition");
            }
        }

        /// <summary>
        /// Typed as this same class, so a description can reference another grid description, or
        /// itself. The setter does no cycle check, so code that follows LastChildGrid, GridParent
        /// or RootGrid can loop.
        /// </summary>
        private WebGridTypeDescription _lastChildGrid;

        [ClientName("lastChildGrid")]
        public WebGridTypeDescription LastChildGrid
        {
            get
            {
                return _lastChildGrid;
            }

            set
            {
                _lastChildGrid = value;
                MarkDirty("LastChildGrid");
            }
        }

        /// <summary>
        /// A string reference, separate from ProcessedExpandedFlatDataRef and
        /// GroupingFlatResultRef.
        /// </summary>
        private string _flatDataRef;

        [ClientName("flatDataRef")]
        public string FlatDataRef
        {
            get
            {
                return _flatDataRef;
            }

            set
            {
                _flatDataRef = value;
                MarkDirty("FlatDataRef");
            }
        }

        /// <summary>
        /// An untyped slot, null until set.
        /// </summary>
        private object _childRow;

        [ClientName("childRow")]
        public object ChildRow
        {
            get
            {
                return _childRow;
            }

            set
            {
                _childRow = value;
                MarkDirty("ChildRow");
            }
        }

        /// <summary>
        /// A depth stored as a double, unrounded and unbounded.
        /// </summary>
        private double _expansionDepth;

        [ClientName("expansionDepth")]
        public double ExpansionDepth
        {
            get
            {
                return _expansionDepth;
            }

            set
            {
                _expansionDepth = value;
                MarkDirty("ExpansionDepth");
            }
        }

        /// <summary>
        /// Untyped, so it holds whatever key object is assigned, kept apart from ForeignKey and
        /// PrimaryKey.
        /// </summary>
        private object _childDataKey;

        [ClientName("childDataKey")]
        public object ChildDataKey
        {
            get
            {
                return _childDataKey;
            }

            set
            {
                _childDataKey = value;
                MarkDirty("ChildDataKey");
            }
        }

        /// <summary>
        /// Independent of PrimaryKey; the class does not check that the two differ.
        /// </summary>
        private object _foreignKey;

        [ClientName("foreignKey")]
        public object ForeignKey
        {
            get
            {
                return _foreignKey;
            }

            set
            {
                _foreignKey = value;
                MarkDirty("ForeignKey");
            }
        }

        /// <summary>
        /// Defaults to false and is only stored here; no deletion logic reads it in this class.
        /// </summary>
        private bool _cascadeOnDelete;

        [ClientName("cascadeOnDelete")]
        public bool CascadeOnDelete
        {
            get
            {
                return _cascadeOnDelete;
            }

            set
            {
                _cascadeOnDelete = value;
                MarkDirty("CascadeOnDelete");
            }
        }

        /// <summary>
        /// An object slot, returned exactly as assigned.
        /// </summary>
        private object _hasChildrenKey;

        [ClientName("hasChildrenKey")]
        public object HasChildrenKey
        {
            get
            {
                return _hasChildrenKey;
            }

            set
            {
                _hasChildrenKey = value;
                MarkDirty("HasChildrenKey");
            }
        }

        /// <summary>
        /// Also typed as this class. Setting GridParent on one instance does not set LastChildGrid
        /// or RootGrid on either instance.
        /// </summary>
        private WebGridTypeDescription _gridParent;

        [ClientName("gridParent")]
        public WebGridTypeDescription GridParent
        {
            get
            {
                return _gridParent;
            }

            set
            {
                _gridParent = value;
                MarkDirty("GridParent");
            }
        }

        /// <summary>
        /// Untyped, and unrelated to DragRowID and SelectedRowsRef.
        /// </summary>
        private object _highlightedRowID;

        [ClientName("highlightedRowID")]
        public object HighlightedRowID
        {
            get
            {
                return _highlightedRowID;
            }

            set
            {
                _highlightedRowID = value;
                MarkDirty("HighlightedRowID");
            }
        }

        /// <summary>
        /// A flag, false by default.
        /// </summary>
        private bool _updateOnRender;

        [ClientName("updateOnRender")]
        public bool UpdateOnRender
        {
            get
            {
                return _updateOnRender;
            }

            set
            {
                _updateOnRender = value;
                MarkDirty("UpdateOnRender");
            }
        }

        /// <summary>
        /// Kept apart from ChildLayoutListRef, which differs only by "Keys" versus "List".
        /// </summary>
        private string _childLayoutKeysRef;

        [ClientName("childLayoutKeysRef")]
        public string ChildLayoutKeysRef
        {
            get
            {
                return _childLayoutKeysRef;
            }

            set
            {
                _childLayoutKeysRef = value;
                MarkDirty("ChildLayoutKeysRef");
            }
        }

        /// <summary>
        /// Marks "ChildLayoutListRef" only.
        /// </summary>
        private string _childLayoutListRef;

        [ClientName("childLayoutListRef")]
        public string ChildLayoutListRef
        {
            get
            {
                return _childLayoutListRef;
            }

            set
            {
                _childLayoutListRef = value;
                MarkDirty("ChildLayoutListRef");
            }
        }

        /// <summary>
        /// Another self-typed reference. The class never walks GridParent to fill this in, so it
        /// stays null until assigned.
        /// </summary>
        private WebGridTypeDescription _rootGrid;

        [ClientName("rootGrid")]
        public WebGridTypeDescription RootGrid
        {
            get
            {
                return _rootGrid;
            }

            set
            {
                _rootGrid = value;
                MarkDirty("RootGrid");
            }
        }

        /// <summary>
        /// An array reference independent of RootRecords. Assigning one leaves the other unchanged.
        /// </summary>
        private WebTreeGridRecordDescription[] _processedRootRecords;

        [ClientName("processedRootRecords")]
        public WebTreeGridRecordDescription[] ProcessedRootRecords
        {
            get
            {
                return _processedRootRecords;
            }

            set
            {
                _processedRootRecords = value;
                MarkDirty("ProcessedRootRecords");
            }
        }

        /// <summary>
        /// Stores the array reference itself; editing its elements afterwards does not call this
        /// setter.
        /// </summary>
        private WebTreeGridRecordDescription[] _rootRecords;

        [ClientName("rootRecords")]
        public WebTreeGridRecordDescription[] RootRecords
        {
            get
            {
                return _rootRecords;
            }

            set
            {
                _rootRecords = value;
                MarkDirty("RootRecords");
            }
        }

        /// <summary>
        /// A string reference, separate from FlatDataRef.
        /// </summary>
        private string _processedExpandedFlatDataRef;

        [ClientName("processedExpandedFlatDataRef")]
        public string ProcessedExpandedFlatDataRef
        {
            get
            {
                return _processedExpandedFlatDataRef;
            }

            set
            {
                _processedExpandedFlatDataRef = value;
                MarkDirty("ProcessedExpandedFlatDataRef");
            }
        }

        /// <summary>
        /// An object slot kept apart from GroupArea.
        /// </summary>
        private object _treeGroupArea;

        [ClientName("treeGroupArea")]
        public object TreeGroupArea
        {
            get
            {
                return _treeGroupArea;
            }

            set
            {
                _treeGroupArea = value;
                MarkDirty("TreeGroupArea");
            }
        }

        /// <summary>
        /// Holds a WebGridSortingStrategyDescription reference, independent of SortingExpressions
        /// and SortingOptions.
        /// </summary>
        private WebGridSortingStrategyDescription _sortStrategy;

        [ClientName("sortStrategy")]
        public WebGridSortingStrategyDescription SortStrategy
        {
            get
            {
                return _sortStrategy;
            }

            set
            {
                _sortStrategy = value;
                MarkDirty("SortStrategy");
            }
        }

        /// <summary>
        /// Separate from GroupingExpressions and GroupingExpansionState.
        /// </summary>
        private WebGridGroupingStrategyDescription _groupStrategy;

        [ClientName("groupStrategy")]
        public WebGridGroupingStrategyDescription GroupStrategy
        {
            get
            {
                return _groupStrategy;
            }

            set
            {
                _groupStrategy = value;
                MarkDirty("GroupStrategy");
            }
        }

        /// <summary>
        /// A free string stored as given.
        /// </summary>
        private string _filteringLogic;

        [ClientName("filteringLogic")]
        public string FilteringLogic
        {
            get
            {
                return _filteringLogic;
            }

            set
            {
                _filteringLogic = value;
                MarkDirty("FilteringLogic");
            }
        }

        /// <summary>
        /// Holds a WebFilteringStrategyDescription reference, distinct from FilteringService and
        /// FilteringLogic.
        /// </summary>
        private WebFilteringStrategyDescription _filterStrategy;

        [ClientName("filterStrategy")]
        public WebFilteringStrategyDescription FilterStrategy
        {
            get
            {
                return _filterStrategy;
            }

            set
            {
                _filterStrategy = value;
                MarkDirty("FilterStrategy");
            }
        }

        /// <summary>
        /// Independent of AllowFiltering.
        /// </summary>
        private bool _allowAdvancedFiltering;

        [ClientName("allowAdvancedFiltering")]
        public bool AllowAdvancedFiltering
        {
            get
            {
                return _allowAdvancedFiltering;
            }

            set
            {
                _allowAdvancedFiltering = value;
                MarkDirty("AllowAdvancedFiltering");
            }
        }

        /// <summary>
        /// Stores the array reference. SortingExpressionsChangeRef near the end is not updated when
        /// this array is set, and setting that string does not change this array.
        /// </summary>
        private WebSortingExpressionDescription[] _sortingExpressions;

        [ClientName("sortingExpressions")]
        public WebSortingExpressionDescription[] SortingExpressions
        {
            get
            {
                return _sortingExpressions;
            }

            set
            {
                _sortingExpressions = value;
                MarkDirty("SortingExpressions");
            }
        }

        /// <summary>
        /// Shares its type with AdvancedFilteringExpressionsTree but has its own field, so the two
        /// trees can differ.
        /// </summary>
        private WebFilteringExpressionsTreeDescription _filteringExpressionsTree;

        [ClientName("filteringExpressionsTree")]
        public WebFilteringExpressionsTreeDescription FilteringExpressionsTree
        {
            get
            {
                return _filteringExpressionsTree;
            }

            set
            {
                _filteringExpressionsTree = value;
                MarkDirty("FilteringExpressionsTree");
            }
        }

        /// <summary>
        /// Setting this does not copy anything into FilteringExpressionsTree, and the reverse holds
        /// too.
        /// </summary>
        private WebFilteringExpressionsTreeDescription _advancedFilteringExpressionsTree;

        [ClientName("advancedFilteringExpressionsTree")]
        public WebFilteringExpressionsTreeDescription AdvancedFilteringExpressionsTree
        {
            get
            {
                return _advancedFilteringExpressionsTree;
            }

            set
            {
                _advancedFilteringExpressionsTree = value;
                MarkDirty("AdvancedFilteringExpressionsTree");
            }
        }

        /// <summary>
        /// Holds a WebSortingOptionsDescription reference, null until assigned.
        /// </summary>
        private WebSortingOptionsDescription _sortingOptions;

        [ClientName("sortingOptions")]
        public WebSortingOptionsDescription SortingOptions
        {
            get
            {
                return _sortingOptions;
            }

            set
            {
                _sortingOptions = value;
                MarkDirty("SortingOptions");
            }
        }

        /// <summary>
        /// A flag kept apart from the Transactions description and BatchEditingChangeRef.
        /// </summary>
        private bool _batchEditing;

        [ClientName("batchEditing")]
        public bool BatchEditing
        {
            get
            {
                return _batchEditing;
            }

            set
            {
                _batchEditing = value;
                MarkDirty("BatchEditing");
            }
        }

        /// <summary>
        /// An array of expansion state descriptions, stored by reference.
        /// </summary>
        private WebGroupByExpandStateDescription[] _groupingExpansionState;

        [ClientName("groupingExpansionState")]
        public WebGroupByExpandStateDescription[] GroupingExpansionState
        {
            get
            {
                return _groupingExpansionState;
            }

            set
            {
                _groupingExpansionState = value;
                MarkDirty("GroupingExpansionState");
            }
        }

        /// <summary>
        /// Independent of GroupStrategy, GroupsRecords and GroupingExpressionsChangeRef.
        /// </summary>
        private WebGroupingExpressionDescription[] _groupingExpressions;

        [ClientName("groupingExpressions")]
        public WebGroupingExpressionDescription[] GroupingExpressions
        {
            get
            {
                return _groupingExpressions;
            }

            set
            {
                _groupingExpressions = value;
                MarkDirty("GroupingExpressions");
            }
        }

        /// <summary>
        /// A flag, not derived from GroupingExpansionState.
        /// </summary>
        private bool _groupsExpanded;

        [ClientName("groupsExpanded")]
        public bool GroupsExpanded
        {
            get
            {
                return _groupsExpanded;
            }

            set
            {
                _groupsExpanded = value;
                MarkDirty("GroupsExpanded");
            }
        }

        /// <summary>
        /// Stores the array reference given; this class does no regrouping.
        /// </summary>
        private WebGroupByRecordDescription[] _groupsRecords;

        [ClientName("groupsRecords")]
        public WebGroupByRecordDescription[] GroupsRecords
        {
            get
            {
                return _groupsRecords;
            }

            set
            {
                _groupsRecords = value;
                MarkDirty("GroupsRecords");
            }
        }

        /// <summary>
        /// One of three grouping Ref strings, each with its own field.
        /// </summary>
        private string _groupingFlatResultRef;

        [ClientName("groupingFlatResultRef")]
        public string GroupingFlatResultRef
        {
            get
            {
                return _groupingFlatResultRef;
            }

            set
            {
                _groupingFlatResultRef = value;
                MarkDirty("GroupingFlatResultRef");
            }
        }

        /// <summary>
        /// Separate from GroupingFlatResultRef, which differs only by "Flat".
        /// </summary>
        private string _groupingResultRef;

        [ClientName("groupingResultRef")]
        public string GroupingResultRef
        {
            get
            {
                return _groupingResultRef;
            }

            set
            {
                _groupingResultRef = value;
                MarkDirty("GroupingResultRef");
            }
        }

        /// <summary>
        /// Marks "GroupingMetadataRef" only.
        /// </summary>
        private string _groupingMetadataRef;

        [ClientName("groupingMetadataRef")]
        public string GroupingMetadataRef
        {
            get
            {
                return _groupingMetadataRef;
            }

            set
            {
                _groupingMetadataRef = value;
                MarkDirty("GroupingMetadataRef");
            }
        }

        /// <summary>
        /// An array of cell descriptions stored by reference, independent of SelectedRowsRef.
        /// </summary>
        private WebCellTypeDescription[] _selectedCells;

        [ClientName("selectedCells")]
        public WebCellTypeDescription[] SelectedCells
        {
            get
            {
                return _selectedCells;
            }

            set
            {
                _selectedCells = value;
                MarkDirty("SelectedCells");
            }
        }

        /// <summary>
        /// A string reference, not derived from SelectedCells.
        /// </summary>
        private string _selectedRowsRef;

        [ClientName("selectedRowsRef")]
        public string SelectedRowsRef
        {
            get
            {
                return _selectedRowsRef;
            }

            set
            {
                _selectedRowsRef = value;
                MarkDirty("SelectedRowsRef");
            }
        }

        /// <summary>
        /// A free string, null until assigned.
        /// </summary>
        private string _activeDescendant;

        [ClientName("activeDescendant")]
        public string ActiveDescendant
        {
            get
            {
                return _activeDescendant;
            }

            set
            {
                _activeDescendant = value;
                MarkDirty("ActiveDescendant");
            }
        }

        /// <summary>
        /// A flag, false by default and independent of all others.
        /// </summary>
        private bool _isPivot;

        [ClientName("isPivot")]
        public bool IsPivot
        {
            get
            {
                return _isPivot;
            }

            set
            {
                _isPivot = value;
                MarkDirty("IsPivot");
            }
        }

        /// <summary>
        /// From here to the end, each property ends in Ref but its backing field drops that suffix,
        /// while the ClientName and the MarkDirty argument keep it, so a search for
        /// "activeNodeChangeRef" will not find this field.
        /// </summary>
        private string _activeNodeChange;

        /// <summary>
        /// These trailing string properties carry NativeProperty in addition to ClientName;
        /// otherwise their getters and setters match the pattern used above.
        /// </summary>
        [ClientName("activeNodeChangeRef")]
        [NativeProperty()]
        public string ActiveNodeChangeRef
        {
            get
            {
                return _activeNodeChange;
            }

            set
            {
                _activeNodeChange = value;
                MarkDirty("ActiveNodeChangeRef");
            }
        }

        /// <summary>
        /// Field _gridKeydown backs GridKeydownRef; it is assigned before
        /// MarkDirty("GridKeydownRef") runs.
        /// </summary>
        private string _gridKeydown;

        [ClientName("gridKeydownRef")]
        [NativeProperty()]
        public string GridKeydownRef
        {
            get
            {
                return _gridKeydown;
            }

            set
            {
                _gridKeydown = value;
                MarkDirty("GridKeydownRef");
            }
        }

        /// <summary>
        /// Separate from DoubleClickRef and ContextMenuRef. Each has its own field.
        /// </summary>
        private string _cellClick;

        [ClientName("cellClickRef")]
        [NativeProperty()]
        public string CellClickRef
        {
            get
            {
                return _cellClick;
            }

            set
            {
                _cellClick = value;
                MarkDirty("CellClickRef");
            }
        }

        /// <summary>
        /// Stored as given, including null.
        /// </summary>
        private string _doubleClick;

        [ClientName("doubleClickRef")]
        [NativeProperty()]
        public string DoubleClickRef
        {
            get
            {
                return _doubleClick;
            }

            set
            {
                _doubleClick = value;
                MarkDirty("DoubleClickRef");
            }
        }

        /// <summary>
        /// The field _contextMenu drops the Ref suffix that the property name and MarkDirty literal
        /// keep.
        /// </summary>
        private string _contextMenu;

        [ClientName("contextMenuRef")]
        [NativeProperty()]
        public string ContextMenuRef
        {
            get
            {
                return _contextMenu;
            }

            set
            {
                _contextMenu = value;
                MarkDirty("ContextMenuRef");
            }
        }

        /// <summary>
        /// Kept apart from RangeSelectedRef and RowSelectionChangingRef.
        /// </summary>
        private string _selected;

        [ClientName("selectedRef")]
        [NativeProperty()]
        public string SelectedRef
        {
            get
            {
                return _selected;
            }

            set
            {
                _selected = value;
                MarkDirty("SelectedRef");
            }
        }

        /// <summary>
        /// Its own field and MarkDirty name.
        /// </summary>
        private string _rangeSelected;

        [ClientName("rangeSelectedRef")]
        [NativeProperty()]
        public string RangeSelectedRef
        {
            get
            {
                return _rangeSelected;
            }

            set
            {
                _rangeSelected = value;
                MarkDirty("RangeSelectedRef");
            }
        }

        /// <summary>
        /// Independent of ColumnSelectionChangingRef and of the RowSelection string.
        /// </summary>
        private string _rowSelectionChanging;

        [ClientName("rowSelectionChangingRef")]
        [NativeProperty()]
        public string RowSelectionChangingRef
        {
            get
            {
                return _rowSelectionChanging;
            }

            set
            {
                _rowSelectionChanging = value;
                MarkDirty("RowSelectionChangingRef");
            }
        }

        /// <summary>
        /// Separate from Locale. Assigning this does not change Locale, and assigning Locale does
        /// not change this.
        /// </summary>
        private string _localeChange;

        [ClientName("localeChangeRef")]
        [NativeProperty()]
        public string LocaleChangeRef
        {
            get
            {
                return _localeChange;
            }

            set
            {
                _localeChange = value;
                MarkDirty("LocaleChangeRef");
            }
        }

        /// <summary>
        /// Paired in name with FilteringDoneRef, but the two are stored separately and can be set
        /// in either order.
        /// </summary>
        private string _filtering;

        [ClientName("filteringRef")]
        [NativeProperty()]
        public string FilteringRef
        {
            get
            {
                return _filtering;
            }

            set
            {
                _filtering = value;
                MarkDirty("FilteringRef");
            }
        }

        /// <summary>
        /// Marks "FilteringDoneRef" only.
        /// </summary>
        private string _filteringDone;

        [ClientName("filteringDoneRef")]
        [NativeProperty()]
        public string FilteringDoneRef
        {
            get
            {
                return _filteringDone;
            }

            set
            {
                _filteringDone = value;
                MarkDirty("FilteringDoneRef");
            }
        }

        /// <summary>
        /// Distinct from ColumnPinRef, which differs only by "Pinned" versus "Pin".
        /// </summary>
        private string _columnPinned;

        [ClientName("columnPinnedRef")]
        [NativeProperty()]
        public string ColumnPinnedRef
        {
            get
            {
                return _columnPinned;
            }

            set
            {
                _columnPinned = value;
                MarkDirty("ColumnPinnedRef");
            }
        }

        /// <summary>
        /// A string stored as given, with no link to any width property.
        /// </summary>
        private string _columnResized;

        [ClientName("columnResizedRef")]
        [NativeProperty()]
        public string ColumnResizedRef
        {
            get
            {
                return _columnResized;
            }

            set
            {
                _columnResized = value;
                MarkDirty("ColumnResizedRef");
            }
        }

        /// <summary>
        /// One of three column-moving strings, alongside ColumnMovingRef and ColumnMovingStartRef.
        /// Each holds its own value and none fills in another.
        /// </summary>
        private string _columnMovingEnd;

        [ClientName("columnMovingEndRef")]
        [NativeProperty()]
        public string ColumnMovingEndRef
        {
            get
            {
                return _columnMovingEnd;
            }

            set
            {
                _columnMovingEnd = value;
                MarkDirty("ColumnMovingEndRef");
            }
        }

        /// <summary>
        /// Independent of ColumnSelection and RowSelectionChangingRef.
        /// </summary>
        private string _columnSelectionChanging;

        [ClientName("columnSelectionChangingRef")]
        [NativeProperty()]
        public string ColumnSelectionChangingRef
        {
            get
            {
                return _columnSelectionChanging;
            }

            set
            {
                _columnSelectionChanging = value;
                MarkDirty("ColumnSelectionChangingRef");
            }
        }

        /// <summary>
        /// Separate from the Moving flag above; setting one does not touch the other.
        /// </summary>
        private string _columnMoving;

        [ClientName("columnMovingRef")]
        [NativeProperty()]
        public string ColumnMovingRef
        {
            get
            {
                return _columnMoving;
            }

            set
            {
                _columnMoving = value;
                MarkDirty("ColumnMovingRef");
            }
        }

        /// <summary>
        /// Its own field, null until assigned.
        /// </summary>
        private string _columnMovingStart;

        [ClientName("columnMovingStartRef")]
        [NativeProperty()]
        public string ColumnMovingStartRef
        {
            get
            {
                return _columnMovingStart;
            }

            set
            {
                _columnMovingStart = value;
                MarkDirty("ColumnMovingStartRef");
            }
        }

        /// <summary>
        /// Kept apart from ColumnPinnedRef.
        /// </summary>
        private string _columnPin;

        [ClientName("columnPinRef")]
        [NativeProperty()]
        public string ColumnPinRef
        {
            get
            {
                return _columnPin;
            }

            set
            {
                _columnPin = value;
                MarkDirty("ColumnPinRef");
            }
        }

        /// <summary>
        /// Paired in name with ColumnVisibilityChangedRef, but each is stored and marked on its
        /// own.
        /// </summary>
        private string _columnVisibilityChanging;

        [ClientName("columnVisibilityChangingRef")]
        [NativeProperty()]
        public string ColumnVisibilityChangingRef
        {
            get
            {
                return _columnVisibilityChanging;
            }

            set
            {
                _columnVisibilityChanging = value;
                MarkDirty("ColumnVisibilityChangingRef");
            }
        }

        /// <summary>
        /// Marks "ColumnVisibilityChangedRef" only.
        /// </summary>
        private string _columnVisibilityChanged;

        [ClientName("columnVisibilityChangedRef")]
        [NativeProperty()]
        public string ColumnVisibilityChangedRef
        {
            get
            {
                return _columnVisibilityChanged;
            }

            set
            {
                _columnVisibilityChanged = value;
                MarkDirty("ColumnVisibilityChangedRef");
            }
        }

        /// <summary>
        /// Independent of the BatchEditing flag; setting either leaves the other unchanged.
        /// </summary>
        private string _batchEditingChange;

        [ClientName("batchEditingChangeRef")]
        [NativeProperty()]
        public string BatchEditingChangeRef
        {
            get
            {
                return _batchEditingChange;
            }

            set
            {
                _batchEditingChange = value;
                MarkDirty("BatchEditingChangeRef");
            }
        }

        /// <summary>
        /// Separate from DisplayDensity.
        /// </summary>
        private string _onDensityChanged;

        [ClientName("onDensityChangedRef")]
        [NativeProperty()]
        public string OnDensityChangedRef
        {
            get
            {
                return _onDensityChanged;
            }

            set
            {
                _onDensityChanged = value;
                MarkDirty("OnDensityChangedRef");
            }
        }

        /// <summary>
        /// Kept apart from RowAddedRef, which differs only by a trailing "ed".
        /// </summary>
        private string _rowAdd;

        [ClientName("rowAddRef")]
        [NativeProperty()]
        public string RowAddRef
        {
            get
            {
                return _rowAdd;
            }

            set
            {
                _rowAdd = value;
                MarkDirty("RowAddRef");
            }
        }

        /// <summary>
        /// Its own field and MarkDirty name.
        /// </summary>
        private string _rowAdded;

        [ClientName("rowAddedRef")]
        [NativeProperty()]
        public string RowAddedRef
        {
            get
            {
                return _rowAdded;
            }

            set
            {
                _rowAdded = value;
                MarkDirty("RowAddedRef");
            }
        }

        /// <summary>
        /// Stored as given, with no link to CascadeOnDelete.
        /// </summary>
        private string _rowDeleted;

        [ClientName("rowDeletedRef")]
        [NativeProperty()]
        public string RowDeletedRef
        {
            get
            {
                return _rowDeleted;
            }

            set
            {
                _rowDeleted = value;
                MarkDirty("RowDeletedRef");
            }
        }

        /// <summary>
        /// The first of four cell-edit strings, alongside CellEditRef, CellEditDoneRef and
        /// CellEditExitRef. The class ties none of them together.
        /// </summary>
        private string _cellEditEnter;

        [ClientName("cellEditEnterRef")]
        [NativeProperty()]
        public string CellEditEnterRef
        {
            get
            {
                return _cellEditEnter;
            }

            set
            {
                _cellEditEnter = value;
                MarkDirty("CellEditEnterRef");
            }
        }

        /// <summary>
        /// Field _cellEdit, distinct from _cellEditEnter, _cellEditDone and _cellEditExit.
        /// </summary>
        private string _cellEdit;

        [ClientName("cellEditRef")]
        [NativeProperty()]
        public string CellEditRef
        {
            get
            {
                return _cellEdit;
            }

            set
            {
                _cellEdit = value;
                MarkDirty("CellEditRef");
            }
        }

        /// <summary>
        /// Marks "CellEditDoneRef" only.
        /// </summary>
        private string _cellEditDone;

        [ClientName("cellEditDoneRef")]
        [NativeProperty()]
        public string CellEditDoneRef
        {
            get
            {
                return _cellEditDone;
            }

            set
            {
                _cellEditDone = value;
                MarkDirty("CellEditDoneRef");
            }
        }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        private string _cellEditExit;

        [ClientName("cellEditExitRef")]
        [NativeProperty()]
        public string CellEditExitRef
        {
            get
            {
                return _cellEditExit;
            }

            set
            {
                _cellEditExit = value;
                MarkDirty("CellEditExitRef");
            }
        }

        /// <summary>
        /// The first of four row-edit strings, parallel to the cell-edit group above; each has its
        /// own field.
        /// </summary>
        private string _rowEditEnter;

        [ClientName("rowEditEnterRef")]
        [NativeProperty()]
        public string RowEditEnterRef
        {
            get
            {
                return _rowEditEnter;
            }

            set
            {
                _rowEditEnter = value;
                MarkDirty("RowEditEnterRef");
            }
        }

        /// <summary>
        /// Separate from RowEditable and RowEditTabs.
        /// </summary>
        private string _rowEdit;

        [ClientName("rowEditRef")]
        [NativeProperty()]
        public string RowEditRef
        {
            get
            {
                return _rowEdit;
            }

            set
            {
                _rowEdit = value;
                MarkDirty("RowEditRef");
            }
        }

        /// <summary>
        /// Marks "RowEditDoneRef" only.
        /// </summary>
        private string _rowEditDone;

        [ClientName("rowEditDoneRef")]
        [NativeProperty()]
        public string RowEditDoneRef
        {
            get
            {
                return _rowEditDone;
            }

            set
            {
                _rowEditDone = value;
                MarkDirty("RowEditDoneRef");
            }
        }

        /// <summary>
        /// Stored as given.
        /// </summary>
        private string _rowEditExit;

        [ClientName("rowEditExitRef")]
        [NativeProperty()]
        public string RowEditExitRef
        {
            get
            {
                return _rowEditExit;
            }

            set
            {
                _rowEditExit = value;
                MarkDirty("RowEditExitRef");
            }
        }

        /// <summary>
        /// Kept apart from RowDragEndRef, RowDraggable and RowDragging.
        /// </summary>
        private string _rowDragStart;

        [ClientName("rowDragStartRef")]
        [NativeProperty()]
        public string RowDragStartRef
        {
            get
            {
                return _rowDragStart;
            }

            set
            {
                _rowDragStart = value;
                MarkDirty("RowDragStartRef");
            }
        }

        /// <summary>
        /// Its own field and MarkDirty name.
        /// </summary>
        private string _rowDragEnd;

        [ClientName("rowDragEndRef")]
        [NativeProperty()]
        public string RowDragEndRef
        {
            get
            {
                return _rowDragEnd;
            }

            set
            {
                _rowDragEnd = value;
                MarkDirty("RowDragEndRef");
            }
        }

        /// <summary>
        /// A string stored as given, independent of ShowExpandAll.
        /// </summary>
        private string _rowToggle;

        [ClientName("rowToggleRef")]
        [NativeProperty()]
        public string RowToggleRef
        {
            get
            {
                return _rowToggle;
            }

            set
            {
                _rowToggle = value;
                MarkDirty("RowToggleRef");
            }
        }

        /// <summary>
        /// Null until assigned; nothing in this class reads it.
        /// </summary>
        private string _formGroupCreated;

        [ClientName("formGroupCreatedRef")]
        [NativeProperty()]
        public string FormGroupCreatedRef
        {
            get
            {
                return _formGroupCreated;
            }

            set
            {
                _formGroupCreated = value;
                MarkDirty("FormGroupCreatedRef");
            }
        }

        /// <summary>
        /// Independent of ValidationTrigger and the Validation description.
        /// </summary>
        private string _validationStatusChange;

        [ClientName("validationStatusChangeRef")]
        [NativeProperty()]
        public string ValidationStatusChangeRef
        {
            get
            {
                return _validationStatusChange;
            }

            set
            {
                _validationStatusChange = value;
                MarkDirty("ValidationStatusChangeRef");
            }
        }

        /// <summary>
        /// Stored as given.
        /// </summary>
        private string _toolbarExporting;

        [ClientName("toolbarExportingRef")]
        [NativeProperty()]
        public string ToolbarExportingRef
        {
            get
            {
                return _toolbarExporting;
            }

            set
            {
                _toolbarExporting = value;
                MarkDirty("ToolbarExportingRef");
            }
        }

        /// <summary>
        /// Not updated when SortingExpressions is assigned, and setting it does not alter that
        /// array.
        /// </summary>
        private string _sortingExpressionsChange;

        [ClientName("sortingExpressionsChangeRef")]
        [NativeProperty()]
        public string SortingExpressionsChangeRef
        {
            get
            {
                return _sortingExpressionsChange;
            }

            set
            {
                _sortingExpressionsChange = value;
                MarkDirty("SortingExpressionsChangeRef");
            }
        }

        /// <summary>
        /// Separate from FilteringExpressionsTree itself and from
        /// AdvancedFilteringExpressionsTreeChangeRef below.
        /// </summary>
        private string _filteringExpressionsTreeChange;

        [ClientName("filteringExpressionsTreeChangeRef")]
        [NativeProperty()]
        public string FilteringExpressionsTreeChangeRef
        {
            get
            {
                return _filteringExpressionsTreeChange;
            }

            set
            {
                _filteringExpressionsTreeChange = value;
                MarkDirty("FilteringExpressionsTreeChangeRef");
            }
        }

        /// <summary>
        /// Its own field, _advancedFilteringExpressionsTreeChange, with the Ref suffix dropped.
        /// </summary>
        private string _advancedFilteringExpressionsTreeChange;

        [ClientName("advancedFilteringExpressionsTreeChangeRef")]
        [NativeProperty()]
        public string AdvancedFilteringExpressionsTreeChangeRef
        {
            get
            {
                return _advancedFilteringExpressionsTreeChange;
            }

            set
            {
                _advancedFilteringExpressionsTreeChange = value;
                MarkDirty("AdvancedFilteringExpressionsTreeChangeRef");
            }
        }

        /// <summary>
        /// The last property in the class. Like every one before it, its setter assigns the field
        /// and then marks only its own name, "GroupingExpressionsChangeRef".
        /// </summary>
        private string _groupingExpressionsChange;

        [ClientName("groupingExpressionsChangeRef")]
        [NativeProperty()]
        public string GroupingExpressionsChangeRef
        {
            get
            {
                return _groupingExpressionsChange;
            }

            set
            {
                _groupingExpressionsChange = value;
                MarkDirty("GroupingExpressionsChangeRef");
            }
        }
    }
}
