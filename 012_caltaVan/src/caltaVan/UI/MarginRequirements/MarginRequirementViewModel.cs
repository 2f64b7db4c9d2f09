/*
 * Holds margin popup state for a symbol fed by an observable stream, and fetches margin
 * requirements for the current account and symbol on demand. Each new non-empty symbol clears the
 * figures, closes the popup and lifts any cooldown. Load fetches, ignores the result if the symbol
 * changed during the await, and then blocks further loads until the cooldown callback clears the
 * flag. Dispose ends the symbol subscription.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BaseUtils;
using DynamicData.Kernel;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Reactive.Disposables;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using RalvoLio.DataClient;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.Threading;

namespace caltaVan.UI.MarginRequirements;

public partial class MarginRequirementViewModel : ObservableObject, IDisposable
{
    #region Fields

    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly IAccountDataService _dataService;
    private readonly CompositeDisposable _disposable;
    /// <summary>
    /// Built with a five-second span and OnMarginCooldown as its callback. Load calls Accumulate
    /// after each fetch that is still current.
    /// </summary>
    private readonly EventCooldown _marginCooldown;

    private string _symbol;
    private RalvoLio.Models.Accounts.MarginRequirements _margin;
    private bool _isPopupOpen;
    /// <summary>
    /// Set after a fetch completes and blocks Load. It is cleared by the cooldown callback or by a
    /// symbol change.
    /// </summary>
    private bool _onCooldown;

    #endregion

    #region Properties

    public bool IsPopupOpen
    {
        get => _isPopupOpen;
        set => SetProperty(ref _isPopupOpen, value);
    }

    public RalvoLio.Models.Accounts.MarginRequirements Margins
    {
        get => _margin;
        set => SetProperty(ref _margin, value);
    }

    public string Symbol
    {
        get => _symbol;
        set => SetProperty(ref _symbol, value);
    }

    /// <summary>
    /// Read from configuration on every access, with false passed as the default.
    /// </summary>
    public bool IsEnabled => ConfigUtils.GetConfigBoolean("MarginRequirement.IsEnabled", false);

    #endregion

    #region Construction

    public MarginRequirementViewModel(IObservable<string> symbolObservable)
    {
        _portfolioAccountProvider = ServicesProvider.Services.GetRequiredService<IPortfolioAccountProvider>();
        _dataService = ServicesProvider.Services.GetRequiredService<IAccountDataService>();
        _marginCooldown = new EventCooldown(TimeSpan.FromSeconds(5), OnMarginCooldown);
        // The subscription is added to the composite, so Dispose ends it.
        _disposable = [symbolObservable.Subscribe(OnSymbolChanged)];
    }

    #endregion

    #region Event handlers

    private void OnMarginCooldown() => _onCooldown = false;

    [RelayCommand]
    private void Close()
    {
        IsPopupOpen = false;
    }

    [RelayCommand]
    private async Task Load()
    {
        if (!_onCooldown && !string.IsNullOrEmpty(Symbol))
        {
            // Captured before the await so it can be compared with Symbol once the fetch returns.
            var symbol = Symbol;
            try
            {
                // A null current account passes a null account to the service.
                Optional<RalvoLio.Models.Accounts.MarginRequirements> value = await _dataService.GetMarginRequirementsPlatformView(_portfolioAccountProvider.CurrentAccount?.Account, symbol);

                // A symbol given meanwhile wins: this answer (or failure) is not its figures, and
                // its own load is not held back by a cooldown.
                if (symbol != Symbol)
                    return;

                // An empty result stores a blank MarginRequirements rather than keeping the
                // previous figures.
                value
                    .IfHasValue(margin => Margins = margin)
                    .Else(() => Margins = new RalvoLio.Models.Accounts.MarginRequirements());
            }
            catch (Exception e)
            {
                e.LogException($"Failed GetMarginRequirementsPlatformView: {symbol}");
                if (symbol != Symbol)
                    return;
                Margins = new RalvoLio.Models.Accounts.MarginRequirements();
            }

            // The cooldown starts after both success and failure for the same symbol, so repeated
            // opens within that span reuse the shown figures.
            _onCooldown = true;
            _marginCooldown.Accumulate();
        }
    }

    private void OnSymbolChanged(string symbol)
    {
        // Null or empty symbols are ignored, so the previous symbol and its figures stay.
        if (!string.IsNullOrEmpty(symbol))
        {
            Symbol = symbol;
            Margins = new RalvoLio.Models.Accounts.MarginRequirements();
            IsPopupOpen = false;
            _onCooldown = false;
        }
    }

    #endregion

    #region Dispose

    public void Dispose() => _disposable.Dispose();

    #endregion
}
