/*
 * Backs a view that places hot keys on a grid of deck cells and keeps the decks of a HotkeysV3
 * package in step with it. ReloadData takes the package, fills Catalog from its hot keys and Decks
 * from its decks, and then loads the chosen deck's size, look and button placements into Cells.
 * Edits to cells or deck settings raise DeckChanged. CommitCurrentDeck writes the cells and
 * settings back into the deck named by _previousDeckGuid before a different deck is loaded,
 * created, copied, edited or removed. While data is loaded into the properties, _isUpdatingData is
 * set, so their setters neither commit nor raise DeckChanged.
 */
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Util;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Runtime.CompilerServices;
using System.Linq;
using System;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck;

public class HotKeyDeckManagerViewModel : ObservableObject
{
    /// <summary>
    /// Size of a button in the grid before spacing. Each cell adds the spacing on both sides to
    /// this size (see CellWidth and CellHeight).
    /// </summary>
    private const double DefaultButtonWidth = 96;
    private const double DefaultButtonHeight = 22;

    /// <summary>
    /// Colours shown in the picker by default. SyncSelectedBackgroundColorOption appends an extra
    /// entry when a deck's colour matches none of these.
    /// </summary>
    private static readonly HotKeyDeckBackgroundColorOption[] DefaultBackgroundColorOptions =
    [
        new HotKeyDeckBackgroundColorOption("Light Grey", "#D0D0D0"),
        new HotKeyDeckBackgroundColorOption("Medium Grey", "#808080"),
        new HotKeyDeckBackgroundColorOption("Dark Grey", "#3B3B3B"),
        new HotKeyDeckBackgroundColorOption("Black", "#1A1A1A"),
        new HotKeyDeckBackgroundColorOption("White", "#FFFFFF")
    ];

    /// <summary>
    /// Fixed spacing choices in pixels. A deck whose spacing matches none of them is shown as the
    /// nearest choice, and its own value is kept.
    /// </summary>
    private static readonly HotKeyDeckSpacingOption[] DefaultButtonSpacingOptions =
    [
        new HotKeyDeckSpacingOption(0),
        new HotKeyDeckSpacingOption(2),
        new HotKeyDeckSpacingOption(4),
        new HotKeyDeckSpacingOption(6)
    ];

    /// <summary>
    /// Raised after any user change to the current deck or the deck list. It is not raised while
    /// _isUpdatingData is set.
    /// </summary>
    public event EventHandler? DeckChanged;

    private HotkeysV3? _hotKeyPackage;
    /// <summary>
    /// Identifies the deck whose contents Cells currently hold. CommitCurrentDeck writes into this
    /// deck, so it must change only after a commit and before the next load. Guid.Empty is also the
    /// key of the default deck.
    /// </summary>
    private Guid _previousDeckGuid = Guid.Empty;

    private HotKeyDeckListItemViewModel? _selectedDeck;
    /// <summary>
    /// Set while the view model pushes loaded values into its own properties. Setters check it to
    /// skip commits, DeckChanged and loops between linked properties.
    /// </summary>
    private bool _isUpdatingData;

    /// <summary>
    /// Set only inside SyncSelectedBackgroundColorOption. It stops the
    /// SelectedBackgroundColorOption setter from writing BackgroundColor back while the two are
    /// being matched.
    /// </summary>
    private bool _isSyncingColorOptions;

    private HotKeyDeckBackgroundColorOption? _selectedBackgroundColorOption;
    private HotKeyDeckSpacingOption? _selectedButtonSpacingOption;

    private int _buttonSpacing;
    /// <summary>
    /// Turns grid lines on during a drag even when the deck has them off. It is kept apart from
    /// ShowGridLines so the saved setting is untouched.
    /// </summary>
    private bool _forceShowGridLines;

    public ObservableCollection<HotKeyDeckButtonViewModel> Catalog { get; } = [];
    public ObservableCollection<HotKeyDeckCellViewModel> Cells { get; } = [];
    public ObservableCollection<HotKeyDeckListItemViewModel> Decks { get; } = [];
    public ObservableCollection<HotKeyDeckBackgroundColorOption> BackgroundColorOptions { get; } = [];
    public IReadOnlyList<HotKeyDeckSpacingOption> ButtonSpacingOptions => DefaultButtonSpacingOptions;


    public HotKeyDeckListItemViewModel? SelectedDeck
    {
        get => _selectedDeck;
        set
        {
            // SetProperty returns false when the value is unchanged. Reselecting the same deck
            // therefore neither commits nor reloads.
            if (!SetProperty(ref _selectedDeck, value))
            {
                return;
            }

            if (!_isUpdatingData)
            {
                // The order matters. The commit must run while Cells still holds the old deck and
                // _previousDeckGuid still names it. LoadSelectedDeck rebuilds Cells, so calling it
                // first would lose the old deck's edits.
                CommitCurrentDeck();
                _previousDeckGuid = value?.Guid ?? Guid.Empty;
                LoadSelectedDeck();
            }

            // Edit, copy and remove can run only with a selected deck, so their enabled state is
            // refreshed on every change, including programmatic ones.
            NotifyDeckCommands();
        }
    }

    private string _deckDescription = string.Empty;
    public string DeckDescription
    {
        get => _deckDescription;
        set
        {
            if (!SetProperty(ref _deckDescription, value) || _isUpdatingData)
            {
                return;
            }

            RaiseDeckChanged();
        }
    }

    private string _backgroundColor = "#3B3B3B";
    public string BackgroundColor
    {
        get => _backgroundColor;
        set
        {
            if (!SetProperty(ref _backgroundColor, value))
            {
                return;
            }

            // The picker follows the colour even while a deck is loading, so the dropdown always
            // shows the loaded colour. Only the layout notices and DeckChanged are skipped in that
            // case.
            SyncSelectedBackgroundColorOption(value);

            if (_isUpdatingData)
            {
                return;
            }

            NotifyLayoutProperties();
            RaiseDeckChanged();
        }
    }

    public HotKeyDeckBackgroundColorOption? SelectedBackgroundColorOption
    {
        get => _selectedBackgroundColorOption;
        set
        {
            // A null value, a load in progress or a sync from BackgroundColor all leave the colour
            // alone. This keeps the two properties from setting each other in a loop.
            if (!SetProperty(ref _selectedBackgroundColorOption, value) ||
                value == null ||
                _isUpdatingData ||
                _isSyncingColorOptions)
            {
                return;
            }

            // The comparison ignores case, so "#3b3b3b" and "#3B3B3B" count as the same colour and
            // no DeckChanged is raised between them.
            if (string.Equals(BackgroundColor, value.ColorHex, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            BackgroundColor = value.ColorHex;
        }
    }

    public int ButtonSpacing
    {
        get => _buttonSpacing;
        set
        {
            if (!SetProperty(ref _buttonSpacing, value))
            {
                return;
            }

            // The spacing option follows the value even during a load. Only the layout refresh and
            // DeckChanged wait for a user edit.
            SyncSelectedButtonSpacingOption(value);

            if (_isUpdatingData)
            {
                return;
            }

            NotifyLayoutProperties();
            RaiseDeckChanged();
        }
    }

    public HotKeyDeckSpacingOption? SelectedButtonSpacingOption
    {
        get => _selectedButtonSpacingOption;
        set
        {
            // This setter has no flag of its own. The loop stops because
            // SyncSelectedButtonSpacingOption sets the field directly and does not call this
            // setter.
            if (!SetProperty(ref _selectedButtonSpacingOption, value) || value is null || _isUpdatingData)
            {
                return;
            }

            if (ButtonSpacing == value.Pixels)
            {
                return;
            }

            ButtonSpacing = value.Pixels;
        }
    }

    private bool _showGridLines = true;
    public bool ShowGridLines
    {
        get => _showGridLines;
        set
        {
            if (!SetProperty(ref _showGridLines, value) || _isUpdatingData)
            {
                return;
            }

            // The effective value also depends on _forceShowGridLines, so its binding must be told
            // about each change.
            OnPropertyChanged(nameof(EffectiveShowGridLines));
            RaiseDeckChanged();
        }
    }

    private bool _showOutline = true;
    public bool ShowOutline
    {
        get => _showOutline;
        set
        {
            if (!SetProperty(ref _showOutline, value) || _isUpdatingData)
            {
                return;
            }

            RaiseDeckChanged();
        }
    }

    /// <summary>
    /// Rows and columns have no setters. They change only when LoadSelectedDeck reads them from
    /// deck data, and RebuildCells uses them to size Cells.
    /// </summary>
    private int _rowCount = 4;
    public int RowCount => _rowCount;

    private int _columnCount = 4;
    public int ColumnCount => _columnCount;

    private bool _hasHotkeys = true;
    public bool HasHotkeys
    {
        get => _hasHotkeys;
        // Every deck command except RemoveCellButton depends on this value. A real change
        // therefore re-queries their CanExecute.
        private set
        {
            if (!SetProperty(ref _hasHotkeys, value))
            {
                return;
            }

            NotifyDeckCommands();
        }
    }

    public bool EffectiveShowGridLines => ShowGridLines || _forceShowGridLines;

    /// <summary>
    /// Spacing is added on each side of the button. For example, a spacing of 4 gives 96 + 8 = 104
    /// by 22 + 8 = 30. With 4 rows, DeckBoardMinHeight is 4 × 30 = 120.
    /// </summary>
    public double CellWidth => DefaultButtonWidth + (ButtonSpacing * 2);
    public double CellHeight => DefaultButtonHeight + (ButtonSpacing * 2);
    public double DeckBoardMinHeight => RowCount * CellHeight;
    public double ButtonWidth => DefaultButtonWidth;
    public double ButtonHeight => DefaultButtonHeight;
    /// <summary>
    /// The same spacing is applied on all four sides, which matches the doubled spacing in
    /// CellWidth and CellHeight.
    /// </summary>
    public Thickness ButtonMargin => new(ButtonSpacing, ButtonSpacing, ButtonSpacing, ButtonSpacing);

    public ICommand NewDeckCommand { get; }
    public ICommand EditDeckCommand { get; }
    public ICommand CopyDeckCommand { get; }
    public ICommand RemoveDeckCommand { get; }
    public ICommand ClearDeckCommand { get; }
    public ICommand AddCatalogItemCommand { get; }
    public ICommand RemoveCellButtonCommand { get; }

    public HotKeyDeckManagerViewModel()
    {
        foreach (var backgroundColorOption in DefaultBackgroundColorOptions)
        {
            BackgroundColorOptions.Add(backgroundColorOption);
        }

        // The default colour matches the third entry, so the fallback index is used only if that
        // entry stops matching. Neither setter changes anything here, because each finds its
        // target value already in place.
        SelectedBackgroundColorOption = FindBackgroundColorOption(_backgroundColor) ?? BackgroundColorOptions[2];
        SelectedButtonSpacingOption = FindButtonSpacingOption(_buttonSpacing) ?? ButtonSpacingOptions[0];

        NewDeckCommand = new RelayCommand(NewDeck, () => HasHotkeys);
        EditDeckCommand = new RelayCommand(EditDeck, () => SelectedDeck != null && HasHotkeys);
        CopyDeckCommand = new RelayCommand(CopyDeck, () => SelectedDeck != null && HasHotkeys);
        RemoveDeckCommand = new RelayCommand(RemoveDeck, () => SelectedDeck != null && HasHotkeys);
        ClearDeckCommand = new RelayCommand(ClearDeck, () => HasHotkeys);
        AddCatalogItemCommand = new RelayCommand<HotKeyDeckButtonViewModel?>(AddCatalogItem, _ => HasHotkeys);
        // This command depends on its cell argument and not on HasHotkeys. It is enabled only for
        // a cell that holds a button.
        RemoveCellButtonCommand = new RelayCommand<HotKeyDeckCellViewModel?>(RemoveCellButton, cell => cell?.Button != null);
    }

    /// <summary>
    /// The entry point for a new or reloaded package. It resets the committed deck to the default
    /// key without saving the old cells, because those cells belonged to the previous package.
    /// </summary>
    public void ReloadData(HotkeysV3? hotKeyPackage)
    {
        _hotKeyPackage = hotKeyPackage;
        _previousDeckGuid = Guid.Empty;

        RefreshCatalog();

        if (_hotKeyPackage?.Hotkeys == null || _hotKeyPackage.Hotkeys.Count == 0)
        {
            HasHotkeys = false;
            Decks.Clear();
            Cells.Clear();
            // With the flag raised, setting SelectedDeck to null skips the commit and the load.
            // Cells has already been cleared by hand above.
            _isUpdatingData = true;
            SelectedDeck = null;
            _isUpdatingData = false;
            DeckDescription = string.Empty;
            return;
        }

        HasHotkeys = true;
        // Guid.Empty asks RefreshDeckList for the default deck. If the package has none, the first
        // deck in the list is used.
        RefreshDeckList(Guid.Empty);
    }

    /// <summary>
    /// This does nothing before a package is loaded or while a load is running. That stops
    /// half-loaded properties from being written over the stored deck.
    /// </summary>
    public void CommitCurrentDeck()
    {
        if (_hotKeyPackage == null || _isUpdatingData)
        {
            return;
        }

        UpdateHotKeyDeckPackageState(_hotKeyPackage, _previousDeckGuid);
    }

    public void RefreshCatalog()
    {
        Catalog.Clear();

        if (_hotKeyPackage == null)
        {
            return;
        }

        // A null hot key list is treated as empty, so the catalog simply stays empty.
        foreach (var item in _hotKeyPackage.Hotkeys ?? [])
        {
            Catalog.Add(HotKeyDeckButtonViewModel.FromHotkey(item));
        }

        // The first hot key saved into an empty package brings up its decks, as a reload does.
        if (!HasHotkeys && Catalog.Count > 0)
        {
            HasHotkeys = true;
            RefreshDeckList(Guid.Empty);
        }
    }

    /// <summary>
    /// Only the cells of the deck on screen are cleared here. Other decks change when this one is
    /// next committed.
    /// </summary>
    public void RemoveHotKeyFromDecks(Guid hotKeyGuid)
    {
        foreach (var cell in Cells)
        {
            if (cell.Button?.HotKeyGuid == hotKeyGuid)
            {
                cell.ClearButton();
            }
        }

        RaiseDeckChanged();
    }

    public void UpdateHotKeyAppearance(Guid hotKeyGuid, HotKeyButtonAppearanceViewModel appearance)
    {
        UpdateHotKeyAppearance(hotKeyGuid, button => button.ApplyFrom(appearance));
    }

    public void UpdateHotKeyAppearance(Guid hotKeyGuid)
    {
        if (_hotKeyPackage == null)
        {
            return;
        }

        // Uses the stored hot key as the source of the appearance. An unknown id leaves every
        // button untouched.
        var hotKey = _hotKeyPackage.Hotkeys.FirstOrDefault(hk => hk.Id == hotKeyGuid);
        if (hotKey == null)
        {
            return;
        }

        UpdateHotKeyAppearance(hotKeyGuid, button => button.ApplyFrom(hotKey));
    }

    /// <summary>
    /// The catalog entry and each cell button for the hot key are updated one by one. Every one of
    /// them is a separate object: catalog drops place Clone results, and loaded cells get new
    /// FromHotkey results.
    /// </summary>
    private void UpdateHotKeyAppearance(Guid hotKeyGuid, Action<HotKeyDeckButtonViewModel> apply)
    {
        var catalogButton = Catalog.FirstOrDefault(c => c.HotKeyGuid == hotKeyGuid);
        if (catalogButton != null)
        {
            apply(catalogButton);
        }

        foreach (var cell in Cells.Where(c => c.Button?.HotKeyGuid == hotKeyGuid))
        {
            apply(cell.Button!);
        }
    }

    public void BeginDragOperation()
    {
        // Forcing is needed only when grid lines are off. If it is skipped here, EndDragOperation
        // finds the flag clear and does nothing.
        if (ShowGridLines || _forceShowGridLines)
        {
            return;
        }

        _forceShowGridLines = true;
        OnPropertyChanged(nameof(EffectiveShowGridLines));
    }

    public void EndDragOperation()
    {
        if (!_forceShowGridLines)
        {
            return;
        }

        _forceShowGridLines = false;
        OnPropertyChanged(nameof(EffectiveShowGridLines));
    }

    public void DropCatalogButton(HotKeyDeckButtonViewModel catalogButton, HotKeyDeckCellViewModel targetCell)
    {
        // The cell receives the result of Clone, not the catalog object itself. Any button already
        // in the target cell is replaced.
        targetCell.SetButton(catalogButton.Clone());
        RaiseDeckChanged();
    }

    public void MoveDeckButton(HotKeyDeckCellViewModel sourceCell, HotKeyDeckCellViewModel targetCell)
    {
        // Dropping a button on its own cell does nothing and raises no DeckChanged.
        if (ReferenceEquals(sourceCell, targetCell))
        {
            return;
        }

        var sourceButton = sourceCell.Button;
        if (sourceButton == null)
        {
            return;
        }

        // An empty target makes this a move, and an occupied one makes it a swap. For example,
        // moving A from (0,0) onto B at (1,2) leaves B at (0,0) and A at (1,2).
        if (targetCell.IsEmpty)
        {
            sourceCell.ClearButton();
            targetCell.SetButton(sourceButton);
        }
        else
        {
            var targetButton = targetCell.Button;
            targetCell.SetButton(sourceButton);
            sourceCell.SetButton(targetButton);
        }

        RaiseDeckChanged();
    }

    public void RemoveDeckButton(HotKeyDeckCellViewModel sourceCell)
    {
        if (sourceCell.Button == null)
        {
            return;
        }

        sourceCell.ClearButton();
        RaiseDeckChanged();
    }

    /// <summary>
    /// Rebuilds the deck list with the flag raised, so the SelectedDeck setter neither commits nor
    /// loads. The selection is then loaded explicitly. Callers that need unsaved edits kept must
    /// commit before calling this.
    /// </summary>
    private void RefreshDeckList(Guid selectGuid)
    {
        if (_hotKeyPackage == null)
        {
            return;
        }

        _isUpdatingData = true;
        try
        {
            Decks.Clear();

            foreach (var deck in HotKeysUtility.SortHotKeyDeckNames(_hotKeyPackage))
            {
                if (deck != null)
                {
                    Decks.Add(new HotKeyDeckListItemViewModel(deck));
                }
            }

            // The selection falls back in three steps: the requested deck, then the default deck
            // keyed by Guid.Empty, then the first listed deck. It is null only when the list is
            // empty.
            var selectedDeck = Decks.FirstOrDefault(d => d.Guid == selectGuid)
                ?? Decks.FirstOrDefault(d => d.Guid == Guid.Empty)
                ?? Decks.FirstOrDefault();

            SelectedDeck = selectedDeck;
            // Set here because the guarded setter skipped its own update. Later commits then
            // target the deck now shown.
            _previousDeckGuid = SelectedDeck?.Guid ?? Guid.Empty;
            LoadSelectedDeck();
        }
        finally
        {
            _isUpdatingData = false;
        }
    }

    private void LoadSelectedDeck()
    {
        if (_hotKeyPackage == null || SelectedDeck == null)
        {
            Cells.Clear();
            return;
        }

        var deckData = HotKeysUtility.GetHotKeyDeckData(_hotKeyPackage, SelectedDeck.Guid);
        if (deckData == null)
        {
            return;
        }

        // Each setter below sees the flag, so loading a deck raises no DeckChanged and triggers no
        // commit. The flag is cleared in finally, even if a step throws.
        _isUpdatingData = true;
        try
        {
            _rowCount = deckData.Rows;
            _columnCount = deckData.Columns;
            OnPropertyChanged(nameof(RowCount));
            OnPropertyChanged(nameof(ColumnCount));

            // A blank stored colour falls back to the same default as the field, which is Dark
            // Grey in the picker.
            BackgroundColor = string.IsNullOrWhiteSpace(deckData.BackColorString) ? "#3B3B3B" : deckData.BackColorString;
            ButtonSpacing = deckData.ButtonSpacing;
            ShowGridLines = deckData.ShowCellOutlines;
            // ShowGridLines skips this notice during a load, so it is raised here by hand.
            OnPropertyChanged(nameof(EffectiveShowGridLines));
            ShowOutline = deckData.ShowOutline;
            DeckDescription = deckData.Description;

            // Cells is rebuilt from the new row and column counts before any buttons are placed.
            // Placement data that lies outside the grid finds no cell and is dropped by the
            // null-conditional call.
            RebuildCells();

            foreach (var deckHotKey in deckData.HotKeys ?? [])
            {
                // A deck entry whose hot key no longer exists in the package is skipped, so that
                // cell stays empty.
                var hotKey = _hotKeyPackage.Hotkeys?.FirstOrDefault(h => h.Id == deckHotKey.HotKeyGuid);
                if (hotKey == null)
                {
                    continue;
                }

                var cell = Cells.FirstOrDefault(c =>
                    c.Row == deckHotKey.PanelCoordinates.Row &&
                    c.Column == deckHotKey.PanelCoordinates.Column);

                cell?.SetButton(HotKeyDeckButtonViewModel.FromHotkey(hotKey));
            }

            // The layout notices are raised once, after all values are loaded, because the setters
            // skipped them during the load.
            NotifyLayoutProperties();
        }
        finally
        {
            _isUpdatingData = false;
        }
    }

    private void RebuildCells()
    {
        Cells.Clear();
        // Cells are added row by row, so the list order is (0,0), (0,1) … (0,n−1), (1,0), and so
        // on.
        for (var row = 0; row < _rowCount; row++)
        {
            for (var column = 0; column < _columnCount; column++)
            {
                Cells.Add(new HotKeyDeckCellViewModel(row, column));
            }
        }
    }

    private void AddCatalogItem(HotKeyDeckButtonViewModel? catalogItem)
    {
        if (catalogItem == null)
        {
            return;
        }

        // If every cell is full, no cell is found and the catalog item is not added.
        var targetCell = FindNextEmptyCell();
        if (targetCell == null)
        {
            return;
        }

        DropCatalogButton(catalogItem, targetCell);
    }

    private void RemoveCellButton(HotKeyDeckCellViewModel? cell)
    {
        if (cell == null)
        {
            return;
        }

        RemoveDeckButton(cell);
    }

    /// <summary>
    /// Cells are taken in row-major order. In a 4×4 grid with (0,0) and (0,1) filled, the result is
    /// (0,2).
    /// </summary>
    private HotKeyDeckCellViewModel? FindNextEmptyCell()
    {
        return Cells
            .OrderBy(c => c.Row)
            .ThenBy(c => c.Column)
            .FirstOrDefault(c => c.IsEmpty);
    }

    private void ClearDeck()
    {
        // Asks the user to confirm first. Any answer other than Yes leaves the cells as they are.
        var result = MessageBox.Show(
            "Are you sure you want to clear all HotKey Buttons from the HotKey Deck?",
            "Confirmation",
            MessageBoxButton.YesNo,
            MessageBoxImage.Question);

        if (result != MessageBoxResult.Yes)
        {
            return;
        }

        foreach (var cell in Cells)
        {
            cell.ClearButton();
        }

        RaiseDeckChanged();
    }

    private void SyncSelectedBackgroundColorOption(string colorHex)
    {
        // The flag is raised because SetProperty below fires PropertyChanged, and a bound picker
        // may write the option back. It is lowered in finally.
        _isSyncingColorOptions = true;
        try
        {
            var option = FindBackgroundColorOption(colorHex);
            if (option == null)
            {
                // An unknown colour gets its own option, labelled with its hex string. For
                // example, "#123456" adds the option ("#123456", "#123456"). The option stays in
                // the list for later decks.
                option = new HotKeyDeckBackgroundColorOption(colorHex, colorHex);
                BackgroundColorOptions.Add(option);
            }

            if (!ReferenceEquals(_selectedBackgroundColorOption, option))
            {
                // The field is set through SetProperty rather than the public setter, so the
                // colour is not written again.
                SetProperty(ref _selectedBackgroundColorOption, option, nameof(SelectedBackgroundColorOption));
            }
        }
        finally
        {
            _isSyncingColorOptions = false;
        }
    }

    private HotKeyDeckBackgroundColorOption? FindBackgroundColorOption(string colorHex)
    {
        return BackgroundColorOptions.FirstOrDefault(option =>
            string.Equals(option.ColorHex, colorHex, StringComparison.OrdinalIgnoreCase));
    }

    private void SyncSelectedButtonSpacingOption(int pixels)
    {
        // An inexact value picks the nearest option. OrderBy is stable, so a tie goes to the
        // earlier option. For example, 3 is 1 away from both 2 and 4, so 2 is chosen while
        // ButtonSpacing stays 3.
        var option = FindButtonSpacingOption(pixels)
            ?? ButtonSpacingOptions.OrderBy(o => Math.Abs(o.Pixels - pixels)).First();

        if (!ReferenceEquals(_selectedButtonSpacingOption, option))
        {
            SetProperty(ref _selectedButtonSpacingOption, option, nameof(SelectedButtonSpacingOption));
        }
    }

    private HotKeyDeckSpacingOption? FindButtonSpacingOption(int pixels)
    {
        return ButtonSpacingOptions.FirstOrDefault(option => option.Pixels == pixels);
    }

    private void NewDeck()
    {
        if (_hotKeyPackage == null)
        {
            return;
        }

        // A new deck is created only if the dialog is accepted. The commit comes after that, so
        // cancelling changes nothing.
        var viewModel = new HotKeyDeckEditDialogViewModel(_hotKeyPackage, HotKeyDeckEditMode.New, null, null);
        if (!ShowEditDialog(viewModel))
        {
            return;
        }

        // The current deck is saved before the list is rebuilt. Otherwise its cell edits would be
        // lost when the new deck loads.
        CommitCurrentDeck();
        var deckGuid = Guid.NewGuid();
        HotKeysUtility.AddDeckToPackage(_hotKeyPackage, deckGuid, viewModel.Name, viewModel.Description);
        RefreshDeckList(deckGuid);
        RaiseDeckChanged();
    }

    private void EditDeck()
    {
        if (_hotKeyPackage == null || SelectedDeck == null)
        {
            return;
        }

        // The dialog starts from the selected deck's name and the description shown now.
        var viewModel = new HotKeyDeckEditDialogViewModel(
            _hotKeyPackage,
            HotKeyDeckEditMode.Edit,
            SelectedDeck.Name,
            DeckDescription);

        if (!ShowEditDialog(viewModel))
        {
            return;
        }

        CommitCurrentDeck();
        HotKeysUtility.EditDeck(_hotKeyPackage, SelectedDeck.Guid, viewModel.Name, viewModel.Description);
        // The list is rebuilt with the same deck selected, and its cells are reloaded from the
        // data that was just committed.
        RefreshDeckList(SelectedDeck.Guid);
        RaiseDeckChanged();
    }

    private void CopyDeck()
    {
        if (_hotKeyPackage == null || SelectedDeck == null)
        {
            return;
        }

        var viewModel = new HotKeyDeckEditDialogViewModel(
            _hotKeyPackage,
            HotKeyDeckEditMode.Copy,
            SelectedDeck.Name,
            DeckDescription);

        if (!ShowEditDialog(viewModel))
        {
            return;
        }

        CommitCurrentDeck();
        // The copy is taken after the commit, so it includes unsaved cell edits of the deck being
        // copied.
        var source = _hotKeyPackage.HotKeyDecks.FirstOrDefault(d => d.Guid == SelectedDeck.Guid);
        if (source == null)
        {
            return;
        }

        var newGuid = Guid.NewGuid();
        var copy = new HotKeyDeckData
        {
            Guid = newGuid,
            Name = viewModel.Name,
            Description = viewModel.Description,
            BackColorString = source.BackColorString,
            ButtonSpacing = source.ButtonSpacing,
            Columns = source.Columns,
            HotKeys = source.HotKeys?.Select(h => new HotKeyDeckData.HotKey
            {
                HotKeyGuid = h.HotKeyGuid,
                PanelCoordinates = h.PanelCoordinates
            }).ToList() ?? [],
            Rows = source.Rows,
            ShowCellOutlines = source.ShowCellOutlines,
            ShowOutline = source.ShowOutline,
            Size = source.Size
        };

        _hotKeyPackage.HotKeyDecks.Add(copy);
        RefreshDeckList(newGuid);
        RaiseDeckChanged();
    }

    private void RemoveDeck()
    {
        if (_hotKeyPackage == null || SelectedDeck == null)
        {
            return;
        }

        // Guid.Empty marks the default deck, which can never be removed. RefreshDeckList falls
        // back to it after a removal.
        if (SelectedDeck.Guid == Guid.Empty)
        {
            MessageBox.Show(
                "The default HotKey Deck cannot be removed.",
                "Remove Error",
                MessageBoxButton.OK,
                MessageBoxImage.Error);
            return;
        }

        var result = MessageBox.Show(
            "Are you sure you want to remove the HotKey Deck called \"" + SelectedDeck.Name + "\"?",
            "Confirmation",
            MessageBoxButton.YesNo,
            MessageBoxImage.Question);

        if (result != MessageBoxResult.Yes)
        {
            return;
        }

        CommitCurrentDeck();
        // The deck list is replaced by a filtered list instead of being changed in place. The
        // current deck is committed first, which only matters if the removal is later undone
        // elsewhere.
        _hotKeyPackage.HotKeyDecks = _hotKeyPackage.HotKeyDecks
            .Where(d => d.Guid != SelectedDeck.Guid)
            .ToList();

        // With the removed deck gone, selection falls back to the default deck or to the first
        // remaining one.
        RefreshDeckList(Guid.Empty);
        RaiseDeckChanged();
    }

    private static bool ShowEditDialog(HotKeyDeckEditDialogViewModel viewModel)
    {
        var dialog = new HotKeyDeckEditDialog
        {
            DataContext = viewModel
        };

        // The main window is set as the owner only when it is visible. Without an owner the dialog
        // opens on its own.
        var owner = Application.Current?.MainWindow;
        if (owner != null && owner.IsVisible)
        {
            dialog.Owner = owner;
        }

        // ShowDialog returns a nullable bool, and only an explicit true counts as acceptance.
        // Closing the dialog gives false or null.
        return dialog.ShowDialog() == true;
    }

    private void UpdateHotKeyDeckPackageState(HotkeysV3 hotKeyPackage, Guid hotKeyDeckGuid)
    {
        var deckData = HotKeysUtility.GetHotKeyDeckData(hotKeyPackage, hotKeyDeckGuid);
        if (deckData == null)
        {
            return;
        }

        // The stored placements are rebuilt from Cells, so buttons removed in the view drop out of
        // the deck.
        deckData.HotKeys ??= [];
        deckData.HotKeys.Clear();

        foreach (var cell in Cells.Where(c => c.Button != null))
        {
            deckData.HotKeys.Add(new HotKeyDeckData.HotKey
            {
                HotKeyGuid = cell.Button!.HotKeyGuid,
                PanelCoordinates = new System.Windows.Forms.TableLayoutPanelCellPosition(cell.Column, cell.Row)
            });
        }

        deckData.BackColorString = BackgroundColor;
        deckData.ButtonSpacing = ButtonSpacing;
        deckData.ShowCellOutlines = ShowGridLines;
        deckData.ShowOutline = ShowOutline;
        deckData.Description = DeckDescription;

        HotKeysManager.UpdateHotKeyDeck(hotKeyPackage, deckData);
    }

    /// <summary>
    /// These derived sizes all depend on ButtonSpacing and RowCount. Bindings are not told about
    /// them automatically, so each must be raised after a layout change.
    /// </summary>
    private void NotifyLayoutProperties()
    {
        OnPropertyChanged(nameof(CellWidth));
        OnPropertyChanged(nameof(CellHeight));
        OnPropertyChanged(nameof(DeckBoardMinHeight));
        OnPropertyChanged(nameof(ButtonWidth));
        OnPropertyChanged(nameof(ButtonHeight));
        OnPropertyChanged(nameof(ButtonMargin));
    }

    /// <summary>
    /// The commands are exposed as ICommand, so each is cast back to its toolkit type to reach
    /// NotifyCanExecuteChanged.
    /// </summary>
    private void NotifyDeckCommands()
    {
        (NewDeckCommand as RelayCommand)?.NotifyCanExecuteChanged();
        (EditDeckCommand as RelayCommand)?.NotifyCanExecuteChanged();
        (CopyDeckCommand as RelayCommand)?.NotifyCanExecuteChanged();
        (RemoveDeckCommand as RelayCommand)?.NotifyCanExecuteChanged();
        (ClearDeckCommand as RelayCommand)?.NotifyCanExecuteChanged();
        (AddCatalogItemCommand as RelayCommand<HotKeyDeckButtonViewModel?>)?.NotifyCanExecuteChanged();
    }

    private void RaiseDeckChanged()
    {
        // The event has no payload. Listeners read the view model or the package to see what
        // changed.
        DeckChanged?.Invoke(this, EventArgs.Empty);
    }
}
