/*
 * Builds the option chain order confirmation dialog's data: one labelled, sized field per
 * ConfirmationRow, filled from the order parameters and a fee estimate. After construction,
 * LoadAsync must run to fetch the estimate (new or legacy estimator, chosen by configuration),
 * write the static rows and subscribe to the target price, which keeps the value, price and cost
 * rows current. Confirm and Cancel report the outcome through RequestClose, and Dispose ends the
 * price subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.FixAPI.Extensions;
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Core;
using caltaVan.Model;
using caltaVan.UI.Enums;
using caltaVan.UI.HotKeysForm.Entities;
using caltaVan.UI.OptionsMontage;
using RalvoLio.Controls;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Dtos;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.FeesEstimator;

namespace caltaVan.UI.OptionChain.OrderConfirmation;

public sealed partial class OptionChainOrderConfirmationViewModel : ObservableObject, IDisposable
{
    private readonly ISecurityTokenProvider _securityTokenProvider = ServicesUtils.ServiceForView<ISecurityTokenProvider>();
    private readonly IApplicationInfoProvider _applicationInfoProvider = ServicesUtils.ServiceForView<IApplicationInfoProvider>();
    private readonly PortfolioManager _portfolioManager = ServicesUtils.ServiceForView<PortfolioManager>();
    private readonly IOrderTransactionCommissionEstimatorService _commissionEstimator = ServicesProvider.Services.Service<IOrderTransactionCommissionEstimatorService>();
    private readonly RolesAndPseudoManager _rolesAndPseudoManager = ServicesProvider.Services.Service<RolesAndPseudoManager>();
    private readonly OrderParametersViewModel _orderParameters;
    /// <summary>
    /// Maps each row to its field in Fields, so Set can write a value by row without searching the
    /// collection.
    /// </summary>
    private readonly Dictionary<ConfirmationRow, OptionChainOrderConfirmationField> _fields;
    /// <summary>
    /// Assigning a new subscription disposes the previous one, so a repeated LoadAsync leaves a
    /// single live price subscription.
    /// </summary>
    private readonly SerialDisposable _targetPriceSubscription = new();
    /// <summary>
    /// Selects which estimator LoadAsync calls.
    /// </summary>
    private readonly bool _useNewEstimator = ConfigUtils.GetConfigBoolean("Confirmation.UseCommissionEstimator", true);

    [ObservableProperty]
    private bool _isConfirmationDisabled = false;

    [ObservableProperty]
    private bool _canDisableConfirmation = false;

    [ObservableProperty]
    private bool _canAllowManualRiskOverride = false;

    [ObservableProperty]
    private bool _overrideRiskChecks = false;

    [ObservableProperty]
    private bool _isTransactionCostBreakdownAvailable = false;

    /// <summary>
    /// Null before LoadAsync finishes or after a failed estimate; EstimatedFeesAndCommission then
    /// counts fees as zero.
    /// </summary>
    private CommissionAndFeesResponseFacade _estimatedFees;

    public OptionChainOrderConfirmationViewModel(OrderPlacementRequest order, OrderParametersViewModel orderParameters)
    {
        Order = order;
        _orderParameters = orderParameters;
        // Fields are created in ConfirmationRow declaration order, which is the order they are
        // displayed in.
        Fields = new(
            from row in Enum.GetValues<ConfirmationRow>()
            select new OptionChainOrderConfirmationField(ToLabel(row), WidthFor(row)));

        // Enum.GetValues returns the same order both times, so Zip pairs each row with the field
        // created for it.
        _fields = Enum.GetValues<ConfirmationRow>()
            .Zip(Fields, (row, field) => (row, field))
            .ToDictionary(x => x.row, x => x.field);

        // The manual risk override is offered only to back-office users whose subscription allows
        // overriding risk checks.
        CanAllowManualRiskOverride = _applicationInfoProvider.IsBackOffice && ServicesProvider.Services.Service<SubscriptionManager>().CanOverrideRiskChecks();
        // Disabling confirmation needs all three: the role does not require confirming, no risk
        // override is offered, and the strategy is single-leg.
        CanDisableConfirmation = !_rolesAndPseudoManager.MustConfirmOrderPlacement && !CanAllowManualRiskOverride && orderParameters.Strategy.IsSingleLeg();

        Title = Order.SecurityType switch
        {
            SecurityType.Option => "Option Order Confirmation",
            SecurityType.Mleg => "Multi-Leg Order Confirmation",
            _ => "Equity Order Confirmation"
        };

        IsSellSide = orderParameters.Side.IsSellSide();

        // If the view has not set RequestClose, these commands do nothing.
        ConfirmCommand = new RelayCommand(() => RequestClose?.Invoke(true));
        CancelCommand = new RelayCommand(() => RequestClose?.Invoke(false));
        // CanExecute reads IsTransactionCostBreakdownAvailable, so LoadAsync must call
        // NotifyCanExecuteChanged after updating it.
        DisplayTransactionCostAnalysisCommand = new RelayCommand(OnDisplayTransactionCostAnalysis, () => IsTransactionCostBreakdownAvailable);
    }

    public OrderPlacementRequest Order { get; }
    public string Title { get; }
    public bool IsSellSide { get; }
    public ObservableCollection<OptionChainOrderConfirmationField> Fields { get; }
    public IRelayCommand ConfirmCommand { get; }
    public IRelayCommand CancelCommand { get; }
    public IRelayCommand DisplayTransactionCostAnalysisCommand { get; }
    public Action<bool> RequestClose { get; set; }

    public async Task LoadAsync()
    {
        try
        {
            if (_useNewEstimator)
            {
                var request = CommissionEstimatorRequest.FromOrder(Order, _portfolioManager.CurrentAccount?.Account);
                // Resumes on the captured context, where the bound fields are set afterwards.
                var response = await _commissionEstimator.Estimate(request).ConfigureAwait(true);
                _estimatedFees = response.ToCommissionAndFeesResponseFacade();
            }
            else
            {
                // The legacy estimate is asked for the order being confirmed, priced at its limit
                // price as the new estimator's request is.
                var order = new RalvoLio.Models.Accounts.Order
                {
                    Account = _portfolioManager.CurrentAccount?.Account, Symbol = (string)Order.Instrument, Side = Order.Side, Quantity = (decimal)Order.Quantity,
                    PriceLMT = (decimal)Order.LimitPrice, Type = Order.OrderType, Route = (string)Order.Route, SecurityType = Order.SecurityType
                };
                var estimatedFees = await FeesEstimatorService.EstimateFees(_securityTokenProvider.SecurityToken, order, 0d, 0d).ConfigureAwait(true);
                _estimatedFees = estimatedFees.ToCommissionAndFeesResponseFacade();
            }
        }
        catch (Exception ex)
        {
            Logging.LogException(ex, "OptionChain confirmation fee estimate");
            _estimatedFees = null;
        }

        // The breakdown is available only when the estimate returned a non-empty analysis URL.
        IsTransactionCostBreakdownAvailable = !string.IsNullOrEmpty(_estimatedFees?.TransactionCostAnalysisUrl);
        DisplayTransactionCostAnalysisCommand.NotifyCanExecuteChanged();
        BindOrderParameters();
        TrackOrderPrice();
    }

    public void Dispose()
    {
        _targetPriceSubscription.Dispose();
    }

    /// <summary>
    /// Commission plus fees, or zero when there is no estimate.
    /// </summary>
    private decimal EstimatedFeesAndCommission => _estimatedFees is null ? 0m : _estimatedFees.Commission + _estimatedFees.Fees;

    private void BindOrderParameters()
    {
        Set(ConfirmationRow.Account, _portfolioManager.CurrentAccount?.Account);
        Set(ConfirmationRow.Root, _orderParameters.Root);
        Set(ConfirmationRow.BuyOrSell, _orderParameters.Side.GetDescription());
        Set(ConfirmationRow.Quantity, _orderParameters.Quantity.ToString(GlobalOptions.GetNumberFormatString(0)));
        Set(ConfirmationRow.OrderType, _orderParameters.OrderType.DisplayName());
        Set(ConfirmationRow.Strategy, _orderParameters.Strategy.GetDescription());
        Set(ConfirmationRow.Route, _orderParameters.Route?.Name);
        Set(ConfirmationRow.Description, AsOrderLegsDescription(_orderParameters.Legs));
        Set(ConfirmationRow.FeesAndCommission, $"{EstimatedFeesAndCommission:$#,##0.00} (estimate)");
        // With no current account the null-conditional yields null, and the row shows just "$".
        Set(ConfirmationRow.BuyingPower, "$" + _portfolioManager.CurrentAccount?.BuyingPower.ToString(GlobalOptions.GetNumberFormatString(2)));
    }

    private void TrackOrderPrice()
    {
        _targetPriceSubscription.Disposable = _orderParameters.Observe(x => x.TargetPrice, true, true).Subscribe(OnTargetPriceChanged);
    }

    private void OnTargetPriceChanged(decimal targetPrice)
    {
        // For example, a target price of 1.25 and quantity 2 give 1.25 × 2 × 100 = 250.
        var estimatedValue = targetPrice * _orderParameters.Quantity * 100m;
        // Fees raise the cost of a debit and reduce the amount of a credit: with value 250 and
        // fees 3, a debit shows 253 and a credit 247.
        var estimatedTradeCost = _orderParameters.CreditOrDebit == CreditDebitType.Debit ? 1 : -1;
        var estimatedFeesAndCommission = EstimatedFeesAndCommission * estimatedTradeCost;
        var estimatedCost = Math.Abs(estimatedValue) + estimatedFeesAndCommission;

        // Absolute values are shown because direction is conveyed by the Debit or Credit suffix on
        // the cost row.
        Set(ConfirmationRow.EstimatedValue, "$" + Math.Abs(estimatedValue).ToString(GlobalOptions.GetNumberFormatString(2)));
        Set(ConfirmationRow.EstimatedPrice, "$" + Math.Abs(targetPrice).ToString(GlobalOptions.GetNumberFormatString(2)));
        Set(ConfirmationRow.EstimatedTradeCost, $"{estimatedCost:$#,##0.00} {_orderParameters.CreditOrDebit}");
    }

    /// <summary>
    /// Produces one line per leg (displayed side, absolute quantity, instrument) joined by
    /// newlines, for the double-width Description row.
    /// </summary>
    private static string AsOrderLegsDescription(IEnumerable<OptionOrderLeg> legs)
    {
        var descriptions = legs.Select(leg =>
        {
            // Stocks show their symbol, options show root, expiry, strike and put/call, and any
            // other security type shows no instrument text.
            var instrument = leg.SecurityType switch
            {
                SecurityType.Stock => leg.Symbol ?? "",
                SecurityType.Option => $"{leg.RootSymbol}  {leg.OptionExpirationDate:MM/dd/yyyy} ${leg.PriceStrike.GetValueOrDefault().ToString(GlobalOptions.GetNumberFormatString(2))}  {leg.PutCall}",
                _ => string.Empty
            };

            // The absolute value of EffectiveQty is shown, with the side word carrying the
            // direction.
            return $"{OptionUtility.AsDisplayableSide(leg)}  {Math.Abs(leg.EffectiveQty).ToString(GlobalOptions.GetNumberFormatString(0))} {instrument}";
        });

        return string.Join(Environment.NewLine, descriptions);
    }

    private void OnDisplayTransactionCostAnalysis()
    {
        // Repeats the CanExecute condition, since the command can still be invoked directly.
        if (string.IsNullOrEmpty(_estimatedFees?.TransactionCostAnalysisUrl))
        {
            return;
        }

        // UseShellExecute hands the URL to the operating system, which opens it in the default
        // handler.
        var psi = new ProcessStartInfo
        {
            FileName = _estimatedFees.TransactionCostAnalysisUrl,
            UseShellExecute = true
        };

        Process.Start(psi);
    }

    private void Set(ConfirmationRow row, string value)
    {
        // Null values are shown as empty text. The dictionary holds every ConfirmationRow, so the
        // lookup cannot miss.
        _fields[row].Value = value ?? string.Empty;
    }

    /// <summary>
    /// Only the multi-line Description row gets double width.
    /// </summary>
    private static double WidthFor(ConfirmationRow row) => row == ConfirmationRow.Description ? 360 : 180;

    /// <summary>
    /// Rows without an explicit label use the enum name plus a colon, for example Account becomes
    /// "Account:".
    /// </summary>
    private static string ToLabel(ConfirmationRow row) => row switch
    {
        ConfirmationRow.Root => "Root Symbol:",
        ConfirmationRow.BuyOrSell => "Buy/Sell:",
        ConfirmationRow.OrderType => "Order Type:",
        ConfirmationRow.Description => "Order Description:",
        ConfirmationRow.EstimatedPrice => "Estimated Price:",
        ConfirmationRow.EstimatedValue => "Estimated Trade Value:",
        ConfirmationRow.FeesAndCommission => "Fees/Commissions:",
        ConfirmationRow.EstimatedTradeCost => "Estimated Cost of Trade:",
        ConfirmationRow.BuyingPower => "Buying Power:",
        _ => $"{row}:"
    };

    /// <summary>
    /// Declaration order sets the order of the displayed rows, so reordering members reorders the
    /// dialog.
    /// </summary>
    private enum ConfirmationRow
    {
        Account,
        Root,
        BuyOrSell,
        Quantity,
        Strategy,
        OrderType,
        Route,
        EstimatedPrice,
        EstimatedValue,
        FeesAndCommission,
        EstimatedTradeCost,
        BuyingPower,
        Description
    }
}
