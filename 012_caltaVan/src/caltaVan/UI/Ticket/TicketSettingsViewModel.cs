/*
 * Holds the order ticket's display and confirmation options as change-notifying properties, and
 * moves them to and from an IComponentSettings node. ApplyFromNode copies in only the keys the
 * node has and leaves every other property at its current value. SnapshotSettings writes every
 * option back out. The hot key deck choice is kept in two linked forms: the stored HotKeyDeckId
 * guid and the SelectedHotKeyDeck option from the HotKeyDecks list. SyncSelectedHotKeyDeck keeps
 * the two in agreement whenever the id or the list changes, and a flag set during
 * RefreshHotKeyDecks stops selections made during a rebuild from reaching the id.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Controls;
using caltaVan.Core.Settings;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.Level2View;
using caltaVan.UI.Util;

namespace caltaVan.UI.Ticket;

/// <summary>
/// Plain setters go through SetProperty, which stores the value and raises PropertyChanged only
/// when the new value differs from the old one, so reassigning an equal value raises nothing.
/// </summary>
public class TicketSettingsViewModel : ObservableObject, ITicketSettingsViewModel

{

    private bool _displayDepthChart;

    private bool _useAbbreviatedPositionLabels;

    /// <summary>
    /// SyncSelectedHotKeyDeck only ever assigns this from the HotKeyDecks list or sets it to null.
    /// </summary>
    private TicketHotKeyDeckOption? _selectedHotKeyDeck;

    /// <summary>
    /// True only while RefreshHotKeyDecks runs. The SelectedHotKeyDeck setter checks it so that
    /// selections made during a rebuild do not change HotKeyDeckId.
    /// </summary>
    private bool _isUpdatingHotKeyDecks;

    private bool _showTimeSalesHeader;

    private bool _showLevel2Header;

    private int _minSharesDisplayTimeAndSales;

    private bool _showBestBidAskTimeAndSales;

    private L2ColorTheme _currentTheme;

    /// <summary>
    /// Starts equal to DefaultQtyIncrement, and ApplyFromNode replaces it only when the node has a
    /// QuantityIncrement value.
    /// </summary>
    private int _quantityIncrement = 100;

    /// <summary>
    /// Starts equal to DefaultPriceIncrement, and is loaded by the literal key name
    /// "PriceIncrement" rather than through ApplyIfPresent.
    /// </summary>
    private decimal _priceIncrement = 0.001m;

    /// <summary>
    /// These get-only values sit beside the editable increments, and nothing in this class writes
    /// them.
    /// </summary>
    public decimal DefaultPriceIncrement { get; } = 0.001m;

    public decimal DefaultQtyIncrement { get; } = 100M;

    public decimal PegOffsetIncrement { get; } = 0.001M;

    /// <summary>
    /// RefreshHotKeyDecks rebuilds this collection in place rather than replacing it, so a binding
    /// to this instance keeps seeing the current decks.
    /// </summary>
    public ObservableCollection<TicketHotKeyDeckOption> HotKeyDecks { get; } = new();

    /// <summary>
    /// These start values are read from application-wide state when the view model is created. A
    /// later ApplyFromNode overrides them only for keys the node contains.
    /// </summary>
    private bool _confirmOrderPlacement = DataManager.DataManager.IsConfirmOrderPlacement;

    /// <summary>
    /// The null-conditional read falls back to true, so with no global configuration both replace
    /// and cancel confirmations start enabled.
    /// </summary>
    private bool _confirmRplLast = ApplicationUtils.GlobalConfiguration?.ConfirmRplLast ?? true;

    private bool _confirmCxlLast = ApplicationUtils.GlobalConfiguration?.ConfirmCxlLast ?? true;

    private bool _displayTimeInSales = true;

    private bool _displayOrderEntry = true;

    private bool _displayPositionBar = true;

    private bool _displayPositionButton = true;

    private bool _displayCancelLastButton = true;

    private bool _displayReplaceLastButton = true;

    private bool _displayHotKeyDeck = true;

    /// <summary>
    /// Guid.Empty is also the id that SyncSelectedHotKeyDeck looks for when the stored id matches
    /// no deck.
    /// </summary>
    private System.Guid _hotKeyDeckId = System.Guid.Empty;

    private bool _displayLevel2MMaker = true;

    private bool _isCumulative = true;

    private bool _showLULD = true;

    private bool _displayMarketMakerSizesInLots = true;

    private bool _useLeftRightArrowKeyForQtyChange = true;

    private bool _displaySettingsIcon = true;

    public string GroupName { get; } = "Level2Theme";

    public string NewZP { get; } = "New DalmeTix";

    public string OldClassic { get; } = "Old Classic";

    public string SterlingGreen { get; } = "Sterling Green";

    /// <summary>
    /// Field initializers run before this call, so the first sync starts from an empty id. It picks
    /// the deck whose guid is empty if one exists, otherwise the first deck, and moves the id to
    /// that deck's guid.
    /// </summary>
    public TicketSettingsViewModel()
    {
        RefreshHotKeyDecks();
    }

    public bool DisplayMarketMakerSizesInLots
    {
        get => _displayMarketMakerSizesInLots;
        set => SetProperty(ref _displayMarketMakerSizesInLots, value);
    }

    public bool ShowLevel2Header
    {
        get => _showLevel2Header;
        set => SetProperty(ref _showLevel2Header, value);
    }

    public bool ShowTimeSalesHeader
    {
        get => _showTimeSalesHeader;
        set => SetProperty(ref _showTimeSalesHeader, value);
    }

    public bool ShowLULD
    {
        get => _showLULD;
        set => SetProperty(ref _showLULD, value);
    }

    public int QuantityIncrement
    {
        get => _quantityIncrement;
        set => SetProperty(ref _quantityIncrement, value);
    }

    public decimal PriceIncrement
    {
        get => _priceIncrement;
        set => SetProperty(ref _priceIncrement, value);
    }

    public bool ConfirmOrderPlacement
    {
        get => _confirmOrderPlacement;
        set => SetProperty(ref _confirmOrderPlacement, value);
    }

    public bool ConfirmRplLast
    {
        get => _confirmRplLast;
        set => SetProperty(ref _confirmRplLast, value);
    }

    public bool ConfirmCxlLast
    {
        get => _confirmCxlLast;
        set => SetProperty(ref _confirmCxlLast, value);
    }

    /// <summary>
    /// Each of the three sections of the combined market data area also announces
    /// IsCombinedMarketDataVisible, but only when its own value actually changed.
    /// </summary>
    public bool DisplayLevel2MMaker
    {
        get => _displayLevel2MMaker;
        set
        {
            if (SetProperty(ref _displayLevel2MMaker, value))
            {
                OnPropertyChanged(nameof(IsCombinedMarketDataVisible));
            }
        }
    }

    public bool DisplayTimeInSales
    {
        get => _displayTimeInSales;
        set
        {
            if (SetProperty(ref _displayTimeInSales, value))
            {
                OnPropertyChanged(nameof(IsCombinedMarketDataVisible));
            }
        }
    }

    public bool DisplayDepthChart
    {
        get => _displayDepthChart;
        set
        {
            if (SetProperty(ref _displayDepthChart, value))
            {
                OnPropertyChanged(nameof(IsCombinedMarketDataVisible));
            }
        }
    }

    /// <summary>
    /// True when at least one of the three sections is shown. For example, with all three false
    /// this is false; setting DisplayDepthChart to true makes it true, and that setter raises the
    /// change.
    /// </summary>
    public bool IsCombinedMarketDataVisible => DisplayDepthChart || DisplayLevel2MMaker || DisplayTimeInSales;

    public bool DisplayOrderEntry
    {
        get => _displayOrderEntry;
        set => SetProperty(ref _displayOrderEntry, value);
    }

    public L2ColorTheme CurrentTheme
    {
        get => _currentTheme;
        set => SetProperty(ref _currentTheme, value);
    }

    public bool DisplayPositionBar
    {
        get => _displayPositionBar;
        set => SetProperty(ref _displayPositionBar, value);
    }

    public bool UseAbbreviatedPositionLabels
    {
        get => _useAbbreviatedPositionLabels;
        set => SetProperty(ref _useAbbreviatedPositionLabels, value);
    }

    public bool DisplayPositionButton
    {
        get => _displayPositionButton;
        set => SetProperty(ref _displayPositionButton, value);
    }

    public bool DisplayCancelLastButton
    {
        get => _displayCancelLastButton;
        set => SetProperty(ref _displayCancelLastButton, value);
    }

    public bool DisplayReplaceLastButton
    {
        get => _displayReplaceLastButton;
        set => SetProperty(ref _displayReplaceLastButton, value);
    }

    public bool DisplayHotKeyDeck
    {
        get => _displayHotKeyDeck;
        set => SetProperty(ref _displayHotKeyDeck, value);
    }

    public System.Guid HotKeyDeckId
    {
        get => _hotKeyDeckId;
        set
        {
            // An unchanged id returns early, so assigning the current id never re-runs the
            // selection sync.
            if (!SetProperty(ref _hotKeyDeckId, value))
            {
                return;
            }

            // The new id may match no deck. In that case the sync chooses the fallback deck and
            // rewrites the id to that deck's guid, so reading HotKeyDeckId right after setting it
            // can return a different value.
            SyncSelectedHotKeyDeck();
        }
    }

    public TicketHotKeyDeckOption? SelectedHotKeyDeck
    {
        get => _selectedHotKeyDeck;
        set
        {
            // The setter stops on an equal value, on a change made while RefreshHotKeyDecks
            // rebuilds the list, or on a cleared selection. None of these touch the stored id, so
            // clearing the selection keeps the last deck id.
            if (!SetProperty(ref _selectedHotKeyDeck, value) || _isUpdatingHotKeyDecks || value == null)
            {
                return;
            }

            // Going through the HotKeyDeckId setter re-runs the sync, which looks the option up by
            // this guid. When this option is the first with that guid, the selection is left as it
            // is.
            HotKeyDeckId = value.Guid;
        }
    }

    public bool IsCumulative
    {
        get => _isCumulative;
        set => SetProperty(ref _isCumulative, value);
    }
    public bool UseLeftRightArrowKeyForQtyChange
    {
        get => _useLeftRightArrowKeyForQtyChange;
        set => SetProperty(ref _useLeftRightArrowKeyForQtyChange, value);
    }

    public int MinSharesDisplayTimeAndSales
    {
        get => _minSharesDisplayTimeAndSales;
        set => SetProperty(ref _minSharesDisplayTimeAndSales, value);
    }

    public bool ShowBestBidAskTimeAndSales
    {
        get => _showBestBidAskTimeAndSales;
        set => SetProperty(ref _showBestBidAskTimeAndSales, value);
    }

    public bool DisplaySettingsIcon
    {
        get => _displaySettingsIcon;
        set => SetProperty(ref _displaySettingsIcon, value);
    }

    /// <summary>
    /// Loads options from a settings node one key at a time, and a missing key leaves its property
    /// unchanged. Values are assigned through the public properties, so the usual notifications
    /// fire, including the deck sync and IsCombinedMarketDataVisible.
    /// </summary>
    public void ApplyFromNode(IComponentSettings settings)
    {
        System.ArgumentNullException.ThrowIfNull(settings);
        // The current property value is passed as the fallback for ValueOf, and its type fixes the
        // type T that ValueOf is asked for.
        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ConfirmOrderPlacement,
            v => ConfirmOrderPlacement = v, ConfirmOrderPlacement);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ConfirmRplLast,
            v => ConfirmRplLast = v, ConfirmRplLast);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ConfirmCxlLast,
            v => ConfirmCxlLast = v, ConfirmCxlLast);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayOrderEntry,
            v => DisplayOrderEntry = v, DisplayOrderEntry);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayPositionBar,
            v => DisplayPositionBar = v, DisplayPositionBar);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.UseAbbreviatedPositionLabels,
            v => UseAbbreviatedPositionLabels = v, UseAbbreviatedPositionLabels);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayPositionButton,
            v => DisplayPositionButton = v, DisplayPositionButton);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayCancelLastButton,
            v => DisplayCancelLastButton = v, DisplayCancelLastButton);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayReplaceLastButton,
            v => DisplayReplaceLastButton = v, DisplayReplaceLastButton);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayHotKeyDeck,
            v => DisplayHotKeyDeck = v, DisplayHotKeyDeck);

        // The deck id has its own reader because a stored id can arrive either as a Guid or as
        // text.
        ApplyHotKeyDeckId(settings);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayTimeInSales,
            v => DisplayTimeInSales = v, DisplayTimeInSales);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ShowTimeSalesHeader,
            v => ShowTimeSalesHeader = v, ShowTimeSalesHeader);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayDepthChart,
            v => DisplayDepthChart = v, DisplayDepthChart);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.IsCumulative,
            v => IsCumulative = v, IsCumulative);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayLevel2MMaker,
            v => DisplayLevel2MMaker = v, DisplayLevel2MMaker);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ShowLevel2Header,
            v => ShowLevel2Header = v, ShowLevel2Header);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ShowLULD,
            v => ShowLULD = v, ShowLULD);

        ApplyIfPresent(
            settings,
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayMarketMakerSizesInLots,
            v => DisplayMarketMakerSizesInLots = v,
            DisplayMarketMakerSizesInLots);

        ApplyIfPresent(settings, caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.UseLeftRightArrowKeyForQtyChange,
            v => UseLeftRightArrowKeyForQtyChange = v, UseLeftRightArrowKeyForQtyChange);

        ApplyIfPresent(
            settings,
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ShowBestBidAskTimeAndSales,
            v => ShowBestBidAskTimeAndSales = v,
            ShowBestBidAskTimeAndSales);

        ApplyIfPresent(
            settings,
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.QuantityIncrement,
            v => QuantityIncrement = v,
            QuantityIncrement);

        ApplyIfPresent(
            settings,
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.MinSharesDisplayTimeAndSales,
            v => MinSharesDisplayTimeAndSales = v,
            MinSharesDisplayTimeAndSales);

        ApplyIfPresent(
            settings,
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.CurrentTheme,
            v => CurrentTheme = v,
            CurrentTheme);

        // The price step is looked up by this literal name with the current value as fallback,
        // unlike the other options, which use the enum key's name.
        if (settings.HasValue("PriceIncrement"))
        {
            PriceIncrement = settings.ValueOf("PriceIncrement", PriceIncrement);
        }
    }
    /// <summary>
    /// Writes every option to the node under its enum key, whether or not the value differs from
    /// its starting value.
    /// </summary>
    public void SnapshotSettings(IComponentSettings settings)
    {
        System.ArgumentNullException.ThrowIfNull(settings);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ConfirmOrderPlacement,
            ConfirmOrderPlacement);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ConfirmRplLast,
            ConfirmRplLast);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ConfirmCxlLast,
            ConfirmCxlLast);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayOrderEntry,
            DisplayOrderEntry);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayPositionBar,
            DisplayPositionBar);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.UseAbbreviatedPositionLabels,
            UseAbbreviatedPositionLabels);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayPositionButton,
            DisplayPositionButton);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayCancelLastButton,
            DisplayCancelLastButton);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayReplaceLastButton,
            DisplayReplaceLastButton);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayHotKeyDeck,
            DisplayHotKeyDeck);
        // The id is written as a Guid, and ApplyHotKeyDeckId accepts either that type or its text
        // form.
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.HotKeyDeckId,
            HotKeyDeckId);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayTimeInSales,
            DisplayTimeInSales);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ShowTimeSalesHeader,
            ShowTimeSalesHeader);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayDepthChart,
            DisplayDepthChart);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.IsCumulative,
            IsCumulative);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayLevel2MMaker,
            DisplayLevel2MMaker);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ShowLevel2Header,
            ShowLevel2Header);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ShowLULD,
            ShowLULD);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.DisplayMarketMakerSizesInLots,
            DisplayMarketMakerSizesInLots);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.CurrentTheme,
            CurrentTheme);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.QuantityIncrement,
            QuantityIncrement);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.PriceIncrement,
            PriceIncrement);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.UseLeftRightArrowKeyForQtyChange,
            UseLeftRightArrowKeyForQtyChange);
        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.ShowBestBidAskTimeAndSales,
            ShowBestBidAskTimeAndSales);

        settings.Set(
            caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum.MinSharesDisplayTimeAndSales,
            MinSharesDisplayTimeAndSales);
    }

    /// <summary>
    /// Clears and refills HotKeyDecks from the current hot key set, then reselects the deck that
    /// matches HotKeyDeckId, using the fallbacks of SyncSelectedHotKeyDeck.
    /// </summary>
    public void RefreshHotKeyDecks()
    {
        // The flag is raised before Clear so that selection changes made while the list is empty
        // or partly filled are not copied into HotKeyDeckId.
        _isUpdatingHotKeyDecks = true;
        try
        {
            HotKeyDecks.Clear();
            HotkeysV3? hotKeysV3 = HotKeysManager.HotKeysV3;
            // With no hot key set, the list stays empty and the selection is cleared, but
            // HotKeyDeckId keeps its value, so a later refresh can select that deck again.
            if (hotKeysV3 == null)
            {
                SelectedHotKeyDeck = null;
                return;
            }

            // Decks are added in the order SortHotKeyDeckNames returns, and that order also
            // decides which deck serves as the first-item fallback.
            foreach (HotKeyDeckData deck in HotKeysUtility.SortHotKeyDeckNames(hotKeysV3))
            {
                // Null entries are skipped instead of failing when deck.Guid is read.
                if (deck == null)
                {
                    continue;
                }

                HotKeyDecks.Add(new TicketHotKeyDeckOption(deck.Guid, deck.Name));
            }

            SyncSelectedHotKeyDeck();
        }
        finally
        {
            // The flag is reset in finally so it cannot stay set after an exception, which would
            // block every later user selection from reaching HotKeyDeckId.
            _isUpdatingHotKeyDecks = false;
        }
    }

    /// <summary>
    /// Picks the option whose guid equals the stored id. Failing that, it takes the option with an
    /// empty guid, then the first option, and gives null when the list is empty.
    /// </summary>
    private void SyncSelectedHotKeyDeck()
    {
        TicketHotKeyDeckOption? selected = HotKeyDecks.FirstOrDefault(
            d => d.Guid == _hotKeyDeckId);
        // Example: with stored id X and list [empty-guid deck, deck A], nothing matches X, so the
        // empty-guid deck is chosen and the id below becomes Guid.Empty.
        selected ??= HotKeyDecks.FirstOrDefault(d => d.Guid == System.Guid.Empty)
            ?? HotKeyDecks.FirstOrDefault();

        // Writing the fields through SetProperty with the property names raises the notifications
        // without running the public setters, so this method is not re-entered.
        if (!ReferenceEquals(_selectedHotKeyDeck, selected))
        {
            SetProperty(ref _selectedHotKeyDeck, selected, nameof(SelectedHotKeyDeck));
        }

        // A null result leaves the id as it is, so an empty list does not wipe the stored choice.
        if (selected != null && selected.Guid != _hotKeyDeckId)
        {
            SetProperty(ref _hotKeyDeckId, selected.Guid, nameof(HotKeyDeckId));
        }
    }

    /// <summary>
    /// Leaves HotKeyDeckId unchanged when the key is absent or when its value is neither a Guid nor
    /// text that parses as one.
    /// </summary>
    private void ApplyHotKeyDeckId(IComponentSettings settings)
    {
        if (!settings.HasValue("HotKeyDeckId"))
        {
            return;
        }

        // Reading the value as object with a null fallback lets both a Guid value and a string
        // form be handled below.
        object? rawValue = settings.ValueOf("HotKeyDeckId", (object?)null);
        if (rawValue is System.Guid guid)
        {
            HotKeyDeckId = guid;
            return;
        }

        // Any other value is turned into invariant-culture text and parsed. A null value does not
        // parse, so the id stays as it was.
        if (System.Guid.TryParse(
                System.Convert.ToString(rawValue, System.Globalization.CultureInfo.InvariantCulture),
                out System.Guid parsed))
        {
            HotKeyDeckId = parsed;
        }
    }

    /// <summary>
    /// Applies a typed option only when the node has a value under the enum member's name, passing
    /// the current value as fallback, so a missing key never resets a property.
    /// </summary>
    private static void ApplyIfPresent<T>(
        IComponentSettings settings,
        caltaVan.SettingsUtilityTools.NewOrderTicketPreferencesEnum key,
        System.Action<T> apply,
        T fallback)
    {
        if (!settings.HasValue(key.ToString()))
        {
            return;
        }

        apply(settings.ValueOf(key.ToString(), fallback));
    }
}

/// <summary>
/// An immutable guid and name pair used as the items of HotKeyDecks. SyncSelectedHotKeyDeck matches
/// these options by Guid and compares the current selection by reference.
/// </summary>
public sealed class TicketHotKeyDeckOption
{
    public TicketHotKeyDeckOption(System.Guid guid, string name)
    {
        Guid = guid;
        Name = name;
    }

    public System.Guid Guid { get; }

    public string Name { get; }

    /// <summary>
    /// Returning Name lets a control that shows the item without a template display the deck name.
    /// </summary>
    public override string ToString()
    {
        return Name;
    }
}
