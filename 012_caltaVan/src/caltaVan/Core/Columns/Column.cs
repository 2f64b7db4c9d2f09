/*
 * Models one table column as an observable object. Header and binding are fixed when the column is
 * created. Width, visibility, sort state, position and format raise change notifications through
 * the toolkit's SetProperty, which notifies only when the value differs. Format remembers its
 * first value as a default, and the humanized flag follows the column type until it is set.
 */
using System.Diagnostics;

using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.Core.Columns;

[DebuggerDisplay("{Header}, {Binding}, Width={Width}, FixedPosition={FixedPosition}")]
public class Column : ObservableObject
{
    private SortOrder _sortOrder;
    private bool _allowSorting = true;
    /// <summary>
    /// A value of -1 marks a column that takes no part in sorting; SortedColumns keeps only indexes
    /// of zero or more and orders by them.
    /// </summary>
    private int _sortIndex = -1;
    private bool _visible = true;
    private bool _isFlashEnabled;
    private int _index;
    private FixedPosition _fixedPosition;
    private int _width = 100;
    private int _minWidth;
    private string _format = string.Empty;
    /// <summary>
    /// Stays null until the first Format write or the first DefaultFormat read, and is frozen after
    /// that.
    /// </summary>
    private string? _defaultFormat;
    private bool? _showHumanized;
    private HeaderButtonVisibility _headerButtonVisibility;

    public required string Header { get; init; }

    public required string Binding { get; init; }

    public int Width
    {
        get => _width;
        set => SetProperty(ref _width, value, nameof(Width));
    }

    public int MinWidth
    {
        get => _minWidth;
        set => SetProperty(ref _minWidth, value, nameof(MinWidth));
    }

    public ColumnContentAlignment HeaderAlignment { get; init; }

    public ColumnContentAlignment Alignment { get; init; }

    public string Format
    {
        get => _format;
        set
        {
            // Only the first assignment is captured, so after Format = "N2" and then Format =
            // "P0", DefaultFormat still returns "N2"; null is stored as an empty string.
            if (_defaultFormat == null)
            {
                _defaultFormat = value ?? string.Empty;
            }
            SetProperty(ref _format, value ?? string.Empty, nameof(Format));
        }
    }

    public string DefaultFormat
    {
        get
        {
            // Reading this before any Format write freezes the default as the current format,
            // which is an empty string for a new column, and later writes no longer change it.
            if (_defaultFormat == null)
            {
                _defaultFormat = _format ?? string.Empty;
            }
            return _defaultFormat;
        }
    }

    public ColumnType Type { get; init; }

    public bool ShowHumanized
    {
        // Until set explicitly, this is true only for columns whose Type is Humanize.
        get => _showHumanized ?? Type == ColumnType.Humanize;
        set
        {
            // Compares against the stored nullable, so the first explicit write notifies even when
            // it equals the type-derived value, and from then on it overrides Type.
            if (_showHumanized == value)
            {
                return;
            }
            _showHumanized = value;
            OnPropertyChanged(nameof(ShowHumanized));
        }
    }

    public string? Description { get; init; }

    public bool Visible
    {
        get => _visible;
        set => SetProperty(ref _visible, value, nameof(Visible));
    }

    public SortOrder SortOrder
    {
        get => _sortOrder;
        set => SetProperty(ref _sortOrder, value, nameof(SortOrder));
    }

    public bool AllowSorting
    {
        get => _allowSorting;
        set => SetProperty(ref _allowSorting, value, nameof(AllowSorting));
    }

    public int SortIndex
    {
        get => _sortIndex;
        set => SetProperty(ref _sortIndex, value, nameof(SortIndex));
    }

    public bool IsFlashEnabled
    {
        get => _isFlashEnabled;
        set => SetProperty(ref _isFlashEnabled, value, nameof(IsFlashEnabled));
    }

    /// <summary>
    /// Display position; GetVisibleColumnNames orders the visible bindings by it.
    /// </summary>
    public int Index
    {
        get => _index;
        set => SetProperty(ref _index, value, nameof(Index));
    }

    public FixedPosition FixedPosition
    {
        get => _fixedPosition;
        set => SetProperty(ref _fixedPosition, value, nameof(FixedPosition));
    }

    public HeaderButtonVisibility HeaderButtonVisibility
    {
        get => _headerButtonVisibility;
        set => SetProperty(ref _headerButtonVisibility, value, nameof(HeaderButtonVisibility));
    }
}
