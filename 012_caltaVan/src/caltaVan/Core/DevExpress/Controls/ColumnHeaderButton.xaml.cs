/*
 * A WPF user control that sits in a grid column header and edits the numeric display format of a
 * bound Column object. It gets its Column from the Column dependency property, or by resolving the
 * DataContext. It then copies the parsed format into bindable properties (decimal preset, style,
 * zero display) and preview strings. Edits to those properties flow back through ApplyToColumn,
 * which rebuilds the format string, writes it to the column and refreshes the enclosing data
 * control. The _suppressApply flag keeps the two directions apart: loading from the column does
 * not write back, and writing the format does not reload the editor. Visibility depends on header
 * hover, the popup's open state and the column's HeaderButtonVisibility setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using caltaVan.Controls;
using caltaVan.Converters;
using caltaVan.Core.Columns;

namespace caltaVan.Core.DevExpress.Controls
{
    public partial class ColumnHeaderButton : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Any change of this value goes through OnColumnChanged, which moves the PropertyChanged
        /// subscription to the new column and reloads the editor.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.Register(nameof(Column), typeof(Column), typeof(ColumnHeaderButton),
                new PropertyMetadata(null, OnColumnChanged));

        /// <summary>
        /// The column that currently has OnColumnPropertyChanged attached. OnUnloaded detaches from
        /// this field rather than from Column, and OnLoaded checks it to avoid subscribing twice.
        /// </summary>
        private Column _subscribedColumn;
        private DataControlBase _dataControl;
        private BaseGridHeader _header;
        private ControlWithPopup _popup;
        private bool _isHeaderHovered;
        private bool _isPopupOpen;
        /// <summary>
        /// True while UpdateFromColumn copies values in or ApplyToColumn writes Format. The
        /// setters' ApplyToColumn calls then return early, and the column's own PropertyChanged
        /// echo is ignored.
        /// </summary>
        private bool _suppressApply;

        /// <summary>
        /// These two flags are not exposed for editing. They come from the parsed format and are
        /// passed back unchanged when the format is rebuilt, so edits keep the column's percent
        /// mode.
        /// </summary>
        private bool _isPercent;
        private bool _isScaledPercent;
        private ColumnDecimalPreset _decimalPreset = ColumnDecimalPreset.Two;
        private string _customDecimalText = "4";
        private ColumnNumericStyle _numericStyle;
        private ColumnZeroDisplay _zeroDisplay;
        private string _customZeroText = "";
        private string _title = "Modify format";
        private string _previewPositive = "";
        private string _previewNegative = "";
        private string _previewZero = "";
        private string _previewHumanized = "";

        /// <summary>
        /// Fixed sample values, so every preview shows the same numbers and formats can be compared
        /// directly.
        /// </summary>
        private const decimal PreviewPositiveValue = 1234.567890m;
        private const decimal PreviewNegativeValue = -1234.567890m;
        private const decimal PreviewZeroValue = 0m;
        private const decimal PreviewHumanizedValue = 1234567m;

        public ColumnHeaderButton()
        {
            InitializeComponent();
            // Loaded and Unloaded attach and detach the header, popup and column handlers. WPF can
            // load the same control again, so OnLoaded re-attaches everything.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            DataContextChanged += OnDataContextChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Column Column
        {
            get => (Column)GetValue(ColumnProperty);
            set => SetValue(ColumnProperty, value);
        }

        public string Title
        {
            get => _title;
            private set => SetField(ref _title, value);
        }

        public ColumnDecimalPreset DecimalPreset
        {
            get => _decimalPreset;
            set
            {
                // SetField returns false when the value is unchanged, so nothing is reapplied.
                // IsCustomDecimals is derived, so its change must be raised by hand.
                if (!SetField(ref _decimalPreset, value))
                    return;
                OnPropertyChanged(nameof(IsCustomDecimals));
                ApplyToColumn();
            }
        }

        public string CustomDecimalText
        {
            get => _customDecimalText;
            set
            {
                if (!SetField(ref _customDecimalText, value))
                    return;
                // The text only affects the format under the Custom preset. Otherwise it is stored
                // without reformatting the column.
                if (DecimalPreset == ColumnDecimalPreset.Custom)
                    ApplyToColumn();
            }
        }

        public bool IsCustomDecimals => DecimalPreset == ColumnDecimalPreset.Custom;

        public ColumnNumericStyle NumericStyle
        {
            get => _numericStyle;
            set
            {
                if (SetField(ref _numericStyle, value))
                    ApplyToColumn();
            }
        }

        public ColumnZeroDisplay ZeroDisplay
        {
            get => _zeroDisplay;
            set
            {
                if (!SetField(ref _zeroDisplay, value))
                    return;
                OnPropertyChanged(nameof(IsCustomZero));
                ApplyToColumn();
            }
        }

        public string CustomZeroText
        {
            get => _customZeroText;
            set
            {
                // Null is turned into an empty string, so the format spec always receives a
                // string.
                if (!SetField(ref _customZeroText, value ?? ""))
                    return;
                if (ZeroDisplay == ColumnZeroDisplay.Custom)
                    ApplyToColumn();
            }
        }

        public bool IsCustomZero => ZeroDisplay == ColumnZeroDisplay.Custom;

        public string PreviewPositive
        {
            get => _previewPositive;
            private set => SetField(ref _previewPositive, value);
        }

        public string PreviewNegative
        {
            get => _previewNegative;
            private set => SetField(ref _previewNegative, value);
        }

        public string PreviewZero
        {
            get => _previewZero;
            private set => SetField(ref _previewZero, value);
        }

        public string PreviewHumanized
        {
            get => _previewHumanized;
            private set => SetField(ref _previewHumanized, value);
        }

        /// <summary>
        /// This has no backing field, so ShowHumanized changes and column reloads raise its change
        /// notification explicitly.
        /// </summary>
        public bool ShowHumanizedPreview => Column?.ShowHumanized ?? false;

        private static void OnColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColumnHeaderButton)d).AttachColumn(e.OldValue as Column, e.NewValue as Column);
        }

        /// <summary>
        /// The old column is unsubscribed before the new one is subscribed, so no handler is left
        /// on a column this control no longer shows.
        /// </summary>
        private void AttachColumn(Column oldColumn, Column newColumn)
        {
            Unsubscribe(oldColumn);
            Subscribe(newColumn);
            UpdateFromColumn();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A locally set, non-null Column takes priority over the DataContext. Otherwise
            // SetCurrentValue stores the resolved column without replacing any binding on the
            // property.
            if (ReadLocalValue(ColumnProperty) != DependencyProperty.UnsetValue && Column != null)
                return;
            SetCurrentValue(ColumnProperty, ResolveColumn(e.NewValue));
        }

        /// <summary>
        /// Accepts a Column directly, or a ColumnBase whose DataContext is a Column. For any other
        /// object it reads a public property named Column by reflection and resolves that value in
        /// turn. Resolution stops with null when the property is missing or null, or returns the
        /// object itself, which prevents endless recursion.
        /// </summary>
        private static Column ResolveColumn(object value)
        {
            if (value is Column column)
                return column;
            if (value is ColumnBase columnBase)
                return columnBase.DataContext as Column;

            var underlying = value?.GetType().GetProperty("Column")?.GetValue(value);
            return underlying == null || ReferenceEquals(underlying, value) ? null : ResolveColumn(underlying);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Cached for RefreshGrid, and cleared again in OnUnloaded.
            _dataControl = FindAncestor<DataControlBase>(this);
            if (Column == null)
                SetCurrentValue(ColumnProperty, ResolveColumn(DataContext));
            // Subscribes only if AttachColumn has not already done so. After an unload
            // _subscribedColumn is null, so a reload subscribes again.
            if (_subscribedColumn == null)
                Subscribe(Column);
            AttachHeaderHover();
            AttachPopupState();
            UpdateFromColumn();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            DetachHeaderHover();
            DetachPopupState();
            Unsubscribe(_subscribedColumn);
            _dataControl = null;
        }

        private void AttachHeaderHover()
        {
            DetachHeaderHover();
            _header = FindAncestor<BaseGridHeader>(this);
            if (_header == null)
                return;

            _header.MouseEnter += OnHeaderMouseEnter;
            _header.MouseLeave += OnHeaderMouseLeave;
            // Reads the current hover state, so a control loaded under the pointer starts out
            // correct.
            _isHeaderHovered = _header.IsMouseOver;
        }

        private void DetachHeaderHover()
        {
            if (_header == null)
                return;
            _header.MouseEnter -= OnHeaderMouseEnter;
            _header.MouseLeave -= OnHeaderMouseLeave;
            _header = null;
            _isHeaderHovered = false;
        }

        private void OnHeaderMouseEnter(object sender, MouseEventArgs e)
        {
            _isHeaderHovered = true;
            UpdateVisibility();
        }

        private void OnHeaderMouseLeave(object sender, MouseEventArgs e)
        {
            _isHeaderHovered = false;
            UpdateVisibility();
        }

        private void AttachPopupState()
        {
            DetachPopupState();
            _popup = FindDescendant<ControlWithPopup>(this);
            if (_popup == null)
                return;

            // IsPopupOpen is watched through a DependencyPropertyDescriptor value-changed
            // registration. DetachPopupState removes that registration on the same descriptor.
            DependencyPropertyDescriptor
                .FromProperty(ControlWithPopup.IsPopupOpenProperty, typeof(ControlWithPopup))
                ?.AddValueChanged(_popup, OnPopupOpenChanged);
            _isPopupOpen = _popup.IsPopupOpen;
        }

        private void DetachPopupState()
        {
            if (_popup == null)
                return;
            DependencyPropertyDescriptor
                .FromProperty(ControlWithPopup.IsPopupOpenProperty, typeof(ControlWithPopup))
                ?.RemoveValueChanged(_popup, OnPopupOpenChanged);
            _popup = null;
            _isPopupOpen = false;
        }

        private void OnPopupOpenChanged(object sender, EventArgs e)
        {
            // Reloading when the popup opens makes the editor show the column's current format,
            // even if it changed elsewhere while the popup was closed.
            _isPopupOpen = _popup?.IsPopupOpen == true;
            UpdateVisibility();
            if (_isPopupOpen)
                UpdateFromColumn();
        }

        private void Subscribe(Column column)
        {
            if (column == null)
                return;
            column.PropertyChanged += OnColumnPropertyChanged;
            _subscribedColumn = column;
        }

        private void Unsubscribe(Column column)
        {
            if (column == null)
                return;
            column.PropertyChanged -= OnColumnPropertyChanged;
            // The field is cleared only when it refers to the column being detached.
            if (ReferenceEquals(_subscribedColumn, column))
                _subscribedColumn = null;
        }

        private void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_suppressApply)
                return;

            if (e.PropertyName == nameof(Column.HeaderButtonVisibility))
            {
                UpdateVisibility();
                return;
            }

            if (e.PropertyName == nameof(Column.ShowHumanized))
            {
                OnPropertyChanged(nameof(ShowHumanizedPreview));
                UpdatePreview();
                RefreshGrid();
                return;
            }

            // Only Format, Header, or a null or empty name (meaning all properties) trigger a
            // reload. A Header change alone only updates Title, so the grid is not refreshed for
            // it.
            if (e.PropertyName is not (nameof(Column.Format) or nameof(Column.Header) or null or ""))
                return;

            UpdateFromColumn();
            if (e.PropertyName is nameof(Column.Format) or null or "")
                RefreshGrid();
        }

        private void UpdateFromColumn()
        {
            var column = Column;
            Title = column == null ? "Modify format" : $"Modify format for {column.Header}";

            if (column == null || !ColumnNumericFormat.CanCustomize(column))
            {
                UpdateVisibility();
                return;
            }

            // Each setter below would otherwise call ApplyToColumn and write a rebuilt format back
            // while the editor is still loading.
            _suppressApply = true;
            try
            {
                var spec = ColumnNumericFormat.Parse(column.Format);
                _isPercent = spec.IsPercent;
                _isScaledPercent = spec.IsScaledPercent;
                // Enum values double as digit counts, as TryGetDecimalDigits also assumes. For
                // example, 2 digits maps to the preset with value 2, while 5 digits maps to Custom
                // with CustomDecimalText "5".
                DecimalPreset = spec.DecimalDigits is >= 0 and <= 3
                    ? (ColumnDecimalPreset)spec.DecimalDigits
                    : ColumnDecimalPreset.Custom;
                // The text is set even for presets, so switching to Custom starts from the current
                // digit count.
                CustomDecimalText = spec.DecimalDigits.ToString(CultureInfo.InvariantCulture);
                NumericStyle = spec.Style;
                ZeroDisplay = spec.ZeroDisplay;
                CustomZeroText = spec.CustomZeroText;
                OnPropertyChanged(nameof(ShowHumanizedPreview));
                UpdatePreview(spec);
            }
            finally
            {
                _suppressApply = false;
            }

            UpdateVisibility();
        }

        private void ApplyToColumn()
        {
            if (_suppressApply || Column == null || !ColumnNumericFormat.CanCustomize(Column))
                return;

            // Unparsable custom text applies nothing and leaves the previews as they were.
            if (!TryGetDecimalDigits(out var decimalDigits))
                return;

            var spec = new ColumnNumericFormatSpec(decimalDigits, NumericStyle, ZeroDisplay, CustomZeroText, _isPercent, _isScaledPercent);
            var format = ColumnNumericFormat.Build(spec);

            // The column is written and the grid refreshed only when the ordinal string differs.
            // The flag stops the column's PropertyChanged from reloading the editor in the middle
            // of an edit.
            if (!string.Equals(Column.Format, format, StringComparison.Ordinal))
            {
                _suppressApply = true;
                try
                {
                    Column.Format = format;
                }
                finally
                {
                    _suppressApply = false;
                }

                RefreshGrid();
            }

            // The preview is refreshed even when the built format equals the existing one.
            UpdatePreview(spec);
        }

        private bool TryGetDecimalDigits(out int digits)
        {
            if (DecimalPreset != ColumnDecimalPreset.Custom)
            {
                digits = (int)DecimalPreset;
                return true;
            }

            if (!int.TryParse(CustomDecimalText, NumberStyles.Integer, CultureInfo.InvariantCulture, out digits))
                return false;
            // Custom digits are clamped to 0..6. For example, "9" gives 6 and "-1" gives 0, while
            // the text box keeps showing what was typed.
            digits = Math.Clamp(digits, 0, 6);
            return true;
        }

        private void UpdatePreview(ColumnNumericFormatSpec? spec = null)
        {
            // Without a spec argument, the spec is built from the current editor state. If the
            // custom text does not parse, the previews keep their earlier values.
            spec ??= TryGetDecimalDigits(out var digits)
                ? new ColumnNumericFormatSpec(digits, NumericStyle, ZeroDisplay, CustomZeroText, _isPercent, _isScaledPercent)
                : null;
            if (spec == null)
                return;

            var format = ColumnNumericFormat.Build(spec.Value);
            PreviewPositive = FormatSample(format, PreviewPositiveValue);
            PreviewNegative = FormatSample(format, PreviewNegativeValue);
            PreviewZero = FormatSample(format, PreviewZeroValue);
            PreviewHumanized = NumberHumanizerConverter.ToFinanceHuman(PreviewHumanizedValue, format);
        }

        /// <summary>
        /// If the built format string is invalid, this falls back to the culture's default
        /// rendering instead of throwing.
        /// </summary>
        private static string FormatSample(string format, decimal value)
        {
            try
            {
                return value.ToString(format, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return value.ToString(CultureInfo.CurrentCulture);
            }
        }

        private void UpdateVisibility()
        {
            Visibility = ShouldShowButton() ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Hidden when there is no column or it cannot be customized. An open popup keeps the
        /// button visible regardless of hover, so it does not collapse during editing. Otherwise
        /// the column's setting decides, and any other value hides it.
        /// </summary>
        private bool ShouldShowButton()
        {
            var column = Column;
            if (column == null || !ColumnNumericFormat.CanCustomize(column))
                return false;
            if (_isPopupOpen)
                return true;

            return column.HeaderButtonVisibility switch
            {
                HeaderButtonVisibility.OnHover => _isHeaderHovered,
                HeaderButtonVisibility.Visible => true,
                _ => false
            };
        }

        private void RefreshGrid()
        {
            // Looked up lazily, because a format change can arrive before Loaded has cached the
            // data control.
            _dataControl ??= FindAncestor<DataControlBase>(this);
            if (_dataControl == null)
                return;

            if (Column != null && _dataControl is GridControl grid)
            {
                var gridColumn = FindGridColumn(grid, Column);
                if (gridColumn != null)
                {
                    // Setting null and then the same selector instance makes the column see two
                    // changes of CellDisplayTemplateSelector. The original selector still ends up
                    // in place.
                    var selector = gridColumn.CellDisplayTemplateSelector;
                    if (selector != null)
                    {
                        gridColumn.CellDisplayTemplateSelector = null;
                        gridColumn.CellDisplayTemplateSelector = selector;
                    }
                }
            }

            _dataControl.RefreshData();
        }

        /// <summary>
        /// Matches by reference on DataContext: top-level columns first, then all bands
        /// recursively.
        /// </summary>
        private static GridColumn FindGridColumn(GridControl grid, Column column)
        {
            foreach (var gridColumn in grid.Columns)
            {
                if (ReferenceEquals(gridColumn.DataContext, column))
                    return gridColumn;
            }

            foreach (var band in grid.Bands)
            {
                var gridColumn = FindGridColumn(band, column);
                if (gridColumn != null)
                    return gridColumn;
            }

            return null;
        }

        /// <summary>
        /// A depth-first search through nested bands. Band entries that are not GridColumn are
        /// skipped.
        /// </summary>
        private static GridColumn FindGridColumn(GridControlBand band, Column column)
        {
            foreach (var bandColumn in band.Columns)
            {
                if (bandColumn is GridColumn gridColumn && ReferenceEquals(gridColumn.DataContext, column))
                    return gridColumn;
            }

            foreach (var child in band.Bands)
            {
                var gridColumn = FindGridColumn(child, column);
                if (gridColumn != null)
                    return gridColumn;
            }

            return null;
        }

        private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Includes the start element itself. When there is no visual parent, it falls back to the
        /// logical Parent, so the walk can continue through elements outside the visual tree.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current) where T : class
        {
            while (current != null)
            {
                if (current is T target)
                    return target;
                current = VisualTreeHelper.GetParent(current) ?? (current as FrameworkElement)?.Parent;
            }

            return null;
        }

        /// <summary>
        /// A depth-first search that returns the first match. Each child's subtree is searched
        /// before its next sibling. The starting element itself is never tested.
        /// </summary>
        private static T FindDescendant<T>(DependencyObject parent) where T : class
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T target)
                    return target;
                var nested = FindDescendant<T>(child);
                if (nested != null)
                    return nested;
            }

            return null;
        }
    }
}
