/*
 * Backs the portfolio navigator panel. It holds the field view models from NavigatorUtils, a
 * filtered view of the fields marked shown, and a list of grid columns whose visibility stays in
 * two-way sync with each field's Show flag. A bound account pushes its values into every field
 * whenever it raises PropertyChanged. Saved layout is restored through ApplyFieldOrder and
 * ApplyHiddenFields and read back through GetFieldOrder and GetHiddenFields, all keyed by field
 * title. MoveField and ApplyFieldOrder keep Fields and the columns in the same order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Core;
using caltaVan.Core.Columns;
using caltaVan.SettingsUtilityTools;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

public sealed class NavigatorViewModel : ObservableObject, IDisposable
{
    private readonly DataManager.DataManager _dataManager;

    /// <summary>
    /// Owns the Show/Visible sync subscriptions created in GenerateColumns and is released in
    /// Dispose.
    /// </summary>
    private readonly CompositeDisposable _disposable = new();

    /// <summary>
    /// Holds one column per field, index-aligned with Fields. MoveField relies on this alignment to
    /// move both lists by the same indices.
    /// </summary>
    private readonly List<Column> _fieldColumns = [];

    /// <summary>
    /// The currently bound account, watched for change notifications. Null means no account is
    /// bound, and Refresh then does nothing.
    /// </summary>
    private IPortfolioAccount? _account;

    private AccountListEntry? _selectedAccount;
    private bool _isVertical;

    public ObservableCollection<AccountListEntry> Accounts { get; } = [];

    public NavigatorViewModel(DataManager.DataManager dataManager)
    {
        _dataManager = dataManager;

        ToggleFieldCommand = new RelayCommand<string>(ToggleField!);
        // IsBackOffice is read here once, and the iterator is fully copied into the collection, so
        // the set of fields is fixed for the life of this view model.
        Fields = new ObservableCollection<NavigatorFieldViewModelBase>(NavigatorUtils.CreateFields(IsBackOffice));
        foreach (var field in Fields)
        {
            field.PropertyChanged += OnFieldPropertyChanged;
        }

        // The filter only re-runs when refreshed, so OnFieldPropertyChanged calls Refresh whenever
        // Show changes.
        VisibleFields = new ListCollectionView(Fields)
        {
            Filter = static obj => obj is NavigatorFieldViewModelBase { Show: true }
        };
        // Must run after Fields is filled, because it builds one column for each existing field.
        Columns = GenerateColumns();
    }

    /// <summary>
    /// Detaches from the fields and the bound account and disposes the column sync subscriptions,
    /// so none of them keeps calling into this view model.
    /// </summary>
    public void Dispose()
    {
        foreach (var field in Fields)
        {
            field.PropertyChanged -= OnFieldPropertyChanged;
        }

        if (_account is not null)
        {
            _account.PropertyChanged -= OnAccountChanged;
        }

        _disposable.Dispose();
    }

    public ICommand ToggleFieldCommand { get; }

    public ObservableCollection<NavigatorFieldViewModelBase> Fields { get; }

    public ICollectionView VisibleFields { get; }

    public IReadOnlyList<GroupedColumns> Columns { get; }

    public event Action<string>? AccountSelected;

    public AccountListEntry? SelectedAccount
    {
        get => _selectedAccount;
        set
        {
            // SetProperty returns false when the value is unchanged, so reselecting the same
            // entry, or clearing it to null, never raises AccountSelected. An entry with an empty
            // number updates the selection but notifies no one.
            if (!SetProperty(ref _selectedAccount, value) || value is null) return;

            if (!string.IsNullOrEmpty(value.Value.accountNumber))
            {
                AccountSelected?.Invoke(value.Value.accountNumber);
            }
        }
    }


    public bool IsBackOffice => _dataManager.IsBackOffice;

    public bool IsVertical
    {
        get => _isVertical;
        set => SetProperty(ref _isVertical, value);
    }

    /// <summary>
    /// Detaches from the previous account before attaching to the new one, so only one account
    /// drives Refresh. Binding null detaches and leaves the fields holding their last values,
    /// because Refresh then returns early.
    /// </summary>
    public void BindAccount(IPortfolioAccount? account)
    {
        if (_account is not null)
        {
            _account.PropertyChanged -= OnAccountChanged;
        }

        _account = account;
        if (_account is not null)
        {
            _account.PropertyChanged += OnAccountChanged;
        }

        Refresh();
    }

    public void SetAccounts(IEnumerable<AccountListEntry>? accounts, string? currentAccount)
    {
        Accounts.Clear();
        foreach (var account in accounts ?? [])
        {
            Accounts.Add(account);
        }

        // Writes the backing field rather than the property, so restoring the selection does not
        // raise AccountSelected, then notifies the binding by hand. Matching is ordinal and
        // case-sensitive.
        _selectedAccount = Accounts.FirstOrDefault(a => string.Equals(a.accountNumber, currentAccount, StringComparison.Ordinal));
        OnPropertyChanged(nameof(SelectedAccount));
    }

    public List<string> GetHiddenFields() => Fields.Where(x => !x.Show).Select(x => x.Title).ToList();

    public List<string> GetFieldOrder() => Fields.Select(x => x.Title).ToList();

    public void ApplyFieldOrder(IEnumerable<string>? titles)
    {
        var order = titles?.ToList();
        // A null or empty saved order leaves the current order untouched.
        if (order is null || order.Count <= 0)
        {
            return;
        }

        var remaining = Fields.ToList();
        var sorted = new List<NavigatorFieldViewModelBase>(remaining.Count);

        // Example: Fields A,B,C,D with saved titles C,X,A give sorted C,A. X is unknown and
        // skipped, and a repeated title finds nothing because its match was already removed. The
        // leftovers B,D are then appended, so fields missing from the saved list land at the end.
        foreach (var title in order)
        {
            var index = remaining.FindIndex(field => string.Equals(field.Title, title, StringComparison.Ordinal));
            if (index < 0) continue;

            sorted.Add(remaining[index]);
            remaining.RemoveAt(index);
        }

        sorted.AddRange(remaining);
        // Rebuilding with Clear and Add keeps the same collection instance that VisibleFields
        // wraps.
        Fields.Clear();
        foreach (var field in sorted)
        {
            Fields.Add(field);
        }

        // Columns are matched by header title rather than by index, because after Clear the old
        // positions no longer apply.
        ReorderColumnsToMatchFields();
        RefreshVisibleFields();
    }

    public void MoveField(NavigatorFieldViewModelBase source, NavigatorFieldViewModelBase target, bool insertAfter = false)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(target);

        // Dropping a field before itself does nothing. Dropping it after itself is caught below,
        // when newIndex comes back equal to from.
        if (ReferenceEquals(source, target) && !insertAfter) return;

        var from = Fields.IndexOf(source);
        var to = Fields.IndexOf(target);
        if (from < 0 || to < 0) return;

        var newIndex = insertAfter ? to + 1 : to;
        // Lifting out the source shifts later items down by one. Example: from 0 with the target
        // at 3 and insertAfter false gives newIndex 3, then 2, which is the slot just before the
        // target once the source is removed.
        if (from < newIndex) newIndex--;
        if (newIndex == from) return;

        Fields.Move(from, newIndex);
        // Applying the same indices to the columns keeps them aligned with Fields.
        MoveListItem(_fieldColumns, from, newIndex);
    }

    public void ApplyHiddenFields(IEnumerable<string>? hidden)
    {
        // Null means nothing is hidden, so every field is shown. Fields missing from the set are
        // always switched back on, not left as they were.
        var hiddenFields = hidden?.ToHashSet(StringComparer.Ordinal) ?? [];
        foreach (var field in Fields)
        {
            field.Show = !hiddenFields.Contains(field.Title);
        }
    }

    /// <summary>
    /// Applies the same rule keyed by preference value instead of title: a field is hidden when its
    /// Preferences appears in the set.
    /// </summary>
    public void ApplyHiddenFields(IEnumerable<PortfolioPreferencesEnum> hidden)
    {
        var hiddenFields = hidden.ToHashSet();
        foreach (var field in Fields)
        {
            field.Show = !hiddenFields.Contains(field.Preferences);
        }
    }

    private void ToggleField(string name)
    {
        // Matches the title with ordinal ==. An unknown name is ignored.
        var field = Fields.FirstOrDefault(x => x.Title == name);
        if (field is null) return;

        field.Show = !field.Show;
    }

    private void OnAccountChanged(object? sender, PropertyChangedEventArgs e) => Refresh();

    private void OnFieldPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null property name signals that every property changed, so it also triggers a refresh.
        if (e.PropertyName is not (nameof(NavigatorFieldViewModelBase.Show) or null))
        {
            return;
        }

        RefreshVisibleFields();
    }

    private void RefreshVisibleFields() => VisibleFields.Refresh();

    private IReadOnlyList<GroupedColumns> GenerateColumns()
    {
        _fieldColumns.Clear();
        foreach (var field in Fields)
        {
            var column = new Column
            {
                Header = field.Title,
                Visible = field.Show,
                Binding = string.Empty
            };

            // startWithCurrentValue pushes the current Show into Visible at once. Together with
            // the reverse subscription below, toggling either the field or its grid column updates
            // the other.
            _disposable.Add(field.Observe(static x => x.Show, startWithCurrentValue: true).Subscribe(x =>
            {
                column.Visible = x;
            }));

            _disposable.Add(column.Observe(static x => x.Visible, startWithCurrentValue: true).Subscribe(x =>
            {
                field.Show = x;
            }));
            _fieldColumns.Add(column);
        }

        // All fields go into one General group that wraps _fieldColumns.
        // ReorderColumnsToMatchFields later clears and refills that list in place instead of
        // replacing it.
        return [new GroupedColumns("General") { Columns = _fieldColumns }];
    }

    private void ReorderColumnsToMatchFields()
    {
        // ToDictionary throws on duplicate keys, so column headers, which are field titles, must
        // be unique.
        var columnsByTitle = _fieldColumns.ToDictionary(static column => column.Header, StringComparer.Ordinal);
        _fieldColumns.Clear();

        foreach (var field in Fields)
        {
            if (columnsByTitle.Remove(field.Title, out var column))
            {
                _fieldColumns.Add(column);
            }
        }

        // Колонки, не связанные ни с одним полем, не теряем - добавляем в хвост.
        foreach (var column in columnsByTitle.Values)
        {
            _fieldColumns.Add(column);
        }
    }

    /// <summary>
    /// Removes the item, then inserts it at to, an index in the shortened list. This matches how
    /// ObservableCollection.Move treats its indices, so the two lists stay in step.
    /// </summary>
    private static void MoveListItem<T>(IList<T> list, int from, int to)
    {
        var item = list[from];
        list.RemoveAt(from);
        list.Insert(to, item);
    }

    private void Refresh()
    {
        // Hidden fields are refreshed too, so a field that is shown later already holds current
        // values.
        if (_account is null) return;

        foreach (var field in Fields)
        {
            field.Refresh(_account);
        }
    }
}
