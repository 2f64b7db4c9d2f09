/*
 * Shows the open position for one symbol: quantity, average price, exposure, unrealized profit or
 * loss and percentage gain or loss. A symbol or account change restarts a single position feed
 * from the current portfolio account for the last non-empty symbol, clearing the values first.
 * Feed updates arrive on the UI scheduler and either fill the values or reset them when the
 * position closes. Label text switches between full and abbreviated forms with a ticket setting.
 * Two button commands push the current quantity or average price through public subjects.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData.Binding;
using DynamicData.Kernel;
using caltaVan.UI.SymbolHeaderDisplay;
using caltaVan.UI.Ticket;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PositionDisplay;

public partial class PositionDisplayViewModel : ObservableObject, IDisposable
{
    private readonly CompositeDisposable _disposable;
    /// <summary>
    /// Holds only the current position feed. Assigning a new subscription disposes the previous
    /// one, so an old symbol or account can no longer write values.
    /// </summary>
    private readonly SerialDisposable _positionDisposable = new();
    private readonly PortfolioManager _portfolioManager;
    private readonly IUIThreadScheduler _scheduler;
    private readonly TicketSettingsViewModel _ticketSettings;

    /// <summary>
    /// Null means no position data; SetDefault returns all five values to null.
    /// </summary>
    private long? _quantity;
    private decimal? _avgPrice;
    private decimal? _exposure;
    private ChangeQuote? _unrealized;
    private ChangePercentageQuote? _gainLossPct;
    private string? _currentSymbol;

    public Subject<long> QuantitySubject = new();
    public Subject<decimal> AvgPriceSubject = new();


    public PositionDisplayViewModel(PortfolioManager portfolioManager, IUIThreadScheduler scheduler, IPortfolioAccountProvider portfolioAccountProvider, IObservable<string> symbolObservable, TicketSettingsViewModel? ticketSettings = null)
    {
        ArgumentNullException.ThrowIfNull(portfolioAccountProvider, nameof(portfolioAccountProvider));
        _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
        _portfolioManager = portfolioManager ?? throw new ArgumentNullException(nameof(portfolioManager));
        // Without injected settings, a fresh instance is used, so labels follow its default
        // abbreviation setting.
        _ticketSettings = ticketSettings ?? new TicketSettingsViewModel();

        // Symbol updates are handled on whatever thread the source emits on, while account changes
        // are moved to the UI scheduler first. Position data itself is always observed on the
        // scheduler.
        _disposable = new CompositeDisposable
        {
            symbolObservable.Subscribe(OnSymbolChanged),
            portfolioAccountProvider.ObserveCurrentAccount().ObserveOn(scheduler).Subscribe(OnAccountChanged),
            _ticketSettings.WhenValueChanged(x => x.UseAbbreviatedPositionLabels)
                .Subscribe(_ => OnAbbreviatedLabelsChanged())
        };
    }

    private void OnAccountChanged(IPortfolioAccount account)
    {
        // Re-subscribes for the remembered symbol under the new account. Before any symbol
        // arrives, this passes null to the account's feed.
        SubscribeToPositionUpdate(_currentSymbol);
    }
    private void OnSymbolChanged(string symbol)
    {
        // Empty symbols are skipped, so the previous symbol's values and feed stay in place.
        if (string.IsNullOrEmpty(symbol))
        {
            return;
        }
        _currentSymbol = symbol;
        SubscribeToPositionUpdate(symbol);
    }
    /// <summary>
    /// Labels and tooltips are computed, so each must be re-announced. AvgPriceLabel has no short
    /// form but is raised with the rest.
    /// </summary>
    private void OnAbbreviatedLabelsChanged()
    {
        OnPropertyChanged(nameof(PositionLabel));
        OnPropertyChanged(nameof(PositionLabelToolTip));
        OnPropertyChanged(nameof(AvgPriceLabel));
        OnPropertyChanged(nameof(AvgPriceLabelToolTip));
        OnPropertyChanged(nameof(UnrealizedLabel));
        OnPropertyChanged(nameof(UnrealizedLabelToolTip));
        OnPropertyChanged(nameof(GainLossLabel));
        OnPropertyChanged(nameof(GainLossLabelToolTip));
        OnPropertyChanged(nameof(ExposureLabel));
        OnPropertyChanged(nameof(ExposureLabelToolTip));
    }

    [RelayCommand]
    private void AvgPriceButton()
    {
        // Does nothing while no position is loaded.
        if (AvgPrice.HasValue)
        {
            AvgPriceSubject.OnNext(AvgPrice.Value);
        }
    }

    [RelayCommand]
    private void QuantityButton()
    {
        if (Quantity.HasValue)
        {
            QuantitySubject.OnNext(Quantity.Value);
        }
    }

    /// <summary>
    /// SetProperty notifies only when the value actually changes, so repeated identical updates
    /// cause no UI refresh.
    /// </summary>
    public long? Quantity
    {
        get => _quantity;
        set => SetProperty(ref _quantity, value);
    }

    public decimal? AvgPrice
    {
        get => _avgPrice;
        set => SetProperty(ref _avgPrice, value);
    }

    public decimal? Exposure
    {
        get => _exposure;
        set => SetProperty(ref _exposure, value, nameof(Exposure));
    }

    public ChangeQuote? Unrealized
    {
        get => _unrealized;
        set => SetProperty(ref _unrealized, value, nameof(Unrealized));
    }

    public ChangePercentageQuote? GainLossPct
    {
        get => _gainLossPct;
        set => SetProperty(ref _gainLossPct, value);
    }

    private const string PositionFullLabel = "Position";
    private const string AvgPriceFullLabel = "Avg Px";
    private const string UnrealizedFullLabel = "Unrealized";
    private const string GainLossFullLabel = "Gain/Loss";
    private const string ExposureFullLabel = "Exposure";

    /// <summary>
    /// With abbreviation on, the labels become Pos, Avg Px, UR, G/L and Exp. Tooltips always pair
    /// the full label with a description on a second line; for example, Exposure is followed by its
    /// description.
    /// </summary>
    public bool UseAbbreviatedPositionLabels => _ticketSettings.UseAbbreviatedPositionLabels;
    public string PositionLabel => UseAbbreviatedPositionLabels ? "Pos" : PositionFullLabel;
    public string PositionLabelToolTip => FieldToolTip(PositionFullLabel, "Open share quantity for the current symbol.");
    public string AvgPriceLabel => AvgPriceFullLabel;
    public string AvgPriceLabelToolTip => FieldToolTip(AvgPriceFullLabel, "Average fill price of the open position.");
    public string UnrealizedLabel => UseAbbreviatedPositionLabels ? "UR" : UnrealizedFullLabel;
    public string UnrealizedLabelToolTip => FieldToolTip(UnrealizedFullLabel, "Unrealized profit or loss for the open position.");
    public string GainLossLabel => UseAbbreviatedPositionLabels ? "G/L" : GainLossFullLabel;
    public string GainLossLabelToolTip => FieldToolTip(GainLossFullLabel, "Percentage gain or loss for the open position.");
    public string ExposureLabel => UseAbbreviatedPositionLabels ? "Exp" : ExposureFullLabel;
    public string ExposureLabelToolTip => FieldToolTip(ExposureFullLabel, "Market value exposure of the open position.");

    private static string FieldToolTip(string fullLabel, string description) =>
        $"{fullLabel}\n{description}";

    private void SubscribeToPositionUpdate(string? symbol)
    {
        // Clearing first keeps the previous symbol's numbers off screen until the new feed emits,
        // and leaves them cleared when there is no current account.
        SetDefault();
        if (_portfolioManager.CurrentAccount == null)
        {
            return;
        }
        // Replacing the SerialDisposable's value ends the prior feed.
        _positionDisposable.Disposable = _portfolioManager.CurrentAccount.OpenFlatAggregatedPositionsFor(symbol)
            .ObserveOn(_scheduler)
            .Subscribe(OnNewPositionData);
    }
    /// <summary>
    /// An empty optional (the position closed) clears the values back to the defaults.
    /// </summary>
    private void OnNewPositionData(DynamicData.Kernel.Optional<IPortfolioPosition> pos) =>
        pos.IfHasValue(SetPositionValues).Else(SetDefault);

    public void SetPositionValues(IPortfolioPosition pos)
    {
        // Both unrealized and percent share one colour status taken from GainLoss, e.g. GainLoss
        // -12.5 marks both as Loss even if one rounds to zero.
        var status = pos.GainLoss == 0
            ? GainLossStatus.Neutral
            : pos.GainLoss > 0 ? GainLossStatus.Gain : GainLossStatus.Loss;

        // The cast drops any fractional part toward zero, e.g. 12.7 becomes 12 and -3.5 becomes
        // -3.
        Quantity = (long)pos.Qty;
        AvgPrice = pos.PriceAvg;
        Exposure = pos.Exposure;

        Unrealized = new ChangeQuote(status, pos.Unrealized);
        GainLossPct = new ChangePercentageQuote(status, pos.GainLossPct);
    }

    /// <summary>
    /// Public, and also the Else branch of OnNewPositionData, so a closed position blanks every
    /// field.
    /// </summary>
    public void SetDefault()
    {
        Quantity = null;
        AvgPrice = null;
        Exposure = null;
        Unrealized = null;
        GainLossPct = null;
    }

    public void Dispose()
    {
        // Ends the symbol, account and settings subscriptions and the current position feed.
        _disposable.Dispose();
        _positionDisposable.Dispose();
    }
}
