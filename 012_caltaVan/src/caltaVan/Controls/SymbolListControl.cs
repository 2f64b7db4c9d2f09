/*
 * A templated WPF control that lets the user add and remove string symbols in the list bound to
 * ItemsSource. Clicking the add button hides it and shows an edit panel whose SymbolSearch
 * receives focus once input processing is done. A non-blank value written to PendingSymbol, which
 * binds two-way by default, is trimmed and appended when ItemsSource is a writable, growable IList
 * that holds no case-insensitive match, and add mode then ends. Add mode also ends on cancel, or
 * when keyboard focus leaves the panel while the search popup is closed; leaving clears
 * PendingSymbol and the search entry.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace caltaVan.Controls {
    [TemplatePart(Name = PartAddButton, Type = typeof(Button))]
    [TemplatePart(Name = PartAddEditPanel, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = PartSymbolSearch, Type = typeof(SymbolSearch))]
    [TemplatePart(Name = PartCancelAddButton, Type = typeof(Button))]
    public class SymbolListControl : Control {
        public const string PartAddButton = "PART_AddButton";
        public const string PartAddEditPanel = "PART_AddEditPanel";
        public const string PartSymbolSearch = "PART_SymbolSearch";
        public const string PartCancelAddButton = "PART_CancelAddButton";

        private Button? _addButton;
        private FrameworkElement? _addEditPanel;
        private Button? _cancelAddButton;
        private SymbolSearch? _symbolSearch;

        /// <summary>
        /// Set only while ClearPendingSymbol resets PendingSymbol, so the change callback does not
        /// treat that reset as input.
        /// </summary>
        private bool _clearingPendingSymbol;
        /// <summary>
        /// True from an accepted add click until ExitAddMode runs. The lost-focus handler checks it
        /// both when the event fires and again inside its deferred callback.
        /// </summary>
        private bool _isInAddMode;

        public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(SymbolListControl),
        new PropertyMetadata(null));

        public static readonly DependencyProperty AddButtonTextProperty =
        DependencyProperty.Register(nameof(AddButtonText), typeof(string), typeof(SymbolListControl),
        new PropertyMetadata("Add Symbol...", (d, _) => ((SymbolListControl)d).SyncAddButtonContent()));

        public static readonly DependencyProperty AddButtonModeProperty =
        DependencyProperty.Register(nameof(AddButtonMode), typeof(SymbolListAddButtonMode), typeof(SymbolListControl),
        new PropertyMetadata(SymbolListAddButtonMode.Plus, (d, _) => ((SymbolListControl)d).SyncAddButtonContent()));

        /// <summary>
        /// Acts as the commit channel: any non-blank value that arrives here, by binding or
        /// directly, is added to the list.
        /// </summary>
        public static readonly DependencyProperty PendingSymbolProperty =
        DependencyProperty.Register(nameof(PendingSymbol), typeof(string), typeof(SymbolListControl),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
        OnPendingSymbolChanged));

        static SymbolListControl() {
        var dependencyPropertyType = typeof(SymbolListControl);
        DefaultStyleKeyProperty.OverrideMetadata(dependencyPropertyType,
            new FrameworkPropertyMetadata(dependencyPropertyType));
        }

        public SymbolListControl() {
            // CanExecute disables the command for a null or empty parameter, and RemoveCore checks
            // this again.
            RemoveSymbolCommand = new RelayCommand<string>(RemoveCore, static s => !string.IsNullOrEmpty(s));
        }

        public ICommand RemoveSymbolCommand { get; }

        public IEnumerable? ItemsSource {
            get => (IEnumerable?)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string? AddButtonText {
            get => (string?)GetValue(AddButtonTextProperty);
            set => SetValue(AddButtonTextProperty, value);
        }

        public SymbolListAddButtonMode AddButtonMode {
            get => (SymbolListAddButtonMode)GetValue(AddButtonModeProperty);
            set => SetValue(AddButtonModeProperty, value);
        }

        public string? PendingSymbol {
            get => (string?)GetValue(PendingSymbolProperty);
            set => SetValue(PendingSymbolProperty, value);
        }

        public override void OnApplyTemplate() {
            // Handlers come off the previous template's parts before the fields are overwritten,
            // so parts from an old template stop driving this control.
            if (_addButton != null) {
                _addButton.Click -= AddButtonOnClick;
            }

            if (_cancelAddButton != null) {
                _cancelAddButton.Click -= CancelAddButtonOnClick;
            }

            if (_addEditPanel != null) {
                Keyboard.RemoveLostKeyboardFocusHandler(_addEditPanel, OnAddEditPanelLostKeyboardFocus);
            }

            base.OnApplyTemplate();

            _addButton = GetTemplateChild(PartAddButton) as Button;
            _addEditPanel = GetTemplateChild(PartAddEditPanel) as FrameworkElement;
            _cancelAddButton = GetTemplateChild(PartCancelAddButton) as Button;
            _symbolSearch = GetTemplateChild(PartSymbolSearch) as SymbolSearch;

            if (_addButton != null) {
                _addButton.Click += AddButtonOnClick;
            }

            if (_cancelAddButton != null) {
                _cancelAddButton.Click += CancelAddButtonOnClick;
            }

            // Attached through Keyboard so the bubbling event also arrives when focus leaves any
            // element inside the panel, not only the panel itself.
            if (_addEditPanel != null) {
                Keyboard.AddLostKeyboardFocusHandler(_addEditPanel, OnAddEditPanelLostKeyboardFocus);
            }

            // A new template always starts outside add mode with the panel collapsed, whatever
            // state the old one was in.
            if (_addEditPanel != null) {
                _addEditPanel.Visibility = Visibility.Collapsed;
            }

            _isInAddMode = false;
            SyncAddButtonContent();
        }

        private void AddButtonOnClick(object sender, RoutedEventArgs e) {
            // All three parts are required; if any is missing, clicking does nothing and add mode
            // is never entered.
            if (_symbolSearch == null || _addEditPanel == null || _addButton == null) {
                return;
            }

            _isInAddMode = true;
            _addButton.Visibility = Visibility.Collapsed;
            _addEditPanel.Visibility = Visibility.Visible;
            // Focus is deferred to Input priority so that the panel, which has only just been made
            // visible, can take focus when Focus is called.
            _symbolSearch.Dispatcher.BeginInvoke(new Action(FocusSymbolSearchTextBox),
            System.Windows.Threading.DispatcherPriority.Input);
        }

        private void CancelAddButtonOnClick(object sender, RoutedEventArgs e) {
            ExitAddMode();
        }

        private void FocusSymbolSearchTextBox() {
            if (_symbolSearch == null) {
                return;
            }

            _symbolSearch.Focus();
            // Focus() sets logical focus and Keyboard.Focus moves keyboard focus to the search
            // control.
            Keyboard.Focus(_symbolSearch);
        }

        private void OnAddEditPanelLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if (!_isInAddMode) {
                return;
            }

            // Deferred to ContextIdle so the focus change can settle first. If focus has landed
            // back inside the panel (for example moving from the search box to the cancel button)
            // or the search popup is open, add mode stays on.
            Dispatcher.BeginInvoke(new Action(() => {
            if (!_isInAddMode || _addEditPanel == null) {
                return;
            }

            if (_addEditPanel.IsKeyboardFocusWithin) {
                return;
            }

            if (_symbolSearch?.IsPopupOpen == true) {
                return;
            }

            ExitAddMode();
            }), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        private void ExitAddMode() {
            _isInAddMode = false;

            if (_addButton != null) {
                _addButton.Visibility = Visibility.Visible;
            }

            if (_addEditPanel != null) {
                _addEditPanel.Visibility = Visibility.Collapsed;
            }

            ClearPendingSymbol();
            _symbolSearch?.ClearSearchEntry();
        }

        private void SyncAddButtonContent() {
            if (_addButton == null) {
                return;
            }

            // Plus mode shows a semibold "+"; every other mode shows AddButtonText.
            _addButton.Content = AddButtonMode != SymbolListAddButtonMode.Plus
            ? new TextBlock { Text = AddButtonText, VerticalAlignment = VerticalAlignment.Center }
            : new TextBlock
            { Text = "+", FontWeight = FontWeights.SemiBold, VerticalAlignment = VerticalAlignment.Center };
        }

        private static void OnPendingSymbolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var control = (SymbolListControl)d;
            if (control._clearingPendingSymbol) {
                return;
            }

            // Null, non-string, empty and whitespace values are ignored, so resetting the property
            // to null never adds anything.
            if (e.NewValue is not string newValue || string.IsNullOrWhiteSpace(newValue)) {
                return;
            }

            // For example, "  abc " is added as "abc". ExitAddMode runs even when the add was
            // skipped because of a duplicate or an unwritable list, and it sets PendingSymbol back
            // to null.
            control.TryAddSymbol(newValue.Trim());
            control.ExitAddMode();
        }

        private void ClearPendingSymbol() {
            _clearingPendingSymbol = true;
            try {
                // SetCurrentValue leaves any binding on PendingSymbol in place, whereas SetValue
                // would replace it with a local value.
                SetCurrentValue(PendingSymbolProperty, null);
            }
            finally {
                _clearingPendingSymbol = false;
            }
        }

        private void TryAddSymbol(string symbol) {
            // Arrays are IList but report IsFixedSize, so they are skipped. A source that is not
            // an IList is left unchanged without any error.
            if (ItemsSource is not IList list || list.IsReadOnly || list.IsFixedSize) {
                return;
            }

            foreach (var item in list) {
                // With "abc" already present, adding "ABC" does nothing. Items that are not
                // strings never match.
                if (item is string text && string.Equals(text, symbol, StringComparison.OrdinalIgnoreCase)) {
                    return;
                }
            }

            list.Add(symbol);
        }

        private void RemoveCore(string? symbol) {
            if (ItemsSource is not IList list || list.IsReadOnly || list.IsFixedSize || string.IsNullOrEmpty(symbol)) {
                return;
            }

            // Only the first case-insensitive match is removed. Returning right after RemoveAt
            // also avoids iterating over indices that have shifted.
            for (var i = 0; i < list.Count; i++) {
                if (list[i] is string text && string.Equals(text, symbol, StringComparison.OrdinalIgnoreCase)) {
                    list.RemoveAt(i);

                    return;
                }
            }

        }
    }
}
