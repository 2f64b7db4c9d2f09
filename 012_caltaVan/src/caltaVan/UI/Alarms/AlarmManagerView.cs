using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using caltaVan.Model;

namespace caltaVan.UI.Alarms
{
    public partial class AlarmManagerView : UserControl
    {
        // Fields whose cell area is interactive: a click on them is hit-tested by CalcHitInfo
        // and toggles the flag.
        private static readonly HashSet<string> CheckFields = new HashSet<string>(StringComparer.Ordinal) { "Active", "ShowPopup" };

        /// <summary>
        /// Only these fields may enter edit mode; ConfigureColumns and OnViewShowingEditor both
        /// enforce it, and OnRowDoubleClick ignores them.
        /// </summary>
        private static readonly HashSet<string> EditableFields = new HashSet<string>(StringComparer.Ordinal) { "Symbol", "Condition", "AlarmPrice" };

        private AlarmManagerViewModel? _viewModel;

        public AlarmManagerView()
        {
            InitializeComponent();

            // Columns may be generated or replaced after load, so every change to the collection
            // reapplies the configuration.
            AlarmsGrid.Columns.CollectionChanged += (_, _) => ConfigureColumns();
            Loaded += OnLoaded;
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Configures the columns once, when the view is first loaded.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Detaching keeps a reload (for example after re-parenting) from running the setup
            // again; later column changes are covered by CollectionChanged.
            Loaded -= OnLoaded;
            ConfigureColumns();
        }

        /// <summary>
        /// Focuses a newly added alarm, scrolls it into view and, if the AlarmPrice column
        /// is visible, opens its price editor so the user can type the price straight away.
        /// </summary>
        private void OnAlarmAdded(object? sender, AlarmDataRow row) =>
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                // Runs at Background priority so the grid has already picked up the new item from
                // its source; if it still is not found, nothing is focused.
                var rowHandle = AlarmsGrid.FindRow(row);
                if (rowHandle == DevExpress.Xpf.Grid.GridControl.InvalidRowHandle)
                    return;
                AlarmsView.FocusedRowHandle = rowHandle;
                AlarmsView.ScrollIntoView(rowHandle);
                var priceColumn = AlarmsGrid.Columns["AlarmPrice"];
                if (priceColumn is null || !priceColumn.Visible)
                    return;
                // The price editor opens only after the row is focused and its cell is current,
                // since ShowEditor acts on the focused cell.
                AlarmsGrid.CurrentColumn = priceColumn;
                AlarmsView.ShowEditor();
            }));

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the old viewmodel keeps it from holding this view alive and from
            // raising AlarmAdded into it.
            if (_viewModel is not null)
                _viewModel.AlarmAdded -= OnAlarmAdded;
            _viewModel = e.NewValue as AlarmManagerViewModel;
            if (_viewModel is not null)
                _viewModel.AlarmAdded += OnAlarmAdded;
        }

        /// <summary>
        /// Runs on load and on every column change, so each step only assigns values and checks the
        /// current state before replacing editors.
        /// </summary>
        private void ConfigureColumns()
        {
            var symbolEditTemplate = TryFindResource("Alarm.CellEdit.Symbol") as DataTemplate;
            var priceEditTemplate = TryFindResource("Alarm.CellEdit.Price") as DataTemplate;
            var triggeredTemplate = TryFindResource("Alarm.Cell.Triggered") as DataTemplate;

            // Match every column by its FieldName, never by Header.
            foreach (GridColumn column in AlarmsGrid.Columns)
            {
                var fieldName = column.FieldName;
                // Every column is reset on each pass, so a column not listed in EditableFields is
                // always read-only.
                column.AllowEditing = EditableFields.Contains(fieldName) ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;

                if (CheckFields.Contains(fieldName))
                {
                    // Check/eye columns are not editable; clicks are handled
                    // by OnViewPreviewMouseLeftButtonDown below.
                    if (column.EditSettings is not CheckEditSettings)
                    {
                        column.CellDisplayTemplateSelector = null;
                        column.CellDisplayTemplate = null;
                        column.EditSettings = new CheckEditSettings { IsThreeState = false, HorizontalContentAlignment = EditSettingsHorizontalAlignment.Center };
                    }
                    continue;
                }

                switch (fieldName)
                {
                    case "Triggered":
                        // A missing resource leaves the column untouched rather than clearing an
                        // existing template.
                        if (triggeredTemplate is null)
                            continue; // fallback to textual template
                        column.CellDisplayTemplateSelector = null;
                        column.CellDisplayTemplate = triggeredTemplate;
                        break;

                    case "Condition":
                        // An existing combo editor is kept, so a second pass does not recreate its
                        // items.
                        if (column.EditSettings is ComboBoxEditSettings)
                            continue;
                        column.CellDisplayTemplateSelector = null;
                        column.CellDisplayTemplate = null;
                        column.EditSettings = CreateConditionEditSettings();
                        break;

                    case "Symbol":
                        if (symbolEditTemplate is null)
                            continue; // fallback to default text editing
                        column.CellEditTemplate = symbolEditTemplate;
                        break;

                    case "AlarmPrice":
                        if (priceEditTemplate is null)
                            continue; // fallback to default numeric editing
                        column.CellEditTemplate = priceEditTemplate;
                        break;
                }
            }
        }

        private sealed record ConditionItem(AlarmCondition Value, string Display);

        /// <summary>
        /// The combo stores AlarmCondition values while showing the symbols; text entry is off, so
        /// only these four can be chosen.
        /// </summary>
        private static ComboBoxEditSettings CreateConditionEditSettings()
        {
            return new ComboBoxEditSettings
            {
                ItemsSource = new[]
                {
                    new ConditionItem(AlarmCondition.Greater, ">"),
                    new ConditionItem(AlarmCondition.GreaterOrEqual, "≥"),
                    new ConditionItem(AlarmCondition.LessOrEqual, "≤"),
                    new ConditionItem(AlarmCondition.Less, "<"),
                },
                ValueMember = nameof(ConditionItem.Value),
                DisplayMember = nameof(ConditionItem.Display),
                IsTextEditable = false,
                HorizontalContentAlignment = EditSettingsHorizontalAlignment.Center
            };
        }

        private void OnViewShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Cancels editing for any column outside EditableFields, including check columns, so
            // clicks on flags never open an editor.
            if (e.Column == null || !EditableFields.Contains(e.Column.FieldName))
                e.Cancel = true;
        }

        private void OnViewShownEditor(object sender, EditorEventArgs e)
        {
            if (e.Editor is TextEdit textEdit && e.Column?.FieldName == "Symbol")
            {
                // Select the default text
                textEdit.SelectAll();
            }
        }

        /// <summary>
        /// Keyboard over the focused row: Space toggles the flag of the current column
        /// (ShowPopup, otherwise Active), same as clicking the corresponding cell;
        /// Delete removes the row through the viewmodel's DeleteRowCommand.
        /// </summary>
        private void OnViewPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While an editor is open, Space and Delete belong to the editor's text and must not
            // toggle flags or delete rows.
            if (AlarmsView.IsEditing || _viewModel is null)
                return;

            // Fall back to the VM's own SelectedRow.
            var row = AlarmsGrid.CurrentItem as AlarmDataRow ?? _viewModel.SelectedRow;

            switch (e.Key)
            {
                case Key.Space when row is not null:
                    ToggleFocusedFlag(row);
                    e.Handled = true;
                    break;
                // With no current item and no SelectedRow, the row is null and CanExecute decides
                // whether Delete does anything.
                case Key.Delete when _viewModel.DeleteRowCommand.CanExecute(row):
                    _viewModel.DeleteRowCommand.Execute(row);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Single click on a column area that hosts a visual state (check or eye) toggles it,
        /// without entering edit mode, so clicking the icons feels like clicking a checkbox.
        /// </summary>
        private void OnViewPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the first click of a sequence toggles; otherwise a double-click would flip the
            // flag twice.
            if (e.ClickCount != 1 || e.OriginalSource is not DependencyObject depObj)
                return;

            var hit = AlarmsView.CalcHitInfo(depObj);
            if (!hit.InRowCell || hit.Column == null || !CheckFields.Contains(hit.Column.FieldName))
                return;

            if (AlarmsGrid.GetRow(hit.RowHandle) is not AlarmDataRow row)
                return;

            // End any open edit before toggling the flag.
            if (AlarmsView.IsEditing)
            {
                // The pending value is posted before closing, so an edit in progress is saved
                // rather than lost when the flag is toggled.
                AlarmsView.PostEditor();
                AlarmsView.CloseEditor();
            }

            AlarmsView.FocusedRowHandle = hit.RowHandle;
            AlarmsGrid.CurrentColumn = hit.Column;
            ToggleFlag(row, hit.Column.FieldName);
            // Marking the click handled stops the grid from also processing it, so the cell does
            // not toggle twice or enter edit mode.
            e.Handled = true;
        }

        private void ToggleFocusedFlag(AlarmDataRow row) => ToggleFlag(row, AlarmsGrid.CurrentColumn?.FieldName);

        private static void ToggleFlag(AlarmDataRow row, string? fieldName)
        {
            // Any field other than ShowPopup, including a null column, toggles Active.
            if (fieldName == nameof(AlarmDataRow.ShowPopup))
                row.ShowPopup = !row.ShowPopup;
            else
                row.Active = !row.Active;
        }

        /// <summary>
        /// Double-click elsewhere on the row opens the alarm's symbol via the viewmodel's
        /// OpenItemCommand. Check/eye cells and editable fields are already handled by
        /// their own single click, so a double-click on them is a no-op here.
        /// </summary>
        private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (AlarmsView.IsEditing)
                return;

            var column = e.HitInfo.Column;
            // A null column means the double-click landed outside any cell of the row, which still
            // opens the symbol.
            if (column != null && (EditableFields.Contains(column.FieldName) || CheckFields.Contains(column.FieldName)))
                return;

            if (AlarmsGrid.GetRow(e.HitInfo.RowHandle) is not AlarmDataRow row)
                return;

            if (_viewModel is not null && _viewModel.OpenItemCommand.CanExecute(row))
            {
                _viewModel.OpenItemCommand.Execute(row);
                e.Handled = true;
            }
        }

    }
}
