/*
 * Describes a grid column as a flat set of settings (header, width limits, editing, sorting,
 * filtering, pinning, summaries and layout positions) plus links to its grid, its parent and its
 * child columns. Each setter stores the value and passes the property's name to MarkDirty, and
 * those names match the keys of the metadata dictionary. The companion metadata class fills that
 * dictionary on top of the field metadata, registers the grid, sorting, filtering and
 * pipe-argument types the properties refer to, and registers a constructor and the dictionary
 * under "WebColumnType", the string Type returns.
 */
using System;
using System.Collections.Generic;
using Infragistics.Portable.Runtime;

namespace Infragistics.Win.Description
{
	[DontHide()]
	[DontObfuscate()]
	public class WebColumnTypeDescription : WebFieldTypeDescription
	{
		/// <summary>
		/// Leaves every field at its language default (numbers 0, flags false, strings and
		/// references null); a property is only marked dirty once its setter runs.
		/// </summary>
		public WebColumnTypeDescription()
		{
		}

		/// <summary>
		/// The grid this column belongs to; its description type is registered through
		/// WebGridTypeDescriptionMetadata when this column's metadata is first ensured, matching
		/// the ExportedType:WebGridType entry.
		/// </summary>
		private WebGridTypeDescription _grid;
		[ClientName("grid")]
		public WebGridTypeDescription Grid
		{
			get { return this._grid; }
			set
			{
				this._grid = value;
				this.MarkDirty("Grid");
			}
		}

		/// <summary>
		/// Replacing the array marks Children dirty, but writing into an element of the stored
		/// array does not go through this setter, so nothing is marked in that case.
		/// </summary>
		private WebColumnTypeDescription[] _children;
		[ClientName("children")]
		public WebColumnTypeDescription[] Children
		{
			get { return this._children; }
			set
			{
				this._children = value;
				this.MarkDirty("Children");
			}
		}

		/// <summary>
		/// Kept apart from Children: nothing here derives one from the other, so setting Children
		/// leaves AllChildren as it was.
		/// </summary>
		private WebColumnTypeDescription[] _allChildren;
		[ClientName("allChildren")]
		public WebColumnTypeDescription[] AllChildren
		{
			get { return this._allChildren; }
			set
			{
				this._allChildren = value;
				this.MarkDirty("AllChildren");
			}
		}

		/// <summary>
		/// Typed as object and recorded as "Unknown" in the metadata, like the other object-typed
		/// properties here, so any value is stored as given.
		/// </summary>
		private object _headerGroup;
		[ClientName("headerGroup")]
		public object HeaderGroup
		{
			get { return this._headerGroup; }
			set
			{
				this._headerGroup = value;
				this.MarkDirty("HeaderGroup");
			}
		}

		private object _headerCell;
		[ClientName("headerCell")]
		public object HeaderCell
		{
			get { return this._headerCell; }
			set
			{
				this._headerCell = value;
				this.MarkDirty("HeaderCell");
			}
		}

		/// <summary>
		/// Holds a reference string rather than the validators themselves; its metadata entry ends
		/// in DataRef:object.
		/// </summary>
		private string _validatorsRef;
		[ClientName("validatorsRef")]
		public string ValidatorsRef
		{
			get { return this._validatorsRef; }
			set
			{
				this._validatorsRef = value;
				this.MarkDirty("ValidatorsRef");
			}
		}

		/// <summary>
		/// Template properties hold reference strings, each with a TemplateRef::object entry in the
		/// metadata.
		/// </summary>
		private string _headerTemplateRef;
		[ClientName("headerTemplateRef")]
		public string HeaderTemplateRef
		{
			get { return this._headerTemplateRef; }
			set
			{
				this._headerTemplateRef = value;
				this.MarkDirty("HeaderTemplateRef");
			}
		}

		private string _collapsibleIndicatorTemplateRef;
		[ClientName("collapsibleIndicatorTemplateRef")]
		public string CollapsibleIndicatorTemplateRef
		{
			get { return this._collapsibleIndicatorTemplateRef; }
			set
			{
				this._collapsibleIndicatorTemplateRef = value;
				this.MarkDirty("CollapsibleIndicatorTemplateRef");
			}
		}

		private object _headerClasses;
		[ClientName("headerClasses")]
		public object HeaderClasses
		{
			get { return this._headerClasses; }
			set
			{
				this._headerClasses = value;
				this.MarkDirty("HeaderClasses");
			}
		}

		private object _headerStyles;
		[ClientName("headerStyles")]
		public object HeaderStyles
		{
			get { return this._headerStyles; }
			set
			{
				this._headerStyles = value;
				this.MarkDirty("HeaderStyles");
			}
		}

		private object _headerGroupClasses;
		[ClientName("headerGroupClasses")]
		public object HeaderGroupClasses
		{
			get { return this._headerGroupClasses; }
			set
			{
				this._headerGroupClasses = value;
				this.MarkDirty("HeaderGroupClasses");
			}
		}

		private object _headerGroupStyles;
		[ClientName("headerGroupStyles")]
		public object HeaderGroupStyles
		{
			get { return this._headerGroupStyles; }
			set
			{
				this._headerGroupStyles = value;
				this.MarkDirty("HeaderGroupStyles");
			}
		}

		private object _calcWidth;
		[ClientName("calcWidth")]
		public object CalcWidth
		{
			get { return this._calcWidth; }
			set
			{
				this._calcWidth = value;
				this.MarkDirty("CalcWidth");
			}
		}

		/// <summary>
		/// The pixel, string and percent width limits are six independent fields: setting MinWidth
		/// does not update MinWidthPx or MinWidthPercent, and no check keeps a minimum at or below
		/// its maximum, so MinWidthPx 200 with MaxWidthPx 100 is stored as given.
		/// </summary>
		private double _minWidthPx;
		[ClientName("minWidthPx")]
		public double MinWidthPx
		{
			get { return this._minWidthPx; }
			set
			{
				this._minWidthPx = value;
				this.MarkDirty("MinWidthPx");
			}
		}

		private double _maxWidthPx;
		[ClientName("maxWidthPx")]
		public double MaxWidthPx
		{
			get { return this._maxWidthPx; }
			set
			{
				this._maxWidthPx = value;
				this.MarkDirty("MaxWidthPx");
			}
		}

		private string _minWidth;
		[ClientName("minWidth")]
		public string MinWidth
		{
			get { return this._minWidth; }
			set
			{
				this._minWidth = value;
				this.MarkDirty("MinWidth");
			}
		}

		private string _maxWidth;
		[ClientName("maxWidth")]
		public string MaxWidth
		{
			get { return this._maxWidth; }
			set
			{
				this._maxWidth = value;
				this.MarkDirty("MaxWidth");
			}
		}

		private double _minWidthPercent;
		[ClientName("minWidthPercent")]
		public double MinWidthPercent
		{
			get { return this._minWidthPercent; }
			set
			{
				this._minWidthPercent = value;
				this.MarkDirty("MinWidthPercent");
			}
		}

		private double _maxWidthPercent;
		[ClientName("maxWidthPercent")]
		public double MaxWidthPercent
		{
			get { return this._maxWidthPercent; }
			set
			{
				this._maxWidthPercent = value;
				this.MarkDirty("MaxWidthPercent");
			}
		}

		private string _header;
		[ClientName("header")]
		public string Header
		{
			get { return this._header; }
			set
			{
				this._header = value;
				this.MarkDirty("Header");
			}
		}

		/// <summary>
		/// Index and VisibleIndex are separate doubles, and neither setter changes the other.
		/// </summary>
		private double _index;
		[ClientName("index")]
		public double Index
		{
			get { return this._index; }
			set
			{
				this._index = value;
				this.MarkDirty("Index");
			}
		}

		/// <summary>
		/// Stored as any string; the metadata's DataType@names entry lists eight names, but this
		/// setter accepts other text too.
		/// </summary>
		private string _dataType;
		[ClientName("dataType")]
		public string DataType
		{
			get { return this._dataType; }
			set
			{
				this._dataType = value;
				this.MarkDirty("DataType");
			}
		}

		private string _inlineEditorTemplateRef;
		[ClientName("inlineEditorTemplateRef")]
		public string InlineEditorTemplateRef
		{
			get { return this._inlineEditorTemplateRef; }
			set
			{
				this._inlineEditorTemplateRef = value;
				this.MarkDirty("InlineEditorTemplateRef");
			}
		}

		private double _visibleIndex;
		[ClientName("visibleIndex")]
		public double VisibleIndex
		{
			get { return this._visibleIndex; }
			set
			{
				this._visibleIndex = value;
				this.MarkDirty("VisibleIndex");
			}
		}

		/// <summary>
		/// No flag setter compares old and new values, so setting Collapsible to its current value
		/// still marks it dirty.
		/// </summary>
		private bool _collapsible;
		[ClientName("collapsible")]
		public bool Collapsible
		{
			get { return this._collapsible; }
			set
			{
				this._collapsible = value;
				this.MarkDirty("Collapsible");
			}
		}

		private bool _editable;
		[ClientName("editable")]
		public bool Editable
		{
			get { return this._editable; }
			set
			{
				this._editable = value;
				this.MarkDirty("Editable");
			}
		}

		private bool _resizable;
		[ClientName("resizable")]
		public bool Resizable
		{
			get { return this._resizable; }
			set
			{
				this._resizable = value;
				this.MarkDirty("Resizable");
			}
		}

		private bool _searchable;
		[ClientName("searchable")]
		public bool Searchable
		{
			get { return this._searchable; }
			set
			{
				this._searchable = value;
				this.MarkDirty("Searchable");
			}
		}

		private bool _columnGroup;
		[ClientName("columnGroup")]
		public bool ColumnGroup
		{
			get { return this._columnGroup; }
			set
			{
				this._columnGroup = value;
				this.MarkDirty("ColumnGroup");
			}
		}

		private bool _movable;
		[ClientName("movable")]
		public bool Movable
		{
			get { return this._movable; }
			set
			{
				this._movable = value;
				this.MarkDirty("Movable");
			}
		}

		private bool _groupable;
		[ClientName("groupable")]
		public bool Groupable
		{
			get { return this._groupable; }
			set
			{
				this._groupable = value;
				this.MarkDirty("Groupable");
			}
		}

		private bool _sortable;
		[ClientName("sortable")]
		public bool Sortable
		{
			get { return this._sortable; }
			set
			{
				this._sortable = value;
				this.MarkDirty("Sortable");
			}
		}

		private bool _filterable;
		[ClientName("filterable")]
		public bool Filterable
		{
			get { return this._filterable; }
			set
			{
				this._filterable = value;
				this.MarkDirty("Filterable");
			}
		}

		/// <summary>
		/// Hidden and DisableHiding are stored separately; setting Hidden to true goes through even
		/// while DisableHiding is true.
		/// </summary>
		private bool _hidden;
		[ClientName("hidden")]
		public bool Hidden
		{
			get { return this._hidden; }
			set
			{
				this._hidden = value;
				this.MarkDirty("Hidden");
			}
		}

		private bool _disablePinning;
		[ClientName("disablePinning")]
		public bool DisablePinning
		{
			get { return this._disablePinning; }
			set
			{
				this._disablePinning = value;
				this.MarkDirty("DisablePinning");
			}
		}

		private bool _disableHiding;
		[ClientName("disableHiding")]
		public bool DisableHiding
		{
			get { return this._disableHiding; }
			set
			{
				this._disableHiding = value;
				this.MarkDirty("DisableHiding");
			}
		}

		/// <summary>
		/// Its description type is registered through WebSortingStrategyDescriptionMetadata when
		/// this column's metadata is first ensured.
		/// </summary>
		private WebSortingStrategyDescription _sortStrategy;
		[ClientName("sortStrategy")]
		public WebSortingStrategyDescription SortStrategy
		{
			get { return this._sortStrategy; }
			set
			{
				this._sortStrategy = value;
				this.MarkDirty("SortStrategy");
			}
		}

		private bool _sortingIgnoreCase;
		[ClientName("sortingIgnoreCase")]
		public bool SortingIgnoreCase
		{
			get { return this._sortingIgnoreCase; }
			set
			{
				this._sortingIgnoreCase = value;
				this.MarkDirty("SortingIgnoreCase");
			}
		}

		private object _filterCell;
		[ClientName("filterCell")]
		public object FilterCell
		{
			get { return this._filterCell; }
			set
			{
				this._filterCell = value;
				this.MarkDirty("FilterCell");
			}
		}

		private bool _filteringIgnoreCase;
		[ClientName("filteringIgnoreCase")]
		public bool FilteringIgnoreCase
		{
			get { return this._filteringIgnoreCase; }
			set
			{
				this._filteringIgnoreCase = value;
				this.MarkDirty("FilteringIgnoreCase");
			}
		}

		/// <summary>
		/// Its description type is registered through
		/// WebFilteringExpressionsTreeDescriptionMetadata alongside this column's metadata.
		/// </summary>
		private WebFilteringExpressionsTreeDescription _filteringExpressionsTree;
		[ClientName("filteringExpressionsTree")]
		public WebFilteringExpressionsTreeDescription FilteringExpressionsTree
		{
			get { return this._filteringExpressionsTree; }
			set
			{
				this._filteringExpressionsTree = value;
				this.MarkDirty("FilteringExpressionsTree");
			}
		}

		/// <summary>
		/// HasSummary and Summaries are independent, so Summaries can hold a value while HasSummary
		/// is false.
		/// </summary>
		private bool _hasSummary;
		[ClientName("hasSummary")]
		public bool HasSummary
		{
			get { return this._hasSummary; }
			set
			{
				this._hasSummary = value;
				this.MarkDirty("HasSummary");
			}
		}

		private object _summaries;
		[ClientName("summaries")]
		public object Summaries
		{
			get { return this._summaries; }
			set
			{
				this._summaries = value;
				this.MarkDirty("Summaries");
			}
		}

		private string _summaryTemplateRef;
		[ClientName("summaryTemplateRef")]
		public string SummaryTemplateRef
		{
			get { return this._summaryTemplateRef; }
			set
			{
				this._summaryTemplateRef = value;
				this.MarkDirty("SummaryTemplateRef");
			}
		}

		private bool _pinned;
		[ClientName("pinned")]
		public bool Pinned
		{
			get { return this._pinned; }
			set
			{
				this._pinned = value;
				this.MarkDirty("Pinned");
			}
		}

		private bool _expanded;
		[ClientName("expanded")]
		public bool Expanded
		{
			get { return this._expanded; }
			set
			{
				this._expanded = value;
				this.MarkDirty("Expanded");
			}
		}

		private bool _selected;
		[ClientName("selected")]
		public bool Selected
		{
			get { return this._selected; }
			set
			{
				this._selected = value;
				this.MarkDirty("Selected");
			}
		}

		private bool _selectable;
		[ClientName("selectable")]
		public bool Selectable
		{
			get { return this._selectable; }
			set
			{
				this._selectable = value;
				this.MarkDirty("Selectable");
			}
		}

		private bool _columnLayout;
		[ClientName("columnLayout")]
		public bool ColumnLayout
		{
			get { return this._columnLayout; }
			set
			{
				this._columnLayout = value;
				this.MarkDirty("ColumnLayout");
			}
		}

		private double _level;
		[ClientName("level")]
		public double Level
		{
			get { return this._level; }
			set
			{
				this._level = value;
				this.MarkDirty("Level");
			}
		}

		/// <summary>
		/// The layout positions and spans are six separate doubles; nothing here checks RowEnd
		/// against RowStart or derives GridRowSpan from them, so RowStart 1 and RowEnd 3 leave
		/// GridRowSpan at 0 until it is set.
		/// </summary>
		private double _rowStart;
		[ClientName("rowStart")]
		public double RowStart
		{
			get { return this._rowStart; }
			set
			{
				this._rowStart = value;
				this.MarkDirty("RowStart");
			}
		}

		private double _rowEnd;
		[ClientName("rowEnd")]
		public double RowEnd
		{
			get { return this._rowEnd; }
			set
			{
				this._rowEnd = value;
				this.MarkDirty("RowEnd");
			}
		}

		private double _colStart;
		[ClientName("colStart")]
		public double ColStart
		{
			get { return this._colStart; }
			set
			{
				this._colStart = value;
				this.MarkDirty("ColStart");
			}
		}

		private double _colEnd;
		[ClientName("colEnd")]
		public double ColEnd
		{
			get { return this._colEnd; }
			set
			{
				this._colEnd = value;
				this.MarkDirty("ColEnd");
			}
		}

		private double _gridRowSpan;
		[ClientName("gridRowSpan")]
		public double GridRowSpan
		{
			get { return this._gridRowSpan; }
			set
			{
				this._gridRowSpan = value;
				this.MarkDirty("GridRowSpan");
			}
		}

		private double _gridColumnSpan;
		[ClientName("gridColumnSpan")]
		public double GridColumnSpan
		{
			get { return this._gridColumnSpan; }
			set
			{
				this._gridColumnSpan = value;
				this.MarkDirty("GridColumnSpan");
			}
		}

		private bool _columnLayoutChild;
		[ClientName("columnLayoutChild")]
		public bool ColumnLayoutChild
		{
			get { return this._columnLayoutChild; }
			set
			{
				this._columnLayoutChild = value;
				this.MarkDirty("ColumnLayoutChild");
			}
		}

		/// <summary>
		/// Width is a string, while CalcWidth is a separate object-typed value; setting one leaves
		/// the other unchanged.
		/// </summary>
		private string _width;
		[ClientName("width")]
		public string Width
		{
			get { return this._width; }
			set
			{
				this._width = value;
				this.MarkDirty("Width");
			}
		}

		/// <summary>
		/// TopLevelParent and ParentColumn point at this same description type, so a column tree
		/// can be walked down through Children and up through these; the references are stored as
		/// given, with no check against cycles.
		/// </summary>
		private WebColumnTypeDescription _topLevelParent;
		[ClientName("topLevelParent")]
		public WebColumnTypeDescription TopLevelParent
		{
			get { return this._topLevelParent; }
			set
			{
				this._topLevelParent = value;
				this.MarkDirty("TopLevelParent");
			}
		}

		private WebColumnTypeDescription _parentColumn;
		[ClientName("parentColumn")]
		public WebColumnTypeDescription ParentColumn
		{
			get { return this._parentColumn; }
			set
			{
				this._parentColumn = value;
				this.MarkDirty("ParentColumn");
			}
		}

		/// <summary>
		/// Its description type is registered through WebColumnPipeArgsDescriptionMetadata when
		/// this column's metadata is first ensured.
		/// </summary>
		private WebColumnPipeArgsDescription _pipeArgs;
		[ClientName("pipeArgs")]
		public WebColumnPipeArgsDescription PipeArgs
		{
			get { return this._pipeArgs; }
			set
			{
				this._pipeArgs = value;
				this.MarkDirty("PipeArgs");
			}
		}

		private bool _hasNestedPath;
		[ClientName("hasNestedPath")]
		public bool HasNestedPath
		{
			get { return this._hasNestedPath; }
			set
			{
				this._hasNestedPath = value;
				this.MarkDirty("HasNestedPath");
			}
		}

		private object _additionalTemplateContext;
		[ClientName("additionalTemplateContext")]
		public object AdditionalTemplateContext
		{
			get { return this._additionalTemplateContext; }
			set
			{
				this._additionalTemplateContext = value;
				this.MarkDirty("AdditionalTemplateContext");
			}
		}

		/// <summary>
		/// IsLastPinned and IsFirstPinned are stored flags, not computed from Pinned or from other
		/// columns, so they do not change when Pinned does.
		/// </summary>
		private bool _isLastPinned;
		[ClientName("isLastPinned")]
		public bool IsLastPinned
		{
			get { return this._isLastPinned; }
			set
			{
				this._isLastPinned = value;
				this.MarkDirty("IsLastPinned");
			}
		}

		private bool _isFirstPinned;
		[ClientName("isFirstPinned")]
		public bool IsFirstPinned
		{
			get { return this._isFirstPinned; }
			set
			{
				this._isFirstPinned = value;
				this.MarkDirty("IsFirstPinned");
			}
		}

		private bool _applySelectableClass;
		[ClientName("applySelectableClass")]
		public bool ApplySelectableClass
		{
			get { return this._applySelectableClass; }
			set
			{
				this._applySelectableClass = value;
				this.MarkDirty("ApplySelectableClass");
			}
		}

		private string _title;
		[ClientName("title")]
		public string Title
		{
			get { return this._title; }
			set
			{
				this._title = value;
				this.MarkDirty("Title");
			}
		}

		private string _filterCellTemplateRef;
		[ClientName("filterCellTemplateRef")]
		public string FilterCellTemplateRef
		{
			get { return this._filterCellTemplateRef; }
			set
			{
				this._filterCellTemplateRef = value;
				this.MarkDirty("FilterCellTemplateRef");
			}
		}

		/// <summary>
		/// Returns the name under which the metadata class registers the constructor and
		/// dictionary.
		/// </summary>
		public override string Type { get { return "WebColumnType"; } }
	}

	/// <summary>
	/// Keeps the column metadata in one static dictionary shared by all contexts and registers it
	/// together with the description types its properties refer to.
	/// </summary>
	public class WebColumnTypeDescriptionMetadata
	{
		private static System.Collections.Generic.Dictionary<string, string> _metadata;

		/// <summary>
		/// The dictionary is filled only on the first call; a context that already has it returns
		/// here before any related type is registered.
		/// </summary>
		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (null == _metadata)
			{
				_metadata = new System.Collections.Generic.Dictionary<string, string>();
				FillMetadata(_metadata);
			}



			if (context.HasMetadata(_metadata))
				return;

			// MarkSeen runs before the nested Register calls, and the Register call below
			// re-enters this method for the same dictionary, so this order is what lets that
			// re-entry meet a context that has already marked it.
			context.MarkSeen(_metadata);




			WebGridTypeDescriptionMetadata.Register(context);
	
			// Registers this type itself, since Children, AllChildren, TopLevelParent and
			// ParentColumn refer back to WebColumnType.
			Register(context);

			WebSortingStrategyDescriptionMetadata.Register(context);
	
			WebFilteringExpressionsTreeDescriptionMetadata.Register(context);
	
			WebColumnPipeArgsDescriptionMetadata.Register(context);
		}
		internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
		{
			// Field entries go in first; a key assigned below with the same name would replace the
			// inherited value, as the dictionary indexer overwrites.
			WebFieldTypeDescriptionMetadata.FillMetadata(metadata);
			// The double-underscore keys have no matching property on this class.
			metadata["__qualifiedNameTS"] = "String:ColumnType";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["__manageCollectionInMarkup"] = "Boolean";
			metadata["Grid"] = "ExportedType:WebGridType";
			metadata["Children"] = "Array:WebColumnTypeDescription:ColumnType";
			metadata["AllChildren"] = "Array:WebColumnTypeDescription:ColumnType";
			metadata["HeaderGroup"] = "Unknown";
			metadata["HeaderCell"] = "Unknown";
			// Parenthesised prefixes such as the one here are part of the stored string; this
			// class only records them and never reads them.
			metadata["ValidatorsRef"] = "(w:Validators,wf:Validators)DataRef:object";
			metadata["HeaderTemplateRef"] = "(w:HeaderTemplate,wf:HeaderTemplate)TemplateRef::object";
			metadata["CollapsibleIndicatorTemplateRef"] = "(w:CollapsibleIndicatorTemplate,wf:CollapsibleIndicatorTemplate)TemplateRef::object";
			metadata["HeaderClasses"] = "Unknown";
			metadata["HeaderStyles"] = "Unknown";
			metadata["HeaderGroupClasses"] = "Unknown";
			metadata["HeaderGroupStyles"] = "Unknown";
			metadata["CalcWidth"] = "Unknown";
			metadata["MinWidthPx"] = "Number:double";
			metadata["MaxWidthPx"] = "Number:double";
			metadata["MinWidth"] = "String";
			metadata["MaxWidth"] = "String";
			metadata["MinWidthPercent"] = "Number:double";
			metadata["MaxWidthPercent"] = "Number:double";
			metadata["Header"] = "String";
			metadata["Index"] = "Number:double";
			metadata["DataType"] = "ExportedType:string:GridColumnDataType";
			// An extra key tied to DataType, holding its names separated by semicolons.
			metadata["DataType@names"] = "String;Number;Boolean;Date;DateTime;Time;Currency;Percent";
			metadata["InlineEditorTemplateRef"] = "(w:InlineEditorTemplate,wf:InlineEditorTemplate)TemplateRef::object";
			metadata["VisibleIndex"] = "Number:double";
			metadata["Collapsible"] = "Boolean";
			metadata["Editable"] = "Boolean";
			metadata["Resizable"] = "Boolean";
			metadata["Searchable"] = "Boolean";
			metadata["ColumnGroup"] = "Boolean";
			metadata["Movable"] = "Boolean";
			metadata["Groupable"] = "Boolean";
			metadata["Sortable"] = "Boolean";
			metadata["Filterable"] = "Boolean";
			metadata["Hidden"] = "Boolean";
			metadata["DisablePinning"] = "Boolean";
			metadata["DisableHiding"] = "Boolean";
			metadata["SortStrategy"] = "ExportedType:WebSortingStrategy";
			metadata["SortingIgnoreCase"] = "Boolean";
			metadata["FilterCell"] = "Unknown";
			metadata["FilteringIgnoreCase"] = "Boolean";
			metadata["FilteringExpressionsTree"] = "ExportedType:WebFilteringExpressionsTree";
			metadata["HasSummary"] = "Boolean";
			metadata["Summaries"] = "Unknown";
			metadata["SummaryTemplateRef"] = "(w:SummaryTemplate,wf:SummaryTemplate)TemplateRef::object";
			metadata["Pinned"] = "Boolean";
			metadata["Expanded"] = "Boolean";
			metadata["Selected"] = "Boolean";
			metadata["Selectable"] = "Boolean";
			metadata["ColumnLayout"] = "Boolean";
			metadata["Level"] = "Number:double";
			metadata["RowStart"] = "Number:double";
			metadata["RowEnd"] = "Number:double";
			metadata["ColStart"] = "Number:double";
			metadata["ColEnd"] = "Number:double";
			metadata["GridRowSpan"] = "Number:double";
			metadata["GridColumnSpan"] = "Number:double";
			metadata["ColumnLayoutChild"] = "Boolean";
			metadata["Width"] = "String";
			metadata["TopLevelParent"] = "ExportedType:WebColumnType";
			// ParentColumn alone carries a wc prefix on its type string.
			metadata["ParentColumn"] = "(wc:Parent)ExportedType:WebColumnType";
			metadata["PipeArgs"] = "ExportedType:WebColumnPipeArgs";
			metadata["HasNestedPath"] = "Boolean";
			metadata["AdditionalTemplateContext"] = "Unknown";
			metadata["IsLastPinned"] = "Boolean";
			metadata["IsFirstPinned"] = "Boolean";
			metadata["ApplySelectableClass"] = "Boolean";
			metadata["Title"] = "String";
			metadata["FilterCellTemplateRef"] = "(w:FilterCellTemplate,wf:FilterCellTemplate)TemplateRef::object";
		}
		public static void Register(TypeDescriptionContext context)
		{
			// Runs EnsureMetadata first so the related types are in place, then registers a
			// factory that builds a new, empty description on each call and the shared dictionary
			// under "WebColumnType".
			EnsureMetadata(context);



			context.RegisterDescriptionConstructor("WebColumnType", () => new WebColumnTypeDescription());

			context.Register("WebColumnType", _metadata);
		}
	}
}
